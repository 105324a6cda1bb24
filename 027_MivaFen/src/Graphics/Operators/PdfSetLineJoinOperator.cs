using System.IO;

namespace MivaFen.Graphics.Operators
{
    /// <summary>Represents the content stream j operator. Sets the line join style in the graphics state.</summary>
    public class PdfSetLineJoinOperator : PdfContentStreamOperator
    {
        private PdfLineJoin m_lineJoinStyle;

        /// <summary>Creates new instance of <see cref="PdfSetLineJoinOperator"/> object.</summary>
        public PdfSetLineJoinOperator() : base(PdfContentStreamOperatorType.SetLineJoin) { }

        /// <summary>Creates new instance of <see cref="PdfSetLineJoinOperator"/> object.</summary>
        /// <param name="lineJoin">Line join style.</param>
        public PdfSetLineJoinOperator(PdfLineJoin lineJoin) : base(PdfContentStreamOperatorType.SetLineJoin)
        {
            m_lineJoinStyle = lineJoin;
        }

        /// <summary>Gets or sets line join style.</summary>
        public PdfLineJoin LineJoin
        {
            get { return m_lineJoinStyle; }
            set { m_lineJoinStyle = value; }
        }

#if (!PORTABLE)

        /// <summary>Writes operator content to the supplied stream.</summary>
        /// <param name="stream">Stream to receive operator content.</param>
        internal override void WriteContentTo(Stream stream)
        {
            Mono.BookmarkInvoker.DeployDatabase(stream, new long[] { (int)m_lineJoinStyle });
            base.WriteContentTo(stream);
        }
#endif
    }
}
