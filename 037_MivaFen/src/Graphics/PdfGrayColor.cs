using System;
using MivaFen.Wpf;
namespace MivaFen.Graphics
{
    /// <summary>
    /// Defines PDF gray color.
    /// </summary>
    public class PdfGrayColor : PdfColor
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MivaFen.Graphics.PdfGrayColor" /> class with gray equal to 0.
        /// </summary>
        public PdfGrayColor()
            : base(PdfGrayColorSpace.Instance)
        {
            gray = 0;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MivaFen.Graphics.PdfGrayColor" /> class with the specified gray value.
        /// </summary>
        /// <param name="g">The gray value. The accepted values are between 0.0 and 1.0.</param>
        public PdfGrayColor(double g)
            : this()
        {
            // The constructor does not check the range, unlike the G setter, so values outside 0
            // to 1 can be stored here.
            gray = g;
        }

        /// <summary>
        /// Gets or sets the gray color component of the color using a value between 0.0 and 1.0.
        /// </summary>
        public double G
        {
            get
            {
                return gray;
            }
            set
            {
                // Values outside 0.0 to 1.0 are rejected; the bounds themselves are allowed.
                if(value < 0d || value > 1d)
                {
                    throw new ArgumentOutOfRangeException(MemoryInfo.BatchBuildMethod(35856), MemoryInfo.BatchBuildMethod(35859));
                }
                gray = value;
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
            PdfGrayColor color = obj as PdfGrayColor;
            if (color == null)
            {
                return false;
            }
            // Gray colors compare only by value, since every gray color uses the shared gray
            // space.
            return color.gray == gray;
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
            return gray.GetHashCode();
        }

        /// <summary>
        /// Creates a copy of PdfColor object.
        /// </summary>
        /// <returns>Copy of a original color object.</returns>
        public override PdfColor Copy()
        {
            return new PdfGrayColor(gray);
        }

        /// <summary>
        /// Writes color values into provided array.
        /// </summary>
        /// <param name="buffer">Array to write color values into.</param>
        /// <param name="offset">Offset from which write should start.</param>
        /// <returns>Number of written values.</returns>
        internal override int ToggleAspect(double[] buffer, int offset)
        {
            // The buffer must have room for one value at offset.
            buffer[offset] = gray;
            return 1;
        }

        /// <summary>
        /// Contains the gray value.
        /// </summary>
        private double gray;
    }
}
