using System;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents a drawing brush that can be used with pattern colors.
    /// </summary>
    public class PdfPatternBrush : PdfBrush
    {
        /// <summary>
        /// Initializes a new instance of the PdfPatternBrush class with the specified pattern color.
        /// </summary>
        /// <param name="color">Specifies the pattern color of this brush.</param>
        public PdfPatternBrush(PdfPatternColor color) : base(color)
        {
        }

        /// <summary>
        /// Gets or sets the pattern color of this brush.
        /// </summary>
        public override PdfColor Color
        {
            get
            {
                return this.color;
            }
            set
            {
                // Null is rejected here, unlike PdfPen.Color, which allows it.
                if (value == null)
                {
                    throw new ArgumentNullException("value", "The color value can not be null.");
                }
                if (!(value is PdfPatternColor))
                {
                    throw new ArgumentException("PdfPatternBrush accepts PdfPatternColors only.");
                }
                this.color = value;
            }
        }

        private PdfColor uncoloredPaintColor;

        /// <summary>
        /// Gets or sets the color used to paint uncolored patterns.
        /// </summary>
        public PdfColor UncoloredPatternPaintColor
        {
            get
            {
                return this.uncoloredPaintColor;
            }
            set
            {
                // Null is accepted, and leaves no uncolored paint color.
                if (value is PdfPatternColor)
                {
                    throw new ArgumentException("Pattern colors can not be used as uncolored paint colors.");
                }
                this.uncoloredPaintColor = value;
            }
        }
    }
}
