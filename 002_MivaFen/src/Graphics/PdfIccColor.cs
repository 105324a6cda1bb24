using System;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents a PDF ICC color.
    /// </summary>
    public class PdfIccColor : PdfColor
    {
        /// <summary>
        /// Storage for parent class ColorComponents property.
        /// </summary>
        private double[] colorComponents;

        /// <summary>
        /// Initializes instance.
        /// </summary>
        /// <param name="colorSpace">Parent color space.</param>
        public PdfIccColor(PdfIccColorSpace colorSpace) : base(colorSpace)
        {
            if (colorSpace == null)
            {
                throw new System.ArgumentNullException("colorSpace", "colorSpace cannot be null");
            }
        }

        /// <summary>
        /// Gets reference to the color component storage array.
        /// </summary>
        public double[] ColorComponents
        {
            get
            {
                return this.colorComponents;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("ColorComponents", "ColorComponents cannot be null.");
                }

                // The length check uses the /N count stored in the profile stream of the color
                // space.
                PdfIccColorSpace colorSpace = this.ColorSpace as PdfIccColorSpace;

                if (value.Length != colorSpace.ColorComponents)
                {
                    throw new ArgumentOutOfRangeException("ColorComponents", "ColorComponents length must be equal to number of color components defined on the ICC colorspace.");
                }

                this.colorComponents = value;
            }
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current PdfIccColor.
        /// </summary>
        /// <param name="obj">The object to compare with the current PdfIccColor.</param>
        /// <returns>true if the specified object is equals to the current PdfIccColor; 
        /// otherwise false.</returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            PdfIccColor other = obj as PdfIccColor;

            if (other == null)
            {
                return false;
            }

            // Two colors are equal only if their color spaces are equal and every component
            // matches exactly.
            if (!this.ColorSpace.Equals(other.ColorSpace))
            {
                return false;
            }

            // This line and GetHashCode dereference colorComponents, which stays null until
            // ColorComponents is set.
            if (this.colorComponents.Length != other.ColorComponents.Length)
            {
                return false;
            }

            bool result = true;

            for (int i = 0; i < this.colorComponents.Length; i++)
            {
                if (this.colorComponents[i] != other.ColorComponents[i])
                {
                    result = false;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>A hash code for the current PdfIccColor.</returns>
        public override int GetHashCode()
        {
            // Each component is weighted by a power of ten. For example, (0.1, 0.2, 0.3) gives 0.1
            // + 2 + 30 = 32.1. Different colors can collide, which is allowed for a hash.
            int multiplyer = 1;
            double rgb = 0;

            for (int i = 0; i < this.colorComponents.Length; i++)
            {
                rgb += this.colorComponents[i] * multiplyer;
                multiplyer *= 10;
            }

            return rgb.GetHashCode();
        }

        /// <summary>
        /// Stores color components in the specified array object.
        /// </summary>
        /// <param name="array">Destination color component storage array.</param>
        /// <param name="offset">Starting position for color components.</param>
        /// <returns>Number of stored elements.</returns>
        internal override int GetComponents(double[] array, int offset)
        {
            int colorComponentCount = this.colorComponents.Length;
            System.Array.Copy(this.colorComponents, 0, array, offset, colorComponentCount);

            return colorComponentCount;
        }

        /// <summary>
        /// Returns copy of the object.
        /// </summary>
        public override PdfColor Copy()
        {
            PdfIccColor result = new PdfIccColor(this.ColorSpace as PdfIccColorSpace);
            // A fresh array is used so the copy does not share component storage with the source.
            result.ColorComponents = new double[this.colorComponents.Length];
            System.Array.Copy(this.colorComponents, result.ColorComponents, this.colorComponents.Length);
            return result;
        }
    }
}
