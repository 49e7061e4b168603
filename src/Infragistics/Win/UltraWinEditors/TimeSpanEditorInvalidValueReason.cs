namespace Infragistics.Win.UltraWinEditors
{
	/// <summary>
	/// Why text could not be converted to a valid time span.
	/// </summary>
	public enum TimeSpanEditorInvalidValueReason
	{
		/// <summary>
		/// The text is not a time span.
		/// </summary>
		InvalidText,

		/// <summary>
		/// The time span lies outside the allowed range.
		/// </summary>
		OutOfRange
	}
}
