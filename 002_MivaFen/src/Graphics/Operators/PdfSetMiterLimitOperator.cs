/*
 * Writes the miter limit operator with a single numeric operand.
 */
using System.IO;
using MivaFen.NetCore;

namespace MivaFen.Graphics.Operators
{
    public class PdfSetMiterLimitOperator : PdfContentStreamOperator
    {
        double miterLimit;

        public PdfSetMiterLimitOperator() : base(PdfContentStreamOperatorType.SetMiterLimit)
        {
        }

        public PdfSetMiterLimitOperator(double m) : base(PdfContentStreamOperatorType.SetMiterLimit)
        {
            // The constructor and the setter both store the value without change.
            this.miterLimit = m;
        }

        public double M
        {
            get { return this.miterLimit; }
            // No range is enforced: any double, including values below 1 or negative ones, is
            // stored and later written unchanged.
            set { miterLimit = value;}
        }

        internal override void Write(Stream stream)
        {
            ContentStreamWriter.WriteNumbers(stream, new double[] { this.miterLimit });

            base.Write(stream);
        }
    }
}
