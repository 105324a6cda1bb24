using System.IO;
using MivaFen.Common;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    /// Represents operator that sets the current nonstroking color space to DeviceCMYK and sets the color to be used for nonstroking operations.
    /// </summary>
    public class PdfSetCmykFillOperator : PdfContentStreamOperator
    {
        /// <summary>
        /// Initializes a new instance of the PdfSetCmykFillOperator class.
        /// </summary>
        public PdfSetCmykFillOperator()
            : base(PdfContentStreamOperatorType.SetCmykFill) { }

        /// <summary>
        /// Initializes a new instance of the PdfSetCmykFillOperator class.
        /// </summary>
        /// <param name="c">Specifies cyan component value.</param>
        /// <param name="m">Specifies magenta component value.</param>
        /// <param name="y">Specifies yellow component value.</param>
        /// <param name="k">Specifies black component value.</param>
        public PdfSetCmykFillOperator(double c, double m, double y, double k)
            : base(PdfContentStreamOperatorType.SetCmykFill) 
        {
            // The properties are assigned rather than the fields, so constructor arguments are
            // clamped too. For example, (1.5, -0.2, 0.3, 0.7) is stored as (1, 0, 0.3, 0.7).
            C = c;
            M = m;
            Y = y;
            K = k;
        }

        /// <summary>
        /// Gets or sets Cyan component value [0.0, 1.0].
        /// </summary>
        public double C
        {
            get
            {
                return m_C;
            }
            set
            {
                // Every component is clamped into [0, 1]. A NaN fails both comparisons and is
                // stored unchanged.
                m_C = value < 0 ? 0 : value > 1 ? 1 : value;
            }
        }

        /// <summary>
        /// Gets or sets Magenta component value [0.0, 1.0].
        /// </summary>
        public double M
        {
            get
            {
                return m_M;
            }
            set
            {
                m_M = value < 0 ? 0 : value > 1 ? 1 : value;
            }
        }

        /// <summary>
        /// Gets or sets Yellow component value [0.0, 1.0].
        /// </summary>
        public double Y
        {
            get
            {
                return m_Y;
            }
            set
            {
                m_Y = value < 0 ? 0 : value > 1 ? 1 : value;
            }
        }

        /// <summary>
        /// Gets or sets Black component value [0.0, 1.0].
        /// </summary>
        public double K
        {
            get
            {
                return m_K;
            }
            set
            {
                m_K = value < 0 ? 0 : value > 1 ? 1 : value;
            }
        }

        internal override void DisableConfig(Stream stream)
        {
            // The order is fixed as C, M, Y, K, followed by the operator keyword.
            ManagerForm.UpdateForm(stream, new double[] { m_C, m_M, m_Y, m_K });

            base.DisableConfig(stream);
        }

        private double m_C;
        private double m_M;
        private double m_Y;
        private double m_K;
    }
}
