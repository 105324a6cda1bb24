using System.IO;
using MivaFen.Common;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    /// Represents operator that sets the line dash pattern in the graphics state.
    /// </summary>
    public class PdfSetLineDashPatternOperator : PdfContentStreamOperator
    {
        /// <summary>
        /// Initializes a new instance of the PdfSetLineDashPatternOperator class.
        /// </summary>
        public PdfSetLineDashPatternOperator()
            : base(PdfContentStreamOperatorType.SetLineDashPattern) { }

        /// <summary>
        /// Initializes a new instance of the PdfSetLineDashPatternOperator class.
        /// </summary>
        /// <param name="dashArray">The dash array.</param>
        /// <param name="dashPhase">The dash phase.</param>
        public PdfSetLineDashPatternOperator(double[] dashArray, double dashPhase)
            : base(PdfContentStreamOperatorType.SetLineDashPattern)
        {
            m_DashArray = dashArray;
            m_DashPhase = dashPhase;
        }

        /// <summary>
        /// Gets or sets the dash array.
        /// </summary>
        public double[] DashArray
        {
            get
            {
                return m_DashArray;
            }
            set
            {
                m_DashArray = value;
            }
        }
        /// <summary>
        /// Gets or sets the dash phase.
        /// </summary>
        public double DashPhase
        {
            get
            {
                return m_DashPhase;
            }
            set
            {
                m_DashPhase = value;
            }
        }

        internal override void DisableConfig(Stream stream)
        {
            // The dash array is always written in brackets. A null array gives "[]" and then the
            // phase, which is the empty, solid-line form.
            stream.WriteByte(StringProcessor.LeftSquareBracket);
            if (m_DashArray != null)
            {
                ManagerForm.UpdateForm(stream, m_DashArray);
            }
            stream.WriteByte(StringProcessor.RightSquareBracket);
            stream.WriteByte(StringProcessor.Space);
            // The phase comes after the closing bracket and is followed by the keyword.
            ManagerForm.UpdateForm(stream, new double[] { m_DashPhase });

            base.DisableConfig(stream);
        }

        private double[] m_DashArray;
        private double m_DashPhase;
    }
}
