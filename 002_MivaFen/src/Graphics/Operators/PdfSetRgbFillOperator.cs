/*
 * Writes the RGB fill colour operator with red, green and blue operands, each clamped into 0 to 1
 * by its setter. The constructor assigns through those setters.
 */
using System.IO;
using MivaFen.NetCore;

namespace MivaFen.Graphics.Operators
{
    public class PdfSetRgbFillOperator : PdfContentStreamOperator
    {
        double red;
        double green;
        double blue;

        public PdfSetRgbFillOperator() : base(PdfContentStreamOperatorType.SetRgbFill)
        {
        }

        public PdfSetRgbFillOperator(double r, double g, double b) : base(PdfContentStreamOperatorType.SetRgbFill)
        {
            this.R = r;
            this.G = g;
            this.B = b;
        }

        public double R
        {
            get { return this.red; }
            // Example: R = 1.2 stores 1, R = -0.1 stores 0, and R = 0.5 is kept.
            set { red = value < 0d ? 0d : value > 1d ? 1d : value; }
        }

        public double G
        {
            get { return this.green; }
            set { green = value < 0d ? 0d : value > 1 ? 1 : value; }
        }

        public double B
        {
            get { return this.blue; }
            set { blue = value < 0 ? 0 : value > 1 ? 1 : value; }
        }

        internal override void Write(Stream stream)
        {
            // The operands are written in red, green, blue order from the clamped fields.
            ContentStreamWriter.WriteNumbers(stream, new double[] { red, green, blue });

            base.Write(stream);
        }
    }
}
