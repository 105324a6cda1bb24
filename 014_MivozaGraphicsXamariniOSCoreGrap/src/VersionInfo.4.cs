using System.IO;

using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Core;
using MivaFen.Core.Cos;

using CGPoint = System.Drawing.PointF;
using CGSize = System.Drawing.Size;
using CGRect = System.Drawing.Rectangle;
using CoreGraphics;

namespace Mivoza.Graphics.Xamarin.iOS.CoreGraphics
{
    /// <summary>
    /// Holds the version strings of the assembly.
    /// </summary>
    internal class VersionInfo
    {
        /// <summary>
        /// Product version.
        /// </summary>
        private const string ProductVersion = "15.1.2";

        /// <summary>
        /// Assembly version.
        /// </summary>
        internal const string AssemblyVersion = "15.1.2.0";

        /// <summary>
        /// File version.
        /// </summary>
        internal const string FileVersion = "15.1.2";
    }
}
