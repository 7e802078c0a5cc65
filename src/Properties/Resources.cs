/*
 * Exposes an embedded assembly as a byte array that is read again from the manifest resource
 * stream on every access.
 */
using System.IO;
using System.Reflection;

namespace garvizo.Properties
{
    internal class Resources
    {
        //SharpZipLib, embedded in garvizo.exe by garvizo.csproj
        internal static byte[] ICSharpCode_SharpZipLib
        {
            get
            {
                // GetManifestResourceStream returns null when no resource has this name, and
                // CopyTo then throws.
                using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("ICSharpCode.SharpZipLib.dll"))
                using (MemoryStream data = new MemoryStream())
                {
                    stream.CopyTo(data);
                    return data.ToArray();
                }
            }
        }
    }
}
