using System;
using System.IO;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    ///     Represets PDF TJ operator.
    /// </summary>
    public class PdfShowText2Operator : PdfContentStreamOperator
    {
        private PdfTextVisualObject _textVisualObject;
        private PdfCosArray _text;

        /// <summary>
        ///     Initialazes new instance of the PdfShowText2Operator class.
        /// </summary>
        public PdfShowText2Operator()
            : base(PdfContentStreamOperatorType.ShowText2)
        {
        }

        /// <summary>
        ///     Initialazes new instance of the PdfShowText2Operator class.
        /// </summary>
        /// <param name="text">Array of strings and positioning numbers to be shown.</param>
        public PdfShowText2Operator(PdfCosArray text) : this(text, null)
        {
        }

        /// <summary>
        /// The visual object is only kept for the TextVisualObject property; writing does not use
        /// it.
        /// </summary>
        internal PdfShowText2Operator(PdfCosArray text, PdfTextVisualObject textVisualObject)
            : base(PdfContentStreamOperatorType.ShowText2)
        {
            _text = text;
            _textVisualObject = textVisualObject;
        }

        /// <summary>
        ///     Gets or sets the text.
        /// </summary>
        public PdfCosArray Text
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
            // A null array writes nothing, not even empty brackets or the keyword; an empty array
            // writes brackets and the keyword.
            if (_text != null)
            {
                pdf.WriteByte((byte)'[');

                for (int i = 0; i < _text.Length; i++)
                {
                    // Only numbers and strings are written; elements of any other type are
                    // silently dropped from the output.
                    if (_text[i].Type == PdfCosObjectType.Number)
                    {
                        NodeEditor.DisconnectForm(pdf, new double[] { ((PdfCosNumber)_text[i]).Value });
                    }
                    else if (_text[i].Type == PdfCosObjectType.String)
                    {
                        var str = (PdfCosString)_text[i];

                        // Raw bytes are preferred when present; otherwise the bytes come from the
                        // string value.
                        byte[] bs = str.BinaryValue ?? ConditionTable.ResolveServer(str.Value);

                        str.OrderMenu(pdf, bs);
                    }
                }

                pdf.WriteByte((byte)']');
                base.DisableConfig(pdf);
            }
        }
    }
}
