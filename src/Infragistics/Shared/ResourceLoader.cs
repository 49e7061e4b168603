using System.Globalization;
using System.Resources;

namespace Infragistics.Shared
{
	/// <summary>
	/// Gives the resource strings and objects of the control library. A string set on the
	/// Customizer is given in place of the default one of ResourceLoader.resx.
	/// </summary>
	public static class ResourceLoader
	{
		private static readonly ResourceCustomizer customizer = new ResourceCustomizer();
		private static readonly ResourceManager resourceManager = new ResourceManager(typeof(ResourceLoader));

		public static ResourceCustomizer Customizer
		{
			get { return customizer; }
		}

		public static string GetString(string name)
		{
			string text = customizer.GetCustomizedString(name);
			return text != null ? text : resourceManager.GetString(name);
		}

		/// <summary>
		/// The string formatted with args; without args it is given as it is.
		/// </summary>
		public static string GetString(string name, params object[] args)
		{
			string text = GetString(name);
			if (args == null || args.Length == 0 || text == null)
				return text;
			return string.Format(CultureInfo.CurrentCulture, text, args);
		}

		public static object GetObject(string name)
		{
			return resourceManager.GetObject(name);
		}
	}
}
