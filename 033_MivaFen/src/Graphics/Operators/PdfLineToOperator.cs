/*
 * Stores the x and y operands of a line-to path operator with no range checks. Both are handed to
 * ControlFactory.EnableClient, x first, before base.GenerateClient runs.
 */
namespace MivaFen.Graphics.Operators {
    using MivaFen.Core;
    using MivaFen.Uwp;

    public class PdfLineToOperator : PdfContentStreamOperator {
        /// <summary>
        /// Parameterless construction leaves the point at (0, 0) until X and Y are set.
        /// </summary>
        public PdfLineToOperator()
            : base(PdfContentStreamOperatorType.LineTo) {
        }

        public PdfLineToOperator(double x, double y)
            : base(PdfContentStreamOperatorType.LineTo) {
            pointX = x;
            pointY = y;
        }

        public double X {
            get {
                return pointX;
            }
            set {
                pointX = value;
            }
        }

        public double Y {
            get {
                return pointY;
            }
            set {
                pointY = value;
            }
        }

        internal override void GenerateClient(System.IO.Stream stream) {
            ControlFactory.EnableClient(stream, pointX, pointY);
            base.GenerateClient(stream);
        }

        private double pointX;
        private double pointY;
    }
}
