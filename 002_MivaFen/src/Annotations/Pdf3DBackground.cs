/*
 * Wraps a 3D background dictionary and converts its /C color between PDF components in the range 0
 * to 1 and byte RGB values. The public constructor fills a new dictionary with a solid-color
 * subtype, DeviceRGB, no extension and white. The internal constructor wraps an existing
 * dictionary as it is, and every property reads and writes that dictionary directly.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Specifies the background of the 3D annotation.
    /// </summary>
    public class Pdf3DBackground
    {
        PdfCosDictionary dictionary;

        /// <summary>
        /// Initializes a new instance of the <see cref="Pdf3DBackground"/> class.
        /// </summary>
        public Pdf3DBackground()
        {
            this.dictionary = new PdfCosDictionaryContainer();
            this.dictionary[PdfNames.Subtype] = PdfNames.SC;
            this.dictionary[PdfNames.Type] = PdfNames._3DBG;
            this.dictionary[PdfNames.CS] = PdfNames.DeviceRGB;
            this.dictionary[PdfNames.EA] = new PdfCosBoolean(false);

            //default background color is white.
            PdfCosArray cosArray = new PdfCosArray(new double[] { 1, 1, 1 });

            this.dictionary[PdfNames.C] = cosArray;
        }

        internal Pdf3DBackground(PdfCosDictionary dictionary)
        {
            this.dictionary = dictionary;
        }

        internal PdfCosDictionary CosDictionary
        {
            get
            {
                return this.dictionary;
            }

            set
            {
                this.dictionary = value;
            }
        }


        /// <summary>
        /// Gets or sets color of the background.
        /// </summary>
        public PdfRgbColor Color
        {
            get
            {
                PdfRgbColor color = null;

                // Returns null when /C is missing, is not an array, or does not hold exactly three
                // elements.
                PdfCosArray cArray = this.dictionary[PdfNames.C] as PdfCosArray;
                if (cArray != null)
                {
                    if (cArray.Length == 3)
                    {
                        // Each component is scaled to 0..255 and rounded by adding 0.5 before the
                        // byte cast truncates, so 0.5 gives 127.5 + 0.5 = 128.
                        byte red = (byte)(cArray.GetElementAsNumber(0) * 255 + 0.5);
                        byte green = (byte)(cArray.GetElementAsNumber(1) * 255 + 0.5);
                        byte blue = (byte)(cArray.GetElementAsNumber(2) * 255 + 0.5);

                        color = new PdfRgbColor(red, green, blue);
                    }
                }

                return color;
            }

            set
            {
                // Null assigns null to /C, and the getter then returns null.
                if (value == null)
                {
                    this.dictionary[PdfNames.C] = null;
                }
                else
                {
                    // Components are written as fractions of 255, so R = 128 becomes about
                    // 0.50196, which the getter turns back into 128.
                    PdfCosArray cArray = new PdfCosArray();
                    cArray.Add(new PdfCosNumber(value.R / 255.0));
                    cArray.Add(new PdfCosNumber(value.G / 255.0));
                    cArray.Add(new PdfCosNumber(value.B / 255.0));

                    this.dictionary[PdfNames.C] = cArray;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the 3D background should extend beyond the clipping rectangle of the 3D annotation.
        /// </summary>
        public bool Extend
        {
            get
            {
                // A missing /EA reads as false, the same value the public constructor writes.
                return this.dictionary.GetKeyValueAsBool("/EA", false);
            }

            set
            {
                this.dictionary[PdfNames.EA] = new PdfCosBoolean(value);
            }
        }
    }
}
