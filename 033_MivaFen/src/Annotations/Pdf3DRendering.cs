/*
 * Wraps a 3D render-mode dictionary and exposes its entries as typed properties. Colours are
 * stored as four-element arrays: the DeviceRGB name followed by three components from 0 to 1. The
 * mode is stored as a name built from the enum member. Opacity and crease angle are clamped on
 * write. The getters' fallbacks match the constructor's defaults, so a new instance and a
 * dictionary without these keys read back the same values.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents a 3D annotation rendering mode that determines how a 3D object should be
    /// rendered.
    /// </summary>
    public class Pdf3DRendering
    {
        /// <summary>
        /// Initializes a new instance of the Pdf3DRendering class.
        /// </summary>
        public Pdf3DRendering()
        {
            // Starts a fresh dictionary with type, Solid mode, opacity 0.5 and crease angle 45;
            // the colour entries are left unset, so their getters return null.
            dict = new PdfCosDictionaryContainer();

            dict[PdfNames.Type] = PdfNames._3DRenderMode;
            dict[PdfNames.Subtype] = PdfNames.GetMatchingName("/Solid");
            dict[PdfNames.O] = new PdfCosNumber(0.5);
            dict[PdfNames.CV] = new PdfCosNumber(45);
        }

        /// <summary>
        /// Wraps an existing render-mode dictionary as is, with no defaults added.
        /// </summary>
        internal Pdf3DRendering(PdfCosDictionary dict)
        {
            this.dict = dict;
        }

        internal PdfCosDictionary Dictionary
        {
            get { return dict; }
            // Replacing the dictionary redirects every property to the new one.
            set { dict = value; }
        }

        /// <summary>
        /// Gets or sets the color that shows non illuminated wireframe object led
        /// </summary>	
        public PdfRgbColor AuxiliaryColor
        {
            get
            {
                PdfRgbColor color = null;

                // An /AC value that is missing or is not an array gives null.
                PdfCosArray auxiliaryColorArray = dict[PdfNames.AC] as PdfCosArray;

                if (auxiliaryColorArray != null)
                {
                    // Only the four-element form is read; any other length returns null. Element
                    // 0, the colour space name, is not examined.
                    if (auxiliaryColorArray.Length == 4)
                    {
                        // Each 0–1 component is scaled to a byte, with 0.5 added before truncation
                        // to round it; for example, 0.5 × 255 + 0.5 = 128, so the byte is 128.
                        byte r = (byte)(auxiliaryColorArray.GetElementAsNumber(1) * 255d + 0.5);
                        byte g = (byte)(auxiliaryColorArray.GetElementAsNumber(2) * 255d + 0.5);
                        byte b = (byte)(auxiliaryColorArray.GetElementAsNumber(3) * 255d + 0.5);

                        color = new PdfRgbColor(r, g, b);
                    }
                }

                return color;
            }
            set
            {
                if (value != null)
                {
                    PdfCosArray array = new PdfCosArray();

                    // The colour space name must come first, so that the getter finds the
                    // components at indexes 1 to 3.
                    array.Add(PdfNames.DeviceRGB);
                    // A byte is turned back into the 0–1 range; for example, 128 / 255 gives about
                    // 0.502.
                    array.Add(new PdfCosNumber(value.R / 255.0));
                    array.Add(new PdfCosNumber(value.G / 255.0));
                    array.Add(new PdfCosNumber(value.B / 255.0));

                    dict[PdfNames.AC] = array;
                }
                else
                {
                    // Assigning null clears the auxiliary colour, and the getter then returns
                    // null.
                    dict[PdfNames.AC] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the color that shows illuminated faces of a 3D object
        /// </summary>
        public PdfRgbColor FaceColor
        {
            get
            {
                PdfRgbColor color = null;

                // Same layout and rounding as AuxiliaryColor, but stored under /FC.
                PdfCosArray faceColorArray = dict[PdfNames.FC] as PdfCosArray;

                if (faceColorArray != null)
                {
                    if (faceColorArray.Length == 4)
                    {
                        byte r = (byte)(faceColorArray.GetElementAsNumber(1) * 255d + 0.5);
                        byte g = (byte)(faceColorArray.GetElementAsNumber(2) * 255d + 0.5);
                        byte b = (byte)(faceColorArray.GetElementAsNumber(3) * 255d + 0.5);

                        color = new PdfRgbColor(r, g, b);
                    }
                }

                return color;
            }
            set
            {
                if (value != null)
                {
                    PdfCosArray array = new PdfCosArray();

                    // Written in the same four-element order that the getter expects.
                    array.Add(PdfNames.DeviceRGB);
                    array.Add(new PdfCosNumber(value.R / 255.0));
                    array.Add(new PdfCosNumber(value.G / 255.0));
                    array.Add(new PdfCosNumber(value.B / 255.0));

                    dict[PdfNames.FC] = array;
                }
                else
                {
                    dict[PdfNames.FC] = null;
                }
            }
        }

        ///<summary>
        /// Gets or sets the rendering mode.
        ///</summary>
        public Pdf3DRenderingMode Mode
        {
            get
            {
                // Solid is returned both when /Subtype is missing and when it holds a name not
                // listed below.
                Pdf3DRenderingMode mode = Pdf3DRenderingMode.Solid;

                string subtype = dict.GetName("/Subtype", "/Solid");

                if (subtype == "/Solid")
                {
                    mode = Pdf3DRenderingMode.Solid;
                }
                else if (subtype == "/SolidWireframe")
                {
                    mode = Pdf3DRenderingMode.SolidWireframe;
                }
                else if (subtype == "/Transparent")
                {
                    mode = Pdf3DRenderingMode.Transparent;
                }
                else if (subtype == "/TransparentWireframe")
                {
                    mode = Pdf3DRenderingMode.TransparentWireframe;
                }
                else if (subtype == "/BoundingBox")
                {
                    mode = Pdf3DRenderingMode.BoundingBox;
                }
                else if (subtype == "/TransparentBoundingBox")
                {
                    mode = Pdf3DRenderingMode.TransparentBoundingBox;
                }
                else if (subtype == "/TransparentBoundingBoxOutline")
                {
                    mode = Pdf3DRenderingMode.TransparentBoundingBoxOutline;
                }
                else if (subtype == "/Wireframe")
                {
                    mode = Pdf3DRenderingMode.Wireframe;
                }
                else if (subtype == "/ShadedWireframe")
                {
                    mode = Pdf3DRenderingMode.ShadedWireframe;
                }
                else if (subtype == "/HiddenWireframe")
                {
                    mode = Pdf3DRenderingMode.HiddenWireframe;
                }
                else if (subtype == "/Vertices")
                {
                    mode = Pdf3DRenderingMode.Vertices;
                }
                else if (subtype == "/ShadedVertices")
                {
                    mode = Pdf3DRenderingMode.ShadedVertices;
                }
                else if (subtype == "/Illustration")
                {
                    mode = Pdf3DRenderingMode.Illustration;
                }
                else if (subtype == "/SolidOutline")
                {
                    mode = Pdf3DRenderingMode.SolidOutline;
                }
                else if (subtype == "/ShadedIllustration")
                {
                    mode = Pdf3DRenderingMode.ShadedIllustration;
                }

                return mode;
            }
            set
            {
                // The name is "/" plus the enum member's name, so member names must spell the
                // subtype names exactly; for example, SolidWireframe is stored as /SolidWireframe.
                dict[PdfNames.Subtype] = PdfNames.GetMatchingName("/" + value.ToString());
            }
        }

        ///<summary>
        /// Gets or sets the opacity of a 3D object.
        ///</summary>
        public double Opacity
        {
            // Falls back to 0.5, the constructor's default, when /O is absent.
            get { return dict.GetNumber("/O", 0.5); }
            set
            {
                // Values are clamped to 0–1 before being stored; for example, 1.5 is stored as 1
                // and −0.2 as 0.
                if (value < 0)
                    value = 0;
                if (value > 1)
                    value = 1;

                dict[PdfNames.O] = new PdfCosNumber(value);
            }
        }

        ///<summary>
        /// Gets or sets a crease angle of a 3D object, in degree.
        ///</summary>
        public double CreaseValue
        {
            // Falls back to 45, the constructor's default, when /CV is absent.
            get { return dict.GetNumber("/CV", 45); }
            set
            {
                // Values are clamped to 0–360; for example, 400 is stored as 360.
                if (value < 0)
                    value = 0;
                if (value > 360)
                    value = 360;

                dict[PdfNames.CV] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// All properties read and write this dictionary directly, with no cached copies.
        /// </summary>
        private PdfCosDictionary dict;
    }
}
