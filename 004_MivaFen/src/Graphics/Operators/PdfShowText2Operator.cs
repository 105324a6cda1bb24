using MivaFen.Content;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.Android;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    /// Represents the PDF content stream operator to show one or more text strings.
    /// </summary>
    public class PdfShowText2Operator : PdfContentStreamOperator
    {
        /// <summary>
        /// The array may mix numbers and strings. In PDF the numbers adjust the position between
        /// neighbouring strings.
        /// </summary>
        private PdfCosArray _value;

        private PdfTextVisualObject _textVisualObject;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfShowText2Operator"/> class.
        /// </summary>
        public PdfShowText2Operator()
            : base(PdfContentStreamOperatorType.ShowText2)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfShowText2Operator"/> class.
        /// </summary>
        /// <param name="text">The text.</param>
        public PdfShowText2Operator(PdfCosArray text)
            : this(text, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfShowText2Operator"/> class.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="textVisualObject">The text visual object.</param>
        internal PdfShowText2Operator(PdfCosArray text, PdfTextVisualObject textVisualObject)
            : base(PdfContentStreamOperatorType.ShowText2)
        {
            _value = text;
            _textVisualObject = textVisualObject;
        }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        /// <value>The text.</value>
        public PdfCosArray Text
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
            if (_value != null)
            {
                // The brackets enclose the whole array. An empty array still yields an empty
                // bracket pair followed by the base output.
                versionCache.WriteByte((byte)'[');

                // Elements of any type other than number or string are skipped silently.
                for (int i = 0; i < _value.Length; i++)
                {
                    if (_value[i].Type == PdfCosObjectType.Number)
                    {
                        // Each number is written on its own, keeping its place between the
                        // neighbouring strings.
                        ActionDictionary.NavigateMenuItem(versionCache, new double[] { (_value[i] as PdfCosNumber).Value });
                    }
                    else if (_value[i].Type == PdfCosObjectType.String)
                    {
                        PdfCosString valueString = ((_value[i] as PdfCosString));

                        // Same rule as for single strings: preset bytes win over converting Value.
                        byte[] valueStringData = valueString.BinaryValue != null ? valueString.BinaryValue : DirectoryInvoker.OrderMenuItem(valueString.Value);

                        valueString.UncheckToolbar(versionCache, valueStringData);
                    }
                }

                versionCache.WriteByte((byte)']');

                base.FindSolution(versionCache);
            }
        }
    }
}
