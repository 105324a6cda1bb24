using System.IO;
using MivaFen.Common;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    /// Represents operator that sets the maximum (miter) join in the graphics state.
    /// </summary>
    public class PdfSetMiterLimitOperator : PdfContentStreamOperator
    {
        /// <summary>
        /// Initializes a new instance of the PdfSetMiterLimitOperator class.
        /// </summary>
        public PdfSetMiterLimitOperator()
            : base(PdfContentStreamOperatorType.SetMiterLimit) 
        { }

        /// <summary>
        /// Initializes a new instance of the PdfSetMiterLimitOperator class.
        /// </summary>
        /// <param name="m">Maximum (miter) limit.</param>
        public PdfSetMiterLimitOperator(double m)
            : base(PdfContentStreamOperatorType.SetMiterLimit) 
        {
            m_M = m;
        }

        /// <summary>
        /// Gets or sets the maximum (miter) limit.
        /// </summary>
        public double M
        {
            get
            {
                return m_M;
            }
            set
            {
                m_M = value;
            }
        }

        internal override void DisableConfig(Stream stream)
        {
            // The miter limit is written unchanged. No lower bound is enforced.
            ManagerForm.UpdateForm(stream, new double[] { m_M });

            base.DisableConfig(stream);
        }

        private double m_M;
    }
}
