using System.Resources;
using System.Reflection;

namespace SolleNix
{
	public class StaticManagers
	{
		/// <summary>
		/// Resolves the embedded "SolleNix.Strings" resources from this assembly when first used.
		/// </summary>
		public static System.Resources.ResourceManager StringManager = new System.Resources.ResourceManager("SolleNix.Strings", System.Reflection.Assembly.GetExecutingAssembly());
	}
}
