/*
 * Accumulates the extent of what gets drawn by unioning a box into one BoundingBox for each filled
 * or ended path and each image. Every measuring call first combines the graphics state's CTM with
 * the matrix given at construction. Clipping, shadings, masks and groups leave the box unchanged.
 * The box starts as a new BoundingBox and can be read or replaced through the property between
 * calls.
 */
using System.Linq;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering;
using MivaFen.Core.Cos;

namespace Mivoza.Graphics.Win.Gdi
{
    class BoundsCollector
    {
        public BoundsCollector(PdfMatrix initialMatrix)
        {
            this.initialMatrix = initialMatrix;
            this.boundingBox = new BoundingBox();
        }

        BoundingBox boundingBox;
        PdfMatrix initialMatrix;


        /// <summary>
        /// Whatever is stored here is what later drawing calls union into, so setting it seeds or
        /// resets the accumulation.
        /// </summary>
        internal BoundingBox BoundingBox
        {
            get
            {
                return boundingBox;
            }
            set
            {
                boundingBox = value;
            }
        }

        /// <summary>
        /// Measures the path with PartitionType.DetachAspect, using the line width and miter limit
        /// with the fifth argument true. The four returned values become the box that is unioned
        /// in.
        /// </summary>
        internal void FillPath(GraphicPath path, PdfGraphicsState state)
        {
            PdfMatrix fillPathMatrix = new PdfMatrix(state.CTM);
            fillPathMatrix.Multiply(this.initialMatrix, true);

            double[] box = PartitionType.DetachAspect(path.Start, fillPathMatrix, state.LineWidth, state.MiterLimit, true, false);

            BoundingBox pathBox = new BoundingBox(box[0], box[1], box[2], box[3]);
            this.boundingBox = BoundingBox.Union(this.boundingBox, pathBox);
        }

        /// <summary>
        /// Measures the same way as FillPath, except that the fifth DetachAspect argument is false;
        /// fillMode and stroke do not affect the box.
        /// </summary>
        internal void EndPath(GraphicPath path, PdfGraphicsState state, PdfFillMode fillMode, bool stroke)
        {
            PdfMatrix fillPathMatrix = new PdfMatrix(state.CTM);
            fillPathMatrix.Multiply(this.initialMatrix, true);
            
            double[] box = PartitionType.DetachAspect(path.Start, fillPathMatrix, state.LineWidth, state.MiterLimit, false, false);

            BoundingBox pathBox = new BoundingBox(box[0], box[1], box[2], box[3]);
            this.boundingBox = BoundingBox.Union(this.boundingBox, pathBox);
        }

        /// <summary>
        /// No clip is applied, so the collected box can extend past clip regions.
        /// </summary>
        internal void ClipPath(GraphicPath path, PdfGraphicsState state, PdfFillMode fillMode, bool stroke)
        {

        }

        internal void ResetClip()
        {
        }

        internal void DrawShading(GraphicShading shading, PdfGraphicsState state)
        {
        }

        /// <summary>
        /// Images occupy the unit square under their CTM, so the unit square is mapped through the
        /// combined matrix and the four returned values are unioned as a box.
        /// </summary>
        internal void DrawImage(GraphicImage image, PdfGraphicsState state)
        {
            PdfMatrix imageMatrix = new PdfMatrix(state.CTM);
            imageMatrix.Multiply(this.initialMatrix, true);

            double[] points = imageMatrix.TransformRectangle(0, 0, 1, 1);
            BoundingBox imageBox = new BoundingBox(points[0], points[1], points[2], points[3]);
            this.boundingBox = BoundingBox.Union(this.boundingBox, imageBox);
        }

        /// <summary>
        /// Uses the same unit-square measure as DrawImage.
        /// </summary>
        internal void DrawJpeg2000(GraphicImage image, PdfGraphicsState state)
        {
            PdfMatrix imageMatrix = new PdfMatrix(state.CTM);
            imageMatrix.Multiply(this.initialMatrix, true);

            double[] points = imageMatrix.TransformRectangle(0, 0, 1, 1);
            BoundingBox imageBox = new BoundingBox(points[0], points[1], points[2], points[3]);
            this.boundingBox = BoundingBox.Union(this.boundingBox, imageBox);
        }

        /// <summary>
        /// Uses the same unit-square measure as DrawImage.
        /// </summary>
        internal void DrawJbig2(GraphicImage image, PdfGraphicsState state)
        {
            PdfMatrix imageMatrix = new PdfMatrix(state.CTM);
            imageMatrix.Multiply(this.initialMatrix, true);

            double[] points = imageMatrix.TransformRectangle(0, 0, 1, 1);
            BoundingBox imageBox = new BoundingBox(points[0], points[1], points[2], points[3]);
            this.boundingBox = BoundingBox.Union(this.boundingBox, imageBox);
        }

        internal void DrawMask(PdfCosStream imageMask, PdfGraphicsState state)
        {
        }

        internal void BeginGroup(PdfCosDictionary group, PdfRenderingGraphicsState state, bool isolated)
        {
        }

        internal void EndGroup(PdfRenderingGraphicsState state)
        {

        }
    }
}
