/*
 * Static facade that hands customizer, string, formatted-string and object lookups straight to the
 * shared ResourceLoader, keeping no state of its own.
 */
namespace Infragistics.Win.UltraWinTabControl
{
	[System.Runtime.InteropServices.ComVisible(false)]
	public sealed class Resources
	{
		/// <summary>
		/// The private constructor keeps this sealed, static-only class from being instantiated.
		/// </summary>
		private Resources()
		{
		}
		
		public static Infragistics.Shared.ResourceCustomizer Customizer
		{
			get
			{
				return Infragistics.Shared.ResourceLoader.Customizer;
			}
		}

		public static string GetString(string name, params object[] args)
		{
			// Strings and objects come from ResourceLoader, as Customizer above does.
			return Infragistics.Shared.ResourceLoader.GetString(name, args);
		}
		
		public static string GetString(string name)
		{
			return Infragistics.Shared.ResourceLoader.GetString(name);
		}
		
		public static object GetObject(string name)
		{
			return Infragistics.Shared.ResourceLoader.GetObject(name);
		}
	}
}
