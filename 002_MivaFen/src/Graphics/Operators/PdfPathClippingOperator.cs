/*
 * Pairs a clipping operator type chosen by the caller with an optional path visual object. Only
 * the internal constructor can attach the path, the public one leaves it null, and Path exposes it
 * read-only.
 */
namespace MivaFen.Graphics.Operators {
    using Content;

    public class PdfPathClippingOperator : PdfContentStreamOperator {
        public PdfPathClippingOperator(PdfContentStreamOperatorType operatorType)
            : this(operatorType, null) {
        }

        internal PdfPathClippingOperator(PdfContentStreamOperatorType operatorType, PdfPathVisualObject pathVisualObject)
            : base(operatorType) {
            path = pathVisualObject;
        }

        public PdfPathVisualObject Path {
            get {
                return path;
            }
        }

        private PdfPathVisualObject path;
    }
}
