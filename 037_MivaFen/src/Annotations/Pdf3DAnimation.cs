using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents a PDF 3D animation style.
    /// </summary>
    public class Pdf3DAnimation
    {
        private PdfCosDictionary handlerHeader;

        /// <summary>
        /// Initializes a new instance of the <see cref="Pdf3DAnimation" /> class.
        /// </summary>
        public Pdf3DAnimation()
        {
            // A new style is created with Subtype None and a multiplier of 1, which matches the
            // getter fallbacks.
            this.handlerHeader = new PdfCosDictionaryContainer();
            this.handlerHeader[PdfNames.Type] = PdfNames._3DAnimationStyle;
            this.handlerHeader[PdfNames.Subtype] = PdfNames.None;
            this.handlerHeader[PdfNames.TM] = new PdfCosNumber(1.0);
        }

        internal Pdf3DAnimation(PdfCosDictionary handlerHeader)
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
        /// Gets or sets a value that specifies the type of 3D animation style.
        /// </summary>
        /// <value>One of the <see cref="MivaFen.Annotations.Pdf3DAnimationStyle" /> values. The default value is <see cref="Pdf3DAnimationStyle.None" />.</value>
        public Pdf3DAnimationStyle Style
        {
            get
            {
                Pdf3DAnimationStyle value = Pdf3DAnimationStyle.None;

                // Unrecognised Subtype names read as None.
                string style = this.handlerHeader.GetName(PdfNames.Subtype, PdfNames.None);
                if (style == PdfNames.None)
                {
                    value = Pdf3DAnimationStyle.None;
                }
                else if (style == PdfNames.Linear)
                {
                    value = Pdf3DAnimationStyle.Linear;
                }
                else if (style == PdfNames.Oscillating)
                {
                    value = Pdf3DAnimationStyle.Oscillating;
                }

                return value;
            }
            set
            {
                // The stored name is the Subtype name that the getter maps to the
                // Pdf3DAnimationStyle member.
                this.handlerHeader[PdfNames.Subtype] = value == Pdf3DAnimationStyle.Linear ? PdfNames.Linear : (value == Pdf3DAnimationStyle.Oscillating ? PdfNames.Oscillating : PdfNames.None);
            }
        }
        /// <summary>
        /// Gets or sets a value that specifies the number of times to play the animation. This shall be a positive integer or zero. The value zero implies that the animation shall play continuously for the time that the 3D artwork is being displayed.
        /// </summary>
        /// <value>The number of times to play the animation. May be zero to play the animation continuously.</value>
        public int PlayCount
        {
            get
            {
                return this.handlerHeader.GetInteger(PdfNames.PC, 0);
            }
            set
            {
                // Negative counts are not rejected here and are stored as given.
                this.handlerHeader[PdfNames.PC] = new PdfCosNumber(value);
            }
        }
        /// <summary>
        /// Gets or sets a value that specifies a time multiplier to apply to the specified duration of the animation.
        /// </summary>
        /// <value>The time multiplier.</value>
        public double TimeMultiplier
        {
            get
            {
                return this.handlerHeader.GetNumber(PdfNames.TM, 1);
            }
            set
            {
                // Zero or negative multipliers are replaced by 1, so the stored TM is always
                // positive.
                if (value <= 0)
                {
                    value = 1;
                }

                this.handlerHeader[PdfNames.TM] = new PdfCosNumber(value);
            }
        }
    }
}
