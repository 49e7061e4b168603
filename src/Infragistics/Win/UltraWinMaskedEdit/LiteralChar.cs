using System.Xml.Serialization;
using System;
using Infragistics.Shared;

namespace Infragistics.Win.UltraWinMaskedEdit
{
    ///////////////////////////////////////////////////////////////////////////
    // LiteralChar Class
    ///////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// Literal format element.  
    /// </summary>
    /// <remarks>
    /// <para class="body">Literal format elements do not accept any user input. When a literal element exists 
    /// in a mask it will always be displayed in the text box. They don't require the user to enter any 
    /// input. These elements are typically used for separators in masks (e.g. slashes in a date mask - '/').</para>
    /// </remarks>
    internal class LiteralChar : InputCharBase
    {
        ///////////////////////////////////////////////////////////////////////////
        // Constructors
        ///////////////////////////////////////////////////////////////////////////

        #region Constructors

        internal LiteralChar(char literal)
        {
            // No section is attached here; this element is created without one.
            this.literal = literal;
        }

        internal LiteralChar(char literal, SectionBase section)
            : base(section)
        {
            this.literal = literal;
        }

        #endregion Constructors

        ///////////////////////////////////////////////////////////////////////////
        // Methods
        ///////////////////////////////////////////////////////////////////////////

        #region MatchChar

        /// <summary>
        /// Returns true if the filtered character matches the filtered literal character of the element.
        /// </summary>
        /// <param name="c">Character to test</param>
        /// <returns>True if the character matches the literal</returns>
        public override bool MatchChar(char c)
        {
            // Both sides go through Filter, so the typed character and the literal are compared in
            // the same filtered form. Comparing the raw character would reject input that differs
            // from the literal only in what Filter changes.
            return this.Filter(c) == this.Filter(this.literal);
        }

        #endregion MatchChar

        ///////////////////////////////////////////////////////////////////////////
        // Properties
        ///////////////////////////////////////////////////////////////////////////

        #region IsEditable

        /// <summary>
        /// Returns false
        /// </summary>
        public override bool IsEditable
        {
            // A literal never takes input, so this is constant rather than read from any state.
            get { return false; }
        }

        #endregion IsEditable

        #region Char

        public override char Char
        {
            get
            {
                return this.literal;
            }
            set
            {
                // The setter always throws, so the character can only be set through a constructor
                // or through InternalCopy.
                throw new ArgumentException(ResourceLoader.GetString("LE_ArgumentException_48"));
            }
        }

        #endregion Char


        /////////////////////////////////////////////////////////////////////////
        // Protected internal data
        /////////////////////////////////////////////////////////////////////////

        #region protected internal data

        protected char literal;

        #endregion protected internal data

        ///////////////////////////////////////////////////////////////////////////
        // FormatElementBase Overrides
        ///////////////////////////////////////////////////////////////////////////

        #region InternalCopy

        /// <summary>
        /// Copies the standard properties into the specified element
        /// </summary>
        /// <param name="dest">Element whose items are being set</param>
        internal override void InternalCopy(DisplayCharBase dest)
        {
            // Base-class state is copied first, then the literal.
            base.InternalCopy(dest);

            // The cast throws if dest is not a LiteralChar or a subclass of it.
            LiteralChar destLiteral = (LiteralChar)dest;
            destLiteral.literal = this.literal;
        }

        #endregion // InternalCopy

        #region InternalClone

        /// <summary>
        /// Creates a copy of the element and 
        /// assigns the associated section
        /// </summary>
        /// <param name="section">Section to which the element belongs</param>
        internal override DisplayCharBase InternalClone(SectionBase section)
        {
            // The section is passed in through the constructor, and InternalCopy then brings over
            // the remaining state.
            LiteralChar newObj = new LiteralChar(this.literal, section);
            this.InternalCopy(newObj);
            return newObj;
        }

        #endregion // InternalClone
    }
}
