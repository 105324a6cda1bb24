/*
 * Wraps the dictionary that describes a 3D annotation's background: a color entry and a flag for
 * extending it. The public constructor writes a subtype, a type, the DeviceRGB color space, a
 * false extend flag, and a color array of white components preceded by the color-space name. The
 * internal constructor wraps an existing dictionary unchanged. Color converts between 0–255 byte
 * components and stored 0–1 numbers.
 */
using System;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Win;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents 3D background.
    /// </summary>
    public class Pdf3DBackground
    {
        #region private fields

        private Core.Cos.PdfCosDictionary dictionary;

        #endregion

        #region constructors

        /// <summary>
        /// Initializes a new instance of the Pdf3DBackground class.
        /// </summary>
        public Pdf3DBackground()
        {
            dictionary = new Core.Cos.PdfCosDictionaryContainer();
            dictionary[PdfNames.Subtype] = PdfNames.SC;
            dictionary[PdfNames.Type] = PdfNames._3DBG;
            dictionary[PdfNames.CS] = PdfNames.DeviceRGB;
            dictionary[PdfNames.EA] = new Core.Cos.PdfCosBoolean(false);

            // Three 1.0 components give white; inserting DeviceRGB at index 0 makes the stored
            // array four elements long.
            Core.Cos.PdfCosArray values = new Core.Cos.PdfCosArray(new double[] { 1, 1, 1 });
            values.Insert(0, PdfNames.DeviceRGB);

            dictionary[PdfNames.C] = values;
        }

        internal Pdf3DBackground(Core.Cos.PdfCosDictionary dictionary)
        {
            this.dictionary = dictionary;
        }

        #endregion

        #region internal properties

        internal Core.Cos.PdfCosDictionary Dictionary
        {
            get
            {
                return dictionary;
            }
            set
            {
                dictionary = value;
            }
        }

        #endregion

        #region properties

        /// <summary>
        /// Gets or sets RGB color components as PdfRgbColor. Set it to null, to reset background.
        /// </summary>
        public PdfRgbColor Color
        {
            get
            {
                PdfRgbColor result = null;

                Core.Cos.PdfCosArray values = dictionary[PdfNames.C] as Core.Cos.PdfCosArray;

                if (values != null)
                {
                    // Only a three-element array is read. Any other length, or a missing or
                    // non-array entry, yields null.
                    if (values.Length == 3)
                    {
                        // Each component is scaled to 0–255 and rounded to nearest by adding 0.5
                        // before the cast truncates. For example, 0.5 * 255 = 127.5, and adding
                        // 0.5 gives 128.
                        byte r = (byte)((values.GetElementAsNumber(0) * 255D) + 0.5);
                        byte g = (byte)((values.GetElementAsNumber(1) * 255D) + 0.5);
                        byte b = (byte)((values.GetElementAsNumber(2) * 255D) + 0.5);

                        result = new PdfRgbColor(r, g, b);
                    }
                }

                return result;
            }
            set
            {
                if (value != null)
                {
                    Core.Cos.PdfCosArray components = new Core.Cos.PdfCosArray();

                    // Each byte is divided by 255. For example, R = 128 is stored as about 0.502,
                    // which the getter rounds back to 128.
                    components.Add(new Core.Cos.PdfCosNumber(value.R / 255D));
                    components.Add(new Core.Cos.PdfCosNumber(value.G / 255D));
                    components.Add(new Core.Cos.PdfCosNumber(value.B / 255D));

                    dictionary[PdfNames.C] = components;
                }
                else
                {
                    // Null writes null to the C entry, which is the documented way to reset the
                    // background.
                    dictionary[PdfNames.C] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets whether to extend background over the graphics state,  by default false.
        /// </summary>
        public bool Extend
        {
            get
            {
                // A missing entry reads as false, the same value the constructor writes.
                return dictionary.GetBoolean(StringResources.GetString(487498), false);
            }
            set
            {
                dictionary[PdfNames.EA] = new Core.Cos.PdfCosBoolean(value);
            }
        }

        #endregion
    }
}
