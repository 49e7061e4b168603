using System;
using System.Text;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Shared;

namespace Infragistics.Win.UltraWinEditors
{
	#region TimeSpanEditorValidationErrorEventArgs class

	/// <summary>
	/// Provides data for an event that is raised when the value-type state of the UltraTimeSpanEditor changes to invalid.
	/// </summary>
	public class TimeSpanEditorValidationErrorEventArgs : CancelEventArgs
	{
		#region Private Variables

		/// <summary>
		/// Set only by the constructor; Reason has no setter, so handlers can read but not change
		/// why conversion failed.
		/// </summary>
		private TimeSpanEditorInvalidValueReason reason;
		/// <summary>
		/// Defaults mean an unhandled event still prompts the user and returns focus to the field.
		/// </summary>
		private bool promptUser = true;
		private bool retainFocus = true;
		private string messageBoxTitle = String.Empty;
		/// <summary>
		/// Hand is the default icon unless a handler replaces it.
		/// </summary>
		private MessageBoxIcon messageBoxIcon = MessageBoxIcon.Hand;
		private string message = String.Empty;
		private string invalidText = String.Empty;

		#endregion //Private Variables

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="TimeSpanEditorValidationErrorEventArgs"/> class.
		/// </summary>
		/// <param name="invalidText">Returns the date in string format that could not converted to a timespan value.</param>
		/// <param name="reason">Returns the reason why the conversion to a timespan failed.</param>
		/// <param name="message">Default message to the user if this event is cancelled</param>
		public TimeSpanEditorValidationErrorEventArgs(string invalidText, TimeSpanEditorInvalidValueReason reason, string message)
		{
			// Constructor arguments are stored as given, so a null invalidText or message
			// overrides the String.Empty field defaults.
			this.invalidText		= invalidText;
			this.reason				= reason;
			this.message			= message;
		}

		#endregion // Constructor

		#region Properties

		/// <summary>
		/// Determines whether to prompt the user after the event if this observe/cancel command is not cancelled
		/// </summary>
		public bool PromptUser 
		{
			get { return this.promptUser; }
			set { this.promptUser = value; }
		}

		/// <summary>
		/// Controls whether to set focus back to the control after the user acknowledges the prompt 
		/// for an invalid value, assuming that this observe/cancel command is not cancelled
		/// </summary>
		public bool RetainFocus 
		{
			get { return this.retainFocus; }
			set { this.retainFocus = value; }
		}

		/// <summary>
		/// Used to specify the title of the message box when prompting the user of an error, assuming that 
		/// this observe/cancel command is not cancelled
		/// </summary>
		public string MessageBoxTitle 
		{
			get 
			{ 
				// A null or empty title never reaches the caller; it falls back to the localized
				// resource string, so assigning String.Empty restores the default rather than
				// showing a blank caption.
				return string.IsNullOrEmpty(this.messageBoxTitle) ?
					ResourceLoader.GetString("TimeSpanEditorValidationErrorEventArgs_MessageBoxTitle") :
					this.messageBoxTitle; 
			}
			set { this.messageBoxTitle = value; }
		}

		/// <summary>
		/// Used to determine the System.Windows.Forms.MessageBoxIcon type that will be used to show the 
		/// message box, assuming that this observe/cancel command is not cancelled
		/// </summary>
		public MessageBoxIcon MessageBoxIcon 
		{
			get { return this.messageBoxIcon; }
			set { this.messageBoxIcon = value; }
		}

		/// <summary>
		/// Used to specify the message text of the message box, assuming this observe/cancel command
		/// is not cancelled
		/// </summary>
		public string Message 
		{
			// Unlike MessageBoxTitle, no fallback applies here; a null or empty message is
			// returned unchanged.
			get { return this.message; }
			set { this.message = value; }
		}

		/// <summary>
		/// Used to specify the value the caused the event, assuming that this observe/cancel command
		/// is not cancelled and it results in the new value being set before the user is prompted
		/// </summary>
		public string InvalidText 
		{
			// Settable, so a handler can replace the text that failed conversion.
			get { return this.invalidText; }
			set { this.invalidText = value; }
		}

		/// <summary>
		/// Returns the reason why the conversion to a timespan failed.
		/// </summary>
		public TimeSpanEditorInvalidValueReason Reason
		{
			get
			{
				return this.reason;
			}
		}

		#endregion Properties
	}

	#endregion TimeSpanEditorValidationErrorEventArgs class
}
