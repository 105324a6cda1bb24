using System;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Defines an object used to draw lines and curves using a pattern.
    /// </summary>
    public class PdfPatternPen : PdfPen
    {
        PdfColor uncoloredPatternPaintColor;

        /// <summary>
        /// Initialize a new instance of PdfPatternPen class.
        /// </summary>
        /// <param name="color">The pattern color.</param>
        /// <param name="width">The width of the PdfPatternPen, in points.</param>
        public PdfPatternPen(PdfPatternColor color, double width)
            : base(color, width) { }

        /// <summary>
        /// Initializes a new instance of the PdfPatternPen class using another pattern pen.
        /// </summary>
        /// <param name="pen">The pattern pen to copy.</param>
        public PdfPatternPen(PdfPatternPen pen)
            : base(pen) { }

        /// <summary>
        /// Gets or sets the pattern color of this PdfPatternPen.
        /// </summary>
        public override PdfColor Color
        {
            // The override replaces PdfPen's check, which rejects pattern colors, with one that
            // requires them.
            get { return color; }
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

        /// <summary>
        /// Gets or sets paint color when the color is uncolored pattern.
        /// </summary>
        public PdfColor UncoloredPatternPaintColor
        {
            get { return uncoloredPatternPaintColor; }
            set
            {
                // Null is accepted; only a nested pattern color is refused.
                if (value is PdfPatternColor)
                {
                    throw new ArgumentException("The paint color for an uncolored pattern cannot be another pattern color.");
                }
                uncoloredPatternPaintColor = value;
            }
        }
    }
}
