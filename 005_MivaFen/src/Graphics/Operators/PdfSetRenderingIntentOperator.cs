using System;
using System.IO;
using System.Text;
using MivaFen.Common;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics.Operators
{
    /// <summary>
    /// Represents operator that sets the color rendering intent in the graphics state.
    /// </summary>
    public class PdfSetRenderingIntentOperator : PdfContentStreamOperator
    {
        /// <summary>
        /// Initializes a new instance of the PdfSetRenderingIntentOperator class.
        /// </summary>
        public PdfSetRenderingIntentOperator()
            : base(PdfContentStreamOperatorType.SetRenderingIntent) 
        { }

        /// <summary>
        /// Initializes a new instance of the PdfSetRenderingIntentOperator class.
        /// </summary>
        /// <param name="renderingIntent">Rendering intent.</param>
        public PdfSetRenderingIntentOperator(PdfCosName renderingIntent)
            : base(PdfContentStreamOperatorType.SetRenderingIntent)
        {
            m_RenderingIntent = renderingIntent;
        }

        /// <summary>
        /// Gets or sets rendering intent.
        /// </summary>
        public PdfCosName RenderingIntent
        {
            get
            {
                return m_RenderingIntent;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(SRHelper.GetString("ValueParameter"));
                }
                m_RenderingIntent = value;
            }
        }

        internal override void DisableConfig(Stream stream)
        {
            // Nothing is written without a name. Otherwise the name is followed by a space and
            // then the keyword.
            if (m_RenderingIntent != null)
            {
                ManagerForm.CheckElement(stream, m_RenderingIntent.Value);
                stream.WriteByte(StringProcessor.Space);
                base.DisableConfig(stream);
            }
        }

        private PdfCosName m_RenderingIntent;
    }
}
