/*
 * Holds the data for one pattern: bounding box, area, rendered tile surface, an untyped canvas,
 * shading, x and y steps, matrix and an ARGB fill value. Reference fields stay null until set.
 * Properties only store values; GetBboxClippedByPage is the one computation, and it needs Bbox set
 * first.
 */
#pragma warning disable 1591

namespace MivaFen.Rendering.Core
{
    using System.ComponentModel;
    using SD = System.Diagnostics;
    using MivaFen.Graphics;
    using MivaFen.Rendering.RenderingSurfaces;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class GraphicPattern
    {
        private double[] bbox = null;
        private double[] area = null;
        private PdfRenderingSurface tile = null;
        private object canvas = null;
        private GraphicShading shading = null;
        private double xStep;
        private double yStep;
        private PdfMatrix matrix;
        private int argbFill;

        internal GraphicPattern()
        { }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public double[] Bbox { get => bbox; set => bbox = value; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public double[] Area { get => area; set => area = value; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfRenderingSurface Tile { get => tile; set => tile = value; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object Canvas { get => canvas; set => canvas = value; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public GraphicShading Shading { get => shading; set => shading = value; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public double XStep { get => xStep; set => xStep = value; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public double YStep { get => yStep; set => yStep = value; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfMatrix Matrix { get => matrix; set => matrix = value; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int ArgbFill { get => argbFill; set => argbFill = value; }

        /// <summary>
        /// Returns a new four-element copy of bbox with the upper-right x and y capped at four
        /// times the page's URX and URY; the lower-left values and bbox itself are unchanged.
        /// Example: bbox {0,0,5000,100} with URX 612 gives rect[2] = 2448.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public double[] GetBboxClippedByPage(PdfStandardRectangle pageBox)
        {
            double[] rect = new double[4];
            rect[0] = bbox[0];
            rect[1] = bbox[1];
            rect[2] = bbox[2];
            if (rect[2] > 4 * pageBox.URX)
                rect[2] = 4 * pageBox.URX;
            rect[3] = bbox[3];
            if (rect[3] > 4 * pageBox.URY)
                rect[3] = 4 * pageBox.URY;
            return rect;
        }
    }
}
