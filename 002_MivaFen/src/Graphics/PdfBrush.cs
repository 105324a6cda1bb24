using System;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents a brush.
    /// </summary>
    public class PdfBrush
    {
        protected PdfColor color;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfBrush"/> class.
        /// </summary>
        public PdfBrush() : this(new PdfRgbColor(0, 0, 0))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfBrush"/> class.
        /// </summary>
        /// <param name="color">The color.</param>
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
                return this.color;
            }
            set
            {
                // The check runs on every assignment, including the constructor's, so a plain
                // brush can never be created with a pattern color.
                if (value is PdfPatternColor)
                {
                    throw new ArgumentException("A pattern color can be used only with a pattern brush.");
                }
                this.color = value;
            }
        }
    }
}
