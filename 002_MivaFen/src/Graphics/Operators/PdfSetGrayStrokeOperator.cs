/*
 * Writes the stroke gray level operator. Its single operand is kept within 0 to 1 by the G setter,
 * which the constructor also uses.
 */
using System.IO;
using MivaFen.NetCore;

namespace MivaFen.Graphics.Operators
{
    public class PdfSetGrayStrokeOperator : PdfContentStreamOperator
    {
        double gray;

        public PdfSetGrayStrokeOperator() : base(PdfContentStreamOperatorType.SetGrayStroke)
        {
        }

        public PdfSetGrayStrokeOperator(double g) : base(PdfContentStreamOperatorType.SetGrayStroke)
        {
            this.G = g;
        }

        public double G
        {
            get { return this.gray; }
            // Example: 0.25 stays 0.25, while 4 is stored as 1.
            set { gray = value < 0d ? 0d : value > 1 ? 1 : value; }
        }

        internal override void Write(Stream stream)
        {
            ContentStreamWriter.WriteNumbers(stream, new double[] { this.gray });

            base.Write(stream);
        }
    }
}
