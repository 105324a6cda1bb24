/*
 * Holds the product, assembly and file version strings as constants; the product string has
 * default private access, while the other two are internal.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Graphics;

namespace Mivoza.Graphics.Win.Skia
{
    internal class VersionInfo
    {
        const string ProductVersion = "15.4.0";
        internal const string AssemblyVersion = "15.4.0.0";
        internal const string FileVersion = "15.4.0";

        public VersionInfo()
        {
        }
    }
}
