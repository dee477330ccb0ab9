using System.Resources;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Reflection;

using Matrox;
using Matrox.PowerDesk;
using Matrox.PowerDesk.Features;


namespace Matrox.PowerDesk.PixelTouch
{
	/// <summary>
	/// Contains managers used by all from namespace
	/// </summary>
	internal class StaticManagers
	{
		// string Manager
		public static ResourceManager StringManager;

		static StaticManagers()
		{
			// The base name must match the embedded resource name in this assembly, or every
			// GetString call fails at runtime.
			StringManager = new ResourceManager("Matrox.PowerDesk.PixelTouch.Strings", Assembly.GetExecutingAssembly());

		}
	}
}
