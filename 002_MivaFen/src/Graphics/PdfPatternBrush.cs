/*
 * Brush restricted to pattern colors: its Color setter throws for null and for any non-pattern
 * color. UncoloredPatternPaintColor holds an extra color used with uncolored patterns. That setter
 * accepts any non-pattern color, including null, and throws only for a pattern color.
 */
using System;

namespace MivaFen.Graphics
{
    public class PdfPatternBrush : PdfBrush
    {
        public PdfPatternBrush(PdfPatternColor color)
            : base(color)
        {

        }

        public override PdfColor Color 
        {
            get
            {
                return color;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("Color", "Pattern color cannot be null.");
                }
                if (!(value is PdfPatternColor))
                {
                    throw new ArgumentException("Only a pattern color can be used with a pattern brush.");
                }
                color = value;
            }
        }

        public PdfColor UncoloredPatternPaintColor
        {
            get
            {
                return m_uncoloredPatternPenColor;
            }
            set
            {
                if (value is PdfPatternColor)
                {
                    throw new ArgumentException("The paint color for an uncolored pattern cannot be another pattern color.");
                }
                m_uncoloredPatternPenColor = value;
            }
        }

        /// <summary>
        /// Stays null until it is assigned.
        /// </summary>
        private PdfColor m_uncoloredPatternPenColor;
    }
}
