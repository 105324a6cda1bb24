/*
 * Carries the cyan, magenta, yellow and black operands of the stroke colour operator and writes
 * them before the keyword. The constructor assigns through the C, M, Y and K setters, so each
 * component is clamped into 0 to 1 whether it arrives through the constructor or through a
 * property.
 */
using System.IO;
using MivaFen.NetCore;

namespace MivaFen.Graphics.Operators
{
    public class PdfSetCmykStrokeOperator : PdfContentStreamOperator
    {
        double cyan;
        double magenta;
        double yellow;
        double black;

        public PdfSetCmykStrokeOperator() : base(PdfContentStreamOperatorType.SetCmykStroke)
        {
        }

        public PdfSetCmykStrokeOperator(double c, double m, double y, double k) : base(PdfContentStreamOperatorType.SetCmykStroke)
        {
            this.C = c;
            this.M = m;
            this.Y = y;
            this.K = k;
        }

        public double C
        {
            get { return this.cyan; }
            // A value below 0 becomes 0 and one above 1 becomes 1, so 2.0 is stored as 1.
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
            // The four numbers are always written in the fixed order C, M, Y, K.
            ContentStreamWriter.WriteNumbers(stream, new double[] { cyan, magenta, yellow, black });

            base.Write(stream);
        }
    }
}
