using System.Xml.Serialization;
using System;
using Infragistics.Shared;

namespace Infragistics.Win.UltraWinMaskedEdit
{
	///////////////////////////////////////////////////////////////////////////
	// DecimalSeperatorChar Class
	///////////////////////////////////////////////////////////////////////////
	/// <summary>
	/// Literal format element.  
	/// </summary>
	/// <remarks>
	/// <para class="body">Literal format elements do not accept any user input. When a literal element exists 
	/// in a mask it will always be displayed in the text box. They don't require the user to enter any 
	/// input. These elements are typically used for separators in masks (e.g. slashes in a date mask - '/').</para>
	/// </remarks>
	internal sealed class DecimalSeperatorChar : LiteralChar
	{
		///////////////////////////////////////////////////////////////////////////
		// Constructor
		///////////////////////////////////////////////////////////////////////////

		#region Constructors
		
		internal DecimalSeperatorChar(char decimalSeperatorChar)
			: base(decimalSeperatorChar)
		{
		}

		#endregion Constructors


		///////////////////////////////////////////////////////////////////////////
		// Properties
		///////////////////////////////////////////////////////////////////////////

		#region Char

		public override char Char
		{
			get
			{
				// With a section, the section's decimal separator is shown, so the displayed
				// character follows that setting. Without one, the element falls back to the
				// character given at construction.
				if ( this.Section != null )
					return this.Section.DecimalSeperatorChar;
				return base.Char;
			}
			set
			{
				// As in the base class, the character cannot be assigned.
				throw new ArgumentException(ResourceLoader.GetString("LE_ArgumentException_48"));
			}
		}

		#endregion Char
		
		///////////////////////////////////////////////////////////////////////////
		// Methods
		///////////////////////////////////////////////////////////////////////////

		#region MatchChar

		/// <summary>
		/// Returns true if the specified character matches the section decimal 
		/// separator character or the literal character of the element.
		/// </summary>
		/// <param name="c">Character to test</param>
		/// <returns>True if the character matches</returns>
		public override bool MatchChar(char c)
		{
			// Two characters are accepted: the section's current separator, tested unfiltered, and
			// the stored literal, through the filtered base test. With literal '.' and section
			// separator ',', both ',' and '.' match.
			if (c == this.Section.DecimalSeperatorChar)
				return true;
			else
				return base.MatchChar(c);			
		}

		#endregion MatchChar


		///////////////////////////////////////////////////////////////////////////
		// FormatElementBase Overrides
		///////////////////////////////////////////////////////////////////////////

		#region InternalClone

		/// <summary>
		/// Creates a copy of the element and 
		/// assigns the associated section
		/// </summary>
		/// <param name="section">Section to which the element belongs</param>
		internal override DisplayCharBase InternalClone(SectionBase section)
		{
			// The clone is built without a section. Initialize attaches the given section only
			// after InternalCopy has run.
			DecimalSeperatorChar newObj = new DecimalSeperatorChar(this.literal);
			this.InternalCopy( newObj );

			newObj.Initialize(section);

			return newObj;
		}

		#endregion // InternalClone
	}
}
