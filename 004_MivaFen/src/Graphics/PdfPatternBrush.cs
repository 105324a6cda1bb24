using System;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Pattern color may be used as paint.
    /// </summary>
    public class PdfPatternBrush : PdfBrush
    {
        /// <summary>
        /// Paint color for an uncolored pattern. It is never itself a pattern color.
        /// </summary>
        private PdfColor m_paintColor;

        /// <summary>
        /// Creates new instance of PdfPatternBrush class.
        /// </summary>
        /// <param name="color">The pattern color.</param>
        public PdfPatternBrush(PdfPatternColor color)
            : base(color)
        {
            
        }

        /// <summary>
        /// Gets or sets a color.
        /// </summary>
        public override PdfColor Color
        {
            get
            {
                return this.color;
            }
            set
            {
                // Null and non-pattern colors are rejected, so a color set through this property
                // is always a pattern color.
                if (value == null)
                {
                    throw new ArgumentNullException(Xamarin.Android.FunctionResolver.OpenNode(75901), Xamarin.Android.FunctionResolver.OpenNode(75912));
                }

                PdfPatternColor patternColor = value as PdfPatternColor;

                if (patternColor == null)
                {
                    throw new ArgumentException(Xamarin.Android.FunctionResolver.OpenNode(75971));
                }

                this.color = value;
            }
        }

        /// <summary>
        /// Only valid when painting an uncolored pattern, identifies color.
        /// </summary>
        public PdfColor UncoloredPatternPaintColor
        {
            get
            {
                return this.m_paintColor;
            }
            set
            {
                // Any color except a pattern color is accepted, including null.
                if (value is PdfPatternColor)
                {
                    throw new ArgumentException(Xamarin.Android.FunctionResolver.OpenNode(76080));
                }
                this.m_paintColor = value;
            }
        }
    }
}
