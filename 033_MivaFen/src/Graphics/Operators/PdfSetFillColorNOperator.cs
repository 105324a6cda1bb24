/*
 * Holds an optional array of colour components and an optional pattern name for a
 * set-fill-colour-N operator. GenerateClient hands the components to ControlFactory.EnableClient,
 * then the pattern name's Value to ControlFactory.UnregisterClient followed by a space byte.
 * Whichever part is null is skipped, and base.GenerateClient is always called last.
 */
namespace MivaFen.Graphics.Operators {
    using System.IO;
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Uwp;

    public class PdfSetFillColorNOperator : PdfContentStreamOperator {
        public PdfSetFillColorNOperator()
            : base(PdfContentStreamOperatorType.SetFillColorN) {
        }

        public PdfSetFillColorNOperator(double[] colorComponents, PdfCosName patternID)
            : base(PdfContentStreamOperatorType.SetFillColorN) {
            components = colorComponents;
            patternName = patternID;
        }

        /// <summary>
        /// Stores the caller's array reference, so later edits to its elements are seen by
        /// GenerateClient. Null is allowed and simply omits the components.
        /// </summary>
        public double[] ColorComponents {
            get {
                return components;
            }
            set {
                components = value;
            }
        }

        public PdfCosName PatternID {
            get {
                return patternName;
            }
            set {
                patternName = value;
            }
        }

        internal override void GenerateClient(Stream stream) {
            if (components != null)
                ControlFactory.EnableClient(stream, components);

            if (patternName != null) {
                ControlFactory.UnregisterClient(stream, patternName.Value);
                stream.WriteByte(32); // space character
            }

            base.GenerateClient(stream);
        }

        private double[] components;
        private PdfCosName patternName;
    }
}
