/*
 * Writes the line join operator with the PdfLineJoin value as its integer operand.
 */
using System.IO;
using MivaFen.NetCore;

namespace MivaFen.Graphics.Operators
{
    public class PdfSetLineJoinOperator : PdfContentStreamOperator
    {
        PdfLineJoin lineJoin;

        public PdfSetLineJoinOperator() : base(PdfContentStreamOperatorType.SetLineJoin)
        {
        }

        public PdfSetLineJoinOperator(PdfLineJoin lineJoin) : base(PdfContentStreamOperatorType.SetLineJoin)
        {
            this.lineJoin = lineJoin;
        }

        public PdfLineJoin LineJoin
        {
            get { return this.lineJoin; }
            set { lineJoin = value; }
        }

        internal override void Write(Stream stream)
        {
            // The enum is cast to int and widened to long for WriteIntegers, and no range check is
            // made on the value.
            ContentStreamWriter.WriteIntegers(stream, new long[] { (int)this.lineJoin });

            base.Write(stream);
        }
    }
}
