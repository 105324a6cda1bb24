using MivaFen.Core;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents a pattern color.
    /// </summary>
    public class PdfPatternColor : PdfColor
    {
        /// <summary>
        /// Creates a new instance of the PdfPatternColor class.
        /// </summary>
        /// <param name="colorSpace">Specifies the PdfPatternColorSpace color space.</param>        
        public PdfPatternColor(PdfPatternColorSpace colorSpace)
            : base(colorSpace)
        {
        }

        /// <summary>
        /// Compares an object to the Pattern Color.
        /// </summary>
        /// <param name="obj">Object to compare.</param>
        /// <returns>Returns true if the object equals the color.</returns>
        public override bool Equals(object obj)
        {
            // A non-pattern color, including a null argument, is never equal to a pattern color.
            PdfPatternColor pdfPatternColor = obj as PdfPatternColor;
            if (pdfPatternColor == null)
            {
                return false;
            }

            // A pattern color has no components, so equality rests only on the color space
            // comparison.
            if (this.ColorSpace != pdfPatternColor.ColorSpace)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Gets the hash code for the Pattern Color.
        /// </summary>
        /// <returns>The hash code for the color.</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// A pattern color contributes no numeric components, so nothing is written and zero
        /// entries are reported.
        /// </summary>
        internal override int ConnectMemory(double[] components, int index)
        {
            return 0;
        }

        /// <summary>
        /// Returns a copy of the current pattern color.
        /// </summary>
        /// <returns>A copy of the pattern color.</returns>
        public override PdfColor Copy()
        {
            // The copy shares the same color space instance rather than cloning it, so the
            // original and the copy stay equal under Equals.
            return new PdfPatternColor(this.ColorSpace as PdfPatternColorSpace);
        }
    }
}
