/*
 * Writes the line width operator with one numeric operand.
 */
using System.IO;
using MivaFen.NetCore;

namespace MivaFen.Graphics.Operators
{
    public class PdfSetLineWidthOperator : PdfContentStreamOperator
    {
        double lineWidth;

        public PdfSetLineWidthOperator() : base(PdfContentStreamOperatorType.SetLineWidth)
        {
        }

        public PdfSetLineWidthOperator(double w) : base(PdfContentStreamOperatorType.SetLineWidth)
        {
            this.lineWidth = w;
        }

        public double W
        {
            get { return this.lineWidth; }
            // Unlike the colour setters, there is no clamp here, so zero or negative widths are
            // stored and written as given.
            set { lineWidth = value;}
        }

        internal override void Write(Stream stream)
        {
            // The value is wrapped in a one-element array because WriteNumbers takes a list of
            // operands.
            ContentStreamWriter.WriteNumbers(stream, new double[] { this.lineWidth });

            base.Write(stream);
        }
    }
}
