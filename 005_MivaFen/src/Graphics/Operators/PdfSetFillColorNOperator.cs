using System.IO;
using MivaFen.Common;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    /// Represents operator that sets the color to use for nonstroking operations in any color space other than DeviceGray, DeviceRGB, 
    /// DeviceCMYK, or CS/cs operators.
    /// </summary>
    /// <remarks>sc and scn operators.</remarks>
    public class PdfSetFillColorNOperator : PdfContentStreamOperator
    {
        /// <summary>
        /// Initializes a new instance of the PdfSetFillColorNOperator class.
        /// </summary>
        public PdfSetFillColorNOperator()
            : base(PdfContentStreamOperatorType.SetFillColorN) 
        {}

        /// <summary>
        /// Initializes a new instance of the PdfSetFillColorNOperator class.
        /// </summary>
        /// <param name="colorComponents">Color values.</param>
        /// <param name="patternID">Pattern identifier.</param>
        public PdfSetFillColorNOperator(double[] colorComponents, PdfCosName patternID)
            : base(PdfContentStreamOperatorType.SetFillColorN) 
        {
            m_ColorComponents = colorComponents;
            m_PatternID = patternID;
        }

        /// <summary>
        /// Gets or sets color values.
        /// </summary>
        public double[] ColorComponents
        {
            get
            {
                return m_ColorComponents;
            }
            set
            {
                m_ColorComponents = value;
            }
        }

        /// <summary>
        /// Gets or sets pattern identifier.
        /// </summary>
        public PdfCosName PatternID
        {
            get
            {
                return m_PatternID;
            }
            set
            {
                m_PatternID = value;
            }
        }

        /// <summary>
        /// Either part may be absent. Components come first and the pattern name last, so with both
        /// set the output is the numbers, the name, and then the keyword.
        /// </summary>
        internal override void DisableConfig(Stream stream)
        {
            if (m_ColorComponents != null)
            {
                ManagerForm.UpdateForm(stream, m_ColorComponents);
            }
            if (m_PatternID != null)
            {
                ManagerForm.CheckElement(stream, m_PatternID.Value);
                // The space separates the pattern name from the keyword written by the base call.
                stream.WriteByte(StringProcessor.Space);
            }
            
            base.DisableConfig(stream);
        }

        private double[] m_ColorComponents;
        private PdfCosName m_PatternID;
    }
}
