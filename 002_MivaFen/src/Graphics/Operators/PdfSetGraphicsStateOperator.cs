/*
 * Writes the set graphics state operator, whose only operand is the name of a graphics state
 * resource. Unlike the colour space operators, it adds nothing to the resources.
 */
using System;
using System.IO;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.NetCore;

namespace MivaFen.Graphics.Operators
{
    public class PdfSetGraphicsStateOperator : PdfContentStreamOperator
    {
        PdfCosName graphicsStateID;

        public PdfSetGraphicsStateOperator() : base(PdfContentStreamOperatorType.SetGraphicsState)
        {
        }

        public PdfSetGraphicsStateOperator(PdfCosName graphicsStateID) : base(PdfContentStreamOperatorType.SetGraphicsState)
        {
            this.graphicsStateID = graphicsStateID;
        }

        public PdfCosName GraphicsStateID
        {
            get { return this.graphicsStateID; }
            // The setter rejects null, but a null name can still reach Write through the
            // parameterless constructor.
            set 
            {

                if (value == null)
                {
                    throw new ArgumentNullException("GraphicsStateID");
                }
                
                graphicsStateID = value; 
            }
        }

        internal override void Write(Stream stream)
        {
            // When the name is null, Write emits nothing, neither operand nor keyword, so the
            // operator disappears from the output.
            if (this.graphicsStateID != null)
            {
                ContentStreamWriter.WriteText(stream, this.graphicsStateID.Value);
                // The trailing space separates the name from the keyword written by base.Write.
                stream.WriteByte((byte)' ');

                base.Write(stream);
            }
        }
    }
}
