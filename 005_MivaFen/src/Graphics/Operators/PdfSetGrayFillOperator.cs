using System.IO;
using MivaFen.Common;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    /// Represents operator that sets the current nonstroking color space to DeviceGray, 
    /// and sets the gray level to use for nonstroking operations. 0.0 = black, 1.0 = white.
    /// </summary>
    public class PdfSetGrayFillOperator : PdfContentStreamOperator
    {
        /// <summary>
        /// Initializes a new instance of the PdfSetGrayFillOperator class.
        /// </summary>
        public PdfSetGrayFillOperator()
            : base(PdfContentStreamOperatorType.SetGrayFill) 
        { }

        /// <summary>
        /// Initializes a new instance of the PdfSetGrayFillOperator class.
        /// </summary>
        /// <param name="g">Gray value.</param>
        public PdfSetGrayFillOperator(double g)
            : base(PdfContentStreamOperatorType.SetGrayFill)
        {
            // The setter is used so that the constructor value is clamped into [0, 1] as well.
            G = g;
        }

        /// <summary>
        /// Gets or sets gray value. 0.0 = black, 1.0 = white.
        /// </summary>
        public double G
        {
            get
            {
                return m_G;
            }
            set
            {
                // Values are clamped into [0, 1]. For example, -0.5 becomes 0 (black).
                m_G = value < 0 ? 0 : value > 1 ? 1 : value;
            }
        }

        internal override void DisableConfig(Stream stream)
        {
            ManagerForm.UpdateForm(stream, new double[] { m_G });

            base.DisableConfig(stream);
        }

        private double m_G;
    }
}
