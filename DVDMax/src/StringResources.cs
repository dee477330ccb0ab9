	using System.Resources;
	using System.Reflection;

    /// <summary>
    /// Localized strings for this plugin.
    /// </summary>
    internal class StringResources {
        /// <summary>
        /// Built once by the static constructor and shared by both hotkey items.
        /// </summary>
        public static ResourceManager Resources;

        static StringResources() {
            // Looks up the named resource set in the executing assembly.
            Resources = new ResourceManager("Matrox.PowerDesk.DVDMax.Strings", Assembly.GetExecutingAssembly());
        }
    }
