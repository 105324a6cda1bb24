/*
 * Holds version strings as constants; FileVersion and AssemblyVersion are visible across the
 * assembly, while ProductVersion is visible only inside the class.
 */
namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    using SkiaSharp;
    using MivaFen.Graphics;
    using MivaFen.Graphics.Text;
    using MivaFen.Rendering.Core;

    internal class VectorScope
    {
        private const string ProductVersion = "7.0.0";

        internal const string FileVersion = "7.0.0.1";

        internal const string AssemblyVersion = "7.0.0";
    }
}
