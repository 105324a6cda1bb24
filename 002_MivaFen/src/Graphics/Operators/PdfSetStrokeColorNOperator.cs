/*
 * Writes the stroke colour operator, which takes optional numeric components and an optional
 * pattern name before its keyword. Either operand may be null and is then skipped.
 */
using System.IO;
using MivaFen.Core.Cos;
using MivaFen.NetCore;

namespace MivaFen.Graphics.Operators
{
    public class PdfSetStrokeColorNOperator : PdfContentStreamOperator
    {
        /// <summary>
        /// The field keeps a reference to the caller's array.
        /// </summary>
        double[] colorComponents;
        PdfCosName patternID;

        public PdfSetStrokeColorNOperator() : base(PdfContentStreamOperatorType.SetStrokeColorN)
        {
        }

        public PdfSetStrokeColorNOperator(double[] colorComponents, PdfCosName patternID) : base(PdfContentStreamOperatorType.SetStrokeColorN)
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
            // Components are written first and the pattern name after them, which fixes the
            // operand order in the output.
            if (this.colorComponents != null)
            {
                ContentStreamWriter.WriteNumbers(stream, this.colorComponents);
            }

            if (this.patternID != null)
            {
                ContentStreamWriter.WriteText(stream, this.patternID.Value);
                stream.WriteByte((byte)' ');
            }

            // The keyword is written even when both operands are null.
            base.Write(stream);
        }
    }
}
