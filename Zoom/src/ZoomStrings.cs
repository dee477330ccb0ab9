/// <summary>
/// Holds one static resource manager for localized strings in the executing assembly.
/// </summary>
internal class ZoomStrings
{

    internal static System.Resources.ResourceManager Strings = new System.Resources.ResourceManager("Matrox.PowerDesk.Zoom.Strings", System.Reflection.Assembly.GetExecutingAssembly());
}
