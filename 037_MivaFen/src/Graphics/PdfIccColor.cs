using System;
using MivaFen.Wpf;
namespace MivaFen.Graphics
{
    /// <summary>
    /// Defines PDF Icc based color.
    /// </summary>
    public class PdfIccColor : PdfColor
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MivaFen.Graphics.PdfIccColor" /> class with specified <see cref="PdfIccColorSpace" />.
        /// </summary>
        /// <param name="colorSpace">The PDF color space that the color is in</param>
        public PdfIccColor(PdfIccColorSpace colorSpace)
            : base(colorSpace)
        {
            if (colorSpace == null)
            {
                throw new ArgumentNullException(MemoryInfo.BatchBuildMethod(35063), MemoryInfo.BatchBuildMethod(35516));
            }
        }

        /// <summary>
        /// Gets or sets the color components of the color using a value between 0.0 and 1.0.
        /// </summary>
        public double[] ColorComponents
        {
            get
            {
                return valuesStorage;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(MemoryInfo.BatchBuildMethod(35266), MemoryInfo.BatchBuildMethod(35297));
                }
                PdfIccColorSpace colorSpace = ColorSpace as PdfIccColorSpace;
                // The length must equal the N entry of the profile stream, which is 1, 3 or 4 when
                // set through this class.
                if (value.Length != colorSpace.ColorComponents)
                {
                    throw new ArgumentOutOfRangeException(MemoryInfo.BatchBuildMethod(35266), MemoryInfo.BatchBuildMethod(35942));
                }
                // The array is stored by reference, so later caller edits change this color.
                valuesStorage = value;
            }
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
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
            PdfIccColor color = obj as PdfIccColor;
            if (color == null)
            {
                return false;
            }
            if (!ColorSpace.Equals(color.ColorSpace))
            {
                return false;
            }
            if (valuesStorage.Length != color.ColorComponents.Length)
            {
                return false;
            }
            bool isEqual = true;
            // Components are compared exactly, with no tolerance.
            for (int i = 0; i < valuesStorage.Length; i++)
            {
                if (valuesStorage[i] != color.ColorComponents[i])
                {
                    isEqual = false;
                    break;
                }
            }
            return isEqual;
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
            // Each component is weighted by a further factor of ten: 0.1, 0.2, 0.3 gives 0.1 + 2 +
            // 30 = 32.1.
            int multiplier = 1;
            double value = 0;
            for (int i = 0; i < valuesStorage.Length; ++i)
            {
                value += valuesStorage[i] * multiplier;
                multiplier *= 10;

            }
            return value.GetHashCode();
        }

        /// <summary>
        /// Writes color values into provided array.
        /// </summary>
        /// <param name="buffer">Array to write color values into.</param>
        /// <param name="offset">Offset from which write should start.</param>
        /// <returns>Number of written values.</returns>
        internal override int ToggleAspect(double[] buffer, int offset)
        {
            int count = valuesStorage.Length;
            Array.Copy(valuesStorage, 0, buffer, offset, count);
            return count;
        }

        /// <summary>
        /// Creates a copy of PdfColor object.
        /// </summary>
        /// <returns>Copy of original object.</returns>
        public override PdfColor Copy()
        {
            PdfIccColor color = new PdfIccColor(ColorSpace as PdfIccColorSpace);
            // A new array is assigned so the copy does not share component storage.
            color.ColorComponents = new double[valuesStorage.Length];
            Array.Copy(valuesStorage, color.ColorComponents, valuesStorage.Length);
            return color;
        }

        /// <summary>
        /// Contains the color components.
        /// </summary>
        private double[] valuesStorage;
    }
}
