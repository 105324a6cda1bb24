/*
 * Holds the red, green and blue operands of the RGB stroke colour operator and writes them before
 * the keyword.
 */
using System.IO;
using MivaFen.NetCore;

namespace MivaFen.Graphics.Operators
{
    public class PdfSetRgbStrokeOperator : PdfContentStreamOperator
    {
        double red;
        double green;
        double blue;

        public PdfSetRgbStrokeOperator() : base(PdfContentStreamOperatorType.SetRgbStroke)
        {
        }

        public PdfSetRgbStrokeOperator(double r, double g, double b) : base(PdfContentStreamOperatorType.SetRgbStroke)
        {
            // The constructor goes through R, G and B, so its arguments get the same 0 to 1 clamp
            // as property assignments.
            this.R = r;
            this.G = g;
            this.B = b;
        }

        public double R
        {
            get { return this.red; }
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
            // Example: B = 3 is stored as 1, and B = -2 as 0.
            set { blue = value < 0 ? 0 : value > 1 ? 1 : value; }
        }

        internal override void Write(Stream stream)
        {
            ContentStreamWriter.WriteNumbers(stream, new double[] { red, green, blue });

            base.Write(stream);
        }
    }
}
