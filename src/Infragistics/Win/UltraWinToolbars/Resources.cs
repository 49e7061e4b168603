#region Using directives

using Infragistics.Shared;
using Infragistics;





using Infragistics.Win.UltraWinToolbars;
#endregion

namespace Infragistics.Win.UltraWinToolbars
{
	/// <summary>
	/// A utility class to handle retreival of localized resource strings from the assembly's resource file.
    /// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
    public sealed class Resources
    {
		/// <summary>
		/// The private constructor keeps the class from being instantiated, since every member is
		/// static.
		/// </summary>
		private Resources()	
		{
		}

        /// <summary>
        /// Provides access to the resource customizer instance for the assembly.
        /// </summary>
        public static Infragistics.Shared.ResourceCustomizer Customizer
        { 
            get 
            {  
                // The customizer and the lookups below both come from ResourceLoader.
                return ResourceLoader.Customizer;
            }
        }

        /// <summary>
        /// Returns the formatted resource string for the specified key.
        /// </summary>
        /// <param name="name">The resource key name.</param>
        /// <param name="args">Format arguments.</param>
		public static string GetString(string name, params object[] args)
        { 
            return Infragistics.Shared.ResourceLoader.GetString(name, args);
        }

        /// <summary>
        /// Returns the resource string for the specified key.
        /// </summary>
        /// <param name="name">The resource key name.</param>
        public static string GetString(string name)
        {
            // C# overload resolution prefers this overload over the params one when only a key is
            // passed, so keyless-argument calls always land here.
            return Infragistics.Shared.ResourceLoader.GetString(name);
        }

        /// <summary>
        /// Returns the resource object for the specified key.
        /// </summary>
        /// <param name="name">The resource key name.</param>
        public static object GetObject(string name)
        {
            return Infragistics.Shared.ResourceLoader.GetObject(name);
        }
	}
}
