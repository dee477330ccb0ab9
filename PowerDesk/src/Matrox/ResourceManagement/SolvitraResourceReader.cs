/*
 * Opens an embedded manifest resource by the first name in the assembly's list that ends with the
 * given file name, ignoring case, and decodes it as an Image or an Icon. Because it matches a
 * suffix, "logo.png" would also match "App.biglogo.png". A name with no match throws
 * FileNotFoundException.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;

namespace Matrox.ResourceManagement
{
    /// <summary>
    /// Reads art embedded in an assembly, by the file name its resource name ends with.
    /// </summary>
    public class SolvitraResourceReader
    {
        public static Image ReadImage(Assembly assembly, string fileName)
        {
            // The stream is left open, because GDI+ reads from it for as long as the Image lives.
            return Image.FromStream(Open(assembly, fileName));
        }

        public static Icon ReadIcon(Assembly assembly, string fileName)
        {
            using (Stream stream = Open(assembly, fileName))
            {
                return new Icon(stream);
            }
        }

        private static Stream Open(Assembly assembly, string fileName)
        {
            foreach (string name in assembly.GetManifestResourceNames())
            {
                if (name.EndsWith(fileName, StringComparison.OrdinalIgnoreCase))
                    return assembly.GetManifestResourceStream(name);
            }
            throw new FileNotFoundException("No embedded resource ends with " + fileName, fileName);
        }
    }
}
