/*
 * Writes the fill colour operator whose operands are optional numeric components followed by an
 * optional pattern name, then the operator keyword. Neither operand is validated, and whichever
 * one is null is simply left out.
 */
using System.IO;
using MivaFen.Core.Cos;
using MivaFen.NetCore;

namespace MivaFen.Graphics.Operators
{
    public class PdfSetFillColorNOperator : PdfContentStreamOperator
    {
        /// <summary>
        /// The field holds the caller's array by reference, so later edits to that array change
        /// what Write emits.
        /// </summary>
        double[] colorComponents;
        PdfCosName patternID;

        public PdfSetFillColorNOperator() : base(PdfContentStreamOperatorType.SetFillColorN)
        {
        }

        public PdfSetFillColorNOperator(double[] colorComponents, PdfCosName patternID) : base(PdfContentStreamOperatorType.SetFillColorN)
        {
            this.colorComponents = colorComponents;
            this.patternID = patternID;
        }

        public double[] ColorComponents
        {
            get { return this.colorComponents; }
            set { colorComponents = value; }
        }

        public PdfCosName PatternID
        {
            get { return this.patternID; }
            set { patternID = value; }
        }

        internal override void Write(Stream stream)
        {
            if (this.colorComponents != null)
            {
                ContentStreamWriter.WriteNumbers(stream, this.colorComponents);
            }

            if (this.patternID != null)
            {
                ContentStreamWriter.WriteText(stream, this.patternID.Value);
                // This space separates the pattern name from the keyword that base.Write adds.
                stream.WriteByte((byte)' ');
            }

            base.Write(stream);
        }
    }
}
