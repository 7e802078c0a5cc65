/*
 * Reads a version file and parses it into VersionData, and hands the raw text back as well.
 */
using System.IO;
using Newtonsoft.Json;

namespace garvizo
{
    public class JsonHelper
    {
        public static VersionData ReadJson(string path, out string origin)
        {
            // This is set before parsing, so the caller gets the text even when parsing fails;
            // read errors are not caught.
            origin = File.ReadAllText(path);
            try
            {
                return JsonConvert.DeserializeObject<VersionData>(origin);
            }
            catch (JsonException)
            {
                return null;
            }
        }
    }
}
