using System;
using MivaFen.Core;

namespace MivaFen.Graphics {
    /// <summary>
    /// Represents a pattern color.
    /// </summary> 
    public class PdfPatternColor : PdfColor {
        /// <summary>
        /// Creates a new instance of <see cref="PdfPatternColor"/> class.
        /// </summary>
        /// <param name="colorSpace">Color space.</param>
        public PdfPatternColor(PdfPatternColorSpace colorSpace)
            : base(colorSpace) {
        }

        /// <summary>
        /// Determines whether the specified System.Object is equal to the current System.Object.
        /// </summary>
        /// <param name="obj">The System.Object to compare with the current System.Object.</param>
        /// <returns>true if the specified System.Object is equal to the current System.Object; otherwise false.</returns>
        public override bool Equals(object obj) {
            // The as cast gives null for any other type, including null itself, which the next
            // check turns into false.
            PdfPatternColor other = obj as PdfPatternColor;

            if (other == null) {
                return false;
            }

            // Two pattern colors are equal only when their color spaces compare equal; no
            // component values are compared.
            if (ColorSpace != other.ColorSpace) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>A hash code for the current instance.</returns>
        public override int GetHashCode() {
            return base.GetHashCode();
        }

        internal override int ChangeResource(double[] nodeInitialized, int nextData) {
            return 0;
        }

        /// <summary>
        /// Creates a copy of the current color.
        /// </summary>
        /// <returns>A copy of the current color.</returns>
        public override PdfColor Copy() {
            // The copy shares the same color space instance rather than cloning it, and as yields
            // null if the space is of another type.
            return new PdfPatternColor(ColorSpace as PdfPatternColorSpace);
        }
    }
}
