/*
 * Static facade that forwards resource string and object lookups, plus the customizer, to the
 * shared ResourceLoader.
 */
namespace Infragistics.Win
{
    [System.Runtime.InteropServices.ComVisible(false)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2126:TypeLinkDemandsRequireInheritanceDemands")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
    public sealed class Resources
    {
        /// <summary>
        /// Private constructor keeps the sealed class from being instantiated, so callers use only
        /// its static members.
        /// </summary>
        private Resources() { }

        /// <summary>
        /// Not stored here; each read asks ResourceLoader.
        /// </summary>
        public static global::Infragistics.Shared.ResourceCustomizer Customizer { get { return global::Infragistics.Shared.ResourceLoader.Customizer; } }
    
        /// <summary>
        /// Passes name and args to ResourceLoader unchanged; a call with no extra arguments binds
        /// to the one-argument overload below instead.
        /// </summary>
        public static global::System.String GetString(global::System.String name, params object[] args) => global::Infragistics.Shared.ResourceLoader.GetString(name, args);
        public static global::System.String GetString(global::System.String name) => global::Infragistics.Shared.ResourceLoader.GetString(name);
        public static global::System.Object GetObject(global::System.String name) => global::Infragistics.Shared.ResourceLoader.GetObject(name);
    }
}
