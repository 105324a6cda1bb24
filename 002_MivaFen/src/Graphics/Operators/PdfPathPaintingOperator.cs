/*
 * Pairs a path-painting operator type chosen by the caller with an optional path visual object.
 * Only the internal constructor attaches it, the public one leaves it null, and PathVisualObject
 * exposes it read-only.
 */
namespace MivaFen.Graphics.Operators {
    using Content;

    public class PdfPathPaintingOperator : PdfContentStreamOperator {
        public PdfPathPaintingOperator(PdfContentStreamOperatorType operatorType)
            : this(operatorType, null) {
        }

        internal PdfPathPaintingOperator(PdfContentStreamOperatorType operatorType, PdfPathVisualObject pathVisualObject)
            : base(operatorType) {
            path = pathVisualObject;
        }

        public PdfPathVisualObject PathVisualObject {
            get {
                return path;
            }
        }

        private PdfPathVisualObject path;
    }
}
