using System.Resources;
using System.Reflection;


namespace Matrox.PowerDesk.AppHints
{
	/// <summary>
	/// The list of static managers will be centralized in this class
	/// </summary>
	class StaticManagers
	{
		/// <summary>
		/// Loads the "Strings" resources embedded in this assembly; GetString returns null for a
		/// missing key.
		/// </summary>
		public static ResourceManager StringManager =
			new ResourceManager("Matrox.PowerDesk.AppHints.Strings", Assembly.GetExecutingAssembly());

	}
}
