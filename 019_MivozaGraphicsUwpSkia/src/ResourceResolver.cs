/*
 * Holds three string constants, two visible across the assembly.
 */
namespace Mivoza.Graphics.Uwp.Skia
{
    internal class ResourceResolver
    {
        private const string version = "15.2.0";
        internal const string firstId = "15.2.0.0";
        internal const string query = "15.2.0";
    }
}
