/*
 * Version constants built from one product version, with the assembly version adding a fourth
 * part.
 */
namespace Mivoza.Graphics.Win.Skia
{
    internal class StreamSerializer
    {
        private const string ProductVersion = "14.1.0";

        internal const string AssemblyVersion = ProductVersion + ".0";

        internal const string FileVersion = ProductVersion;
    }
}
