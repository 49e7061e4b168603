namespace Infragistics.Win.Misc
{
	/// <summary>
	/// A location in an <see cref="UltraNavigationBar"/>, identified by its key.
	/// </summary>
	public abstract class UltraNavigationBarLocation
	{
		private string key = string.Empty;
		private bool visible = true;

		internal UltraNavigationBarLocation()
		{
		}

		public virtual string Key
		{
			get { return this.key; }
			set { this.key = value; }
		}

		public virtual bool Visible
		{
			get { return this.visible; }
			set { this.visible = value; }
		}

		/// <summary>
		/// Gets a value that indicates whether the current location is selected.
		/// </summary>
		public abstract bool IsSelected { get; }

		internal virtual bool IsRootLocation
		{
			get { return false; }
		}

		/// <summary>
		/// Only the root location's path may begin with a network-style prefix.
		/// </summary>
		internal virtual bool CanStartWithNetworkPrefix
		{
			get { return false; }
		}

		/// <summary>
		/// The navigation bar the location belongs to.
		/// </summary>
		internal abstract UltraNavigationBar GetNavigationBar();
	}
}
