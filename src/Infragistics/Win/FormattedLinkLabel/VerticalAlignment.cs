#region Using directives



using System.Security.Permissions;
using System.Windows.Forms;

using Infragistics.Shared;

#endregion // Using directives

namespace Infragistics.Win.FormattedLinkLabel
{
	#region VerticalAlignment

	/// <summary>
	/// Vertical alignment positions
	/// </summary>
	public enum VerticalAlignment
	{
		/// <summary>
		/// Default Value
		/// </summary>
		[LocalizedDisplayName( "DisplayName_Infragistics.Win.FormattedLinkLabel.VerticalAlignment.Default" )]
		Default = 0,

		/// <summary>
		/// Bottom-aligns the element on the parent's baseline.
		/// </summary>
		[LocalizedDisplayName( "DisplayName_Infragistics.Win.FormattedLinkLabel.VerticalAlignment.BaseLine" )]
		BaseLine = 1,

		/// <summary>
		/// The element is aligned so that its top is at the highest point of
		/// the other objects on the line.
		/// </summary>
		[LocalizedDisplayName( "DisplayName_Infragistics.Win.FormattedLinkLabel.VerticalAlignment.Top" )]
		Top = 2,

		/// <summary>
		/// The element is aligned so that its bottom is at the lowest point 
		/// of the other objects on the line.
		/// </summary>
		[LocalizedDisplayName( "DisplayName_Infragistics.Win.FormattedLinkLabel.VerticalAlignment.Bottom" )]
		Bottom = 3,

		/// <summary>
		/// The element is aligned so its middle is positioned equidistant between the 
		/// other elements on the line.
		/// </summary>
		[LocalizedDisplayName( "DisplayName_Infragistics.Win.FormattedLinkLabel.VerticalAlignment.Middle" )]
		Middle = 4,

		/// <summary>
		/// Sub script
		/// </summary>
		[LocalizedDisplayName( "DisplayName_Infragistics.Win.FormattedLinkLabel.VerticalAlignment.Sub" )]
		Sub = 5,

		/// <summary>
		/// Super script
		/// </summary>
		[LocalizedDisplayName( "DisplayName_Infragistics.Win.FormattedLinkLabel.VerticalAlignment.Super" )]
		Super = 6,
	}

	#endregion VerticalAlignment
}
