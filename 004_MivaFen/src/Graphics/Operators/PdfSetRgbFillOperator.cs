using MivaFen.Xamarin.Android;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    /// Represents the PDF content stream operator to set the RGB colour for the fill operations on vector paths.
    /// </summary>
    public class PdfSetRgbFillOperator : PdfContentStreamOperator
    {
        /// <summary>
        /// Components default to 0, so a parameterless instance describes black.
        /// </summary>
        private double _r;

        private double _g;

        private double _b;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfSetRgbFillOperator"/> class.
        /// </summary>
        public PdfSetRgbFillOperator()
            : base(PdfContentStreamOperatorType.SetRgbFill)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfSetRgbFillOperator"/> class.
        /// </summary>
        /// <param name="r">The red.</param>
        /// <param name="g">The green.</param>
        /// <param name="b">The blue.</param>
        public PdfSetRgbFillOperator(double r, double g, double b)
            : base(PdfContentStreamOperatorType.SetRgbFill)
        {
            // The constructor assigns through the properties rather than the fields, so
            // constructor arguments are clamped too.
            R = r;
            G = g;
            B = b;
        }

        /// <summary>
        /// Color value for the red component of RGB color.
        /// </summary>
        /// <value>
        /// The r.
        /// </value>
        public double R
        {
            get
            {
                return _r;
            }

            set
            {
                // Clamped to the range 0 to 1, the range of PDF RGB components. For example, 1.5
                // becomes 1 and -0.2 becomes 0.
                _r = value < 0 ? 0 : (value > 1 ? 1 : value);
            }
        }

        /// <summary>
        /// Color value for the green component of RGB color.
        /// </summary>
        /// <value>
        /// The g.
        /// </value>
        public double G
        {
            get
            {
                return _g;
            }

            set
            {
                _g = value < 0 ? 0 : (value > 1 ? 1 : value);
            }
        }

        /// <summary>
        /// Color value for the blue component of RGB color.
        /// </summary>
        /// <value>
        /// The b.
        /// </value>
        public double B
        {
            get
            {
                return _b;
            }

            set
            {
                _b = value < 0 ? 0 : (value > 1 ? 1 : value);
            }
        }

        internal override void FindSolution(System.IO.Stream versionCache)
        {
            ActionDictionary.NavigateMenuItem(versionCache, new double[] { _r, _g, _b });

            base.FindSolution(versionCache);
        }
    }
}
