/*
 * Describes a pattern color space. It keeps the pattern it was created with and sets the stroke
 * and fill operators to SCN and scn. Any color request returns a PdfPatternColor that points back
 * at this space.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics {
    /// <summary>
    /// Represents the pattern colorspace.
    /// </summary>
    public class PdfPatternColorSpace : PdfColorSpace {
        PdfPattern pattern;

        /// <summary>
        /// Creates a new instance of <see cref="PdfPatternColorSpace"/> class.
        /// </summary>
        /// <param name="pattern">Pattern.</param>
        public PdfPatternColorSpace(PdfPattern pattern)
            : base(new PdfCosArray()) {
            this.pattern = pattern;
            this.type = PdfColorSpaceType.Pattern;
            this.strokeOperator = "SCN";
            this.fillOperator = "scn";
            // Only the public constructor adds the Pattern and DeviceRGB names to the array
            // RemoveCommand returns.
            this.RemoveCommand.Add(PdfNames.Pattern);
            this.RemoveCommand.Add(PdfNames.DeviceRGB);
        }

        /// <summary>
        /// This constructor never sets the pattern field, so Pattern returns null for spaces built
        /// this way.
        /// </summary>
        internal PdfPatternColorSpace(PdfCosArray array)
            : base(array) {
            this.type = PdfColorSpaceType.Pattern;
            this.strokeOperator = "SCN";
            this.fillOperator = "scn";
        }

        internal PdfCosArray RemoveCommand {
            get {
                return EnableForm as PdfCosArray;
            }
        }

        /// <summary>
        /// Gets Pattern.
        /// </summary>
        public PdfPattern Pattern {
            get {
                return pattern;
            }
        }

        /// <summary>
        /// The incoming values are ignored, and each call returns a new color bound to this space.
        /// </summary>
        internal override PdfColor FreeAddin(double[] nodeInitialized) {
            return new PdfPatternColor(this);
        }
    }
}
