namespace MivaFen.Graphics.Text
{
    /// <summary>
    /// Represents the single line of the text.
    /// </summary>
    public class PdfTextLine
    {
        #region Constructors and Destructor

        /// <summary>
        /// Initializes a new instance of the PdfTextLine class.
        /// </summary>
        internal PdfTextLine(string text, PdfVisualRectangle rectangle)
        {
            // The rectangle is stored as given; nothing checks it against the text.
            this._text = text;
            this._rect = rectangle;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the text in this line.
        /// </summary>
        public string Text
        {
            get { return this._text; }
            // Setters are internal so only the library can change a line after it is built.
            internal set { this._text = value; }
        }

        /// <summary>
        /// Gets the line bounding rectangle.
        /// </summary>
        public PdfVisualRectangle Rectangle
        {
            get { return this._rect; }
            internal set { this._rect = value; }
        }

        #endregion
        #region Instance data
        private string _text;
        private PdfVisualRectangle _rect;
        #endregion
    }
}
