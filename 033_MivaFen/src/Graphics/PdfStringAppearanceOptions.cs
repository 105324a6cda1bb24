namespace MivaFen.Graphics
{
    /// <summary>
    /// PDF string appearance options.
    /// </summary>
    public class PdfStringAppearanceOptions
    {
        PdfFont m_font;
        PdfPen m_pen;
        PdfBrush m_brush;

        /// <summary>
        /// Constructor, initializes a new instance of the <see cref="PdfStringAppearanceOptions"/> class.
        /// </summary>
        public PdfStringAppearanceOptions()
        {
            m_font = null;
            m_pen = null;
            // By default text is filled in black with no outline pen and no font.
            m_brush = new PdfBrush(new PdfRgbColor(0, 0, 0));
        }

        /// <summary>
        /// Constructor, initializes a new instance of the <see cref="PdfStringAppearanceOptions"/> class using font, pen, and brush.
        /// </summary>
        public PdfStringAppearanceOptions(PdfFont font, PdfPen pen, PdfBrush brush)
        {
            // Values are stored by reference with no null checks.
            m_font = font;
            m_pen = pen;
            m_brush = brush;
        }

        /// <summary>
        /// Gets or sets the font in the text appearance will be created.
        /// </summary>
        public PdfFont Font
        {
            get { return m_font; }
            set { m_font = value; }
        }

        /// <summary>
        /// Gets or sets the pen with which text outline will be painted.
        /// </summary>
        public PdfPen Pen
        {
            get { return m_pen; }
            set { m_pen = value; }
        }

        /// <summary>
        /// Gets or sets the brush with which text fill will be painted.
        /// </summary>
        public PdfBrush Brush
        {
            get { return m_brush; }
            set { m_brush = value; }
        }

    } //end of class PdfStringAppearanceOptions
}
