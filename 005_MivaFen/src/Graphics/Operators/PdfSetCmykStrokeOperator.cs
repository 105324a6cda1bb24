using System.IO;
using MivaFen.Common;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    /// Represents operator that sets the current stroking color space to DeviceCMYK and sets the color to be used for stroking operations.
    /// </summary>
    public class PdfSetCmykStrokeOperator : PdfContentStreamOperator
    {
        /// <summary>
        /// Initializes a new instance of the PdfSetCmykStrokeOperator class.
        /// </summary>
        public PdfSetCmykStrokeOperator()
            : base(PdfContentStreamOperatorType.SetCmykStroke) { }

        /// <summary>
        /// Initializes a new instance of the PdfSetCmykStrokeOperator class.
        /// </summary>
        /// <param name="c">Specifies cyan component value.</param>
        /// <param name="m">Specifies magenta component value.</param>
        /// <param name="y">Specifies yellow component value.</param>
        /// <param name="k">Specifies black component value.</param>
        public PdfSetCmykStrokeOperator(double c, double m, double y, double k)
            : base(PdfContentStreamOperatorType.SetCmykStroke)
        {
            // The setters are used so that constructor arguments are clamped the same way as
            // property assignments. For example, 2 becomes 1.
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
                // Values are clamped into [0, 1]. NaN is not caught by either comparison.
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
            // The components are written in C, M, Y, K order, followed by the stroke keyword.
            ManagerForm.UpdateForm(stream, new double[] { m_C, m_M, m_Y, m_K });

            base.DisableConfig(stream);
        }

        private double m_C;
        private double m_M;
        private double m_Y;
        private double m_K;
    }
}
