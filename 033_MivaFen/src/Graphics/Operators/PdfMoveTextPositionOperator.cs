/*
 * Stores the tx and ty offsets of a move-text-position operator without range checks. They are
 * passed, tx first, to ControlFactory.EnableClient ahead of base.GenerateClient.
 */
namespace MivaFen.Graphics.Operators {
    using MivaFen.Core;
    using MivaFen.Uwp;

    public class PdfMoveTextPositionOperator : PdfContentStreamOperator {
        /// <summary>
        /// The parameterless form starts with both offsets at zero, and the setters accept any
        /// double, negatives included.
        /// </summary>
        public PdfMoveTextPositionOperator()
            : base(PdfContentStreamOperatorType.MoveTextPosition) {
        }

        public PdfMoveTextPositionOperator(double tx, double ty)
            : base(PdfContentStreamOperatorType.MoveTextPosition) {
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
