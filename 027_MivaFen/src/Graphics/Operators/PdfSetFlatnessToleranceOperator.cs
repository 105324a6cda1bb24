using System.IO;
using MivaFen.Mono;

namespace MivaFen.Graphics.Operators
{
    /// <summary>Represents the content stream i operator. Sets the flatness tolerance in the graphics state.</summary>
    public class PdfSetFlatnessToleranceOperator : PdfContentStreamOperator
    {
        private double m_i;


        /// <summary>Creates new instance of <see cref="PdfSetFlatnessToleranceOperator"/> object.</summary>
        public PdfSetFlatnessToleranceOperator() : base(PdfContentStreamOperatorType.SetFlatnessTolerance) { }

        /// <summary>Creates new instance of <see cref="PdfSetFlatnessToleranceOperator"/> object.</summary>
        /// <param name="i">Tolerance.</param>
        public PdfSetFlatnessToleranceOperator(double i) : base(PdfContentStreamOperatorType.SetFlatnessTolerance)
        {
            m_i = i;
        }

        /// <summary>Gets or sets tolerance.</summary>
        public double I
        {
            get { return m_i; }
            set { m_i = value < 0 ? 0 : (value > 100 ? 100 : value); }
        }

#if (!PORTABLE)

        /// <summary>Writes operator content to the supplied stream.</summary>
        /// <param name="stream">Stream to receive operator content.</param>
        internal override void WriteContentTo(Stream stream)
        {
            BookmarkInvoker.Register(stream, new[] { m_i });
            base.WriteContentTo(stream);
        }
#endif
    }
}
