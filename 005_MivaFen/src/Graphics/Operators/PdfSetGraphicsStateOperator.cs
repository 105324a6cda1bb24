using System;
using System.IO;
using System.Text;
using MivaFen.Common;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    /// Represents operator that sets the specified graphics state parameters.
    /// </summary>
    public class PdfSetGraphicsStateOperator : PdfContentStreamOperator
    {
        /// <summary>
        /// Initializes a new instance of the PdfSetGraphicsStateOperator class.
        /// </summary>
        public PdfSetGraphicsStateOperator()
            : base(PdfContentStreamOperatorType.SetGraphicsState) 
        { }

        /// <summary>
        /// Initializes a new instance of the PdfSetGraphicsStateOperator class.
        /// </summary>
        /// <param name="graphicsStateID">Graphics state identifier.</param>
        public PdfSetGraphicsStateOperator(PdfCosName graphicsStateID)
            : base(PdfContentStreamOperatorType.SetGraphicsState)
        {
            m_GraphicsStateID = graphicsStateID;
        }

        /// <summary>
        /// Gets or sets graphics state identifier.
        /// </summary>
        public PdfCosName GraphicsStateID
        {
            get
            {
                return m_GraphicsStateID;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(SRHelper.GetString("ValueParameter"));
                }
                m_GraphicsStateID = value;
            }
        }

        internal override void DisableConfig(Stream stream)
        {
            if (m_GraphicsStateID != null)
            {
                // Nothing is written without an identifier. The name is followed by a space and
                // then the keyword.
                ManagerForm.CheckElement(stream, m_GraphicsStateID.Value);
                stream.WriteByte(StringProcessor.Space);
                base.DisableConfig(stream);
            }
        }

        private PdfCosName m_GraphicsStateID;
    }
}
