namespace MivaFen.Graphics.Operators
{
    using Core;
    using Core.Cos;
    using NetCore;
    using System.IO;

    // Sets the text rendering mode, Tmode, to determine whether showing text causes glyph outlines to be stroked, 
    // filled, used as a clipping boundary, or some combination of these operations.
    public class PdfSetTextRenderingOperator
        : PdfContentStreamOperator
    {
        #region Fields

        private int textRendering;

        #endregion

        #region Public Constructors

        public PdfSetTextRenderingOperator()
            : base(PdfContentStreamOperatorType.SetTextRendering)
        {
        }

        public PdfSetTextRenderingOperator(int textRendering)
            : base(PdfContentStreamOperatorType.SetTextRendering)
        {
            this.textRendering = textRendering;
        }

        #endregion

        #region Public Properties

        public int TextRendering
        {
            get { return textRendering; }

            set
            {
                // Clamps to the range 0 to 7: for example -3 becomes 0 and 9 becomes 7. The
                // constructor bypasses this clamp and stores its argument unchecked.
                textRendering = value >= 0 ? value > 7 ? 7 : value : 0;
            }
        }

        #endregion

        #region Internal Methods

        internal override void Write(Stream stream)
        {
            // Written through a separate integer writer rather than the double writer used by the
            // other operators.
            ContentStreamWriter.WriteIntegers(stream, textRendering);
            base.Write(stream);
        }

        #endregion
    }
}
