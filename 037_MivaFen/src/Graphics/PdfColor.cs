using System;
using MivaFen.Core;
using MivaFen.Wpf;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents abstract Pdf color.
    /// </summary>
    public abstract class PdfColor
    {
        private PdfColorSpace colorSpace;

        /// <summary>
        /// Initializes and returns a new instance of the MivaFen.Graphics.PdfColor class.
        /// Throws a System.ArgumentNullException if a color space is null.
        /// </summary>
        /// <param name="colorSpace">Color space which this color belongs to.</param>
        public PdfColor(PdfColorSpace colorSpace)
        {
            if (colorSpace == null)
            {
                throw new ArgumentNullException(MemoryInfo.BatchBuildMethod(35063), MemoryInfo.BatchBuildMethod(35084));
            }

            this.colorSpace = colorSpace;
        }

        /// <summary>
        /// Gets the color space the MivaFen.Graphics.PdfColor belongs to.
        /// </summary>
        public PdfColorSpace ColorSpace
        {
            get
            {
                return colorSpace;
            }
        }

        internal double[] HideDialog
        {
            get
            {
                // Sized from the space's component count; the color writes its values into it from
                // index 0.
                double[] retVal = new double[colorSpace.ColorComponentCount];

                int count = ToggleAspect(retVal, 0);

                return retVal;
            }
        }

        /// <summary>
        /// Determines whether current MivaFen.Graphics.PdfColor equals to another instance of MivaFen.Graphics.PdfColor according to the underlying color space it uses.
        /// </summary>
        /// <param name="obj">Object to compare to.</param>
        public override bool Equals(object obj)
        {
            return false;
        }

        /// <summary>
        /// Returns hash code for the specified MivaFen.Graphics.PdfColor instance.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        internal virtual int ToggleAspect(double[] values, int offset)
        {
            return 0;
        }

        internal bool CopyDevice(double[] values)
        {
            return false;
        }

        /// <summary>
        /// Converts the current MivaFen.Graphics.PdfColor instance from it's current color space 
        /// to device dependent color space defined by RGB color model.
        /// </summary>
        public virtual PdfRgbColor ToRgbColor()
        {
            // Goes through the space's single shared buffer, so ToRgbColor is not safe to call on
            // one space from several threads.
            return colorSpace.ToggleQueue(HideDialog);
        }

        /// <summary>
        /// Returns a new instance of the MivaFen.Graphics.PdfColor class with the same values as the source instance.
        /// </summary>
        public virtual PdfColor Copy()
        {
            return null;
        }
    }
}
