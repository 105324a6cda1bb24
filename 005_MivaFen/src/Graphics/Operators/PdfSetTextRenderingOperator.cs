using System.IO;
using MivaFen.Core;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    ///     Represets PDF Tr operator.
    /// </summary>
    public class PdfSetTextRenderingOperator : PdfContentStreamOperator
    {
        private int _textRenderingMode;

        /// <summary>
        ///     Initializes new instance of the PdfSetTextRenderingOperator class.
        /// </summary>
        public PdfSetTextRenderingOperator()
            : base(PdfContentStreamOperatorType.SetTextRendering)
        {
        }

        /// <summary>
        ///     Initializes new instance of the PdfSetTextRenderingOperator class.
        /// </summary>
        /// <param name="textRendering">Text rendering mode for the text to be drawn.</param>
        public PdfSetTextRenderingOperator(int textRendering) : base(PdfContentStreamOperatorType.SetTextRendering)
        {
            // The constructor writes the field directly, skipping the 0..7 clamp the property
            // applies, so out-of-range modes given here are written unchanged.
            _textRenderingMode = textRendering;
        }

        /// <summary>
        ///     Gets or sets the text rendering mode.
        /// </summary>
        public int TextRendering
        {
            get { return _textRenderingMode; }
            // Values are clamped into 0..7; for example 9 becomes 7 and -3 becomes 0.
            set { _textRenderingMode = value < 0 ? 0 : value > 7 ? 7 : value; }
        }


        internal override void DisableConfig(Stream pdf)
        {
            // The mode is written through the integer writer, unlike the other operators which
            // write doubles.
            NodeEditor.ResolveServer(pdf, new long[] { _textRenderingMode });
            base.DisableConfig(pdf);
        }
    }
}
