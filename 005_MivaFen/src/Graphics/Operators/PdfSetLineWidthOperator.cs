using System.IO;
using MivaFen.Common;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    /// Represents operator that sets the line width in the graphics state. 
    /// </summary>
    public class PdfSetLineWidthOperator : PdfContentStreamOperator
    {
        /// <summary>
        /// Initializes a new instance of the PdfSetLineWidthOperator class.
        /// </summary>
        public PdfSetLineWidthOperator()
            :base(PdfContentStreamOperatorType.SetLineWidth) 
        { }

        /// <summary>
        /// Initializes a new instance of the PdfSetLineWidthOperator class.
        /// </summary>
        /// <param name="w">Line width.</param>
        public PdfSetLineWidthOperator(double w)
            : base(PdfContentStreamOperatorType.SetLineWidth) 
        {
            m_W = w;
        }

        /// <summary>
        /// Gets or sets the line width.
        /// </summary>
        public double W
        {
            get
            {
                return m_W;
            }
            set
            {
                m_W = value;
            }
        }

        internal override void DisableConfig(Stream stream)
        {
            // The width is written unchanged. A zero or negative value is not rejected here.
            ManagerForm.UpdateForm(stream, new double[] { m_W });

            base.DisableConfig(stream);
        }

        private double m_W;
    }
}
