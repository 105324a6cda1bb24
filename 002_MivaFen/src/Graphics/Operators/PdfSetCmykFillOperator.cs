/*
 * Holds the four CMYK operands for the fill colour operator and writes them ahead of the operator
 * keyword. Every property setter clamps its value into 0 to 1. The four-argument constructor
 * assigns through those setters, so constructed values are clamped too.
 */
using System.IO;
using MivaFen.NetCore;

namespace MivaFen.Graphics.Operators
{
    public class PdfSetCmykFillOperator : PdfContentStreamOperator
    {
        double cyan;
        double magenta;
        double yellow;
        double black;

        public PdfSetCmykFillOperator() : base(PdfContentStreamOperatorType.SetCmykFill)
        {
        }

        public PdfSetCmykFillOperator(double c, double m, double y, double k) : base(PdfContentStreamOperatorType.SetCmykFill)
        {
            this.C = c;
            this.M = m;
            this.Y = y;
            this.K = k;
        }

        public double C
        {
            get { return this.cyan; }
            // Clamp example: -0.2 is stored as 0, 1.5 as 1, and 0.4 stays 0.4.
            set {cyan = value < 0d ? 0d : value > 1 ? 1d : value; }
        }

        public double M
        {
            get { return this.magenta; }
            set { magenta = value < 0d ? 0d : value > 1 ? 1d : value; }
        }

        public double Y
        {
            get { return this.yellow; }
            set { yellow = value < 0d ? 0d : value > 1 ? 1d : value; }
        }

        public double K
        {
            get { return this.black; }
            set { black = value < 0d ? 0d : value > 1 ? 1d : value; }
        }

        internal override void Write(Stream stream)
        {
            // The operands are read from the clamped fields and written in the order cyan,
            // magenta, yellow, black.
            ContentStreamWriter.WriteNumbers(stream, new double[] {cyan,magenta,yellow,black });

            base.Write(stream);
        }
    }
}
