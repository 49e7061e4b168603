#region Using directives
using System;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Security.Permissions;
using System.Runtime.Remoting;
using System.ComponentModel.Design.Serialization;

using Infragistics.Shared;

using Infragistics.Win;
#endregion Using directives

namespace Infragistics.Win.FormattedLinkLabel
{
	#region BorderSides
	/// <summary>
	/// Enumeration used to indicate which areas of a BorderElement will be drawn.
	/// </summary>
	[Flags]
	public enum BorderSides
	{
		/// <summary>
		/// Nothing should be drawn. (same as none)
		/// </summary>
		[LocalizedDescription("DisplayName_Infragistics.Win.FormattedLinkLabel.BorderSides.None")]
		None	= 0x00,

		/// <summary>
		/// Default setting.
		/// </summary>
		[LocalizedDescription("DisplayName_Infragistics.Win.FormattedLinkLabel.BorderSides.Default")]
		Default	= 0x01,

		/// <summary>
		/// The left edge should be drawn
		/// </summary>
		[LocalizedDescription("DisplayName_Infragistics.Win.FormattedLinkLabel.BorderSides.Left")]
		Left	= 0x02,
		/// <summary>
		/// The right edge should be drawn
		/// </summary>
		[LocalizedDescription("DisplayName_Infragistics.Win.FormattedLinkLabel.BorderSides.Right")]
		Right	= 0x04,
		/// <summary>
		/// The top edge should be drawn
		/// </summary>
		[LocalizedDescription("DisplayName_Infragistics.Win.FormattedLinkLabel.BorderSides.Top")]
		Top		= 0x08,
		/// <summary>
		/// The bottom edge should be drawn
		/// </summary>
		[LocalizedDescription("DisplayName_Infragistics.Win.FormattedLinkLabel.BorderSides.Bottom")]
		Bottom	= 0x10,
		/// <summary>
		/// All edges should be drawn.
		/// </summary>
		[LocalizedDescription("DisplayName_Infragistics.Win.FormattedLinkLabel.BorderSides.All")]
		All		= BorderSides.Left | BorderSides.Top | BorderSides.Right | BorderSides.Bottom
	}
	#endregion //BorderSides

	#region ClearFloatingElements

	/// <summary>
	/// Used to clear floating elements after a FlowElement
	/// </summary>
	public enum ClearFloatingElements
	{
		/// <summary>
		/// Default setting.
		/// </summary>
		[LocalizedDescription("DisplayName_Infragistics.Win.FormattedLinkLabel.ClearFloatingElements.Default")]
		Default = 0,
		/// <summary>
		/// Do not clear floating elements
		/// </summary>
		[LocalizedDescription("DisplayName_Infragistics.Win.FormattedLinkLabel.ClearFloatingElements.None")]
		None = 1,
		/// <summary>
		/// Clear only left floating elements
		/// </summary>
		[LocalizedDescription("DisplayName_Infragistics.Win.FormattedLinkLabel.ClearFloatingElements.Left")]
		Left = 2,
		/// <summary>
		/// Clear only right floating elements
		/// </summary>
		[LocalizedDescription("DisplayName_Infragistics.Win.FormattedLinkLabel.ClearFloatingElements.Right")]
		Right = 3,
		/// <summary>
		/// Clear all floating elements
		/// </summary>
		[LocalizedDescription("DisplayName_Infragistics.Win.FormattedLinkLabel.ClearFloatingElements.All")]
		All = 4
	}

	#endregion //ClearFloatingElements
}
