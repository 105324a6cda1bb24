/*
 * Holds the flatness tolerance operand of its operator and passes it to
 * ControlFactory.EnableClient before base.GenerateClient.
 */
namespace MivaFen.Graphics.Operators {
    using MivaFen.Core;
    using MivaFen.Uwp;

    public class PdfSetFlatnessToleranceOperator : PdfContentStreamOperator {
        public PdfSetFlatnessToleranceOperator()
            : base(PdfContentStreamOperatorType.SetFlatnessTolerance) {
        }

        public PdfSetFlatnessToleranceOperator(double i)
            : base(PdfContentStreamOperatorType.SetFlatnessTolerance) {
            tolerance = i;
        }

        public double I {
            get {
                return tolerance;
            }
            set {
                // Clamps to the range 0 to 100, so 150 becomes 100 and -5 becomes 0. NaN passes
                // through unchanged.
                tolerance = value < 0 ? 0 : value > 100 ? 100 : value;
            }
        }

        internal override void GenerateClient(System.IO.Stream stream) {
            ControlFactory.EnableClient(stream, tolerance);
            base.GenerateClient(stream);
        }

        private double tolerance;
    }
}
