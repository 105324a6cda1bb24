namespace MivaFen.Content
{
    using System;
    using MivaFen.Graphics;

    /// <summary>
    /// Represents the Bates number's appearance options.
    /// </summary>
    public class PdfBatesNumberAppearance
    {
        private PdfFont _font;
        private PdfBrush _brush;
        private PdfPoint _location;
        private PdfStringHorizontalAlign _horizontalAlign;
        private PdfStringVerticalAlign _verticalAlign;

        /// <summary>
        /// Initializes a new instance of the PdfBatesNumberAppearance class.
        /// </summary>
        public PdfBatesNumberAppearance()
        {
            // Defaults are 8-point Helvetica drawn with a default RGB color brush at point (0, 0).
            _font = new PdfStandardFont(PdfStandardFontFace.Helvetica, 8.0);
            _brush = new PdfBrush(new PdfRgbColor());
            _location = new PdfPoint(0.0, 0.0);
        }

        /// <summary>
        /// Gets or sets the Bates number's font.
        /// </summary>
        public PdfFont Font
        {
            get
            {
                return _font;
            }

            // Font, Brush and Location reject null, so WriteBatesNumber can use them without
            // checking.
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("Font");
                }

                _font = value;
            }
        }

        /// <summary>
        /// Gets or sets the Bates number's text brush.
        /// </summary>
        public PdfBrush Brush
        {
            get
            {
                return _brush;
            }

            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("Brush");
                }

                _brush = value;
            }
        }

        /// <summary>
        /// Gets or sets the Bates number's location in a PdfPage instance.
        /// </summary>
        public PdfPoint Location
        {
            get
            {
                return _location;
            }

            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("Location");
                }

                _location = value;
            }
        }

        /// <summary>
        /// Gets or sets the Bates number's text horizontal alignment.
        /// </summary>
        public PdfStringHorizontalAlign HorizontalAlign
        {
            get
            {
                return _horizontalAlign;
            }

            set
            {
                _horizontalAlign = value;
            }
        }

        /// <summary>
        /// Gets or sets the Bates number's text vertical alignment.
        /// </summary>
        public PdfStringVerticalAlign VerticalAlign
        {
            get
            {
                return _verticalAlign;
            }

            set
            {
                _verticalAlign = value;
            }
        }
    }
}
