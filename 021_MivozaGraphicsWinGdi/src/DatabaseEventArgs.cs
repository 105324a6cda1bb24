/*
 * Holds the product, assembly and file version strings as constants.
 */
namespace Mivoza.Graphics.Win.Gdi
{
	internal class DatabaseEventArgs
	{
        private const string ProductVersion = "13.2.2";
        internal const string AssemblyVersion = "13.2.2.0";
        internal const string FileVersion = "13.2.2";
    }
}
