using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents alternate image for the images. This class can be used to set alternate image for image.
    /// </summary>
    public class PdfAlternateImage
    {
        #region Private Fields
        private PdfCosDictionary alternateImageDictionary = null;
        private PdfImage image = null;
        #endregion

        #region Public Constructors
        /// <summary>
        /// Creates an instance of the PdfAlternateImage.
        /// </summary>
        /// <param name="image">Alternate image.</param>
        public PdfAlternateImage(PdfImage image)
        {
            this.alternateImageDictionary = new PdfCosDictionary();
            this.Image = image;
        }
        #endregion

        #region Internal Properties
        internal PdfCosDictionary EnableClient
        {
            get
            {
                return alternateImageDictionary;
            }
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets or sets alternate image.
        /// </summary>
        public PdfImage Image
        {
            get
            {
                return image;
            }
            // Null is rejected so the /Image entry always points at a stream.
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("Image");
                }
                this.image = value;
                alternateImageDictionary[PdfNames.Image] = image.ClearStub;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this PdfAlternateImage should be used for printing.
        /// </summary>
        public bool DefaultForPrinting
        {
            get
            {
                return alternateImageDictionary.ProcessDirectory("/DefaultForPrinting", false);
            }
            set
            {
                this.alternateImageDictionary[PdfNames.DefaultForPrinting] = new PdfCosBoolean(value);
            }
        }
        #endregion
    }
}
