/*
 * Holds the version strings as compile-time constants and has no behavior; ProductVersion is
 * private, while the assembly and file versions are internal.
 */
using System.Reflection;
using CoreGraphics;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.PdfFunctions;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
    class VersionInfo
    {
        private const string ProductVersion = "15.2.0";
        internal const string AssemblyVersion = "15.2.0.0";
        internal const string FileVersion = "15.2.0";

        public VersionInfo()
        {
        }
    }
}
