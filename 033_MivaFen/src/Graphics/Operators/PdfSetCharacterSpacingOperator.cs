/*
 * Holds the single operand of a set-character-spacing operator and hands it to
 * ControlFactory.EnableClient before base.GenerateClient.
 */
namespace MivaFen.Graphics.Operators {
    using MivaFen.Core;
    using MivaFen.Uwp;

    public class PdfSetCharacterSpacingOperator : PdfContentStreamOperator {
        public PdfSetCharacterSpacingOperator()
            : base(PdfContentStreamOperatorType.SetCharacterSpacing) {
        }

        public PdfSetCharacterSpacingOperator(double characterSpacing)
            : base(PdfContentStreamOperatorType.SetCharacterSpacing) {
            spacing = characterSpacing;
        }

        /// <summary>
        /// The value is not clamped, so a negative spacing is kept as given, and the parameterless
        /// constructor leaves it at zero.
        /// </summary>
        public double CharacterSpacing {
            get {
                return spacing;
            }
            set {
                spacing = value;
            }
        }

        internal override void GenerateClient(System.IO.Stream stream) {
            ControlFactory.EnableClient(stream, spacing);
            base.GenerateClient(stream);
        }

        private double spacing;
    }
}
