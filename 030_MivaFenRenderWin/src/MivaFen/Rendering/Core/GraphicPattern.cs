/*
 * Carries the settings of one pattern as plain get/set properties: bounding box, area, tile
 * surface, canvas object, shading, x and y step, matrix and an ARGB fill value. There is no
 * validation, so any of them stays null or 0 until a caller sets it. Its one computation,
 * GetBboxClippedByPage, derives a copy of the bounding box whose upper values are limited to a
 * multiple of the page size.
 */
using System;
using MivaFen.Graphics;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Rendering.Core
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class GraphicPattern
    {
        /// <summary>
        /// Read by GetBboxClippedByPage at indexes 0 to 3, so it must hold at least four values
        /// before that call.
        /// </summary>
        private double[] bbox;

        private double[] area;

        private PdfRenderingSurface patternSurface;

        private Object patternSurfaceBitmap;

        private GraphicShading shading;

        private double xStep;

        private double yStep;

        private PdfMatrix matrix;

        private int bgColor;

        internal GraphicPattern()
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public double[] Bbox
        {
            get { return this.bbox; }
            set { this.bbox = value; }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public double[] Area
        {
            get { return this.area; }
            set { this.area = value; }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public PdfRenderingSurface Tile
        {
            get { return this.patternSurface; }
            set { this.patternSurface = value; }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Object Canvas
        {
            get { return this.patternSurfaceBitmap; }
            set { this.patternSurfaceBitmap = value; }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public GraphicShading Shading
        {
            get { return this.shading; }
            set { this.shading = value; }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public double XStep
        {
            get { return this.xStep; }
            set { this.xStep = value; }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public double YStep
        {
            get { return this.yStep; }
            set { this.yStep = value; }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public PdfMatrix Matrix
        {
            get { return this.matrix; }
            set { this.matrix = value; }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public int ArgbFill
        {
            get { return this.bgColor; }
            set { this.bgColor = value; }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public double[] GetBboxClippedByPage(PdfStandardRectangle pageBox)
        {
            // Builds a new four-element array so the stored bbox is left unchanged; a null or
            // shorter bbox throws here.
            double[] bbox = new double[4];
            bbox[0] = this.bbox[0];
            bbox[1] = this.bbox[1];
            bbox[2] = this.bbox[2];
            // Only the upper values [2] and [3] are capped, each at four times the page box's URX
            // or URY. For example, URX 612 turns bbox[2] 3000 into 2448 and leaves 1000 as it is.
            // Entries [0] and [1] are copied without any limit.
            if (bbox[2] > 2 * 2 * pageBox.URX)
                bbox[2] = 2 * 2 * pageBox.URX;
            bbox[3] = this.bbox[3];
            if (bbox[3] > 2 * 2 * pageBox.URY)
                bbox[3] = 2 * 2 * pageBox.URY;
            return bbox;
        }
    }
}
