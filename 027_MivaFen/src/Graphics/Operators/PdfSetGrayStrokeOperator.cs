using System.IO;
using MivaFen.Mono;

namespace MivaFen.Graphics.Operators
{
    /// <summary>Represents the content stream G operator. Set gray level to use for stroking operations.</summary>
    public class PdfSetGrayStrokeOperator : PdfContentStreamOperator
    {
        private double m_g;


        /// <summary>Creates new instance of <see cref="PdfSetGrayStrokeOperator"/> object.</summary>
        public PdfSetGrayStrokeOperator() : base(PdfContentStreamOperatorType.SetGrayStroke) { }

        /// <summary>Creates new instance of <see cref="PdfSetGrayStrokeOperator"/> object.</summary>
        /// <param name="g">Gray.</param>
        public PdfSetGrayStrokeOperator(double g) : base(PdfContentStreamOperatorType.SetGrayStroke)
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
