/*
 * Deserialization target for the version JSON; a file without zipVer leaves it 0.
 */
namespace garvizo
{
    public class VersionData
    {
        public int zipVer;
    }
}
