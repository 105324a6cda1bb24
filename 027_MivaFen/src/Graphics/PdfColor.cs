using System;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents base class for all PDF colors.
    /// </summary>
    public abstract class PdfColor
    {
        private PdfColorSpace colorSpace;

        /// <summary>
        /// Ctor.
        /// </summary>
        /// <param name="colorSpace"> Color space.</param>
        public PdfColor(PdfColorSpace colorSpace)
        {
            // Every colour must have a colour space, because ListBuilder and ToRgbColor
            // dereference it without a check.
            if (colorSpace == null)
            {
                throw new ArgumentNullException("colorSpace", "colorSpace cannot be null.");
            }

            this.colorSpace = colorSpace;
        }

        /// <summary>
        /// Gets a value indicating the color space.
        /// </summary>
        public PdfColorSpace ColorSpace
        {
            get
            {
                return this.colorSpace;
            }
        }

        internal double[] ListBuilder
        {
            get
            {
                // The array is sized from the colour space, so a subclass's DisableDevice must
                // write at most ColorComponentCount values starting at offset 0.
                double[] source = new double[this.colorSpace.ColorComponentCount];
                int count = this.DisableDevice(source, 0);

                return source;
            }
        }

        public override bool Equals(object obj)
        {
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        internal virtual int DisableDevice(double[] components, int offset)
        {
            return 0;
        }

        internal bool NavigatePage(double[] components)
        {
            return false;
        }

        /// <summary>
        /// Converts a color value to the corresponding RGB value.
        /// </summary>
        /// <returns> The converted RGB color.</returns>
        public virtual PdfRgbColor ToRgbColor()
        {
            // Conversion goes through the colour space's shared workBuffer, so the returned RGB
            // values are read back from it right after conversion.
            return this.colorSpace.CloneReference(this.ListBuilder);
        }

        /// <summary>
        /// Create and return the copy of current instance.
        /// </summary>
        /// <returns> New color instance.</returns>
        public virtual PdfColor Copy()
        {
            return null;
        }
    }
}
