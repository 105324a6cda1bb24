using System.IO;
using MivaFen.Mono;

namespace MivaFen.Graphics.Operators
{
    /// <summary>Represents the content stream d operator. Sets the line dash pattern in the graphics state.</summary>
    public class PdfSetLineDashPatternOperator : PdfContentStreamOperator
    {
        private double[] m_dashArray;
        private double m_dashPhase;

        /// <summary>Creates new instance of <see cref="PdfSetLineDashPatternOperator"/> object.</summary>
        public PdfSetLineDashPatternOperator() : base(PdfContentStreamOperatorType.SetLineDashPattern) { }

        /// <summary>Creates new instance of <see cref="PdfSetLineDashPatternOperator"/> object.</summary>
        /// <param name="dashArray">Whole length of each dash cicle.</param>
        /// <param name="dashPhase">Phase which dash cicle starts.</param>
        public PdfSetLineDashPatternOperator(double[] dashArray, double dashPhase) : base(PdfContentStreamOperatorType.SetLineDashPattern)
        {
            DashArray = dashArray;
            DashPhase = dashPhase;
        }

        /// <summary>Gets or sets whole length of each dash.</summary>
        public double[] DashArray
        {
            get { return m_dashArray; }
            set { m_dashArray = value; }
        }

        /// <summary>Gets or sets phase which dash cicle starts.</summary>
        public double DashPhase
        {
            get { return m_dashPhase; }
            set { m_dashPhase = value; }
        }

#if (!PORTABLE)

        /// <summary>Writes operator content to the supplied stream.</summary>
        /// <param name="stream">Stream to receive operator content.</param>
        internal override void WriteContentTo(Stream stream)
        {
            stream.WriteByte(91);
            if (m_dashArray != null)
            {
                BookmarkInvoker.Register(stream, m_dashArray);
            }
            stream.WriteByte(93);
            stream.WriteByte(32);
            BookmarkInvoker.Register(stream, new[] { m_dashPhase });
            base.WriteContentTo(stream);
        }
#endif
    }
}
