/*
 * Holds three version strings as compile-time constants; the class has no other members.
 */
namespace MivaFen.View.Xamarin.Mac
{
    using CoreGraphics;
    using MivaFen;
    using MivaFen.Rendering;
    using MivaFen.Graphics;
    using Foundation;

    /// <summary>
    /// Contains constant version numbers.
    /// </summary>
    internal class MemoryType
    {
        private const string RENDIRON_VERSION = "14.0.5";
        internal const string ASSEMBLY_VERSION = "14.0.5.0";
        internal const string FILE_VERSION = "14.0.5";
    }
}
