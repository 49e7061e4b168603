using Infragistics.Shared;
namespace Infragistics.Win.UltraWinListView
{
	public class Resources
	{
		/// <summary>
		/// Private, so callers use only the static members.
		/// </summary>
		private Resources()
		{
		}
		/// <summary>
		/// Read from ListViewResourceStore, unlike the lookups below, which use
		/// SharedResourceStore.
		/// </summary>
		public static ResourceCustomizer Customizer
		{
			get
			{
				return ListViewResourceStore.Customizer;
			}
		}
		public static string GetString(string name, params object[] args)
		{
			return Infragistics.Shared.SharedResourceStore.GetString(name, args);
		}
		public static string GetString(string name)
		{
			return Infragistics.Shared.SharedResourceStore.GetString(name);
		}
		public static object GetObject(string name)
		{
			return Infragistics.Shared.SharedResourceStore.GetObject(name);
		}
	}
}
