/*
 * Holds a dash array and a phase for a set-line-dash-pattern operator. GenerateClient writes the
 * array between bracket bytes, then a space, then passes the phase to ControlFactory.EnableClient
 * and ends with base.GenerateClient.
 */
namespace MivaFen.Graphics.Operators {
    using System.IO;
    using MivaFen.Core;
    using MivaFen.Uwp;

    public class PdfSetLineDashPatternOperator : PdfContentStreamOperator {
        public PdfSetLineDashPatternOperator()
            : base(PdfContentStreamOperatorType.SetLineDashPattern) {
        }

        public PdfSetLineDashPatternOperator(double[] dashArray, double dashPhase)
            : base(PdfContentStreamOperatorType.SetLineDashPattern) {
            dashes = dashArray;
            phase = dashPhase;
        }

        /// <summary>
        /// Stored by reference and unchecked, so null is allowed and later edits to the array are
        /// seen by GenerateClient.
        /// </summary>
        public double[] DashArray {
            get {
                return dashes;
            }
            set {
                dashes = value;
            }
        }

        public double DashPhase {
            get {
                return phase;
            }
            set {
                phase = value;
            }
        }

        internal override void GenerateClient(Stream stream) {
            stream.WriteByte(91); //character '['
            // A null array still yields an empty bracket pair, so an array operand is always
            // written before the phase.
            if (dashes != null)
                ControlFactory.EnableClient(stream, dashes);

            stream.WriteByte(93); //character ']'
            stream.WriteByte(32); //space character

            ControlFactory.EnableClient(stream, phase);

            base.GenerateClient(stream);
        }

        private double[] dashes;
        private double phase;
    }
}
