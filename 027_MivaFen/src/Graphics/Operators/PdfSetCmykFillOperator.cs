using System.IO;
using MivaFen.Mono;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    /// Represents k content stream operator.
    /// </summary>
    public class PdfSetCmykFillOperator : PdfContentStreamOperator
    {
        /// <summary>
        /// Each component is kept clamped to the range 0 to 1 by its setter.
        /// </summary>
        private double c;
        private double m;
        private double y;
        private double k;

        /// <summary>
        /// Initializes new instance of PdfSetCmykFillOperator.
        /// </summary>
        public PdfSetCmykFillOperator() : base(PdfContentStreamOperatorType.SetCmykFill)
        { }

        /// <summary>
        /// Initializes new instance of PdfSetCmykFillOperator.
        /// </summary>
        /// <param name="c">Cyan color component value.</param>
        /// <param name="m">Magenta color component value.</param>
        /// <param name="y">Yellow color component value.</param>
        /// <param name="k">Key (black) color component value.</param>
        public PdfSetCmykFillOperator(double c, double m, double y, double k) : base(PdfContentStreamOperatorType.SetCmykFill)
        {
            // Goes through the properties rather than the fields so that constructor values are
            // clamped too, for example -0.2 becomes 0 and 1.5 becomes 1.
            C = c;
            M = m;
            Y = y;
            K = k;
        }

        /// <summary>
        /// Gets or sets cyan color component value.
        /// </summary>
        /// <value>
        /// <see cref="double"/><br/>
        /// The cyan color component value.
        /// </value>
        public double C
        {
            get
            {
                return c;
            }
            set
            {
                // Clamps rather than throws; NaN fails both comparisons and is stored unchanged.
                c = value < 0 ? 0 : (value > 1 ? 1 : value);
            }
        }

        /// <summary>
        /// Gets or sets magenta color component value.
        /// </summary>
        /// <value>
        /// <see cref="double"/><br/>
        /// The magenta color component value.
        /// </value>
        public double M
        {
            get
            {
                return m;
            }
            set
            {
                m = value < 0 ? 0 : (value > 1 ? 1 : value);
            }
        }

        /// <summary>
        /// Gets or sets yellow color component value.
        /// </summary>
        /// <value>
        /// <see cref="double"/><br/>
        /// The yellow color component value.
        /// </value>
        public double Y
        {
            get
            {
                return y;
            }
            set
            {
                y = value < 0 ? 0 : (value > 1 ? 1 : value);
            }
        }

        /// <summary>
        /// Gets or sets key (black) color component value.
        /// </summary>
        /// <value>
        /// <see cref="double"/><br/>
        /// The key (black) color component value.
        /// </value>
        public double K
        {
            get
            {
                return k;
            }
            set
            {
                k = value < 0 ? 0 : (value > 1 ? 1 : value);
            }
        }

        internal override void PublishActivator(Stream stream)
        {
            // Writes c, m, y, k in that order before the operator keyword.
            BookmarkInvoker.Register(stream, new double[] { c, m, y, k });
            base.PublishActivator(stream);
        }
    }
}
