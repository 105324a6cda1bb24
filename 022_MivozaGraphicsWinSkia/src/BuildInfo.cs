using System;
using SkiaSharp;
using MivaFen.Graphics;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.PdfFunctions;

namespace Mivoza.Graphics.Win.Skia
{
    class BuildInfo
    {
        const string Version = "13.2.3";
        /// <summary>
        /// Indicates the version of the current build.
        /// </summary>
        internal const string AssemblyVersion = "13.2.3.0";
        /// <summary>
        /// Indicates the current build number.
        /// </summary>
        internal const string FileVersion = "13.2.3";
        
    }
}
