using System.IO;
using System.Linq;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.NetCore
{
    /// <summary>
    /// Reads an image or DecodeParms dictionary once at construction and keeps its CMYK flag and
    /// height, so later decodes reuse them without reading the dictionary again.
    /// </summary>
    internal class DctDecodeFilter
    {
        // Source dictionary.
        private PdfCosDictionary sourceDictionary;

        // Indicates whether the color space is CMYK.
        private bool isCmyk;

        // Height value read from the dictionary.
        private int height;

        // This value defaults to false.
        private bool alternateMode;

        /// <summary>
        /// A null dictionary is allowed; the flag then stays false and the height stays zero, not
        /// the -1 default used when the key is absent.
        /// </summary>
        internal DctDecodeFilter(PdfCosDictionary sourceDictionary)
        {
            this.sourceDictionary = sourceDictionary;

            // Check the instance.
            if (this.sourceDictionary != null)
            {
                // Fetch color space value.
                string colorSpaceValue = this.sourceDictionary.GetKeyValueAsString("/ColorSpace", "");

                // Check color space.
                isCmyk = IsCmykColorSpace(this.sourceDictionary);

                // Fetch height.
                this.height = this.sourceDictionary.GetKeyValueAsInteger(PdfNames.Height, -1);
            }
        }

        internal bool AlternateMode
        {
            get { return alternateMode; }
            set { alternateMode = value; }
        }

        /// <summary>
        /// Only a plain name of /DeviceCMYK or /CMYK, or an /ICCBased array whose profile stream
        /// has N equal to 4, counts as CMYK; any other form or value gives false.
        /// </summary>
        private bool IsCmykColorSpace(PdfCosDictionary dictionary)
        {
            // Reset colorspace flag.
            bool result = false;

            // Fetch colorspace.
            PdfCosName colorSpaceName = dictionary[PdfNames.ColorSpace] as PdfCosName;

            // Check colorspace.
            if (colorSpaceName != null)
            {
                // Update colorspace flag.
                result = colorSpaceName.Value == "/DeviceCMYK" || colorSpaceName.Value == "/CMYK";
            }
                // Check ColorSpace value type.
            else
            {
                // Fetch colorspace.
                PdfCosArray colorSpaceArray = dictionary[PdfNames.ColorSpace] as PdfCosArray;

                // Check colorspace.
                if (colorSpaceArray != null)
                {
                    // Check the array length.
                    if (colorSpaceArray.Length > 0)
                    {
                        // Fetch colorspace family.
                        colorSpaceName = colorSpaceArray[0] as PdfCosName;

                        // Check colorspace family.
                        if (colorSpaceName != null)
                        {
                            // Check colorspace family.
                            if (colorSpaceName.Value == "/ICCBased")
                            {
                                // Fetch icc stream.
                                PdfCosStream iccStream = colorSpaceArray[1] as PdfCosStream;

                                // Check stream.
                                if (iccStream != null)
                                {
                                    // Update colorspace flag.
                                    result = iccStream.GetKeyValueAsInteger(PdfNames.N, 0) == 4;
                                }
                            }
                        }
                    }
                }
            }

            // Return the result.
            return result;
        }

        /// <summary>
        /// Decodes the JPEG data into a new stream.
        /// </summary>
        /// <param name="source">Stream.</param>
        /// <param name="toImageStream">A value indicating whether target is a PdfImageStream.</param>
        /// <param name="isClosed">A value indicating whether the path is closed.</param>
        internal PdfStream Decode(Stream source, bool toImageStream, bool isClosed)
        {
            // Create new stream.
            PdfBlockStream target = new PdfBlockStream();

            // Insert path.
            Decode(source, target, toImageStream, isClosed);

            // Return the stream.
            return target;
        }

        /// <summary>
        /// Decodes the JPEG data into the provided PdfStream.
        /// </summary>
        /// <param name="source">Stream.</param>
        /// <param name="target">Target stream.</param>
        /// <param name="toImageStream">A value indicating whether target is a PdfImageStream.</param>
        /// <param name="isClosed">A value indicating whether the path is closed.</param>
        internal void Decode(Stream source, PdfStream target, bool toImageStream, bool isClosed)
        {
            // Each call builds a new layout over the source, so nothing from one path carries into
            // the next.
            JpegDecoder layout = new JpegDecoder(source);

            // The CMYK flag and height come from the constructor; for example, a missing Height
            // key passes -1.
            bool result = layout.BeginDecode(this.isCmyk, this.height);

            // The clipping flag goes to the writer, but the closed flag is never passed on.
            layout.WritePixels(target, toImageStream);
        }
    }
}
