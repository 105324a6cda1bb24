/*
 * Writes the line cap operator, turning the PdfLineCap value into an integer operand.
 */
using System.IO;
using MivaFen.NetCore;

namespace MivaFen.Graphics.Operators
{
    public class PdfSetLineCapOperator : PdfContentStreamOperator
    {
        PdfLineCap lineCap;

        public PdfSetLineCapOperator() : base(PdfContentStreamOperatorType.SetLineCap)
        {
        }

        public PdfSetLineCapOperator(PdfLineCap lineCap) : base(PdfContentStreamOperatorType.SetLineCap)
        {
            this.lineCap = lineCap;
        }

        public PdfLineCap LineCap
        {
            get { return this.lineCap; }
            set { lineCap = value; }
        }

        internal override void Write(Stream stream)
        {
            // The operand is the enum's numeric value, so the enum members must carry the integer
            // codes the content stream expects. Any value cast into the enum is written as is.
            ContentStreamWriter.WriteIntegers(stream, new long[] { (int)this.lineCap });

            base.Write(stream);
        }
    }
}
