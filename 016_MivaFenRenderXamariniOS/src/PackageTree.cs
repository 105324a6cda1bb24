/*
 * Holds the settings for rendering one document page and builds an instance from a stream, with a
 * helper that maps a stored offset point through a matrix.
 */
using System.IO;

using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class PackageTree
    {
        internal ImageProvider renderProvider { get; set; }

        internal bool resizeOutput { get; set; }

        internal bool clipPage { get; set; }

        internal bool antiAliasImage { get; set; }

        internal double[] offsetPoint { get; set; }

        internal bool showAnnotations { get; set; }

        internal BoundingBox[] groupBounds { get; set; }

        internal int[] markedForCleanup { get; set; }

        /// <summary>
        /// Works on a clone of offsetPoint, so the matrix transform leaves the stored array
        /// unchanged; offsetPoint must be set before calling.
        /// </summary>
        internal double[] TransformPoints(int renderModeIndex, PdfMatrix matrix, double[] points)
        {
            points = (double[])offsetPoint.Clone();

            matrix.TransformPoints(points);

            return points;
        }

        internal static PackageTree GeneratePdfRenderer(Stream stream, string password, string application, int pageIndex, bool exportOutline, bool exportMetadata, bool excludeAttachments)
        {
            PackageTree renderer = new PackageTree();

            // Any exception from QuoteProcess is caught, which leaves renderProvider null while
            // the instance is still returned, so callers must check it.
            try
            {
                renderer.renderProvider = ImageProvider.QuoteProcess(stream, password, application, pageIndex, exportMetadata, excludeAttachments);
            }
            catch { }

            renderer.showAnnotations = exportOutline;

            return renderer;
        }
    }
}
