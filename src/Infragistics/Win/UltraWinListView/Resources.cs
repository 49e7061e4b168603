/*
 * Static wrapper that forwards resource string, object and customizer lookups to the shared
 * ResourceLoader, adding no logic of its own.
 */
using Infragistics.Shared;
namespace Infragistics.Win.UltraWinListView
{
	public class Resources
	{
		/// <summary>
		/// The private constructor keeps callers from creating instances, so only the static
		/// members are used.
		/// </summary>
		private Resources()
		{
		}
		/// <summary>
		/// Read from ResourceLoader, like the lookups below.
		/// </summary>
		public static ResourceCustomizer Customizer
		{
			get
			{
				return ResourceLoader.Customizer;
			}
		}
		public static string GetString(string name, params object[] args)
		{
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
