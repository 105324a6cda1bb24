/*
 * Stores the values that describe one pattern fill behind plain get and set properties, with no
 * checks on what is assigned. Its one computation returns a copy of the bounding box whose
 * upper-right corner is limited relative to a page box. The constructor is internal, so instances
 * are created inside the assembly and filled in through the properties afterwards.
 */
using System.ComponentModel;
using MivaFen.Graphics;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Rendering.Core
{
    /// <summary>
    /// Represents a pattern fill.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class GraphicPattern
    {
        /// <summary>
        /// GetBboxClippedByPage reads four entries from this array and compares indices 2 and 3
        /// with the page's upper-right coordinates.
        /// </summary>
        double[] bbox;
        double[] area;

        PdfRenderingSurface tile;

        object canvas;

        GraphicShading shading;

        double xstep;
        double ystep;

        PdfMatrix matrix;
        int fillColor;

        internal GraphicPattern()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public double[] Bbox
        {
            get { return bbox; }
            set { bbox = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public double[] Area
        {
            get { return area; }
            set { area = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfRenderingSurface Tile
        {
            get { return tile; }
            set { tile = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object Canvas
        {
            get { return canvas; }
            set { canvas = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public GraphicShading Shading
        {
            get { return shading; }
            set { shading = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public double XStep
        {
            get { return xstep; }
            set { xstep = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public double YStep
        {
            get { return ystep; }
            set { ystep = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfMatrix Matrix
        {
            get { return matrix; }
            set { matrix = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int ArgbFill
        {
            get { return fillColor; }
            set { fillColor = value; }
        }

        /// <summary>
        /// Calculates the bbox value, with its upper-right corner limited to four times the page's upper-right corner.
        /// </summary>
        /// <param name="pageBox">Current page bbox</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public double[] GetBboxClippedByPage(PdfStandardRectangle pageBox)
        {
            // A new array is returned, so the stored bbox is not changed. bbox must hold at least
            // four values, or this method throws.
            double[] box = new double[4];
            box[0] = bbox[0];
            box[1] = bbox[1];
            box[2] = bbox[2];
            // Each upper coordinate is capped at four times the page's matching coordinate, and
            // the lower corner is copied unchanged. For bbox [0,0,5000,300] on a page with URX 612
            // and URY 792, the caps are 2448 and 3168, which gives [0,0,2448,300].
            if (box[2] > 4 * pageBox.URX)
            {
                box[2] = 4 * pageBox.URX;
            }
            box[3] = bbox[3];
            if (box[3] > 4 * pageBox.URY)
            {
                box[3] = 4 * pageBox.URY;
            }
            return box;
        }
    }
}
