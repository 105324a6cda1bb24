/*
 * Writes the line dash pattern operator: a bracketed array of dash lengths followed by the phase,
 * then the keyword.
 */
using System.IO;
using MivaFen.NetCore;

namespace MivaFen.Graphics.Operators
{
    public class PdfSetLineDashPatternOperator : PdfContentStreamOperator
    {
        double[] dashArray;
        double dashPhase;

        public PdfSetLineDashPatternOperator() : base(PdfContentStreamOperatorType.SetLineDashPattern)
        {
        }

        public PdfSetLineDashPatternOperator(double[] dashArray, double dashPhase) : base(PdfContentStreamOperatorType.SetLineDashPattern)
        {
            // The array is kept by reference, so changes the caller makes afterwards show up when
            // Write runs.
            this.dashArray = dashArray;
            this.dashPhase = dashPhase;
        }

        public double[] DashArray
        {
            get { return this.dashArray; }
            set { dashArray = value; }
        }

        public double DashPhase
        {
            get { return this.dashPhase; }
            set { dashPhase = value; }
        }

        internal override void Write(Stream stream)
        {
            // The brackets are always written, so a null dash array yields an empty bracketed
            // array followed by the phase.
            stream.WriteByte((byte)'[');

            if (dashArray != null)
            {
                ContentStreamWriter.WriteNumbers(stream, dashArray);
            }
            
            stream.WriteByte((byte)']');
            // This space separates the closing bracket from the phase number.
            stream.WriteByte((byte)' ');

            ContentStreamWriter.WriteNumbers(stream, new double[] { this.dashPhase });

            base.Write(stream);
        }
    }
}
