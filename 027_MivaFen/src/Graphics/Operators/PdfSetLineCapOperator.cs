using System.IO;

namespace MivaFen.Graphics.Operators
{
    /// <summary>Represents the content stream J operator. Sets the line cap style in the graphics state.</summary>
    public class PdfSetLineCapOperator : PdfContentStreamOperator
    {
        private PdfLineCap m_lineCapStyle;


        /// <summary>Creates new instance of <see cref="PdfSetLineCapOperator"/> object.</summary>
        public PdfSetLineCapOperator() : base(PdfContentStreamOperatorType.SetLineCap) { }

        /// <summary>Creates new instance of <see cref="PdfSetLineCapOperator"/> object.</summary>
        /// <param name="lineCap">Line cap style.</param>
        public PdfSetLineCapOperator(PdfLineCap lineCap) : base(PdfContentStreamOperatorType.SetLineCap)
        {
            m_lineCapStyle = lineCap;
        }

        /// <summary>Gets or sets line cap style.</summary>
        public PdfLineCap LineCap
        {
            get { return m_lineCapStyle; }
            set { m_lineCapStyle = value; }
        }

#if (!PORTABLE)

        /// <summary>Writes operator content to the supplied stream.</summary>
        /// <param name="stream">Stream to receive operator content.</param>
        internal override void WriteContentTo(Stream stream)
        {
            Mono.BookmarkInvoker.DeployDatabase(stream, new long[] { (int)m_lineCapStyle });
            base.WriteContentTo(stream);
        }
#endif
    }
}
