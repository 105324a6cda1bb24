using System;
using System.IO;
using MivaFen.Core.Cos;
using MivaFen.Mono;

namespace MivaFen.Graphics.Operators
{
    /// <summary>Represents the content stream gs operator. Sets the specified parameters in the graphics state.</summary>
    public class PdfSetGraphicsStateOperator : PdfContentStreamOperator
    {
        private PdfCosName m_graphicsStateID;


        /// <summary>Creates new instance of <see cref="PdfSetGraphicsStateOperator"/> object.</summary>
        public PdfSetGraphicsStateOperator() : base(PdfContentStreamOperatorType.SetGraphicsState) { }

        /// <summary>Creates new instance of <see cref="PdfSetGraphicsStateOperator"/> object.</summary>
        /// <param name="graphicsStateID">ID of graphics state resource.</param>
        public PdfSetGraphicsStateOperator(PdfCosName graphicsStateID) : base(PdfContentStreamOperatorType.SetGraphicsState)
        {
            m_graphicsStateID = graphicsStateID;
        }

        /// <summary>Gets or sets ID of graphics state resource.</summary>
        public PdfCosName GraphicsStateID
        {
            get { return m_graphicsStateID; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException(ClientSettings.CloneDirectory(89048));
                m_graphicsStateID = value;
            }
        }

#if (!PORTABLE)

        /// <summary>Writes operator content to the supplied stream.</summary>
        /// <param name="stream">Stream to receive operator content.</param>
        internal override void WriteContentTo(Stream stream)
        {
            if (m_graphicsStateID != null)
            {
                BookmarkInvoker.CloneDirectory(stream, m_graphicsStateID.Value);
                stream.WriteByte(32);

                base.WriteContentTo(stream);
            }
        }
#endif
    }
}
