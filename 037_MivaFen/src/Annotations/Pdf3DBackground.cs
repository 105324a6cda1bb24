using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents a PDF 3D background.
    /// </summary>
    public class Pdf3DBackground
    {
        private PdfCosDictionary handlerHeader;

        /// <summary>
        /// Initializes a new instance of the <see cref="Pdf3DBackground" /> class.
        /// </summary>
        public Pdf3DBackground()
        {
            this.handlerHeader = new PdfCosDictionaryContainer();
            // New backgrounds are written as Subtype SC with a DeviceRGB colour space and white,
            // with Extend false.
            this.handlerHeader[PdfNames.Subtype] = PdfNames.SC;
            this.handlerHeader[PdfNames.Type] = PdfNames._3DBG;
            this.handlerHeader[PdfNames.CS] = PdfNames.DeviceRGB;
            this.handlerHeader[PdfNames.EA] = new PdfCosBoolean(false);
            // The default C array starts with the colour space name, then three components, giving
            // four elements.
            PdfCosArray colors = new PdfCosArray(new double[] { 1.0, 1.0, 1.0 });
            colors.Insert(0, PdfNames.DeviceRGB);
            this.handlerHeader[PdfNames.C] = colors;
        }

        internal Pdf3DBackground(PdfCosDictionary handlerHeader)
        {
            this.handlerHeader = handlerHeader;
        }

        internal PdfCosDictionary CosObject
        {
            get
            {
                return this.handlerHeader;
            }
            set
            {
                this.handlerHeader = value;
            }
        }

        /// <summary>
        /// Gets or sets the color of the 3D background.
        /// </summary>
        /// <value>A <see cref="MivaFen.Graphics.PdfRgbColor" /> value that specifies the 3D background color.</value>
        public PdfRgbColor Color
        {
            get
            {
                PdfRgbColor color = null;
                PdfCosArray backgroundColors = this.handlerHeader[PdfNames.C] as PdfCosArray;
                if (backgroundColors != null)
                {
                    // Only three-element arrays are read; the four-element array written by the
                    // constructor reads as null until Color is set.
                    if (backgroundColors.Length == 3)
                    {
                        // The components are rounded to the nearest byte; for example, 0.5 * 255 +
                        // 0.5 = 128.0, which gives 128.
                        byte g = (byte)(backgroundColors.GetElementAsNumber(0) * 255 + 0.5);
                        byte b = (byte)(backgroundColors.GetElementAsNumber(1) * 255 + 0.5);
                        byte r = (byte)(backgroundColors.GetElementAsNumber(2) * 255 + 0.5);
                        // The three components are passed in the order element 0, element 1,
                        // element 2, which is the same order the setter writes.
                        color = new PdfRgbColor(g, b, r);
                    }
                }
                return color;
            }
            set
            {
                if (value != null)
                {
                    // The setter writes three components without a colour space name. For example,
                    // R = 255 is stored as 1.0.
                    PdfCosArray backgroundColor = new PdfCosArray();
                    backgroundColor.Add(new PdfCosNumber(value.R / 255.0));
                    backgroundColor.Add(new PdfCosNumber(value.G / 255.0));
                    backgroundColor.Add(new PdfCosNumber(value.B / 255.0));

                    this.handlerHeader[PdfNames.C] = backgroundColor;
                }
                else
                {
                    // Assigning null removes the C entry, and the getter then returns null.
                    this.handlerHeader[PdfNames.C] = null;
                }
            }
        }
        /// <summary>
        /// Gets or sets a value that specifies whether to extend the <see cref="Color" /> specified by a <see cref="PdfRgbColor" /> object.
        /// </summary>
        /// <value>true to extend the <see cref="Color" />; otherwise, false. The default value is false.</value>
        public bool Extend
        {
            get
            {
                return this.handlerHeader.GetBoolean(PdfNames.EA, false);
            }
            set
            {
                this.handlerHeader[PdfNames.EA] = new PdfCosBoolean(value);
            }
        }
    }
}
