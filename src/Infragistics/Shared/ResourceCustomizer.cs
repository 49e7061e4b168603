using System.Collections.Generic;

namespace Infragistics.Shared
{
	/// <summary>
	/// Holds the strings that replace resource strings of the same name.
	/// </summary>
	public class ResourceCustomizer
	{
		private readonly Dictionary<string, string> customizedStrings = new Dictionary<string, string>();

		/// <summary>
		/// A null value takes the customization of name away again.
		/// </summary>
		public void SetCustomizedString(string name, string value)
		{
			if (value == null)
				this.customizedStrings.Remove(name);
			else
				this.customizedStrings[name] = value;
		}

		/// <summary>
		/// The customized string of name, or null where it has none.
		/// </summary>
		public string GetCustomizedString(string name)
		{
			string value;
			return this.customizedStrings.TryGetValue(name, out value) ? value : null;
		}
	}
}
