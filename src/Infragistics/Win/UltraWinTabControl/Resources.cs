namespace Infragistics.Win.UltraWinTabControl
{
	[System.Runtime.InteropServices.ComVisible(false)]
	public sealed class Resources
	{
		/// <summary>
		/// Private so no instances exist; every member is static.
		/// </summary>
		private Resources()
		{
		}
		
		public static Infragistics.Shared.ResourceCustomizer Customizer
		{
			get
			{
				return Infragistics.Win.UltraWinTabControl.TabControlResourceHolder.Customizer;
			}
		}

		public static string GetString(string name, params object[] args)
		{
			// Strings and objects come from SharedResourceHolder, whereas Customizer above comes
			// from TabControlResourceHolder.
			return Infragistics.Shared.SharedResourceHolder.GetString(name, args);
		}
		
		public static string GetString(string name)
		{
			return Infragistics.Shared.SharedResourceHolder.GetString(name);
		}
		
		public static object GetObject(string name)
		{
			return Infragistics.Shared.SharedResourceHolder.GetObject(name);
		}
	}
}
