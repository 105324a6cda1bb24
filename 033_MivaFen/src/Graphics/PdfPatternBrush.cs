using System;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represent a brush used to fill geometric shapes with a pattern.
    /// </summary>
    public class PdfPatternBrush : PdfBrush
    {
        PdfColor uncoloredPatternPaintColor;

        /// <summary>
        /// Initialize a new instance of PdfPatternBrush class.
        /// </summary>
        /// <param name="color">The pattern color.</param>
        public PdfPatternBrush(PdfPatternColor color)
            : base(color) { }

        /// <summary>
        /// Gets or sets the pattern color of this PdfBrush.
        /// </summary>
        public override PdfColor Color
        {
            // color is the protected field from PdfBrush; the setter lets through only non-null
            // PdfPatternColor values.
            get { return color; }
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

        /// <summary>
        /// Gets or sets paint color when the color is uncolored pattern.
        /// </summary>
        public PdfColor UncoloredPatternPaintColor
        {
            get { return uncoloredPatternPaintColor; }
            set
            {
                // Null is accepted and clears the paint color; only another pattern color is
                // rejected.
                if (value is PdfPatternColor)
                {
                    throw new ArgumentException("The paint color for an uncolored pattern cannot be another pattern color.");
                }
                uncoloredPatternPaintColor = value;
            }
        }
    }
}
