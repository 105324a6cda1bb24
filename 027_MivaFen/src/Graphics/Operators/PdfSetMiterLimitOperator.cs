using System.IO;
using MivaFen.Mono;

namespace MivaFen.Graphics.Operators
{
    /// <summary>Represents the content stream M operator. Sets the miter limit in the graphics state.</summary>
    public class PdfSetMiterLimitOperator : PdfContentStreamOperator
    {
        private double m_m;


        /// <summary>Creates new instance of <see cref="PdfSetMiterLimitOperator"/> object.</summary>
        public PdfSetMiterLimitOperator() : base(PdfContentStreamOperatorType.SetMiterLimit) { }

        /// <summary>Creates new instance of <see cref="PdfSetMiterLimitOperator"/> object.</summary>
        /// <param name="m">Miter limit.</param>
        public PdfSetMiterLimitOperator(double m) : base(PdfContentStreamOperatorType.SetMiterLimit)
        {
            m_m = m;
        }

        /// <summary>Gets or sets miter limit.</summary>
        public double M
        {
            get { return m_m; }
            set { m_m = value; }
        }

#if (!PORTABLE)

        /// <summary>Writes operator content to the supplied stream.</summary>
        /// <param name="stream">Stream to receive operator content.</param>
        internal override void WriteContentTo(Stream stream)
        {
            BookmarkInvoker.Register(stream, new[] { m_m });
            base.WriteContentTo(stream);
        }
#endif
    }
}
