using System.IO;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    ///     Represets PDF TL operator.
    /// </summary>
    public class PdfSetTextLeadingOperator : PdfContentStreamOperator
    {
        private double _textLeading;

        /// <summary>
        ///     Initialazes new instance of the PdfSetTextLeadingOperator class.
        /// </summary>
        public PdfSetTextLeadingOperator()
            : base(PdfContentStreamOperatorType.SetTextLeading)
        {
        }

        /// <summary>
        ///     Initialazes new instance of the PdfSetTextLeadingOperator class.
        /// </summary>
        /// <param name="textLeading">Text leading.</param>
        public PdfSetTextLeadingOperator(double textLeading)
            : base(PdfContentStreamOperatorType.SetTextLeading)
        {
            // Leading is stored unchecked; negative or zero values pass through as given.
            _textLeading = textLeading;
        }

        /// <summary>
        ///     Gets or sets the text leading.
        /// </summary>
        public double TextLeading
        {
            get { return _textLeading; }
            set { _textLeading = value; }
        }

        internal override void DisableConfig(Stream pdf)
        {
            // One number operand is written before the keyword.
            NodeEditor.DisconnectForm(pdf, new double[] { _textLeading });
            base.DisableConfig(pdf);
        }
    }
}
