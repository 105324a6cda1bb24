using MivaFen.Core.Cos;
namespace MivaFen.Graphics
{
    /// <summary>
    /// Provides device color space N attributes.
    /// </summary>
    public class PdfDeviceNAttributes
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfDeviceNAttributes" /> class with the specified attributes dictionary.
        /// </summary>
        /// <param name="cosDictionary">The attributes dictionary.</param>
        internal PdfDeviceNAttributes(PdfCosDictionary cosDictionary)
        {
            // The dictionary is kept by reference, so later edits through the color space array
            // and this wrapper act on one object.
            this.cosDictionary = cosDictionary;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MivaFen.Graphics.PdfDeviceNAttributes"/> class.
        /// </summary>
        public PdfDeviceNAttributes()
            : this(new PdfCosDictionaryContainer())
        {
        }

        /// <summary>
        /// Gets or sets the attributes dictionary.
        /// </summary>
        /// <value>The attributes dictionary.</value>
        internal PdfCosDictionary BatchBuildMethod
        {
            get
            {
                return cosDictionary;
            }
            set
            {
                // Replacing the dictionary here does not update the color space array; the
                // Attributes setter on the color space stores it.
                cosDictionary = value;
            }
        }

        /// <summary>
        /// Contains attributes.
        /// </summary>
        PdfCosDictionary cosDictionary;
    }
}
