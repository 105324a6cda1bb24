using System.IO;
using MivaFen.Common;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    /// Represents operator that sets the current stroking color space to DeviceGray, 
    /// and sets the gray level to use for stroking operations. 0.0 = black, 1.0 = white.
    /// </summary>
    public class PdfSetGrayStrokeOperator : PdfContentStreamOperator
    {
        /// <summary>
        /// Initializes a new instance of the PdfSetGrayStrokeOperator class.
        /// </summary>
        public PdfSetGrayStrokeOperator()
            : base(PdfContentStreamOperatorType.SetGrayStroke) 
        { }

        /// <summary>
        /// Initializes a new instance of the PdfSetGrayStrokeOperator class.
        /// </summary>
        /// <param name="g">Gray value.</param>
        public PdfSetGrayStrokeOperator(double g)
            : base(PdfContentStreamOperatorType.SetGrayStroke) 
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
                // Values are clamped into [0, 1]. NaN passes through unchanged.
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
