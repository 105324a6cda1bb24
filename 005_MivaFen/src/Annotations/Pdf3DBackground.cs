using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents 3D annotation background for the current view and the “default” view of some 3D artwork types.
    /// </summary>
    public class Pdf3DBackground
    {
        private PdfCosDictionary baseField;

        /// <summary>
        /// Initializes a new instance of the <see cref="Pdf3DBackground"/> class.
        /// </summary>
        public Pdf3DBackground()
        {
            // The default is a solid white background in DeviceRGB, not extended to the whole
            // annotation area.
            this.baseField = new PdfCosDictionaryContainer();
            this.baseField[PdfNames.Subtype] = PdfNames.SC;
            this.baseField[PdfNames.Type] = PdfNames._3DBG;
            this.baseField[PdfNames.CS] = PdfNames.DeviceRGB;
            this.baseField[PdfNames.EA] = new PdfCosBoolean(false);
            var bgColor = new PdfCosArray(new double[] { 1, 1, 1 });
            this.baseField[PdfNames.C] = bgColor;
        }

        internal Pdf3DBackground(PdfCosDictionary nodeInitialized)
        {
            this.baseField = nodeInitialized;
        }

        internal PdfCosDictionary NavigateProcess { get { return this.baseField; } set { this.baseField = value; } }

        /// <summary>
        /// Gets or sets the background color. Set to null to clear the background color.
        /// </summary>
        public PdfRgbColor Color
        {
            get
            {
                PdfRgbColor returnValue = null;
                var backgroundColor = this.baseField[PdfNames.C] as PdfCosArray;
                if (backgroundColor != null)
                {
                    // Any array length other than 3 makes the getter return null rather than a
                    // partial color.
                    if (backgroundColor.Length == 3)
                    {
                        // Components in 0..1 are scaled and rounded to a byte. For example, 0.5 *
                        // 255 + 0.5 = 128.
                        var r = (byte)(backgroundColor.GetElementAsNumber(0) * 255 + 0.5);
                        var g = (byte)(backgroundColor.GetElementAsNumber(1) * 255 + 0.5);
                        var b = (byte)(backgroundColor.GetElementAsNumber(2) * 255 + 0.5);
                        returnValue = new PdfRgbColor(r, g, b);
                    }
                }
                return returnValue;
            }
            set
            {
                if (value != null)
                {
                    var backgroundColor = new PdfCosArray();
                    // Bytes are divided by 255 into the 0..1 range. For example, 128 becomes about
                    // 0.502, which reads back as 128.
                    backgroundColor.Add(new PdfCosNumber(((double)value.R) / 255));
                    backgroundColor.Add(new PdfCosNumber(((double)value.G) / 255));
                    backgroundColor.Add(new PdfCosNumber(((double)value.B) / 255));
                    this.baseField[PdfNames.C] = backgroundColor;
                }
                else
                {
                    this.baseField[PdfNames.C] = null;
                }
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether to extend the color to the whole annotation area.
        /// </summary>
        public bool Extend
        {
            get
            {
                // A missing extend flag reads as false, which matches the constructor's default.
                return this.baseField.ResolveAssistant(SelectionResolver.NavigateProcess(452834), false);
            }
            set
            {
                this.baseField[PdfNames.EA] = new PdfCosBoolean(value);
            }
        }
    }
}
