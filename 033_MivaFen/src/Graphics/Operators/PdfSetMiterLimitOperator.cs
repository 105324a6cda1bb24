/*
 * Holds the miter limit operand of its operator, unchecked, and passes it to
 * ControlFactory.EnableClient before base.GenerateClient.
 */
namespace MivaFen.Graphics.Operators {
    using MivaFen.Core;
    using MivaFen.Uwp;

    public class PdfSetMiterLimitOperator : PdfContentStreamOperator {
        public PdfSetMiterLimitOperator()
            : base(PdfContentStreamOperatorType.SetMiterLimit) {
        }

        public PdfSetMiterLimitOperator(double m)
            : base(PdfContentStreamOperatorType.SetMiterLimit) {
            miterLimit = m;
        }

        /// <summary>
        /// Any double is accepted, with no lower bound enforced, and the parameterless constructor
        /// leaves the limit at zero.
        /// </summary>
        public double M {
            get {
                return miterLimit;
            }
            set {
                miterLimit = value;
            }
        }

        internal override void GenerateClient(System.IO.Stream stream) {
            ControlFactory.EnableClient(stream, miterLimit);
            base.GenerateClient(stream);
        }

        private double miterLimit;
    }
}
