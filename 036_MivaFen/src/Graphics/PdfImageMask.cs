/*
 * Defines the mask kinds that PdfImage.Mask turns into PDF mask entries. Each kind produces its
 * PDF object through RegisterClient: a color mask gives an array of component ranges, a stencil
 * mask gives a 1-bit image stream, and the base gives null, which Mask treats as writing nothing.
 * PdfAlternateImage wraps an image in an alternate-image dictionary. PdfAlternateImageCollection
 * keeps a PdfCosArray in step with its list, so PdfImage.AlternateImages can put that array
 * straight into /Alternates.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Win;

namespace MivaFen.Graphics
{
    /// <summary>
    /// RegisterClient is internal virtual, so only types in this assembly can override it. A mask
    /// subclassed elsewhere always yields null and is never written.
    /// </summary>
    public abstract class PdfImageMask
    {
        public PdfImageMask()
        {

        }

        internal virtual PdfCosObject RegisterClient()
        {
            return null;
        }
    }

    public class PdfColorMask : PdfImageMask
    {
        private PdfColor firstColor;
        private PdfColor lastColor;

        public PdfColorMask()
        {
            // The default range runs from white to white, so only pure white is masked.
            firstColor = new PdfRgbColor(255, 255, 255);
            lastColor = new PdfRgbColor(255, 255, 255);
        }

        public PdfColorMask(PdfColor startColor, PdfColor endColor)
        {
            firstColor = startColor;
            lastColor = endColor;
        }
        
        public PdfColor StartColor
        {
            get
            {
                return firstColor;
            }
            set
            {
                firstColor = value;
            }
        }
        
        public PdfColor EndColor
        {
            get
            {
                return lastColor;
            }
            set
            {
                lastColor = value;
            }
        }

        /// <summary>
        /// Returns null if either color is null. Otherwise it returns a flat array of min/max pairs
        /// per component, [s0 e0 s1 e1 s2 e2], which is the layout of a PDF color key mask.
        /// </summary>
        internal override PdfCosObject RegisterClient()
        {
            PdfCosArray maskObject = null;
            if (firstColor != null)
            {
                if (lastColor != null)
                {
                    double[] startRgbColor = firstColor.RgbValue;

                    // RGB colors are scaled from 0–1 to 0–255 and rounded. For example, 0.5 gives
                    // (int)(127.5 + 0.5) = 128 and 1.0 gives 255. Colors in other spaces keep
                    // their RgbValue numbers unscaled.
                    if (firstColor.ColorSpace.Type == PdfColorSpaceType.Rgb)
                    {
                        startRgbColor = 
                            new double[] { 
                                (int)(startRgbColor[0] * 255 + 0.5), 
                                (int)(startRgbColor[1] * 255 + 0.5), 
                                (int)(startRgbColor[2] * 255 + 0.5) 
                            };
                    }

                    double[] endRgbColor = lastColor.RgbValue;

                    if (lastColor.ColorSpace.Type == PdfColorSpaceType.Rgb)
                    {
                        endRgbColor = 
                            new double[] { 
                                (int)(endRgbColor[0] * 255 + 0.5),
                                (int)(endRgbColor[1] * 255 + 0.5),
                                (int)(endRgbColor[2] * 255 + 0.5)
                            };
                    }

                    maskObject = new PdfCosArray();

                    // If the two arrays differ in length, only the shorter count of pairs is
                    // written. For example, lengths 3 and 4 give 6 numbers.
                    int minCount = Math.Min(startRgbColor.Length, endRgbColor.Length);

                    for (int i = 0; i < minCount; i++)
                    {
                        maskObject.Add(new PdfCosNumber(startRgbColor[i]));
                        maskObject.Add(new PdfCosNumber(endRgbColor[i]));
                    }
                }
            }

            return maskObject;
        }
    }

    public class PdfStencilMask : PdfImageMask
    {
        /// <summary>
        /// The stream RegisterClient hands out. It is protected so PdfSoftMask can set it from its
        /// own constructors.
        /// </summary>
        protected PdfCosStream maskObject;

        /// <summary>
        /// Lets PdfSoftMask skip the 1-bit checks below and run its own.
        /// </summary>
        protected PdfStencilMask()
        {
        }

        public PdfStencilMask(PdfImage sourceImage)
        {
            if (sourceImage == null)
            {
                throw new ArgumentNullException("sourceImage");
            }
            if (sourceImage.ColorSpace == null)
            {
                throw new ArgumentNullException("colorSpace");
            }
            // Bits per component times component count must be exactly 1. A 1-bit gray image
            // passes (1×1), while a 1-bit RGB image (1×3) or an 8-bit gray image (8×1) is
            // rejected. ColorSpace must have been set through the property, as checked just above.
            if ((sourceImage.BitsPerComponent * sourceImage.ColorSpace.ColorComponentCount) != 1)
            {
                throw new ArgumentOutOfRangeException("image", "Image must be an instance of monochrome or grayscale image with 1 bit per color component.");
            }

            // The source image is changed in place and the mask shares its stream object. When the
            // mask is later assigned, PdfImage.Mask also clears /ColorSpace on this same stream.
            sourceImage.ColorSpace = PdfGrayColorSpace.Instance;
            sourceImage.CosImage[PdfNames.ImageMask] = new PdfCosBoolean(true);
            maskObject = sourceImage.CosImage;
        }

        public PdfStencilMask(string fileName)
        {
            using (System.Drawing.Bitmap image = new System.Drawing.Bitmap(fileName))
            {
                // Only 1-bit indexed bitmaps are accepted, and frame 0 is always used. The bitmap
                // is disposed once the stream is built.
                if (image.PixelFormat != System.Drawing.Imaging.PixelFormat.Format1bppIndexed)
                {
                    throw new ArgumentOutOfRangeException("image", "Image must be an instance of monochrome or grayscale image with 1 bit per color component.");
                }
                maskObject = ImageStreamBuilder.GenerateImageStream(image, 0);
            }
        }

        public PdfStencilMask(System.IO.Stream stream)
        {
            using (System.Drawing.Bitmap image = new System.Drawing.Bitmap(stream))
            {
                if (image.PixelFormat != System.Drawing.Imaging.PixelFormat.Format1bppIndexed)
                {
                    throw new ArgumentOutOfRangeException("stream", "Image must be an instance of monochrome or grayscale image with 1 bit per color component.");
                }
                maskObject = ImageStreamBuilder.GenerateImageStream(image, 0);
            }
        }

        /// <summary>
        /// The caller keeps ownership of this Bitmap.
        /// </summary>
        public PdfStencilMask(System.Drawing.Bitmap image)
        {
            if (image.PixelFormat != System.Drawing.Imaging.PixelFormat.Format1bppIndexed)
            {
                throw new ArgumentOutOfRangeException("image", "Image must be an instance of monochrome or grayscale image with 1 bit per color component.");
            }
            maskObject = ImageStreamBuilder.GenerateImageStream(image, 0);
        }

        internal override PdfCosObject RegisterClient()
        {
            return maskObject;
        }
    }

    public class PdfAlternateImage
    {
        PdfCosDictionary alternateImageDictionary;
        PdfImage image;

        public PdfAlternateImage(PdfImage image)
        {
            alternateImageDictionary = new PdfCosDictionary();
            // Goes through the Image setter, so a null image throws and /Image is filled before
            // the constructor returns.
            Image = image;
        }

        internal PdfCosDictionary CosDictionary
        {
            get
            {
                return alternateImageDictionary;
            }
        }


        public PdfImage Image
        {
            get
            {
                return image;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException();
                }

                image = value;
                // The dictionary references the image's current stream object. If that image's
                // CosImage is replaced later, this entry still points to the old stream.
                alternateImageDictionary[PdfNames.Image] = image.CosImage;
            }
        }

        public bool DefaultForPrinting
        {
            get
            {
                // Returns false when /DefaultForPrinting is missing.
                return alternateImageDictionary.ValueOrDefault(PdfNames.DefaultForPrinting, false);
            }
            set
            {
                alternateImageDictionary[PdfNames.DefaultForPrinting] = new PdfCosBoolean(value);
            }
        }
    }

    /// <summary>
    /// Each list position matches the same position in alternateArray, which is what /Alternates
    /// serializes. Every change goes through the overrides below so the two stay in step.
    /// </summary>
    public class PdfAlternateImageCollection : System.Collections.ObjectModel.Collection<PdfAlternateImage>
    {
        PdfCosArray alternateArray;

        public PdfAlternateImageCollection()
        {
            alternateArray = new PdfCosArray();
        }

        internal PdfCosArray CosArray
        {
            get
            {
                return alternateArray;
            }
        }

        protected override void InsertItem(int index, PdfAlternateImage alternateImage)
        {
            // If the array already contains this entry's dictionary, the insert is skipped
            // entirely. Adding the same alternate twice keeps one copy and leaves both lists the
            // same length.
            if (alternateArray.IndexOf(alternateImage.CosDictionary) == -1)
            {
                base.InsertItem(index, alternateImage);
                alternateArray.Insert(index, alternateImage.CosDictionary);
            }
        }

        protected override void SetItem(int index, PdfAlternateImage alternateImage)
        {
            base.SetItem(index, alternateImage);
            // Replaces the dictionary at the same index, keeping the positions aligned.
            alternateArray[index] = alternateImage.CosDictionary;
        }

        protected override void RemoveItem(int index)
        {
            // The item is read before base removal, because afterwards the index refers to a
            // different entry. The array entry is then removed by value.
            PdfAlternateImage alternateImage = this[index];
            base.RemoveItem(index);
            alternateArray.Remove(alternateImage.CosDictionary);
        }

        protected override void ClearItems()
        {
            // Both the list and the array are emptied so they stay equal.
            base.ClearItems();
            alternateArray.Clear();
        }
    }
}
