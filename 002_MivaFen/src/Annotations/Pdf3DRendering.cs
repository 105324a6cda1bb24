/*
 * Exposes the render-mode dictionary of 3D artwork as typed properties, reading and writing the
 * dictionary directly on each access. Colours are held as four-element arrays: the DeviceRGB
 * colour space name followed by three components in the range 0 to 1, converted to and from byte
 * RGB values. The render mode is stored as a name whose text is "/" plus the enum member name.
 * Numeric properties clamp their input to a range. The public constructor writes the same defaults
 * that the getters assume when entries are missing.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represent Pdf3D rendering attributes.
    /// </summary>
    public class Pdf3DRendering
    {
        /// <summary>
        /// Shared by every property. The public constructor fills it with defaults and the internal
        /// one wraps an existing dictionary. CosDictionary can swap it out, after which all
        /// properties act on the new dictionary.
        /// </summary>
        private PdfCosDictionary dictionary;

        /// <summary>
        /// Gets or sets the color of bounding box.
        /// </summary>
        public PdfRgbColor AuxiliaryColor
        {
            get
            {
                PdfRgbColor returnValue = null;
                PdfCosArray color = dictionary[PdfNames.AC] as PdfCosArray;
                if (color != null)
                {
                    // Only a four-element array is decoded; element 0 is skipped as the colour
                    // space name, and any other length yields null.
                    if (color.Length == 4)
                    {
                        // Each 0 to 1 component is scaled to 0 to 255 and rounded by adding 0.5
                        // before truncation, e.g. 0.5 gives 128.0 and becomes 128.
                        byte r = (byte)(color.GetElementAsNumber(1) * 255 + 0.5);
                        byte g = (byte)(color.GetElementAsNumber(2) * 255 + 0.5);
                        byte b = (byte)(color.GetElementAsNumber(3) * 255 + 0.5);

                        returnValue = new PdfRgbColor(r, g, b);
                    }
                }

                return returnValue;
            }

            set
            {
                if (value != null)
                {
                    PdfCosArray rgbArray = new PdfCosArray();
                    rgbArray.Add(PdfNames.DeviceRGB);
                    // Components are written as fractions of 255, e.g. 128 becomes about 0.50196,
                    // which the getter turns back into 128.
                    rgbArray.Add(new PdfCosNumber((double)value.R / 255));
                    rgbArray.Add(new PdfCosNumber((double)value.G / 255));
                    rgbArray.Add(new PdfCosNumber((double)value.B / 255));
                    dictionary[PdfNames.AC] = rgbArray;
                }
                else
                {
                    // Setting null removes the colour entry, so the getter returns null
                    // afterwards.
                    dictionary[PdfNames.AC] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the face color of the back artwork.
        /// </summary>
        public PdfRgbColor FaceColor
        {
            get
            {
                PdfRgbColor returnValue = null;
                PdfCosArray color = dictionary[PdfNames.FC] as PdfCosArray;
                if (color != null)
                {
                    // Same four-element layout and decoding as AuxiliaryColor, read from the FC
                    // entry instead.
                    if (color.Length == 4)
                    {
                        byte r = (byte)(color.GetElementAsNumber(1) * 255 + 0.5);
                        byte g = (byte)(color.GetElementAsNumber(2) * 255 + 0.5);
                        byte b = (byte)(color.GetElementAsNumber(3) * 255 + 0.5);

                        returnValue = new PdfRgbColor(r, g, b);
                    }
                }

                return returnValue;
            }

            set
            {
                if (value != null)
                {
                    // Encodes like AuxiliaryColor: the DeviceRGB name followed by R, G and B
                    // divided by 255.
                    PdfCosArray rgbArray = new PdfCosArray();
                    rgbArray.Add(PdfNames.DeviceRGB);
                    rgbArray.Add(new PdfCosNumber((double)value.R / 255));
                    rgbArray.Add(new PdfCosNumber((double)value.G / 255));
                    rgbArray.Add(new PdfCosNumber((double)value.B / 255));
                    dictionary[PdfNames.FC] = rgbArray;
                }
                else
                {
                    dictionary[PdfNames.FC] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the 3D render mode.
        /// </summary>
        public Pdf3DRenderingMode Mode
        {
            get
            {
                Pdf3DRenderingMode returnValue = Pdf3DRenderingMode.Solid;
                // A missing Subtype is treated as "/Solid", and any name not listed below also
                // leaves the initial Solid value.
                string mode = dictionary.GetKeyValueAsString(PdfNames.Subtype, "/Solid");

                if (mode == "/Solid")
                {
                    returnValue = Pdf3DRenderingMode.Solid;
                }
                else if (mode == "/SolidWireframe")
                {
                    returnValue = Pdf3DRenderingMode.SolidWireframe;
                }
                else if (mode == "/Transparent")
                {
                    returnValue = Pdf3DRenderingMode.Transparent;
                }
                else if (mode == "/TransparentWireframe")
                {
                    returnValue = Pdf3DRenderingMode.TransparentWireframe;
                }
                else if (mode == "/BoundingBox")
                {
                    returnValue = Pdf3DRenderingMode.BoundingBox;
                }
                else if (mode == "/TransparentBoundingBox")
                {
                    returnValue = Pdf3DRenderingMode.TransparentBoundingBox;
                }
                else if (mode == "/TransparentBoundingBoxOutline")
                {
                    returnValue = Pdf3DRenderingMode.TransparentBoundingBoxOutline;
                }
                else if (mode == "/Wireframe")
                {
                    returnValue = Pdf3DRenderingMode.Wireframe;
                }
                else if (mode == "/ShadedWireframe")
                {
                    returnValue = Pdf3DRenderingMode.ShadedWireframe;
                }
                else if (mode == "/HiddenWireframe")
                {
                    returnValue = Pdf3DRenderingMode.HiddenWireframe;
                }
                else if (mode == "/Vertices")
                {
                    returnValue = Pdf3DRenderingMode.Vertices;
                }
                else if (mode == "/ShadedVertices")
                {
                    returnValue = Pdf3DRenderingMode.ShadedVertices;
                }
                else if (mode == "/Illustration")
                {
                    returnValue = Pdf3DRenderingMode.Illustration;
                }
                else if (mode == "/SolidOutline")
                {
                    returnValue = Pdf3DRenderingMode.SolidOutline;
                }
                else if (mode == "/ShadedIllustration")
                {
                    returnValue = Pdf3DRenderingMode.ShadedIllustration;
                }

                return returnValue;
            }
            // Relies on each enum member name matching its PDF name, e.g. SolidWireframe becomes
            // "/SolidWireframe", the same strings the getter compares against.
            set { dictionary[PdfNames.Subtype] = PdfNames.GetMatchingName("/" + value.ToString()); }
        }

        /// <summary>
        /// Gets or sets the artwork opacity.
        /// </summary>
        public double Opacity
        {
            // The fallback of 0.5 matches the value the public constructor writes.
            get { return dictionary.GetKeyValueAsNumber(PdfNames.O, 0.5); }

            set
            {
                // Clamps to the range 0 to 1, e.g. 1.2 is stored as 1.
                if (value < 0)
                {
                    value = 0;
                }
                if (value > 1)
                {
                    value = 1;
                }

                dictionary[PdfNames.O] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets the crease value that is an angle in the range 0 to 360.
        /// </summary>
        public double CreaseValue
        {
            // Defaults to 45 when absent, the same value the public constructor writes.
            get { return dictionary.GetKeyValueAsNumber(PdfNames.CV, 45); }

            set
            {
                // Clamps to 0 to 360 degrees, e.g. -10 is stored as 0 and 400 as 360.
                if (value < 0)
                {
                    value = 0;
                }
                if (value > 360)
                {
                    value = 360;
                }

                dictionary[PdfNames.CV] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Instantiate a new object.
        /// </summary>
        public Pdf3DRendering()
        {
            dictionary = new PdfCosDictionaryContainer();

            // Writes the type name plus explicit Solid, 0.5 opacity and 45 crease entries,
            // matching the getters' fallbacks.
            dictionary[PdfNames.Type] = PdfNames._3DRenderMode;
            dictionary[PdfNames.Subtype] = PdfNames.GetMatchingName("/Solid");
            dictionary[PdfNames.O] = new PdfCosNumber(0.5);
            dictionary[PdfNames.CV] = new PdfCosNumber(45);
        }

        // Constructor to "open" object.
        internal Pdf3DRendering(PdfCosDictionary dictionary)
        {
            // Adopts the dictionary without adding entries; absent keys read as the getter
            // defaults.
            this.dictionary = dictionary;
        }

        // Expose internal data structure.
        internal PdfCosDictionary CosDictionary
        {
            get { return dictionary; }
            set { dictionary = value; }
        }
    }
}
