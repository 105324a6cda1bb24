/*
 * Holds the gray level of a set-gray-stroke operator, limited to 0 to 1, and passes it to
 * ControlFactory.EnableClient before base.GenerateClient.
 */
namespace MivaFen.Graphics.Operators {
    using MivaFen.Core;
    using MivaFen.Uwp;

    public class PdfSetGrayStrokeOperator : PdfContentStreamOperator {
        public PdfSetGrayStrokeOperator()
            : base(PdfContentStreamOperatorType.SetGrayStroke) {
        }

        /// <summary>
        /// Goes through G so the argument is clamped; for example 1.2 is stored as 1 and -0.3 as 0.
        /// </summary>
        public PdfSetGrayStrokeOperator(double g)
            : base(PdfContentStreamOperatorType.SetGrayStroke) {
            G = g;
        }

        public double G {
            get {
                return gray;
            }
            set {
                gray = value < 0 ? 0 : value > 1 ? 1 : value;
            }
        }

        internal override void GenerateClient(System.IO.Stream stream) {
            ControlFactory.EnableClient(stream, gray);
            base.GenerateClient(stream);
        }

        private double gray;
    }
}
