/*
 * Builds and holds a soft mask read from a PDF soft-mask dictionary. CreateFromCosDictionary turns
 * the G stream into a form XObject with its transparency group, and reads the BC backdrop, the S
 * subtype and the TR transfer function. It also allocates empty per-surface arrays sized by the
 * caller's surface count. Canvas and Bounds are not filled here and are left for other code to
 * set.
 */
namespace MivaFen.Rendering.Core
{
    using System.ComponentModel;
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Graphics;
    using MivaFen.PdfFunctions;
    using MivaFen.Render.Uwp;
    using MivaFen.Rendering;
    using MivaFen.Rendering.RenderingSurfaces;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class GraphicSoftMask
    {
        PdfFormXObject mask;

        PdfTransparencyGroup group;

        /// <summary>
        /// One slot per rendering surface, all null after CreateFromCosDictionary allocates the
        /// array.
        /// </summary>
        PdfRenderingSurface[] softMaskSurface;

        /// <summary>
        /// Parallel to SoftMaskSurface and created with the same length.
        /// </summary>
        BoundingBox[] softMaskBounds;

        bool luminosity;

        double[] backdropColor;

        object canvas;

        int[] bounds;

        PdfFunction transferFunction;

        public GraphicSoftMask()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfFormXObject Mask
        {
            get { return this.mask; }
            set { this.mask = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfTransparencyGroup Group
        {
            get { return this.group; }
            set { this.group = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool Luminosity
        {
            get { return this.luminosity; }
            set { this.luminosity = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public double[] BackdropColor
        {
            get { return this.backdropColor; }
            set { this.backdropColor = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfRenderingSurface[] SoftMaskSurface
        {
            get { return this.softMaskSurface; }
            set { this.softMaskSurface = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public BoundingBox[] SoftMaskBounds
        {
            get { return this.softMaskBounds; }
            set { this.softMaskBounds = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object Canvas
        {
            get { return this.canvas; }
            set { this.canvas = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int[] Bounds
        {
            get { return this.bounds; }
            set { this.bounds = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfFunction TransferFunction
        {
            get { return this.transferFunction; }
            set { this.transferFunction = value; }
        }

        /// <summary>
        /// Returns null when G is missing or is not a stream, so callers must check the result
        /// before use.
        /// </summary>
        internal static GraphicSoftMask CreateFromCosDictionary(PdfCosDictionary dictionary, int surfaceCount)
        {
            GraphicSoftMask softMask = null;

            PdfCosStream maskStream = dictionary[PdfNames.G] as PdfCosStream;
            if ((object)maskStream != null)
            {
                softMask = new GraphicSoftMask();

                // Both arrays share surfaceCount as their length; a count of 0 gives empty arrays.
                softMask.SoftMaskSurface = new PdfRenderingSurface[surfaceCount];
                softMask.SoftMaskBounds = new BoundingBox[surfaceCount];

                softMask.Mask = new PdfFormXObject(maskStream);

                PdfTransparencyGroup tg = softMask.Mask.TransparencyGroup as PdfTransparencyGroup;
                softMask.Group = tg;

                // Gray is the fallback color space; it is replaced only when the mask has a
                // transparency group that names a color space.
                PdfColorSpace cs = PdfGrayColorSpace.Instance;
                if ((object)tg != null)
                {
                    if ((object)tg.ColorSpace != null)
                    {
                        cs = tg.ColorSpace;
                    }
                }

                PdfCosArray backdropArray = dictionary[PdfNames.BC] as PdfCosArray;
                // A BC array is converted as given, with no check of its length against the color
                // space's component count.
                if ((object)backdropArray != null)
                {
                    softMask.BackdropColor = CosArrayConverter.ToDoubleArray(backdropArray);
                }
                else
                {
                    // Without BC the backdrop is all zeros, one per component: a single zero for
                    // the gray fallback, three for a three-component group space.
                    softMask.BackdropColor = new double[cs.ColorComponentCount];
                }

                // A missing S entry, or any value other than "/Luminosity", leaves Luminosity
                // false.
                softMask.Luminosity = dictionary.GetKeyValueAsString(PdfNames.S, "") == "/Luminosity";

                PdfCosDictionary transferDictionary = dictionary[PdfNames.TR] as PdfCosDictionary;
                // TR is used only when it is a dictionary; any other form leaves TransferFunction
                // null.
                if ((object)transferDictionary != null)
                {
                    softMask.transferFunction = PdfFunction.CreateFromCosFunction(transferDictionary);
                }
            }

            return softMask;
        }
    }
}
