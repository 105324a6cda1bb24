/*
 * Holds the product, assembly and file version strings as compile-time constants, with no other
 * members.
 */
namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
    internal class PathSerializer
    {
        #region Constants

        private const string ProductVersion = "15.3.0";
        internal const string AssemblyVersion = "15.3.0.0";
        internal const string FileVersion = "15.3.0";

        #endregion Constants
    }
}
