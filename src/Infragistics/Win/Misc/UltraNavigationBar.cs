using System.Windows.Forms;

namespace Infragistics.Win.Misc
{
	/// <summary>
	/// The navigation bar control. It creates its root location, the location all paths start at.
	/// </summary>
	public class UltraNavigationBar : Control
	{
		private UltraNavigationBarRootLocation rootLocation;

		public UltraNavigationBar()
		{
			this.rootLocation = new UltraNavigationBarRootLocation(this);
		}

		public UltraNavigationBarRootLocation RootLocation
		{
			get { return this.rootLocation; }
		}
	}
}
