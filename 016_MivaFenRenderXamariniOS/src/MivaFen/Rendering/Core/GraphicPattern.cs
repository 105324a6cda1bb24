/*
 * Holds the data used to paint a pattern: a bounding box, an area, a tile surface, a canvas
 * object, a shading, horizontal and vertical steps, a matrix and a fill value. Every member is a
 * plain settable property with no checks. The only computation is GetBboxClippedByPage, which
 * copies the box and caps its upper corner relative to a page box.
 */
using System.ComponentModel;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics;

namespace MivaFen.Rendering.Core
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class GraphicPattern
    {
        /// <summary>
        /// GetBboxClippedByPage reads four entries here and treats indices 2 and 3 as the upper x
        /// and y limits.
        /// </summary>
        private double[] bbox;

        private double[] area;

        private PdfRenderingSurface tile;

        private object canvas;

        private GraphicShading shading;

        private double xStep;

        private double yStep;

        private PdfMatrix matrix;

        private int argbFill;

        /// <summary>
        /// Leaves every field at its default, so the arrays and references stay null until they are
        /// set.
        /// </summary>
        internal GraphicPattern()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public double[] Bbox
        {
            get
            {
                return bbox;
            }

            set
            {
                bbox = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public double[] Area
        {
            get
            {
                return area;
            }

            set
            {
                area = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfRenderingSurface Tile
        {
            get
            {
                return tile;
            }

            set
            {
                tile = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object Canvas
        {
            get
            {
                return canvas;
            }

            set
            {
                canvas = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public GraphicShading Shading
        {
            get
            {
                return shading;
            }

            set
            {
                shading = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public double XStep
        {
            get
            {
                return xStep;
            }

            set
            {
                xStep = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public double YStep
        {
            get
            {
                return yStep;
            }

            set
            {
                yStep = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfMatrix Matrix
        {
            get
            {
                return matrix;
            }

            set
            {
                matrix = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int ArgbFill
        {
            get
            {
                return argbFill;
            }

            set
            {
                argbFill = value;
            }
        }

        /// <summary>
        /// Returns a new array, so the stored box is not changed; it must hold at least four
        /// values. For example, a bbox of [0,0,5000,100] with URX 600 caps index 2 at 2400, giving
        /// [0,0,2400,100].
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public double[] GetBboxClippedByPage(PdfStandardRectangle pageBox)
        {
            double[] array = new double[4];
            array[0] = bbox[0];
            array[1] = bbox[1];
            array[2] = bbox[2];
            // Only the upper limits are capped, each at four times the page box's upper
            // coordinate; the lower corner is copied unchanged.
            if (array[2] > 4 * pageBox.URX)
            {
                array[2] = 4 * pageBox.URX;
            }

            array[3] = bbox[3];
            if (array[3] > 4 * pageBox.URY)
            {
                array[3] = 4 * pageBox.URY;
            }

            return array;
        }
    }
}
