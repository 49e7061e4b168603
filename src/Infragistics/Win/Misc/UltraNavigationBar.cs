using System.Windows.Forms;

namespace Infragistics.Win.Misc
{
	/// <summary>
	/// The navigation bar control. It creates its root location, the location all paths start at.
	/// </summary>
	public class UltraNavigationBar : Control
	{
		private UltraNavigationBarRootLocation rootLocation;
		private UltraNavigationBarLocation selectedLocation;

		public UltraNavigationBar()
		{
			this.rootLocation = new UltraNavigationBarRootLocation(this);
			this.selectedLocation = this.rootLocation;
		}

		public UltraNavigationBarRootLocation RootLocation
		{
			get { return this.rootLocation; }
		}

		/// <summary>
		/// The location the bar has navigated to; a new bar starts at its root location.
		/// </summary>
		public UltraNavigationBarLocation SelectedLocation
		{
			get { return this.selectedLocation; }
			set { this.selectedLocation = value; }
		}
	}
}
