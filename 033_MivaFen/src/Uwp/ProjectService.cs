/*
 * Pairs an integer with a byte array; it has no behaviour of its own.
 */
namespace MivaFen.Uwp
{
    class ProjectService
    {
        internal int versionID;

        internal byte[] lastData;
    }
}
