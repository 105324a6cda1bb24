using System;

using MivaFen.Graphics;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents a brush.
    /// </summary>
    public class PdfBrush
    {
        /// <summary>
        /// The color of the brush.
        /// </summary>
        protected PdfColor color;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfBrush"/> class.
        /// </summary>
        public PdfBrush()
            : this(new PdfRgbColor(0, 0, 0))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfBrush"/> class using the specified color.
        /// </summary>
        /// <param name="color">the color of the brush.</param>
        public PdfBrush(PdfColor color)
        {
            this.Color = color;
        }

        /// <summary>
        /// Gets or sets the color of the brush.
        /// </summary>
        public virtual PdfColor Color
        {
            get
            {
                return color;
            }
            set
            {
                // Pattern colors are rejected here, so a plain brush always holds a solid color.
                // The constructors go through this check too. Null is not rejected.
                if (value is PdfPatternColor)
                {
                    throw new ArgumentException("A pattern color can be used only with a pattern brush.");
                }
                color = value;
            }
        }
    }
}
