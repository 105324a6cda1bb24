/*
 * Pen restricted to pattern colors, with an extra non-pattern color for uncolored patterns.
 * PdfPen's constructor assigns through the virtual Color property, so the override here runs
 * during construction, and a null or non-pattern color throws there.
 */
using System;

namespace MivaFen.Graphics
{
    public class PdfPatternPen : PdfPen
    {
        public PdfPatternPen(PdfPatternColor color, double width)
            : base(color, width)
        {
            
        }

        /// <summary>
        /// A null pen throws in the base constructor before this body runs. The base copies Color
        /// with Copy(), but the uncolored paint color is assigned by reference here, so both pens
        /// share that object.
        /// </summary>
        public PdfPatternPen(PdfPatternPen pen)
            : base(pen)
        {
            m_uncoloredPatternPenColor = pen.m_uncoloredPatternPenColor;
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
                    throw new ArgumentException("Only a pattern color can be used with a pattern pen.");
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
            // Null is allowed and clears the paint color; only pattern colors are refused.
            set
            {
                if (value is PdfPatternColor)
                {
                    throw new ArgumentException("The paint color for an uncolored pattern cannot be another pattern color.");
                }
                m_uncoloredPatternPenColor = value;
            }
        }

        private PdfColor m_uncoloredPatternPenColor;
    }
}
