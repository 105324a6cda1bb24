/*
 * Collects a page's boundary boxes and rotation from its dictionary and derives the displayed page
 * size from them. The constructor fills the five box fields and the rotation once; each box stays
 * null when its entry is absent or is not an array. Width and Height pick the crop box, fall back
 * to the media box, and swap its sides for quarter turns, returning 0 when neither box exists.
 * Rotation can later be changed through an internal setter that wraps the value into 0 to 359,
 * while SeparationInfo is only filled in through its internal setter.
 */
using System;

using MivaFen.Core.Cos;
using MivaFen.Uwp;
using MivaFen.Graphics;

namespace MivaFen.Core
{
    /// <summary>
    /// Represents page information.
    /// </summary>
    public class PdfPageInfo
    {
        /// <summary>
        /// These stay null until the constructor finds a matching array entry, and the public
        /// getters return them as stored, null included.
        /// </summary>
        private PdfStandardRectangle mediaBox, cropBox, artBox, trimBox, bleedBox;

        private int pageRotation;
        private PdfSeparationInfo separationInfo;

        /// <summary>
        /// Each entry is looked up through IconTree.RegisterView, and a value of another type than
        /// the one expected is ignored.
        /// </summary>
        internal PdfPageInfo(PdfCosDictionary pageDictionary)
        {
            PdfCosArray mediaArray = IconTree.RegisterView(pageDictionary, PdfNames.MediaBox) as PdfCosArray;
            if (mediaArray != null)
            {
                mediaBox = new PdfStandardRectangle(mediaArray);
            }

            PdfCosArray cropArray = IconTree.RegisterView(pageDictionary, PdfNames.CropBox) as PdfCosArray;
            if (cropArray != null)
            {
                this.cropBox = new PdfStandardRectangle(cropArray);
            }

            PdfCosArray artArray = IconTree.RegisterView(pageDictionary, PdfNames.ArtBox) as PdfCosArray;
            if (artArray != null)
            {
                this.artBox = new PdfStandardRectangle(artArray);
            }

            PdfCosArray trimArray = IconTree.RegisterView(pageDictionary, PdfNames.TrimBox) as PdfCosArray;
            if (trimArray != null)
            {
                this.trimBox = new PdfStandardRectangle(trimArray);
            }

            PdfCosArray bleedArray = IconTree.RegisterView(pageDictionary, PdfNames.BleedBox) as PdfCosArray;
            if (bleedArray != null)
            {
                this.bleedBox = new PdfStandardRectangle(bleedArray);
            }

            PdfCosNumber pageRotationNumber = IconTree.RegisterView(pageDictionary, PdfNames.Rotate) as PdfCosNumber;
            if (pageRotationNumber != null)
            {
                // The rotation is stored as read, without the wrapping the Rotation setter
                // applies, so a stored value such as -90 or 450 stays as it is.
                this.pageRotation = (int)pageRotationNumber.Value;
            }
        }

        public PdfStandardRectangle MediaBox
        {
            get
            {
                return this.mediaBox;
            }
        }

        public PdfStandardRectangle CropBox
        {
            get
            {
                return this.cropBox;
            }
        }

        public PdfStandardRectangle ArtBox
        {
            get
            {
                return this.artBox;
            }
        }

        public PdfStandardRectangle TrimBox
        {
            get
            {
                return this.trimBox;
            }
        }

        public PdfStandardRectangle BleedBox
        {
            get
            {
                return this.bleedBox;
            }
        }

        /// <summary>
        /// Gets page width taking into account page characteristics like crop box and page rotation.
        /// </summary>
        public double Width
        {
            get
            {
                // Only rotations of 0 and 180 (or -180, after Math.Abs) keep the box width; any
                // other value, such as 90 or 270, reports the box height, so a 612 by 792 box
                // rotated 90 gives a width of 792.
                int rotation = Math.Abs(this.Rotation);
                PdfStandardRectangle pageBox = this.CropBox;
                if (pageBox == null)
                {
                    pageBox = this.MediaBox;
                }

                if (pageBox != null)
                {
                    switch (rotation)
                    {
                        case 0:
                        case 180:
                            {
                                return pageBox.Width;
                            }
                    }

                    return pageBox.Height;
                }

                return 0;
            }
        }

        /// <summary>
        /// Gets page height taking into account page characteristics like crop box and page rotation.
        /// </summary>
        public double Height
        {
            get
            {
                // Mirrors Width: 0 or plus or minus 180 keeps the box height, and any other
                // rotation reports the box width.
                int rotation = Math.Abs(this.Rotation);
                PdfStandardRectangle pageBox = this.CropBox;
                if (pageBox == null)
                {
                    pageBox = this.MediaBox;
                }

                if (pageBox != null)
                {
                    switch (rotation)
                    {
                        case 0:
                        case 180:
                            {
                                return pageBox.Height;
                            }
                    }

                    return pageBox.Width;
                }

                return 0;
            }
        }

        /// <summary>
        /// Gets page rotation in degrees.
        /// </summary>
        public int Rotation
        {
            get
            {
                return this.pageRotation;
            }
            internal set
            {
                // Example: -90 becomes 270 after one addition, 450 becomes 90 after one
                // subtraction, and 360 becomes 0.
                this.pageRotation = value;

                while (this.pageRotation < 0)
                {
                    this.pageRotation += 360;
                }

                while (this.pageRotation >= 360)
                {
                    this.pageRotation -= 360;
                }
            }
        }

        public PdfSeparationInfo SeparationInfo
        {
            get
            {
                return this.separationInfo;
            }
            internal set
            {
                this.separationInfo = value;
            }
        }
    }
}
