using System.IO;
using MivaFen.Core.Cos;
using MivaFen.Mono;

namespace MivaFen.Graphics.Operators
{
    /// <summary>Represents the content stream scn operator including special syntax that ends with PatternName.</summary>
    public class PdfSetFillColorNOperator : PdfContentStreamOperator
    {
        private double[] m_colorComponents;
        private PdfCosName m_patternID;

        /// <summary>Creates new instance of <see cref="PdfSetFillColorNOperator"/> object.</summary>
        public PdfSetFillColorNOperator() : base(PdfContentStreamOperatorType.SetFillColorN) { }

        /// <summary>Creates new instance of <see cref="PdfSetFillColorNOperator"/> object.</summary>
        /// <param name="colorComponents">Color components.</param>
        /// <param name="patternID">Pattern identifier.</param>
        public PdfSetFillColorNOperator(double[] colorComponents, PdfCosName patternID) : base(PdfContentStreamOperatorType.SetFillColorN)
        {
            m_colorComponents = colorComponents;
            m_patternID = patternID;
        }

        /// <summary>Gets or sets color components.</summary>
        public double[] ColorComponents
        {
            get { return m_colorComponents; }
            set { m_colorComponents = value; }
        }

        /// <summary>Gets or sets pattern ID.</summary>
        public PdfCosName PatternID
        {
            get { return m_patternID; }
            set { m_patternID = value; }
        }

#if (!PORTABLE)

        /// <summary>Writes operator content to the supplied stream.</summary>
        /// <param name="stream">Stream to receive operator content.</param>
        internal override void WriteContentTo(Stream stream)
        {
            if (m_colorComponents != null)
            {
                BookmarkInvoker.Register(stream, m_colorComponents);
            }

            if (m_patternID != null)
            {
                BookmarkInvoker.CloneDirectory(stream, m_patternID.Value);
                stream.WriteByte(32);
            }

            base.WriteContentTo(stream);
        }
#endif
    }
}
