/*
 * Holds the line join style as a PdfLineJoin value and passes its integer value to
 * ControlFactory.ToggleView before base.GenerateClient.
 */
namespace MivaFen.Graphics.Operators {
    using MivaFen.Core;
    using MivaFen.Uwp;

    public class PdfSetLineJoinOperator : PdfContentStreamOperator {
        public PdfSetLineJoinOperator()
            : base(PdfContentStreamOperatorType.SetLineJoin) {
        }

        public PdfSetLineJoinOperator(PdfLineJoin lineJoin)
            : base(PdfContentStreamOperatorType.SetLineJoin) {
            join = lineJoin;
        }

        public PdfLineJoin LineJoin {
            get {
                return join;
            }
            set {
                join = value;
            }
        }

        internal override void GenerateClient(System.IO.Stream stream) {
            // The enum is cast to int with no range check, so whatever numeric value the field
            // holds is passed on.
            ControlFactory.ToggleView(stream, (int)join);
            base.GenerateClient(stream);
        }

        private PdfLineJoin join;
    }
}
