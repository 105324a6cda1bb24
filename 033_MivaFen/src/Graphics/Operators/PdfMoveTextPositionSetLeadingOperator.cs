/*
 * Stores the tx and ty offsets of the move-text-position-and-set-leading operator, unchecked. They
 * are passed in that order to ControlFactory.EnableClient before base.GenerateClient runs.
 */
namespace MivaFen.Graphics.Operators {
    using MivaFen.Core;
    using MivaFen.Uwp;

    public class PdfMoveTextPositionSetLeadingOperator : PdfContentStreamOperator {
        /// <summary>
        /// Without arguments both offsets start at zero, and the setters accept any double,
        /// including negative values.
        /// </summary>
        public PdfMoveTextPositionSetLeadingOperator()
            : base(PdfContentStreamOperatorType.MoveTextPositionSetLeading) {
        }

        public PdfMoveTextPositionSetLeadingOperator(double tx, double ty)
            : base(PdfContentStreamOperatorType.MoveTextPositionSetLeading) {
            offsetX = tx;
            offsetY = ty;
        }

        public double TX {
            get {
                return offsetX;
            }
            set {
                offsetX = value;
            }
        }

        public double TY {
            get {
                return offsetY;
            }
            set {
                offsetY = value;
            }
        }

        internal override void GenerateClient(System.IO.Stream stream) {
            ControlFactory.EnableClient(stream, offsetX, offsetY);
            base.GenerateClient(stream);
        }

        private double offsetX;
        private double offsetY;
    }
}
