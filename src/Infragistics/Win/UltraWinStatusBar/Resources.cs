namespace Infragistics.Win.UltraWinStatusBar
{
    using Infragistics.Shared;

    /// <summary>
    /// Provides access to Infragistics localized strings.
    /// </summary>
    public class Resources
    {
        #region Constructor

        /// <summary>
        /// Do not instantiate this class.
        /// </summary>
        private Resources()
        {
        }

        #endregion // Constructor

        #region Properties

        /// <summary>
        /// Gets the <see cref="ResourceCustomizer"/> for the <see cref="Resources"/> class.
        /// </summary>
        public static ResourceCustomizer Customizer
        {
            // No value is stored in this class; each read returns whatever ResourceLoader holds
            // at that moment.
            get { return ResourceLoader.Customizer; }
        }

        #endregion // Properties

        #region Methods

        /// <summary>
        /// Returns the string with the specified name using the <see cref="Customizer"/> if one is set. Otherwise, the core default resource string is returned.
        /// </summary>
        /// <param name="name">Name of the string to return.</param>
        /// <param name="args">Localized string formatting parameters.</param>
        /// <returns>The requested string.</returns>
        public static string GetString(string name, params object[] args)
        {
            // Called with no extra arguments, params supplies an empty array; an explicit null is
            // passed on unchanged.
            return ResourceLoader.GetString(name, args);
        }

        /// <summary>
        /// Retrieves the string with the specified name using the <b>Resources</b> Customizer if a Customizer has been set; otherwise, returning the default string from the resource strings in the core.
        /// </summary>
        /// <param name="name">Resource string name.</param>
        /// <returns>The requested string.</returns>
        public static string GetString(string name)
        {
            // A call with only a name binds to this overload rather than the params form, because
            // C# prefers a method that applies without expanding params.
            return ResourceLoader.GetString(name);
        }

        /// <summary>
        /// Returns the object with the specified name using the <b>Resource</b> Customizer if a Customizer has been set; otherwise the default object from the localized resource object.
        /// </summary>
        /// <param name="name">Name of the object resource.</param>
        /// <returns>The requested resource object.</returns>
        public static object GetObject(string name)
        {
            // The result is untyped, so callers must cast it to the resource type they expect.
            return ResourceLoader.GetObject(name);
        }

        #endregion // Methods
    }
}
