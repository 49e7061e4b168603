using System;
using System.Windows.Forms;
using Jf.InfoSys;

namespace JobManager.Update
{
    /// <summary>
    /// The start: Update.exe ROOT_FOLDER PACKAGE.zip [PACKAGE.zip...]. Once the window is shown,
    /// each package's previous installation folder under ROOT_FOLDER is archived and deleted.
    /// </summary>
    public static class Program_cls
    {
        [STAThread]
        public static int Main(string[] args_p)
        {
            Application.EnableVisualStyles();
            InfoSys_cls infoSys = new InfoSys_cls();
            Shared_cls.GetSharedObj().infoSys_obj = infoSys;
            infoSys.Shown += delegate { RunUpdate(args_p); };
            Application.Run(infoSys);
            return Shared_cls.GetSharedObj().errorOnUpdate ? 1 : 0;
        }

        /// <summary>
        /// The archive folder is named after the first package's old version and serves them all.
        /// </summary>
        internal static void RunUpdate(string[] args_p)
        {
            InfoSys_cls infoSys = Shared_cls.GetSharedObj().infoSys_obj;
            if (args_p.Length < 2)
            {
                string sLog = "Usage: Update.exe ROOT_FOLDER PACKAGE.zip [PACKAGE.zip...]";
                infoSys.Print(ref sLog);
                string sStatus = "No update";
                infoSys.StatusBarSetCurrActionInfo_Panel1(ref sStatus);
                infoSys.StatusBarSetCurrActionStatusInfo_Panel3(ref sLog);
                return;
            }
            string root_DP = args_p[0];
            Archive_cls archive = null;
            for (int i = 1; i < args_p.Length; i++)
            {
                archive = new Archive_cls(new ZipFile_cls(args_p[i]), root_DP);
                if (i == 1)
                {
                    Shared_cls.GetSharedObj().archiveFolder_DP = archive.GetArchiveFolder();
                }
                archive.MoveOldFolderToArchive();
                archive.DeleteOldFolder();
            }
            archive.CleanUpArchive();
        }
    }
}
