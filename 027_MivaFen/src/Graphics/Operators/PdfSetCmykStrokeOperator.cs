using System.IO;
using MivaFen.Mono;

namespace MivaFen.Graphics.Operators
{
    /// <summary>Represents the content stream K operator. Sets the stroking colour space to DeviceCMYK and sets the colour to use for stroking operations.</summary>
    public class PdfSetCmykStrokeOperator : PdfContentStreamOperator
    {
        private double m_c;
        private double m_m;
        private double m_y;
        private double m_k;


        /// <summary>Creates new instance of <see cref="PdfSetCmykStrokeOperator"/> object.</summary>
        public PdfSetCmykStrokeOperator() : base(PdfContentStreamOperatorType.SetCmykStroke) { }

        /// <summary>Creates new instance of <see cref="PdfSetCmykStrokeOperator"/> object.</summary>
        /// <param name="c">Cyan.</param>
        /// <param name="m">Magenta.</param>
        /// <param name="y">Yellow.</param>
        /// <param name="k">Black.</param>
        public PdfSetCmykStrokeOperator(double c, double m, double y, double k) : base(PdfContentStreamOperatorType.SetCmykStroke)
        {
            C = c;
            M = m;
            Y = y;
            K = k;
        }

        /// <summary>Gets or sets cyan.</summary>
        public double C
        {
            get { return m_c; }
            set { m_c = value < 0 ? 0 : (value > 1 ? 1 : value); }
        }

        /// <summary>Gets or sets magenta.</summary>
        public double M
        {
            get { return m_m; }
            set { m_m = value < 0 ? 0 : (value > 1 ? 1 : value); }
        }

        /// <summary>Gets or sets yellow.</summary>
        public double Y
        {
            get { return m_y; }
            set { m_y = value < 0 ? 0 : (value > 1 ? 1 : value); }
        }

        /// <summary>Gets or sets black.</summary>
        public double K
        {
            get { return m_k; }
            set { m_k = value < 0 ? 0 : (value > 1 ? 1 : value); }
        }

#if (!PORTABLE)

        /// <summary>Writes operator content to the supplied stream.</summary>
        /// <param name="stream">Stream to receive operator content.</param>
        internal override void WriteContentTo(Stream stream)
        {
            BookmarkInvoker.Register(stream, new[] { m_c, m_m, m_y, m_k });
            base.WriteContentTo(stream);
        }
#endif
    }
}
