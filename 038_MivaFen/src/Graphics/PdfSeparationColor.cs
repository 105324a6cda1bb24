/*
 * Represents a color in a separation space as a single tint in 0–1, starting at 1. Two colors are
 * equal only with the same color space object and the same tint, and the tint fills one slot of a
 * component array.
 */
using MivaFen.Core;

namespace MivaFen.Graphics
{
    public class PdfSeparationColor : PdfColor
    {
        public PdfSeparationColor(PdfSeparationColorSpace colorSpace)
            : base(colorSpace)
        {
        }

        private double tint = 1.0;
        public double Tint
        {
            get
            {
                return this.tint;
            }
            // Out-of-range values are clamped, so 1.5 is stored as 1.0 and -0.2 as 0.0.
            set
            {
                this.tint = value;

                if (this.tint < 0.0)
                {
                    this.tint = 0.0;
                }

                if (this.tint > 1.0)
                {
                    this.tint = 1.0;
                }
            }
        }

        public override bool Equals(object obj)
        {
            var separationColor = obj as PdfSeparationColor;

            if ((object)separationColor == null)
            {
                return false;
            }

            // Colors from two different space objects are never equal, even when their tints
            // match.
            if (!object.ReferenceEquals(this.ColorSpace, separationColor.ColorSpace))
            {
           	    return false;
            }

            return (separationColor.Tint == this.Tint);
        }

        public override int GetHashCode()
        {
            return this.tint.GetHashCode();
        }

        internal override int AllocateReference(double[] components, int offset)
        {
            components[offset] = this.tint;
            return 1;
        }

        public override PdfColor Copy()
        {
            // The copy shares the same color space object, so it stays Equal to this color until
            // its tint changes.
            return new PdfSeparationColor(this.ColorSpace as PdfSeparationColorSpace) { Tint = this.Tint };
        }
    }
}
