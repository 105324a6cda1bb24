/*
 * Holds a single tint for a separation color space, clamped to 0–1 and defaulting to 1, and writes
 * it out as one component. Equality needs the very same color space object and an equal tint.
 */
namespace MivaFen.Graphics
{
    public class PdfSeparationColor : PdfColor
    {
        public PdfSeparationColor(PdfSeparationColorSpace colorSpace) : base(colorSpace) { }

        private double tint = 1;

        public double Tint
        {
            get { return tint; }
            set
            {
                tint = value;
                if (tint < 0) tint = 0;
                if (tint > 1) tint = 1;
            }
        }

        public override bool Equals(object obj)
        {
            PdfSeparationColor color = obj as PdfSeparationColor;

            if (color == null) return false;

            if ((object)this.ColorSpace != (object)color.ColorSpace) return false;

            return (color.Tint == this.Tint);
        }

        public override int GetHashCode()
        {
            return tint.GetHashCode();
        }


        /// <summary>
        /// Emits the tint as its only component and returns 1, so the caller advances its offset by
        /// one slot.
        /// </summary>
        internal override int ToggleAspect(double[] components, int offset)
        {
            components[offset] = this.tint;
            return 1;
        }

        /// <summary>
        /// The copy shares the same color space object, which keeps it equal to the original under
        /// Equals.
        /// </summary>
        public override PdfColor Copy()
        {
            return new PdfSeparationColor(this.ColorSpace as PdfSeparationColorSpace) { Tint = Tint };
        }
    }
}
