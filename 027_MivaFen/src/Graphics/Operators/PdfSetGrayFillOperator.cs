using System.IO;
using MivaFen.Mono;

namespace MivaFen.Graphics.Operators
{
    /// <summary>Represents the content stream g operator. Set gray level to use for non-stroking operations.</summary>
    public class PdfSetGrayFillOperator : PdfContentStreamOperator
    {
        private double m_g;


        /// <summary>Creates new instance of <see cref="PdfSetGrayFillOperator"/> object.</summary>
        public PdfSetGrayFillOperator() : base(PdfContentStreamOperatorType.SetGrayFill) { }

        /// <summary>Creates new instance of <see cref="PdfSetGrayFillOperator"/> object.</summary>
        /// <param name="g">Gray.</param>
        public PdfSetGrayFillOperator(double g) : base(PdfContentStreamOperatorType.SetGrayFill)
        {
            G = g;
        }

        /// <summary>Gets or sets gray level.</summary>
        public double G
        {
            get { return m_g; }
            set { m_g = value < 0 ? 0 : (value > 1 ? 1 : value); }
        }

#if (!PORTABLE)

        /// <summary>Writes operator content to the supplied stream.</summary>
        /// <param name="stream">Stream to receive operator content.</param>
        internal override void WriteContentTo(Stream stream)
        {
            BookmarkInvoker.Register(stream, new[] { m_g });
            base.WriteContentTo(stream);
        }
#endif
    }
}
