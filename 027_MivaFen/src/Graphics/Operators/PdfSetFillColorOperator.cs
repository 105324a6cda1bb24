using System;
using System.IO;
using MivaFen.Mono;

namespace MivaFen.Graphics.Operators
{
    /// <summary>Represents the content stream scn or sc operators.</summary>
    public class PdfSetFillColorOperator : PdfContentStreamOperator
    {
        private double[] m_colorComponents;

        /// <summary>Creates new instance of <see cref="PdfSetFillColorOperator"/> object.</summary>
        public PdfSetFillColorOperator() : base(PdfContentStreamOperatorType.SetFillColor) { }

        /// <summary>Creates new instance of <see cref="PdfSetFillColorOperator"/> object.</summary>
        /// <param name="colorComponents">Color components.</param>
        public PdfSetFillColorOperator(double[] colorComponents) : base(PdfContentStreamOperatorType.SetFillColor)
        {
            m_colorComponents = colorComponents;
        }

        /// <summary>Gets or sets color components.</summary>
        public double[] ColorComponents
        {
            get { return m_colorComponents; }
            set 
            {
                if (value == null)
                    throw new ArgumentNullException(ClientSettings.CloneDirectory(32244));
                m_colorComponents = value; 
            }
        }

#if (!PORTABLE)

        /// <summary>Writes operator content to the supplied stream.</summary>
        /// <param name="stream">Stream to receive operator content.</param>
        internal override void WriteContentTo(Stream stream)
        {
            BookmarkInvoker.Register(stream, m_colorComponents);
            base.WriteContentTo(stream);
        }
#endif
    }
}
