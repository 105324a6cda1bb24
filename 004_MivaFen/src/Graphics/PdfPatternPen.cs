using System;

namespace MivaFen.Graphics
{
    /// <summary>
    /// A class representing Pattern color used as pen paint.
    /// </summary>
    public class PdfPatternPen : PdfPen
    {
        /// <summary>
        /// Paint color for an uncolored pattern. It is never itself a pattern color.
        /// </summary>
        private PdfColor m_paintColor;

        /// <summary>
        /// Creates new instance of PdfPatternPen class.
        /// </summary>
        /// <param name="color">The pattern color.</param>
        /// <param name="width">The pen width.</param>
        public PdfPatternPen(PdfPatternColor color, double width)
            : base(color, width)
        {
            
        }

        /// <summary>
        /// Creates new instance from existing PdfPatternPen instance.
        /// </summary>
        /// <param name="pen">The PdfPatternPen to copy.</param>
        public PdfPatternPen(PdfPatternPen pen)
            : base(pen)
        {
            this.m_paintColor = pen.m_paintColor;
        }
        
        /// <summary>
        /// Gets or sets a brush's color.
        /// </summary>
        public override PdfColor Color
        {
            get
            {
                return this.color;
            }
            set
            {
                // Opposite of the PdfPen rule: only pattern colors pass, and null is rejected.
                if (value == null)
                {
                    throw new ArgumentNullException(Xamarin.Android.FunctionResolver.OpenNode(75901), Xamarin.Android.FunctionResolver.OpenNode(75912));
                }

                PdfPatternColor patternColor = value as PdfPatternColor;

                if (patternColor == null)
                {
                    throw new ArgumentException(Xamarin.Android.FunctionResolver.OpenNode(76228));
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
                // Any non-pattern color is accepted, including null.
                if (value is PdfPatternColor)
                {
                    throw new ArgumentException(Xamarin.Android.FunctionResolver.OpenNode(76080));
                }
                this.m_paintColor = value;
            }
        }
    }
}
