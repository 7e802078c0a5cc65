/*
 * Keeps the given version array in a static field by reference, shared process-wide.
 */
namespace garvizo
{
    public class VersionCheck
    {
        //CDN给的版本
        public static int[] versions;

        public static void InitVersion(int[] vers)
        {
            versions = vers;
        }
    }
}
