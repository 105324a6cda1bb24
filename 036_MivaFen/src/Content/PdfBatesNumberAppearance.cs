using System;
using MivaFen.Graphics;

namespace MivaFen.Content
{
    /// <summary>
    /// Represents appearance of Bates numbering.
    /// </summary>
    public class PdfBatesNumberAppearance
    {
        private PdfFont font;
        private PdfBrush brush;
        private PdfPoint location;
        private PdfStringHorizontalAlign horizontalAlign;
        private PdfStringVerticalAlign verticalAlign;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfBatesNumberAppearance"/> class.
        /// </summary>
        public PdfBatesNumberAppearance() 
        {
            // Defaults are 8 point Helvetica, a default RGB brush and the origin; the three
            // reference properties reject null so these never become null.
            this.font = new PdfStandardFont(PdfStandardFontFace.Helvetica, 8);
            this.brush = new PdfBrush(new PdfRgbColor());
            this.location = new PdfPoint(0, 0);
        }

        /// <summary>
        /// Gets or sets a font of Bates Number.
        /// </summary>
        public PdfFont Font
        {
            get
            {
                return this.font;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }
                this.font = value;
            }
        }

        /// <summary>
        /// Gets or sets a brush which specifies color of the Bates number.
        /// </summary>
        public PdfBrush Brush
        {
            get
            {
                return this.brush;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }
                this.brush = value;
            }
        }

        /// <summary>
        /// Gets or sets a location of Bates Number.
        /// </summary>
        public PdfPoint Location
        {
            get
            {
                return this.location;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }
                this.location = value;
            }
        }

        /// <summary>
        /// Gets or sets a horizontal alignment of Bates number.
        /// </summary>
        public PdfStringHorizontalAlign HorizontalAlign
        {
            get
            {
                return this.horizontalAlign;
            }
            set
            {
                this.horizontalAlign = value;
            }
        }

        /// <summary>
        /// Gets or sets a vertical alignment of Bates number.
        /// </summary>
        public PdfStringVerticalAlign VerticalAlign
        {
            get
            {
                return this.verticalAlign;
            }
            set
            {
                this.verticalAlign = value;
            }
        }
    }
}
