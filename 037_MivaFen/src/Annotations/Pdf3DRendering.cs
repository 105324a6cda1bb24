/*
 * Exposes a 3D render-mode dictionary as typed properties. The public constructor builds a
 * dictionary of type _3DRenderMode with Solid mode, opacity 0.5 and crease value 45, which match
 * the defaults the getters use for missing keys. The internal constructor wraps an existing
 * dictionary as it is. Colors are stored as four-element arrays: the DeviceRGB name, then red,
 * green and blue scaled to 0..1. The getters convert them back to bytes with rounding, and Opacity
 * and CreaseValue clamp on write.
 */
using System;
using System.Linq;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents 3D artwork rendering settings.
    /// </summary>
    public class Pdf3DRendering
    {
        /// <summary>
        /// Private by default. Every property reads and writes it directly, so changes are visible
        /// to any other holder of the same dictionary.
        /// </summary>
        PdfCosDictionary handlerHeader;

        /// <summary>
        /// Initializes new instance of Pdf3DRendering class.
        /// </summary>
        public Pdf3DRendering()
        {
            handlerHeader = new PdfCosDictionaryContainer();
            // Only the public constructor writes Type; a wrapped dictionary keeps whatever Type it
            // already had.
            handlerHeader[PdfNames.Type] = PdfNames._3DRenderMode;
            handlerHeader[PdfNames.Subtype] = PdfNames.GetMatchingName("Solid");
            handlerHeader[PdfNames.O] = new PdfCosNumber(0.5);
            handlerHeader[PdfNames.CV] = new PdfCosNumber(45.0);
        }

        internal Pdf3DRendering(PdfCosDictionary handlerHeader)
        {
            this.handlerHeader = handlerHeader;
        }

        internal PdfCosDictionary Header
        {
            get { return handlerHeader; }
            set { handlerHeader = value; }
        }

        /// <summary>
        /// Gets or sets the color of the auxiliary lines that are visible in wireframe rendering.
        /// </summary>
        public PdfRgbColor AuxiliaryColor
        {
            get
            {
                PdfRgbColor retValue = null;
                // Returns null when AC is absent, is not an array, or does not have four elements.
                // The first element, the color space, is never checked; only elements 1 to 3 are
                // read.
                var ac = handlerHeader[PdfNames.AC] as PdfCosArray;

                if (ac != null)
                {
                    if (ac.Length == 4)
                    {
                        // Scales to 0..255 and adds 0.5 so the cast rounds instead of truncating.
                        // For example, 0.5 gives 127.5 + 0.5 = 128, and 1.0 gives 255.5, which
                        // becomes 255.
                        byte r = (byte)(ac.GetElementAsNumber(1) * 255 + 0.5);
                        byte g = (byte)(ac.GetElementAsNumber(2) * 255 + 0.5);
                        byte b = (byte)(ac.GetElementAsNumber(3) * 255 + 0.5);                        
                        retValue = new PdfRgbColor(r, g, b);
                    }
                }

                return retValue;
            }
            set
            {
                if (value != null)
                {
                    var color = new PdfCosArray();
                    color.Add(PdfNames.DeviceRGB);
                    // The double division maps a byte onto 0..1. For example, 128 becomes about
                    // 0.50196, which the getter turns back into 128, so colors round-trip exactly.
                    color.Add(new PdfCosNumber((double)value.R / 255));
                    color.Add(new PdfCosNumber((double)value.G / 255));
                    color.Add(new PdfCosNumber((double)value.B / 255));

                    handlerHeader[PdfNames.AC] = color;
                }
                else
                {
                    // Assigning null to AC makes the getter report no color.
                    handlerHeader[PdfNames.AC] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the color of the mesh faces.
        /// </summary>
        public PdfRgbColor FaceColor
        {
            get
            {
                PdfRgbColor retValue = null;
                // Same four-element layout and rounding as AuxiliaryColor, but read from FC.
                var fc = handlerHeader[PdfNames.FC] as PdfCosArray;

                if (fc != null)
                {
                    if (fc.Length == 4)
                    {                        
                        byte r = (byte)(fc.GetElementAsNumber(1) * 255 + 0.5);
                        byte g = (byte)(fc.GetElementAsNumber(2) * 255 + 0.5);
                        byte b = (byte)(fc.GetElementAsNumber(3) * 255 + 0.5);
                        
                        retValue = new PdfRgbColor(r, g, b);
                    }
                }

                return retValue;
            }
            set
            {
                if (value != null)
                {
                    // Builds the same DeviceRGB array layout as AuxiliaryColor, so both colors are
                    // decoded by the same rules.
                    var color = new PdfCosArray();
                    color.Add(PdfNames.DeviceRGB);
                    color.Add(new PdfCosNumber((double)value.R / 255));
                    color.Add(new PdfCosNumber((double)value.G / 255));
                    color.Add(new PdfCosNumber((double)value.B / 255));

                    handlerHeader[PdfNames.FC] = color;
                }
                else
                {
                    handlerHeader[PdfNames.FC] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the drawing mode in which the artwork is rendered.
        /// </summary>
        public Pdf3DRenderingMode Mode
        {
            get
            {
                Pdf3DRenderingMode retValue = Pdf3DRenderingMode.Solid;
                // A missing Subtype and any unrecognised name both read as Solid.
                var stringValue = handlerHeader.GetNameValue(PdfNames.Subtype, "Solid");

                if (stringValue == "Solid")
                    retValue = Pdf3DRenderingMode.Solid;
                else if (stringValue == "SolidWireframe")
                    retValue = Pdf3DRenderingMode.SolidWireframe;
                else if (stringValue == "Transparent")
                    retValue = Pdf3DRenderingMode.Transparent;
                else if (stringValue == "TransparentWireframe")
                    retValue = Pdf3DRenderingMode.TransparentWireframe;
                else if (stringValue == "BoundingBox")
                    retValue = Pdf3DRenderingMode.BoundingBox;
                else if (stringValue == "TransparentBoundingBox")
                    retValue = Pdf3DRenderingMode.TransparentBoundingBox;
                else if (stringValue == "TransparentBoundingBoxOutline")
                    retValue = Pdf3DRenderingMode.TransparentBoundingBoxOutline;
                else if (stringValue == "Wireframe")
                    retValue = Pdf3DRenderingMode.Wireframe;
                else if (stringValue == "ShadedWireframe")
                    retValue = Pdf3DRenderingMode.ShadedWireframe;
                else if (stringValue == "HiddenWireframe")
                    retValue = Pdf3DRenderingMode.HiddenWireframe;
                else if (stringValue == "Vertices")
                    retValue = Pdf3DRenderingMode.Vertices;
                else if (stringValue == "ShadedVertices")
                    retValue = Pdf3DRenderingMode.ShadedVertices;
                else if (stringValue == "Illustration")
                    retValue = Pdf3DRenderingMode.Illustration;
                else if (stringValue == "SolidOutline")
                    retValue = Pdf3DRenderingMode.SolidOutline;
                else if (stringValue == "ShadedIllustration")
                    retValue = Pdf3DRenderingMode.ShadedIllustration;

                return retValue;
            }
            set
            {
                // Writes the enum member's name as the Subtype name. Mode therefore round-trips
                // only while each member name equals the string the getter compares.
                handlerHeader[PdfNames.Subtype] = PdfNames.GetMatchingName(value.ToString());
            }
        }

        /// <summary>
        /// Gets or sets the artwork opacity. This value should be in range from 0 to 1.
        /// </summary>
        public double Opacity
        {
            // The 0.5 default matches the constructor's value, so a wrapped dictionary without O
            // reports half opacity.
            get { return handlerHeader.GetNumberValue(PdfNames.O, 0.5); }
            set
            {
                // Clamps to 0..1, so 1.5 is stored as 1 and -0.2 as 0.
                if (value < 0) value = 0;
                if (value > 1) value = 1;

                handlerHeader[PdfNames.O] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets the angle in degree between two face normals below which both faces are shaded under flat shading.
        /// </summary>
        public double CreaseValue
        {
            // The 45 default for a missing CV matches the value the public constructor writes.
            get { return handlerHeader.GetNumberValue(PdfNames.CV, 45.0); }
            set
            {
                // Clamps to 0..360 degrees, so 400 is stored as 360 and -10 as 0.
                if (value < 0) value = 0;
                if (value > 360) value = 360;

                handlerHeader[PdfNames.CV] = new PdfCosNumber(value);
            }
        }
    }
}
