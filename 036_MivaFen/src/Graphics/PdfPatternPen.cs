using System;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Pattern pen.
    /// </summary>
    public class PdfPatternPen : PdfPen
    {
        /// <summary>
        /// Initializes a new instance of the PdfPatternPen class with the specified pattern color and width.
        /// </summary>
        /// <param name="color">Specifies the PdfColor of this PdfPen. The value of this parameter can not be null.</param>
        /// <param name="width">Specifies the width of this Pen.</param>
        public PdfPatternPen(PdfPatternColor color, double width) : base(color, width)
        {
        }

        /// <summary>
        /// Initializes a new instance of the PdfPatternPen class by copying attributes from another PdfPatternPen.
        /// </summary>
        /// <param name="pen">The PdfPatternPen to copy. The value of this parameter can not be null.</param>
        public PdfPatternPen(PdfPatternPen pen) : base(pen)
        {
            
        }

        /// <summary>
        /// Gets or sets the pattern color of this pen.
        /// </summary>
        public override PdfColor Color
        {
            // The base constructor assigns through this override, so a non-pattern color passed in
            // also throws here.
            get
            {
                return this.color;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value", "The color value can not be null.");
                }
                // Only pattern colors are accepted, the opposite of the rule in PdfPen.Color.
                if (!(value is PdfPatternColor))
                {
                    throw new ArgumentException("PdfPatternPen accepts PdfPatternColors only.");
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
                // Null is accepted; only pattern colors are rejected.
                if (value is PdfPatternColor)
                {
                    throw new ArgumentException("Pattern colors can not be used as uncolored paint colors.");
                }
                this.uncoloredPaintColor = value;
            }
        }
    }
}
