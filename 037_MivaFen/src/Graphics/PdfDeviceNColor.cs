using System;
using MivaFen.Wpf;
namespace MivaFen.Graphics
{
    /// <summary>
    /// Defines PDF device N color.
    /// </summary>
    public class PdfDeviceNColor : PdfColor
    {
        /// <summary>
        /// Initializes new instance of <see cref="MivaFen.Graphics.PdfDeviceNColor" /> class with the specified colorspace.
        /// </summary>
        /// <param name="colorSpace">The color space that the color is in.</param>
        public PdfDeviceNColor(PdfDeviceNColorSpace colorSpace)
            : base(colorSpace)
        {
            if(colorSpace == null)
            {
                throw new ArgumentNullException(MemoryInfo.BatchBuildMethod(35063), MemoryInfo.BatchBuildMethod(35516));
            }
            // Starts with one component per colorant name.
            valuesStorage = new double[colorSpace.ColorantNames.Count];
        }

        /// <summary>
        /// Gets or sets the color components of the color using a value between 0.0 and 1.0 for each component in device N colorspace.
        /// The number of the components should match the number of the color names defined by the device N colorspace.
        /// </summary>
        public double[] ColorComponents
        {
            get
            {
                return valuesStorage;
            }
            set
            {
                if(value == null)
                {
                    throw new ArgumentNullException(MemoryInfo.BatchBuildMethod(35266), MemoryInfo.BatchBuildMethod(35297));
                }
                PdfDeviceNColorSpace colorSpace = ColorSpace as PdfDeviceNColorSpace;
                // The component count must equal the colorant name count of the color space at the
                // moment of assignment; later edits to the names are not rechecked.
                if(value.Length != colorSpace.ColorantNames.Count)
                {
                    throw new ArgumentOutOfRangeException(MemoryInfo.BatchBuildMethod(35266), MemoryInfo.BatchBuildMethod(35360));
                }
                // The array is stored by reference, so changes the caller makes to it afterwards
                // change this color.
                valuesStorage = value;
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
            PdfDeviceNColor color = obj as PdfDeviceNColor;
            if (color == null)
            {
                return false;
            }
            // Colors in different color spaces are never equal, even with identical component
            // values.
            if (!ColorSpace.Equals(color.ColorSpace))
            {
                return false;
            }
            if (valuesStorage.Length != color.ColorComponents.Length)
            {
                return false;
            }
            bool isEqual = true;
            for (int componentIndex = 0; componentIndex < valuesStorage.Length; ++componentIndex)
            {
                // Components are compared exactly, so values that differ only by rounding are not
                // equal.
                if (valuesStorage[componentIndex] != color.ColorComponents[componentIndex])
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
            // Each component is weighted by a further factor of ten, so the order matters:
            // components 0.2, 0.5 give 0.2 + 5.0 = 5.2.
            int multiplier = 1;
            double value = 0;
            for (int valueIndex = 0; valueIndex < valuesStorage.Length; ++valueIndex)
            {
                value += valuesStorage[valueIndex] * multiplier;
                multiplier *= 10;
            }
            return value.GetHashCode();
        }

        /// <summary>
        /// Writes color values into provided array.
        /// </summary>
        /// <param name="buffer">
        /// Array to write color values into.
        /// </param>
        /// <param name="offset">
        /// Offset from which write should start.
        /// </param>
        /// <returns>
        /// Number of written values.
        /// </returns>
        internal override int ToggleAspect(double[] buffer, int offset)
        {
            int count = valuesStorage.Length;
            // The buffer must have room for every component from offset onward, or Array.Copy
            // throws.
            Array.Copy(valuesStorage, 0, buffer, offset, count);
            return count;
        }

        /// <summary>
        /// Creates a copy of PdfColor object.
        /// </summary>
        /// <returns>Copy of original object.</returns>
        public override PdfColor Copy()
        {
            PdfDeviceNColor color = new PdfDeviceNColor(ColorSpace as PdfDeviceNColorSpace);
            // A fresh array is assigned so the copy shares no storage with this color; the setter
            // also checks its length.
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
