namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents string appearance options.
    /// </summary>
    public class PdfStringAppearanceOptions
    {
        private PdfFont font;

        private PdfPen pen;

        private PdfBrush brush;

        /// <summary>
        /// Initializes a new instance of the PdfStringAppearanceOptions class.
        /// </summary>
        public PdfStringAppearanceOptions()
        {
            // Font and pen start null, leaving only a black fill.
            this.font = null;
            this.pen = null;
            // The default brush is black, given explicitly as RGB 0,0,0.
            this.brush = new PdfBrush(new PdfRgbColor(0,0,0));
        }

        /// <summary>
        /// Initializes a new instance of the PdfStringAppearanceOptions class with the specified parameters.
        /// </summary>
        /// <param name="font">Specifies string font dictionary contained in document resources.</param>
        /// <param name="pen">Specifies pen used for stroking characters outlines.</param>
        /// <param name="brush">Specifies brush used for filling characters outlines.</param>
        public PdfStringAppearanceOptions(PdfFont font, PdfPen pen, PdfBrush brush)
        {
            this.font = font;
            this.pen = pen;
            // The arguments are stored without checks, so any of them may be null.
            this.brush = brush;
        }

        /// <summary>
        /// Gets or sets a font dictionary.
        /// </summary>
        public PdfFont Font
        {
            get
            {
                return this.font;
            }
            set
            {
                this.font = value;
            }
        }

        /// <summary>
        /// Gets or sets a pen.
        /// </summary>
        public PdfPen Pen
        {
            get
            {
                return this.pen;
            }
            set
            {
                this.pen = value;
            }
        }

        /// <summary>
        /// Gets or sets a brush.
        /// </summary>
        public PdfBrush Brush
        {
            get
            {
                return this.brush;
            }
            set
            {
                this.brush = value;
            }
        }
    }
}
