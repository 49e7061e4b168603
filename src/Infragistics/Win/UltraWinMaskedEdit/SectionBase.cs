using System.Globalization;

namespace Infragistics.Win.UltraWinMaskedEdit
{
	/// <summary>
	/// A section of a mask, the format elements that belong together.
	/// </summary>
	internal class SectionBase
	{
		private char decimalSeperatorChar = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator[0];

		/// <summary>
		/// The decimal separator the section shows and accepts; by default the current culture's.
		/// </summary>
		public char DecimalSeperatorChar
		{
			get { return this.decimalSeperatorChar; }
			set { this.decimalSeperatorChar = value; }
		}
	}
}
