using MivaFen.Content;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.Android;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    /// Represents the PDF content stream operator to show one or more text strings to current text position.
    /// </summary>
    public class PdfShowTextOperator : PdfContentStreamOperator
    {
        /// <summary>
        /// The text is the single operand. The visual object is only exposed through
        /// TextVisualObject and is not written.
        /// </summary>
        private PdfCosString _value;

        private PdfTextVisualObject _textVisualObject;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfShowTextOperator"/> class.
        /// </summary>
        public PdfShowTextOperator()
            : base(PdfContentStreamOperatorType.ShowText)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfShowTextOperator"/> class.
        /// </summary>
        /// <param name="text">The text.</param>
        public PdfShowTextOperator(PdfCosString text)
            : this(text, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfShowTextOperator"/> class.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="textVisualObject">The text visual object.</param>
        internal PdfShowTextOperator(PdfCosString text, PdfTextVisualObject textVisualObject)
            : base(PdfContentStreamOperatorType.ShowText)
        {
            _value = text;
            _textVisualObject = textVisualObject;
        }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        /// <value>The text.</value>
        public PdfCosString Text
        {
            get
            {
                return _value;
            }

            set
            {
                _value = value;
            }
        }

        /// <summary>
        /// Gets the text visual object.
        /// </summary>
        /// <value>The text visual object.</value>
        public PdfTextVisualObject TextVisualObject
        {
            get
            {
                return _textVisualObject;
            }
        }

        internal override void FindSolution(System.IO.Stream versionCache)
        {
            // A null text suppresses the whole output, including the base call.
            if (_value != null)
            {
                // BinaryValue, when set, is written as is. Otherwise the string Value is converted
                // first.
                byte[] valueBinaryValue = _value.BinaryValue != null ? _value.BinaryValue : DirectoryInvoker.OrderMenuItem(_value.Value);

                _value.UncheckToolbar(versionCache, valueBinaryValue);

                // Runs after the text so the operand precedes whatever the base appends.
                base.FindSolution(versionCache);
            }
        }
    }
}
