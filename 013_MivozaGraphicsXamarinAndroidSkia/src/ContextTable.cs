/*
 * Measures the area that drawing calls would cover, without drawing anything. Stroke, fill and
 * image calls combine the graphics state's CTM with the base matrix given to the constructor, map
 * their geometry through it and widen Bounds with BoundingBox.Union. The clip, shading, form and
 * group methods have empty bodies and leave Bounds as it is. Bounds can be read or replaced at any
 * time, and each measured call unions into whatever value it holds at that moment.
 */
namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    using Tokens = MivaFen.Rendering.RenderingSurfaces;
    using MivaFen.Graphics;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering;
    using MivaFen.Core.Cos;
    using MivaFen.Core;

    internal class ContextTable
    {

        /// <summary>
        /// The running union of every measured call, starting from a default-constructed
        /// BoundingBox.
        /// </summary>
        private MivaFen.Rendering.Core.BoundingBox bounds;

        private MivaFen.Graphics.PdfMatrix baseMatrix;

        internal ContextTable(MivaFen.Graphics.PdfMatrix baseMatrix)
        {
            this.baseMatrix = baseMatrix;
            this.bounds = new MivaFen.Rendering.Core.BoundingBox();
        }

        internal MivaFen.Rendering.Core.BoundingBox Bounds
        {
            get
            {
                return this.bounds;
            }
            set
            {
                this.bounds = value;
            }
        }

        /// <summary>
        /// A new PdfMatrix is built from state.CTM and multiplied by the base matrix.
        /// ConnectionStream.ResolveTemplate receives the path start, that matrix, the line width
        /// and the miter limit, and returns four numbers that become the box. StrokePath passes
        /// true for the first flag where FillPath passes false.
        /// </summary>
        internal void StrokePath(MivaFen.Rendering.Core.GraphicPath path, MivaFen.Graphics.PdfGraphicsState state)
        {
            MivaFen.Graphics.PdfMatrix ctm = new MivaFen.Graphics.PdfMatrix(state.CTM);
            ctm.Multiply(this.baseMatrix, true);
            double[] result = ConnectionStream.ResolveTemplate(path.Start, ctm, state.LineWidth, state.MiterLimit, true, false);
            MivaFen.Rendering.Core.BoundingBox bbox = new MivaFen.Rendering.Core.BoundingBox(result[0], result[1], result[2], result[3]);
            this.bounds = MivaFen.Rendering.Core.BoundingBox.Union(this.bounds, bbox);

        }

        /// <summary>
        /// Takes the same steps as StrokePath with the first flag false; fillMode and antialias
        /// play no part in the box.
        /// </summary>
        internal void FillPath(MivaFen.Rendering.Core.GraphicPath path, MivaFen.Graphics.PdfGraphicsState state, MivaFen.Graphics.PdfFillMode fillMode, bool antialias)
        {
            MivaFen.Graphics.PdfMatrix ctm = new MivaFen.Graphics.PdfMatrix(state.CTM);
            ctm.Multiply(this.baseMatrix, true);
            double[] result = ConnectionStream.ResolveTemplate(path.Start, ctm, state.LineWidth, state.MiterLimit, false, false);
            MivaFen.Rendering.Core.BoundingBox bbox = new MivaFen.Rendering.Core.BoundingBox(result[0], result[1], result[2], result[3]);
            this.bounds = MivaFen.Rendering.Core.BoundingBox.Union(this.bounds, bbox);
        }

        internal void ClipPath(MivaFen.Rendering.Core.GraphicPath path, MivaFen.Graphics.PdfGraphicsState state, MivaFen.Graphics.PdfFillMode fillMode, bool antialias)
        {

        }

        internal void ResetClip()
        {
        }

        internal void FillShading(MivaFen.Rendering.Core.GraphicShading shading, MivaFen.Graphics.PdfGraphicsState state)
        {

        }

        /// <summary>
        /// PDF paints an image into the unit square of its user space, so the box is the combined
        /// matrix applied to the rectangle 0, 0, 1, 1. The image object itself is not read.
        /// </summary>
        internal void DrawImage(MivaFen.Rendering.Core.GraphicImage image, MivaFen.Graphics.PdfGraphicsState state)
        {
            MivaFen.Graphics.PdfMatrix ctm = new MivaFen.Graphics.PdfMatrix(state.CTM);
            ctm.Multiply(this.baseMatrix, true);
            double[] r = ctm.TransformRectangle(0, 0, 1, 1);
            MivaFen.Rendering.Core.BoundingBox bbox = new MivaFen.Rendering.Core.BoundingBox(r[0], r[1], r[2], r[3]);
            this.bounds = MivaFen.Rendering.Core.BoundingBox.Union(this.bounds, bbox);
        }

        /// <summary>
        /// Measured the same way as DrawImage, through the unit square.
        /// </summary>
        internal void DrawImageMask(MivaFen.Rendering.Core.GraphicImage image, MivaFen.Graphics.PdfGraphicsState state)
        {
            MivaFen.Graphics.PdfMatrix ctm = new MivaFen.Graphics.PdfMatrix(state.CTM);
            ctm.Multiply(this.baseMatrix, true);
            double[] r = ctm.TransformRectangle(0, 0, 1, 1);
            MivaFen.Rendering.Core.BoundingBox bbox = new MivaFen.Rendering.Core.BoundingBox(r[0], r[1], r[2], r[3]);
            this.bounds = MivaFen.Rendering.Core.BoundingBox.Union(this.bounds, bbox);
        }

        /// <summary>
        /// Measured the same way as DrawImage, through the unit square.
        /// </summary>
        internal void DrawInlineImage(MivaFen.Rendering.Core.GraphicImage image, MivaFen.Graphics.PdfGraphicsState state)
        {
            MivaFen.Graphics.PdfMatrix ctm = new MivaFen.Graphics.PdfMatrix(state.CTM);
            ctm.Multiply(this.baseMatrix, true);
            double[] r = ctm.TransformRectangle(0, 0, 1, 1);
            MivaFen.Rendering.Core.BoundingBox bbox = new MivaFen.Rendering.Core.BoundingBox(r[0], r[1], r[2], r[3]);
            this.bounds = MivaFen.Rendering.Core.BoundingBox.Union(this.bounds, bbox);
        }

        internal void DrawForm(MivaFen.Core.Cos.PdfCosStream form, MivaFen.Graphics.PdfGraphicsState state)
        {

        }

        internal void BeginGroup(MivaFen.Core.Cos.PdfCosDictionary group, MivaFen.Rendering.PdfRenderingGraphicsState state, bool isolated)
        {

        }

        internal void EndGroup(MivaFen.Rendering.PdfRenderingGraphicsState state)
        {

        }
    }
}
