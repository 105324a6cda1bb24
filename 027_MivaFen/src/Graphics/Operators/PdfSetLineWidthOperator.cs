using System.IO;
using MivaFen.Mono;

namespace MivaFen.Graphics.Operators
{
    /// <summary>Represents the content stream w operator. Sets the line width in the graphics state.</summary>
    public class PdfSetLineWidthOperator : PdfContentStreamOperator
    {
        private double m_w;


        /// <summary>Creates new instance of <see cref="PdfSetLineWidthOperator"/> object.</summary>
        public PdfSetLineWidthOperator() : base(PdfContentStreamOperatorType.SetLineWidth) { }

        /// <summary>Creates new instance of <see cref="PdfSetLineWidthOperator"/> object.</summary>
        /// <param name="w">Line width.</param>
        public PdfSetLineWidthOperator(double w) : base(PdfContentStreamOperatorType.SetLineWidth)
        {
            m_w = w;
        }

        /// <summary>Gets or sets line width.</summary>
        public double W
        {
            get { return m_w; }
            set { m_w = value; }
        }

#if (!PORTABLE)

        /// <summary>Writes operator content to the supplied stream.</summary>
        /// <param name="stream">Stream to receive operator content.</param>
        internal override void WriteContentTo(Stream stream)
        {
            BookmarkInvoker.Register(stream, new[] { m_w });
            base.WriteContentTo(stream);
        }
#endif
    }
}
