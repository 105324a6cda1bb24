using System.IO;
using MivaFen.Common;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    /// Represents operator that sets the line cap style in the graphics state.
    /// </summary>
    public class PdfSetLineCapOperator : PdfContentStreamOperator
    {
        /// <summary>
        /// Initializes a new instance of the PdfSetLineCapOperator class.
        /// </summary>
        public PdfSetLineCapOperator()
            : base(PdfContentStreamOperatorType.SetLineCap) { }

        /// <summary>
        /// Initializes a new instance of the PdfSetLineCapOperator class.
        /// </summary>
        /// <param name="lineCap">Line cap style.</param>
        public PdfSetLineCapOperator(PdfLineCap lineCap)
            : base(PdfContentStreamOperatorType.SetLineCap)
        {
            m_LineCap = lineCap;
        }

        /// <summary>
        /// Gets or sets line cap style.
        /// </summary>
        public PdfLineCap LineCap
        {
            get
            {
                return m_LineCap;
            }
            set
            {
                m_LineCap = value;
            }
        }

        internal override void DisableConfig(Stream stream)
        {
            // The enum is written as its integer value through the integer overload, not as a real
            // number.
            ManagerForm.DisableConfig(stream, new long[] { (int)m_LineCap });

            base.DisableConfig(stream);
        }

        private PdfLineCap m_LineCap;
    }
}
