using MivaFen.Xamarin.Android;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    ///     Represents set CMYK fill operator.
    /// </summary>
    public class PdfSetCmykFillOperator : PdfContentStreamOperator
    {
        /// <summary>
        ///     Initializes new instance of the PdfSetCmykFillOperator class.
        /// </summary>
        public PdfSetCmykFillOperator()
            : base(PdfContentStreamOperatorType.SetCmykFill)
        {
        }

        /// <summary>
        ///     Initializes new instance of the PdfSetCmykFillOperator class.
        /// </summary>
        /// <param name="c"> The cyan component.</param>
        /// <param name="m"> The magenta component.</param>
        /// <param name="y"> The yellow component.</param>
        /// <param name="k"> The black component.</param>
        public PdfSetCmykFillOperator(double c, double m, double y, double k)
            : base(PdfContentStreamOperatorType.SetCmykFill)
        {
            // Assigned through the properties, so the constructor arguments are clamped the same
            // way as later assignments.
            C = c;
            M = m;
            Y = y;
            K = k;
        }

        /// <summary>
        ///     Gets or sets the cyan component.
        /// </summary>
        public double C
        {
            get { return cyan; }
            set
            {
                // Clamped into [0, 1], so 1.5 becomes 1 and -0.2 becomes 0. NaN fails both
                // comparisons and is stored unchanged.
                cyan = value < 0 ? 0 : value > 1 ? 1 : value;
            }
        }

        /// <summary>
        ///     Gets or sets the magenta component.
        /// </summary>
        public double M
        {
            get { return magenta; }
            set { magenta = value < 0 ? 0 : value > 1 ? 1 : value; }
        }

        /// <summary>
        ///     Gets or sets the yellow component.
        /// </summary>
        public double Y
        {
            get { return yellow; }
            set { yellow = value < 0 ? 0 : value > 1 ? 1 : value; }
        }

        /// <summary>
        ///     Gets or sets the black component.
        /// </summary>
        public double K
        {
            get { return black; }
            set { black = value < 0 ? 0 : value > 1 ? 1 : value; }
        }

        /// <summary>
        /// Writes the already clamped components in C, M, Y, K order, followed by "k".
        /// </summary>
        internal override void FindSolution(System.IO.Stream stream)
        {
            ActionDictionary.NavigateMenuItem(stream, new[] {cyan, magenta, yellow, black});

            base.FindSolution(stream);
        }

        private double cyan;
        private double magenta;
        private double yellow;
        private double black;
    }
}
