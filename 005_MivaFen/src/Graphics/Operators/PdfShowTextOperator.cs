using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.iOS;
using System.IO;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    ///     Represets PDF Tj operator.
    /// </summary>
    public class PdfShowTextOperator : PdfContentStreamOperator
    {
        private PdfTextVisualObject _textVisualObject;
        private PdfCosString _text;

        /// <summary>
        ///     Initialazes new instance of the PdfShowTextOperator class.
        /// </summary>
        public PdfShowTextOperator()
            : base(PdfContentStreamOperatorType.ShowText)
        {
        }

        /// <summary>
        ///     Initialazes new instance of the PdfShowTextOperator class.
        /// </summary>
        /// <param name="text">Text to be shown.</param>
        public PdfShowTextOperator(PdfCosString text) : this(text, null)
        {
        }

        internal PdfShowTextOperator(PdfCosString text, PdfTextVisualObject textVisualObject)
            : base(PdfContentStreamOperatorType.ShowText)
        {
            _text = text;
            _textVisualObject = textVisualObject;
        }

        /// <summary>
        ///     Gets or sets the text to set shown.
        /// </summary>
        public PdfCosString Text
        {
            get { return _text; }
            set { _text = value; }
        }

        /// <summary>
        ///     Gets the associated PdfTextVisualObject.
        /// </summary>
        public PdfTextVisualObject TextVisualObject
        {
            get { return _textVisualObject; }
        }

        internal override void DisableConfig(Stream pdf)
        {
            // With null text nothing is written.
            if (_text != null)
            {
                // Raw bytes take precedence; otherwise they are obtained from the string value.
                byte[] bs = _text.BinaryValue ?? ConditionTable.ResolveServer(_text.Value);

                _text.OrderMenu(pdf, bs);
                base.DisableConfig(pdf);
            }
        }
    }
}
