/*
 * Writes the fill gray level operator with one operand clamped into 0 to 1.
 */
using System.IO;
using MivaFen.NetCore;

namespace MivaFen.Graphics.Operators
{
    public class PdfSetGrayFillOperator : PdfContentStreamOperator
    {
        double gray;

        public PdfSetGrayFillOperator() : base(PdfContentStreamOperatorType.SetGrayFill)
        {
        }

        public PdfSetGrayFillOperator(double g) : base(PdfContentStreamOperatorType.SetGrayFill)
        {
            // Assigning through G rather than the field applies the clamp to constructed values as
            // well.
            this.G = g;
        }

        public double G
        {
            get { return this.gray; }
            set
            {
                // For example, 1.3 becomes 1 and -0.5 becomes 0.
                gray = value < 0d ? 0d : value > 1 ? 1 : value;
            }
        }

        internal override void Write(Stream stream)
        {
            ContentStreamWriter.WriteNumbers(stream, new double[] { this.gray });

            base.Write(stream);
        }
    }
}
