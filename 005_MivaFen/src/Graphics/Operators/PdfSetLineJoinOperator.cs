using System.IO;
using MivaFen.Common;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    /// Represents operator that sets the line join style in the graphics state.
    /// </summary>
    public class PdfSetLineJoinOperator : PdfContentStreamOperator
    {
        /// <summary>
        /// Initializes a new instance of the PdfSetLineJoinOperator class.
        /// </summary>
        public PdfSetLineJoinOperator()
            :base(PdfContentStreamOperatorType.SetLineJoin) 
        { }

        /// <summary>
        /// Initializes a new instance of the PdfSetLineJoinOperator class.
        /// </summary>
        /// <param name="lineJoin">Line join style.</param>
        public PdfSetLineJoinOperator(PdfLineJoin lineJoin)
            :base(PdfContentStreamOperatorType.SetLineJoin) 
        {
            m_LineJoin = lineJoin;
        }

        /// <summary>
        /// Gets or sets the line join style.
        /// </summary>
        public PdfLineJoin LineJoin
        {
            get
            {
                return m_LineJoin;
            }
            set
            {
                m_LineJoin = value;
            }
        }

        internal override void DisableConfig(Stream stream)
        {
            // The enum is written as its integer value through the integer overload.
            ManagerForm.DisableConfig(stream, new long[] { (int)m_LineJoin });

            base.DisableConfig(stream);
        }

        private PdfLineJoin m_LineJoin;
    }
}
