namespace Infragistics.Win.UltraWinMaskedEdit
{
	/// <summary>
	/// A format element of a mask, one character shown in the masked edit. It belongs to a section.
	/// </summary>
	internal abstract class DisplayCharBase
	{
		private SectionBase section;

		internal DisplayCharBase()
		{
		}

		internal DisplayCharBase(SectionBase section)
		{
			this.Initialize(section);
		}

		/// <summary>
		/// The section the element belongs to; null until Initialize attaches one.
		/// </summary>
		public SectionBase Section
		{
			get { return this.section; }
		}

		internal void Initialize(SectionBase section)
		{
			this.section = section;
		}

		public abstract char Char { get; set; }

		public abstract bool IsEditable { get; }

		public abstract bool MatchChar(char c);

		/// <summary>
		/// Copies the standard properties into dest. The section is not one of them: a copy takes
		/// its section from whoever makes it.
		/// </summary>
		internal virtual void InternalCopy(DisplayCharBase dest)
		{
		}

		/// <summary>
		/// Creates a copy of the element that belongs to section.
		/// </summary>
		internal abstract DisplayCharBase InternalClone(SectionBase section);
	}

	/// <summary>
	/// A format element that takes input, or that input is matched against.
	/// </summary>
	internal abstract class InputCharBase : DisplayCharBase
	{
		internal InputCharBase()
		{
		}

		internal InputCharBase(SectionBase section)
			: base(section)
		{
		}

		/// <summary>
		/// The form in which a character is compared; the base filter leaves it as it is.
		/// </summary>
		internal virtual char Filter(char c)
		{
			return c;
		}
	}
}
