using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Win;

namespace MivaFen.Graphics
{
    /// <summary>
    /// This class is used to create text and fill objects.
    /// </summary>
    public class PdfBrush
    {
        /// <summary>
        ///  Brush color.
        /// </summary>
        protected PdfColor color;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfBrush"/> class with the <see cref="PdfRgbColor"/> set color.
        /// </summary>
        public PdfBrush()
            : this(new PdfRgbColor(0, 0, 0))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfBrush"/> class.
        /// </summary>
        /// <param name="color">The color.</param>
        public PdfBrush(PdfColor color)
        {
            // Goes through the property, not the field, so the pattern color check also applies to
            // the constructor.
            Color = color;
        }

        /// <summary>
        /// Gets or sets the color.
        /// </summary>
        /// <remarks>
        /// Set a system <see cref="PdfPatternColor"/> is prohibited.
        /// </remarks>
        /// <value>
        /// <c>PdfColor</c> the color.
        /// </value>
        public virtual PdfColor Color
        {
            get
            {
                return color;
            }
            set
            {
                // Pattern colors are refused here; a plain brush only takes ordinary colors. Null
                // passes this check and is stored.
                if (value is PdfPatternColor)
                {
                    throw new ArgumentException("Set a system pattern color is prohibited.");
                }

                color = value;
            }
        }
    }
}
