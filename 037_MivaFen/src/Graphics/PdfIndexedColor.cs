using System;
using MivaFen.Wpf;
namespace MivaFen.Graphics
{
    /// <summary>
    /// Defines PDF index based color.
    /// </summary>
    public class PdfIndexedColor : PdfColor
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MivaFen.Graphics.PdfIndexedColor"/> class with specified <see cref="MivaFen.Graphics.PdfIndexedColorSpace"/>.
        /// </summary>
        /// <param name="colorSpace">Colorspace that the color is in.</param>
        public PdfIndexedColor(PdfIndexedColorSpace colorSpace)
            : base(colorSpace)
        {
            if(colorSpace == null)
            {
                throw new ArgumentNullException(MemoryInfo.BatchBuildMethod(35063), MemoryInfo.BatchBuildMethod(35516));
            }
        }

        /// <summary>
        /// Gets or sets the index of the color.
        /// </summary>
        public int ColorIndex
        {
            get
            {
                return value;
            }
            set
            {
                PdfIndexedColorSpace indexedColorSpace = ColorSpace as PdfIndexedColorSpace;
                // The check reads the new value before it is stored.
                if (value < 0 || value >= indexedColorSpace.ColorCount)
                {
                    throw new ArgumentOutOfRangeException(MemoryInfo.BatchBuildMethod(36207), MemoryInfo.BatchBuildMethod(36228));
                }
                // Indices run from 0 up to ColorCount minus one.
                this.value = value;
            }
        }

        /// <summary>
        /// Determines whether the specified object is the same as the current object.
        /// </summary>
        /// <returns>
        /// true if the specified object is the same as the current object; otherwise, false.
        /// </returns>
        /// <param name="obj">
        /// The object to compare with the current object.
        /// </param>
        /// <filterpriority>2</filterpriority>
        public override bool Equals(object obj)
        {
            PdfIndexedColor color = obj as PdfIndexedColor;
            if (color == null)
            {
                return false;
            }
            // Colors in different indexed spaces are never equal, even with the same index.
            if (!color.ColorSpace.Equals(ColorSpace))
            {
                return false;
            }
            return color.ColorIndex == value;
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object" />.
        /// </returns>
        /// <filterpriority>2</filterpriority>
        public override int GetHashCode()
        {
            return value.GetHashCode();
        }

        /// <summary>
        /// Creates a copy of PdfColor object.
        /// </summary>
        /// <returns>Copy o original color object.</returns>
        public override PdfColor Copy()
        {
            // The copy sets ColorIndex through the setter, which checks the copied index
            // against the color count.
            return new PdfIndexedColor(ColorSpace as PdfIndexedColorSpace)
                {
                    ColorIndex = ColorIndex
                };
        }

        /// <summary>
        /// Writes color values into provided array.
        /// </summary>
        /// <param name="buffer">Array to write color values into.</param>
        /// <param name="offset">Offset from which write should start.</param>
        /// <returns>Number of written values.</returns>
        internal override int ToggleAspect(double[] buffer, int offset)
        {
            // The index is written as a double, one value per color.
            buffer[offset] = value;
            return 1;
        }

        /// <summary>
        /// Contains the color index.
        /// </summary>
        private int value;
    }
}
