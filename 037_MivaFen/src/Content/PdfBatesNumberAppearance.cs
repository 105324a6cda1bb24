namespace MivaFen.Content
{
    using MivaFen.Graphics;
    using System;

    /// <summary>
    /// Represents appearance of Bates number.
    /// </summary>
    public class PdfBatesNumberAppearance
    {
        #region Initialize
        private PdfFont font;
        private PdfBrush brush;
        private PdfPoint location;
        private PdfStringHorizontalAlign horizontalAlign;
        private PdfStringVerticalAlign verticalAlign;
        /// <summary>
        /// Initializes a new instance of PdfBatesNumberAppearance class.
        /// </summary>
        public PdfBatesNumberAppearance()
        {
            font = new PdfStandardFont(PdfStandardFontFace.Helvetica, 8);
            brush = new PdfBrush(new PdfRgbColor());
            location = new PdfPoint(0, 0);
        }

        #endregion

        /// <summary>
        /// Gets or sets font that will be used for bates number.
        /// </summary>
        public PdfFont Font
        {
            get
            {
                return font;
            }
            set
            {
                // The drawing code uses the font on every stamp, so the setter rejects null rather
                // than letting a stamp fail later.
                if (value == null)
                {
                    throw new ArgumentNullException(Wpf.MemoryInfo.BatchBuildMethod(89903));
                }

                font = value;
            }
        }

        /// <summary>
        /// Gets or sets brush that will be used for writing bates number.
        /// </summary>
        public PdfBrush Brush
        {
            get
            {
                return brush;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(Wpf.MemoryInfo.BatchBuildMethod(610655));
                }

                brush = value;
            }
        }

        /// <summary>
        /// Gets or sets location on page where Bates number should be written.
        /// </summary>
        public PdfPoint Location
        {
            get
            {
                return location;
            }
            set
            {
                // The null check only has an effect if PdfPoint is a reference type.
                if (value == null)
                {
                    throw new ArgumentNullException(Wpf.MemoryInfo.BatchBuildMethod(610666));
                }
                location = value;
            }
        }
        /// <summary>
        /// Gets or sets horizontal alignment of string.
        /// </summary>
        public PdfStringHorizontalAlign HorizontalAlign
        {
            get { return horizontalAlign; }
            set { horizontalAlign = value; }
        }

        /// <summary>
        /// Gets or sets vertical alignment of string.
        /// </summary>
        public PdfStringVerticalAlign VerticalAlign
        {
            get { return verticalAlign; }
            set { verticalAlign = value; }
        }
    }
}
