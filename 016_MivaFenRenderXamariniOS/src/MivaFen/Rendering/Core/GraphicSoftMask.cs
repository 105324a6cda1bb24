/*
 * Holds the settings of a PDF soft mask, plus per-component surface and bounds slots and a canvas
 * and integer bounds that this class only stores. UpdateOptions is the parsing entry point: it
 * builds an instance only when the dictionary's G entry is a stream. It wraps that stream as a
 * form XObject and derives the group, backdrop color, luminosity flag and transfer function from
 * the dictionary. The other properties are plain storage with no checks, so consumers must handle
 * nulls for anything the dictionary omitted.
 */
using System.ComponentModel;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.PdfFunctions;
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Rendering.Core
{
    /// <summary>
    /// Represents graphic soft mask for the graphic state in a device-independent manner.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class GraphicSoftMask
    {
        /// <summary>
        /// Initializes new instance of the <see cref="GraphicSoftMask"/> class.
        /// </summary>
        public GraphicSoftMask()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfFormXObject Mask
        {
            get
            {
                return this.mask;
            }
            set
            {
                this.mask = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfTransparencyGroup Group
        {
            get
            {
                return this.group;
            }
            set
            {
                this.group = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool Luminosity
        {
            get
            {
                return this.luminosity;
            }
            set
            {
                this.luminosity = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public double[] BackdropColor
        {
            get
            {
                return this.backdropColor;
            }
            set
            {
                this.backdropColor = value;
            }
        }

        /// <summary>
        /// One slot per color component, allocated by UpdateOptions from the count passed in; the
        /// slots start empty and nothing here fills them.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfRenderingSurface[] SoftMaskSurface
        {
            get
            {
                return this.softMaskSurface;
            }
            set
            {
                this.softMaskSurface = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public BoundingBox[] SoftMaskBounds
        {
            get
            {
                return this.softMaskBounds;
            }
            set
            {
                this.softMaskBounds = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public object Canvas
        {
            get
            {
                return this.canvas;
            }
            set
            {
                this.canvas = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int[] Bounds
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

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfFunction TransferFunction
        {
            get
            {
                return this.transferFunction;
            }
            set
            {
                this.transferFunction = value;
            }
        }

        /// <summary>
        /// Returns null, not an empty mask, when G is missing or is not a stream, so callers must
        /// test the result; colorComponentsCount only sizes the two slot arrays and is not checked
        /// against the group's color space.
        /// </summary>
        internal static GraphicSoftMask UpdateOptions(PdfCosDictionary softMaskDictionary, int colorComponentsCount)
        {
            GraphicSoftMask softMask = null;

            PdfCosStream maskCos = softMaskDictionary[PdfNames.G] as PdfCosStream;
            if (maskCos != null)
            {
                softMask = new GraphicSoftMask();

                softMask.SoftMaskSurface = new PdfRenderingSurface[colorComponentsCount];
                softMask.SoftMaskBounds = new BoundingBox[colorComponentsCount];

                softMask.Mask = new PdfFormXObject(maskCos);
                PdfTransparencyGroup maskTransparencyGroup = softMask.Mask.TransparencyGroup as PdfTransparencyGroup;
                softMask.Group = maskTransparencyGroup;

                // Gray is the fallback when there is no transparency group or the group names no
                // color space; the chosen space is used only to size a default backdrop.
                PdfColorSpace colorSpace = PdfGrayColorSpace.Instance;
                if (maskTransparencyGroup != null)
                {
                    if (maskTransparencyGroup.ColorSpace != null)
                    {
                        colorSpace = maskTransparencyGroup.ColorSpace;
                    }
                }

                PdfCosArray backdropColor = softMaskDictionary[PdfNames.BC] as PdfCosArray;
                if (backdropColor != null)
                {
                    // An explicit BC array is taken as given, with no check that its length
                    // matches the color space.
                    softMask.BackdropColor = backdropColor.ToDoubleArray();
                }
                else
                {
                    // A missing BC gives a backdrop of zeros, one per component, so a group in a
                    // three-component space yields {0, 0, 0}.
                    softMask.BackdropColor = new double[colorSpace.ColorComponentCount];
                }

                // Only the exact subtype Luminosity sets the flag; a missing S reads as the empty
                // string, so it and any other value such as Alpha leave the flag false.
                softMask.Luminosity = softMaskDictionary.GetKeyValueAsString(PdfNames.S, "") == "Luminosity";

                PdfCosDictionary transferDictionary = softMaskDictionary[PdfNames.TR] as PdfCosDictionary;
                if (transferDictionary != null)
                {
                    // The field is set directly rather than through the property; when TR is
                    // absent or not a dictionary, TransferFunction stays null.
                    softMask.transferFunction = PdfFunction.CreateFromCosFunction(transferDictionary);
                }
            }

            return softMask;
        }

        PdfFormXObject mask;
        PdfTransparencyGroup group;
        bool luminosity;
        double[] backdropColor;
        PdfRenderingSurface[] softMaskSurface;
        BoundingBox[] softMaskBounds;
        object canvas;
        int[] bounds;
        PdfFunction transferFunction;
    }
}
