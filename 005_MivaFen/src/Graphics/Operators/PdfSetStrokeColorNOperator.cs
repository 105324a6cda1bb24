using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    ///     Represets PDF SCN(scn) operator.
    /// </summary>
    public class PdfSetStrokeColorNOperator : PdfContentStreamOperator
    {
        private double[] _colorComponents;
        private PdfCosName _patternID;

        /// <summary>
        ///     Initialazes new instance of the PdfSetStrokeColorNOperator class.
        /// </summary>
        public PdfSetStrokeColorNOperator()
            : base(PdfContentStreamOperatorType.SetStrokeColorN)
        {
        }

        /// <summary>
        ///     Initialazes new instance of the PdfSetStrokeColorNOperator class.
        /// </summary>
        /// <param name="colorComponents">Color components of the color.</param>
        /// <param name="patternID">ID in the pattern color space of the color to be used.</param>
        public PdfSetStrokeColorNOperator(double[] colorComponents, PdfCosName patternID)
            : base(PdfContentStreamOperatorType.SetStrokeColorN)
        {
            _colorComponents = colorComponents;
            _patternID = patternID;
        }

        /// <summary>
        ///     Gets or sets the components of the color.
        /// </summary>
        public double[] ColorComponents
        {
            get { return _colorComponents; }
            set { _colorComponents = value; }
        }

        /// <summary>
        ///     Gets or sets a the ID in the color space to be used.
        /// </summary>
        public PdfCosName PatternID
        {
            get { return _patternID; }
            set { _patternID = value; }
        }

        /// <summary>
        /// Components and the pattern name are each optional; whichever are present precede the
        /// keyword, components first, then the name.
        /// </summary>
        internal override void DisableConfig(Stream pdf)
        {
            if (_colorComponents != null)
            {
                // A null component array writes no numbers; an empty array is passed on unchanged.
                NodeEditor.DisconnectForm(pdf, _colorComponents);
            }

            if (_patternID != null)
            {
                NodeEditor.NavigateProcess(pdf, _patternID.Value);
                // The space keeps the pattern name apart from the operator keyword written next.
                pdf.WriteByte((byte)' ');
            }

            base.DisableConfig(pdf);
        }
    }
}
