/*
 * Version string constants; FullVersion adds a fourth part to BaseVersion.
 */
namespace Mivoza.Graphics.Win.Skia
{
    using SkiaSharp;

    using System.Runtime.CompilerServices;

    internal class VersionInfo
    {
        const string BaseVersion = "14.0.3";
        internal const string FullVersion = BaseVersion + "." + "0";
        internal const string ShortVersion = "14.0.3";
    }
}
