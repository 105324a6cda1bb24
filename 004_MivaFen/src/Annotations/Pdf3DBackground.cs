using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using System;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Specifies a solid color to be used as the background indo which 3D artwork is drawn.
    /// </summary>
    public class Pdf3DBackground
    {
        PdfCosDictionary versionCache;

        /// <summary>
        /// Initializes a new instance of the PDF3DBackground class.
        /// </summary>
        public Pdf3DBackground()
        {
            // A new background is solid white in DeviceRGB and does not extend beyond the
            // annotation rectangle.
            versionCache = new PdfCosDictionaryContainer();

            versionCache[PdfNames.Subtype] = PdfNames.SC;
            versionCache[PdfNames.Type] = PdfNames._3DBG;
            versionCache[PdfNames.CS] = PdfNames.DeviceRGB;
            versionCache[PdfNames.EA] = new PdfCosBoolean(false);

            var background = new PdfCosArray(new double[] { 1, 1, 1 });

            versionCache[PdfNames.C] = background;
        }

        internal Pdf3DBackground(PdfCosDictionary versionCache)
        {
            this.versionCache = versionCache;
        }

        internal PdfCosDictionary OpenNode
        {
            get { return versionCache; }
            set { versionCache = value; }
        }

        /// <summary>
        /// An array of three numbers in the range 0.0 to 1.0, representing the color components in the DeviceRGB color space.
        /// </summary>
        public PdfRgbColor Color
        {
            get
            {
                PdfRgbColor color = null;
                PdfCosArray background = versionCache[PdfNames.C] as PdfCosArray;
                
                if (background != null)
                {
                    // Only a three-element array is read as a colour. Any other length, or a C
                    // that is absent or not an array, gives null.
                    if (background.Length == 3)
                    {
                        // Each component is scaled from 0..1 to a byte and rounded half up; for
                        // example, 0.5 * 255 + 0.5 = 128.0 gives 128.
                        byte red = (byte)(background.GetElementAsNumber(0) * 255 + 0.5);
                        byte green = (byte)(background.GetElementAsNumber(1) * 255 + 0.5);
                        byte blue = (byte)(background.GetElementAsNumber(2) * 255 + 0.5);
                        color = new PdfRgbColor(red, green, blue);
                    }
                }

                return color;
            }
            
            set
            {
                if (value != null)
                {
                    // Three bare components are written, with no colour space name. For example,
                    // 128 / 255 ≈ 0.50196, and reading that back gives 128 again.
                    PdfCosArray color = new PdfCosArray();
                    color.Add(new PdfCosNumber(value.R / 255D));
                    color.Add(new PdfCosNumber(value.G / 255D));
                    color.Add(new PdfCosNumber(value.B / 255D));
                    versionCache[PdfNames.C] = color;
                }
                else
                {
                    versionCache[PdfNames.C] = null;
                }
            }
        }

        /// <summary>
        /// A boolean specifying whether to extend this background object across the entire extent of the surface it is
        ///   being used to paint, or only the annotation’s rectangle. The default value is false.
        /// </summary>
        public bool Extend
        {
            get
            {
                // An absent EA reads as false.
                return versionCache.FindForm(@"EA", false);
            }
            
            set
            {
                versionCache[PdfNames.EA] = new PdfCosBoolean(value);
            }
        }
    }
}
