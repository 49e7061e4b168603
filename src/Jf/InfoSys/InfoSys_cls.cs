/*
 * Shows an update's progress in a window: lines go to a read-only monospace log box, and the
 * current action and its status go to status panels 1 and 3, which share a back colour.
 * PrintInfoLine and PrintEx both end in Print, which appends the text and a newline.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Jf.InfoSys
{
    /// <summary>
    /// The update window: a read-only log box and a status bar whose panels 1 and 3 tell the
    /// current action and its status.
    /// </summary>
    public class InfoSys_cls : Form
    {
        internal RichTextBox logBox_obj = new RichTextBox();
        internal ToolStripStatusLabel panel1_obj = new ToolStripStatusLabel();
        internal ToolStripStatusLabel panel2_obj = new ToolStripStatusLabel();
        internal ToolStripStatusLabel panel3_obj = new ToolStripStatusLabel();

        public InfoSys_cls()
        {
            Text = "Update";
            Size = new Size(800, 500);
            logBox_obj.ReadOnly = true;
            logBox_obj.Dock = DockStyle.Fill;
            logBox_obj.Font = new Font(FontFamily.GenericMonospace, 9);
            // Spring gives the empty middle panel the spare width, pushing panel 3 to the right
            // end.
            panel2_obj.Spring = true;
            StatusStrip statusBar = new StatusStrip();
            statusBar.Items.AddRange(new ToolStripItem[] { panel1_obj, panel2_obj, panel3_obj });
            // Added before the bottom-docked strip, the fill-docked box takes only the space the
            // strip leaves.
            Controls.Add(logBox_obj);
            Controls.Add(statusBar);
        }

        public void Print(ref string text_p)
        {
            logBox_obj.AppendText(text_p + Environment.NewLine);
        }

        /// <summary>
        /// Adds a line in bold, so that it stands out from the log lines around it.
        /// </summary>
        public void PrintInfoLine(ref string text_p)
        {
            // Moving the caret to the end makes the bold font apply to the appended line;
            // resetting it keeps later lines regular.
            logBox_obj.SelectionStart = logBox_obj.TextLength;
            logBox_obj.SelectionFont = new Font(logBox_obj.Font, FontStyle.Bold);
            Print(ref text_p);
            logBox_obj.SelectionFont = logBox_obj.Font;
        }

        public void PrintEx(ref Exception ex_p, string text_p, ref JF_ErrHandler_cls.Appl_ErrMsg_Enum errMsg_p)
        {
            // No separator goes between text_p and the message: err0001_NotSpec, "Delete: " and
            // "Access denied" give "err0001_NotSpec: Delete: Access denied".
            string sLog = errMsg_p.ToString() + ": " + text_p + ex_p.Message;
            Print(ref sLog);
        }

        public void StatusBarSetCurrActionInfo_Panel1(ref string text_p)
        {
            panel1_obj.Text = text_p;
        }

        public void StatusBarSetCurrActionStatusInfo_Panel3(ref string text_p)
        {
            panel3_obj.Text = text_p;
        }

        public void StatusBarSetCurrActionStatusInfo_Panel_1und3_BackColor(ref Color color_p)
        {
            panel1_obj.BackColor = color_p;
            panel3_obj.BackColor = color_p;
        }
    }
}
