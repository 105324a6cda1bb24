/*
 * Writes the rendering intent operator with a name operand, or nothing at all when no name is set.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.NetCore;

namespace MivaFen.Graphics.Operators
{
    public class PdfSetRenderingIntentOperator : PdfContentStreamOperator
    {
        PdfCosName renderingIntent;

        public PdfSetRenderingIntentOperator() : base(PdfContentStreamOperatorType.SetRenderingIntent)
        {
        }

        public PdfSetRenderingIntentOperator(PdfCosName renderingIntent) : base(PdfContentStreamOperatorType.SetRenderingIntent)
        {
            this.renderingIntent = renderingIntent;
        }

        public PdfCosName RenderingIntent
        {
            get { return this.renderingIntent; }
            // Null is refused here, yet both the parameterless constructor and the name
            // constructor can still leave the field null.
            set 
            {

                if (value == null)
                {
                    throw new ArgumentNullException("RenderingIntent");
                }
                
                renderingIntent = value; 
            }
        }

        internal override void Write(Stream stream)
        {
            // With a null name, neither the operand nor the keyword is written, so the operator is
            // left out of the stream.
            if (this.renderingIntent != null)
            {
                ContentStreamWriter.WriteText(stream, this.renderingIntent.Value);
                stream.WriteByte((byte)' ');

                base.Write(stream);
            }
        }
    }
}
