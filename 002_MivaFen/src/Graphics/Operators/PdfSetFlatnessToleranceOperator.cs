/*
 * Writes the flatness tolerance operator with its single numeric operand.
 */
using System.IO;
using MivaFen.NetCore;

namespace MivaFen.Graphics.Operators
{
    public class PdfSetFlatnessToleranceOperator : PdfContentStreamOperator
    {
        double flatnessTolerance;

        public PdfSetFlatnessToleranceOperator() : base(PdfContentStreamOperatorType.SetFlatnessTolerance)
        {
        }

        public PdfSetFlatnessToleranceOperator(double i) : base(PdfContentStreamOperatorType.SetFlatnessTolerance)
        {
            this.flatnessTolerance = i;
        }

        public double I
        {
            get { return this.flatnessTolerance; }
            // Setter example: 150 becomes 100 and -3 becomes 0.
            set { flatnessTolerance = value < 0d ? 0d : value > 100d ? 100d : value; }
        }

        internal override void Write(Stream stream)
        {
            ContentStreamWriter.WriteNumbers(stream, new double[] { this.flatnessTolerance });

            base.Write(stream);
        }
    }
}
