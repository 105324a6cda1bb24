/*
 * Holds the line cap style as a PdfLineCap value and passes its integer value to
 * ControlFactory.ToggleView before base.GenerateClient.
 */
namespace MivaFen.Graphics.Operators {
    using MivaFen.Core;
    using MivaFen.Uwp;

    public class PdfSetLineCapOperator : PdfContentStreamOperator {
        public PdfSetLineCapOperator()
            : base(PdfContentStreamOperatorType.SetLineCap) {
        }

        public PdfSetLineCapOperator(PdfLineCap lineCap)
            : base(PdfContentStreamOperatorType.SetLineCap) {
            cap = lineCap;
        }

        public PdfLineCap LineCap {
            get {
                return cap;
            }
            set {
                cap = value;
            }
        }

        internal override void GenerateClient(System.IO.Stream stream) {
            // The enum is cast to int with no range check, so whatever numeric value the field
            // holds is passed on.
            ControlFactory.ToggleView(stream, (int)cap);
            base.GenerateClient(stream);
        }

        private PdfLineCap cap;
    }
}
