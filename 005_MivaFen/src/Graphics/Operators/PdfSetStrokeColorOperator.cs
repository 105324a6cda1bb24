using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    ///     Represets PDF SC(sc) operator.
    /// </summary>
    public class PdfSetStrokeColorOperator : PdfContentStreamOperator
    {
        private double[] _colorComponents;

        /// <summary>
        ///     Initialazes new instance of the PdfSetStrokeColorOperator class.
        /// </summary>
        public PdfSetStrokeColorOperator()
            : base(PdfContentStreamOperatorType.SetStrokeColor)
        {
        }

        /// <summary>
        ///     Initialazes new instance of the PdfSetStrokeColorOperator class.
        /// </summary>
        public PdfSetStrokeColorOperator(double[] colorComponents)
            : base(PdfContentStreamOperatorType.SetStrokeColor)
        {
            // The constructor stores the array without the null check the property setter makes,
            // so a null can reach the writer this way.
            _colorComponents = colorComponents;
        }

        /// <summary>
        ///     Gets or sets the components of the color.
        /// </summary>
        /// <exception cref="ArgumentNullException">Thrown when value is null.</exception>
        public double[] ColorComponents
        {
            get { return _colorComponents; }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                _colorComponents = value;
            }
        }

        internal override void DisableConfig(Stream pdf)
        {
            // The components are written exactly as held, in array order, followed by the operator
            // keyword.
            NodeEditor.DisconnectForm(pdf, _colorComponents);
            base.DisableConfig(pdf);
        }
    }
}
