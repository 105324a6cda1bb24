/*
 * Holds the line width operand of its operator, unchecked, and passes it to
 * ControlFactory.EnableClient before base.GenerateClient.
 */
namespace MivaFen.Graphics.Operators {
    using MivaFen.Core;
    using MivaFen.Uwp;

    public class PdfSetLineWidthOperator : PdfContentStreamOperator {
        public PdfSetLineWidthOperator()
            : base(PdfContentStreamOperatorType.SetLineWidth) {
        }

        public PdfSetLineWidthOperator(double w)
            : base(PdfContentStreamOperatorType.SetLineWidth) {
            lineWidth = w;
        }

        /// <summary>
        /// Any double is accepted, zero and negatives included, and the parameterless constructor
        /// leaves the width at zero.
        /// </summary>
        public double W {
            get {
                return lineWidth;
            }
            set {
                lineWidth = value;
            }
        }

        internal override void GenerateClient(System.IO.Stream stream) {
            ControlFactory.EnableClient(stream, lineWidth);
            base.GenerateClient(stream);
        }

        private double lineWidth;
    }
}
