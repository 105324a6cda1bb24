using System;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents a PDF indexed color.
    /// </summary>
    public class PdfIndexedColor : PdfColor
    {
        /// <summary>
        /// Storage for <see cref="PdfIndexedColor.ColorIndex"/> property.
        /// </summary>
        private int colorIndex;

        /// <summary>
        /// Initializes instance.
        /// </summary>
        /// <param name="colorSpace">Parent color space.</param>
        public PdfIndexedColor(PdfIndexedColorSpace colorSpace) : base(colorSpace)
        {
            if (colorSpace == null)
            {
                throw new System.ArgumentNullException("colorSpace", "colorSpace cannot be null");
            }
        }
        
        /// <summary>
        /// Gets or sets color index.
        /// </summary>
        public int ColorIndex
        {
            get
            {
                return this.colorIndex;
            }
            set
            {
                PdfIndexedColorSpace colorSpace = this.ColorSpace as PdfIndexedColorSpace;

                // The check tests the incoming value against the number of colors in the color
                // space.
                if (value < 0 || value >= colorSpace.ColorCount)
                {
                    throw new ArgumentOutOfRangeException("ColorIndex", "ColorIndex cannot be less than 0 or greater than number of colors defined in the colorspace.");
                }

                this.colorIndex = value;
            }
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current PdfIndexedColor.
        /// </summary>
        /// <param name="obj">The object to compare with the current PdfIndexedColor.</param>
        /// <returns>true if the specified object is equals to the current PdfIndexedColor; 
        /// otherwise false.</returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            PdfIndexedColor other = obj as PdfIndexedColor;

            if (other == null)
            {
                return false;
            }

            // Two indexed colors are equal only if they share an equal color space and the same
            // index.
            if (!other.ColorSpace.Equals(this.ColorSpace))
            {
                return false;
            }

            return other.ColorIndex == this.colorIndex;
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>A hash code for the current PdfIndexedColor.</returns>
        public override int GetHashCode()
        {
            return this.colorIndex.GetHashCode();
        }

        /// <summary>
        /// Returns copy of the object.
        /// </summary>
        public override PdfColor Copy()
        {
            PdfIndexedColor result = new PdfIndexedColor(this.ColorSpace as PdfIndexedColorSpace);
            // The copy goes through the property setter, so it is subject to the setter's range
            // check.
            result.ColorIndex = this.ColorIndex;
            return result;
        }

        /// <summary>
        /// Stores color components in the specified array object.
        /// </summary>
        /// <param name="array">Destination color component storage array.</param>
        /// <param name="offset">Starting position for color components.</param>
        /// <returns>Number of stored elements.</returns>
        internal override int GetComponents(double[] array, int offset)
        {
            // The index is stored as a single double component.
            array[offset] = this.colorIndex;
            return 1;
        }
    }
}
