namespace Infragistics.Win.Misc
{
	using Infragistics.Shared;
	using System;
	using System.ComponentModel;

	/// <summary>
	/// Provides information about a virtual location in an <see cref="UltraNavigationBar"/>.
	/// </summary>
	/// <remarks>
	/// <para>The <see cref="UltraNavigationBarRootLocation"/> is a special navigation bar
	/// location whose path is an empty string. This location always points to the navigation 
	/// bar's root level which consists of the <see cref="UltraNavigationBarGroup"/> objects 
	/// and/or the <see cref="UltraNavigationBarUserControl"/> objects which lie at the top level
	/// of the navigation bar, i.e. which are the navigation bar's containers. 
	/// This accessibility of this location is similar to a file system's root folder, e.g. C:\</para>
	/// <para>Note that the <i>root location</i> is just like any other location in that its status
	/// can change, e.g. from unavailable to available and visa-versa, depending on the status
	/// of the containers at the root level. However, it never loses its designation as the <i>root location</i>
	/// and remains a viable target for navigation.</para>
	/// </remarks>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class UltraNavigationBarRootLocation : UltraNavigationBarLocation
	{
		#region Private Instance Members

		private UltraNavigationBar navigationBar;

		#endregion // Private Instance Members

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="UltraNavigationBarRootLocation"/> class.
		/// </summary>
		internal UltraNavigationBarRootLocation(UltraNavigationBar navigationBar)
		{
			this.InitNavigationBar(navigationBar);
		}

		/// <summary>
		/// Kept separate from the constructor so the owning bar can be reassigned later; it may be
		/// left null, in which case GetNavigationBar returns null.
		/// </summary>
		internal void InitNavigationBar(UltraNavigationBar navigationBar)
		{
			this.navigationBar = navigationBar;
		}

		#endregion // Constructor

		#region Overrides

		#region IsRootLocation

		internal override bool IsRootLocation
		{
			get { return true; }
		}

		#endregion // IsRootLocation

		#region IsSelected

		/// <summary>
		/// Gets a value that indicates whether the current location is selected.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override bool IsSelected
		{
			// Selected only while the owning bar's selected location is the root itself.
			get
			{
				UltraNavigationBar navigationBar = this.GetNavigationBar();
				return null != navigationBar && navigationBar.SelectedLocation == this;
			}
		}

		#endregion //IsSelected

		#region Visible

		/// <summary>
		/// Gets/sets the visibility of the location. By design root locations cannot be hidden.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override bool Visible
		{
			get { return true; }
			set
			{
				// Only hiding is rejected; setting true is accepted and has no effect, because the
				// getter returns true whatever was assigned.
				if (false == value)
				{
					// Any attempt to hide the root raises a general Exception, so callers that
					// toggle visibility over all locations must skip the root or catch this.
					throw new Exception(ResourceLoader.GetString("UltraNavigationBarLocation_Exception_CannotHideRootLocation"));
				}
			}
		}

		#endregion // Visible

		#region Key

		/// <summary>
		/// Gets/sets a value that specifies a unique key for identification of the location. 
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string Key
		{
			// Overridden only to add the attributes above, which keep the key out of the property
			// grid, designer serialization and IntelliSense; storage stays in the base class.
			get { return base.Key; }
			set { base.Key = value; }
		}
		#endregion //Key

		#region CanStartWithNetworkPrefix

		internal override bool CanStartWithNetworkPrefix 
		{
			// The root is the one place a path may begin with a network-style prefix, since every
			// other path hangs beneath it.
			get { return true; }
		}

		#endregion //CanStartWithNetworkPrefix

		#region GetNavigationBar

		internal override UltraNavigationBar GetNavigationBar()
		{
			return this.navigationBar;
		}
		#endregion //GetNavigationBar

		#endregion // Overrides
	}
}
