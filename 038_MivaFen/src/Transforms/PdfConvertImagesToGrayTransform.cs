/*
 * Converts the images drawn on a page to grayscale by rewriting the page's image resources rather
 * than its content. TransformOperator looks at each content operator; for an image-display
 * operator it finds the image stream in the container's XObject resources and decodes it with
 * PdfImageDecoder. ConvertImageToGray then picks a converter by color space, and the resulting
 * stream replaces the resource entry under the same name. The operators themselves are passed
 * through unchanged. Each converter builds gray values as 0.21·R + 0.72·G + 0.07·B, rounded to the
 * nearest byte, and returns a new stream that declares FlateDecode.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using MivaFen.Imaging;
using MivaFen.Content;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Transforms
{
    /// <summary>
    /// Represents a transform used to convert images in PDF document to gray color space.
    /// RGB, CalRGB, CalGray and indexed images are handled explicitly, other images are converted
    /// through their color space. XObject forms are not converted by this transform.
    /// </summary>
    public class PdfConvertImagesToGrayTransform : PdfPageTransform
    {
        /// <summary>
        /// Initializes a new instance of the PdfConvertImagesToGrayTransform class.
        /// </summary>
        public PdfConvertImagesToGrayTransform()
            : base()
        {
        }

        /// <summary>
        /// Transforms a PDF content stream operator into output content stream operator list.
        /// </summary>
        /// <param name="input">The input content stream operator.</param>
        /// <param name="output">The output content stream operator.</param>
        protected override void TransformOperator(Graphics.Operators.PdfContentStreamOperator input, List<Graphics.Operators.PdfContentStreamOperator> output)
        {
            // check if operator points an image
            if (input is Graphics.Operators.PdfDisplayImageXObjectOperator)
            {

                // get the resources container in the transform context ( might be the page dictionary or the xobject form dictionary)
                PdfCosDictionary resources = Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;

                // check that resources is not null
                if (resources != null)
                {
                    // get x object dictionary
                    PdfCosDictionary xobjectCollection = resources[PdfNames.XObject] as PdfCosDictionary;

                    // check that xobject dictionary is not null
                    if (xobjectCollection != null)
                    {
                        // this should be an image 
                        PdfCosStream imageCosStream = xobjectCollection[(input as Graphics.Operators.PdfDisplayImageXObjectOperator).ImageID] as PdfCosStream;

                        // double check, cannot build plugin on a null cos object
                        if (imageCosStream != null)
                        {

                            // Looks up an entry of the image stream under a key from
                            // FileCollection.DetachQueue, passing "" as the default. The image is
                            // converted only when the result differs from that default and from
                            // the second DetachQueue value checked below.
                            string pType = imageCosStream.AddDomain(FileCollection.DetachQueue(1384), "");
                            if (pType != "")
                            {
                                if (pType != FileCollection.DetachQueue(15574))
                                {
                                    // this creates a PdfVisualImage object;
                                    PdfVisualImage image = PdfImageDecoder.GeneratePlugin(imageCosStream);
                                    // Converts the decoded image and builds a new gray stream; the
                                    // original stream is not modified.
                                    PdfCosStream grayStream = ConvertImageToGray(image);

                                    // The new stream is stored under the same ImageID, so this
                                    // operator and any later operator in this container naming
                                    // that ID draw the gray image.
                                    xobjectCollection[(input as Graphics.Operators.PdfDisplayImageXObjectOperator).ImageID] = grayStream;
                                }
                            }

                        } // if (imageCosStream != null)

                    } // if (xobjectCollection != null)

                } // if (resources != null)

            } // if (input is Graphics.Operators.PdfDisplayImageXObjectOperator)

            // The operator is always emitted unchanged, whether or not the image was replaced.
            output.Add(input);
        }

        /// <summary>
        /// Chooses a conversion by the decoded color space. RGB and CalRGB samples get the weighted
        /// sum, CalGray samples are reused, and indexed images keep their indices with a gray
        /// palette. Every other space goes through its own ConvertToRgb.
        /// </summary>
        private PdfCosStream ConvertImageToGray(PdfVisualImage image)
        {
            PdfCosStream cosStream = null;

            if (image.ColorSpace.Type == PdfColorSpaceType.Rgb || image.ColorSpace.Type == PdfColorSpaceType.CalRgb)
            {
                cosStream = ConvertRgbImageToGray(image);
            }
            else if (image.ColorSpace.Type == PdfColorSpaceType.CalGray)
            {
                // CalGray data is already one gray value per sample, so the image bytes go into
                // the new stream without per-pixel work and are declared DeviceGray.
                cosStream = new PdfCosStream(image.CosStream.DeployConnection);
                cosStream[PdfNames.Filter] = PdfNames.FlateDecode;
                cosStream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                cosStream.InternalStream = Filter.BuildActivity(image.ImageStream);
            }
            else if (image.ColorSpace.Type == PdfColorSpaceType.Indexed)
            {
                cosStream = ConvertIndexedImageToGray(image);
            }
            else
            {
                cosStream = ConvertColorImageToGray(image);
            }

            return cosStream;
        }

        private PdfCosStream ConvertRgbImageToGray(PdfVisualImage image)
        {
            // Holds the gray output, one byte per pixel.
            PdfBlockStream stream = new PdfBlockStream();

            if (image.BitsPerComponent == 8)
            {

                // One RGB pixel at 8 bits per component. The loop stops at the first read that
                // returns fewer than 3 bytes, so a trailing partial pixel produces no output.
                byte[] buffer = new byte[3];

                while (image.ImageStream.Read(buffer, 0, 3) == 3)
                {
                    // Adding 0.5 before the byte cast rounds to nearest. For pure red (255,0,0):
                    // 53.55 + 0.5 = 54.05, giving 54. For white, the weights sum to 1.0, so 255 +
                    // 0.5 truncates to 255 and never overflows.
                    byte b = (byte)((0.21 * buffer[0]) + (0.72 * buffer[1]) + (0.07 * buffer[2]) + 0.5);
                    stream.WriteByte(b);
                }

            }
            else if (image.BitsPerComponent == 4)
            {

                bool even = true;
                byte b1 = 0;
                byte b2 = 0;
                byte b3 = 0;
                byte b4 = 0;

                // At 4 bits per component a pixel takes 12 bits, so two pixels share three bytes.
                for (int i = 0; i < image.Height; i++)
                {
                    // Each row restarts on the even phase because rows begin on a byte boundary.
                    even = true;

                    for (int j = 0; j < image.Width; j++)
                    {
                        // An even pixel reads two bytes and keeps the second in b4 for its odd
                        // neighbour, which then reads only one more byte.
                        if (even)
                        {
                            byte b = (byte)image.ImageStream.ReadByte();
                            b4 = (byte)image.ImageStream.ReadByte();
                            b1 = (byte)(b | 0x0F);
                            b2 = (byte)((b << 4) | 0x0F);
                            b3 = (byte)(b4 | 0x0F);
                        }
                        else
                        {
                            byte b = (byte)image.ImageStream.ReadByte();
                            b1 = (byte)((b4 << 4) | 0x0F);
                            b2 = (byte)(b | 0x0F);
                            b3 = (byte)((b << 4) | 0x0F);
                        }

                        // Output is always 8 bits per pixel, even for 4-bit input, matching the
                        // BitsPerComponent written below.
                        byte gray = (byte)((0.21 * b1) + (0.72 * b2) + (0.07 * b3) + 0.5);
                        stream.WriteByte(gray);
                        even = !even;
                    }
                }
            }

            // Rewinds the buffer after writing so its contents are consumed from the first gray
            // byte.
            stream.Position = 0;

            // The new stream shares the source stream's DeployConnection and declares DeviceGray
            // at 8 bits per component.
            PdfCosStream cosStream = new PdfCosStream(image.CosStream.DeployConnection) { [PdfNames.Filter] = PdfNames.FlateDecode, [PdfNames.ColorSpace] = PdfNames.DeviceGray, [PdfNames.BitsPerComponent] = new PdfCosNumber(8), InternalStream = Filter.BuildActivity(stream) };

            return cosStream;
        }

        /// <summary>
        /// Keeps the image's index bytes and converts only the palette. Each index then selects a
        /// gray entry in place of an RGB one.
        /// </summary>
        private PdfCosStream ConvertIndexedImageToGray(PdfVisualImage image)
        {
            (image.ColorSpace as PdfIndexedColorSpace).Init();

            // Init runs first so that RgbColorTable is available.
            byte[] buffer = (image.ColorSpace as PdfIndexedColorSpace).RgbColorTable;
            // One gray entry per RGB triple; for example, a 768-byte table gives 256 entries.
            byte[] palette = new byte[buffer.Length / 3];

            for (int i = 0; i < palette.Length; i++)
            {
                // Same weighted, rounded sum as the RGB path, applied to the i-th triple of the
                // table.
                palette[i] = (byte)((0.21 * buffer[3 * i]) + (0.72 * buffer[(3 * i) + 1]) + (0.07 * buffer[(3 * i) + 2]) + 0.5);
            }

            // The replacement indexed space keeps the entry count and swaps the base space for
            // gray, so existing indices stay valid.
            PdfIndexedColorSpace colorSpace = new PdfIndexedColorSpace();
            colorSpace.BaseColorSpace = PdfGrayColorSpace.Instance;
            colorSpace.ColorCount = palette.Length;
            colorSpace.ColorTable = palette;


            // The image data is reused as is; only the color space entry points at the gray-based
            // indexed space.
            PdfCosStream cosStream = new PdfCosStream(image.CosStream.DeployConnection) { [PdfNames.Filter] = PdfNames.FlateDecode, [PdfNames.ColorSpace] = colorSpace.RegisterCondition, InternalStream = Filter.BuildActivity(image.ImageStream) };

            return cosStream;
        }

        /// <summary>
        /// Handles every remaining color space through its ConvertToRgb, one pixel at a time, at 8
        /// bits per component.
        /// </summary>
        private PdfCosStream ConvertColorImageToGray(PdfVisualImage image)
        {
            PdfBlockStream stream = new PdfBlockStream();

            // Number of bytes read per pixel, such as 4 for a four-component space.
            int colorComponentCount = image.ColorSpace.ColorComponentCount;

            if (image.BitsPerComponent == 8)
            {

                double[] p = new double[colorComponentCount];

                // Reads one pixel into the workBuffer field and stops at the first short read.
                while (image.ImageStream.Read(workBuffer, 0, colorComponentCount) == colorComponentCount)
                {
                    for (int i = 0; i < colorComponentCount; i++)
                    {
                        // Scales each component to the 0–1 range expected by ConvertToRgb; for
                        // example, 128 becomes about 0.502.
                        p[i] = workBuffer[i] / 255.0;
                    }

                    // The converted RGB values are written back into workBuffer, overwriting the
                    // raw components, and are read from its first three entries below.
                    image.ColorSpace.ConvertToRgb(p, 0, workBuffer, 0);

                    // Same luminance weights and rounding as the RGB path.
                    byte b = (byte)((0.21 * workBuffer[0]) + (0.72 * workBuffer[1]) + (0.07 * workBuffer[2]) + 0.5);

                    stream.WriteByte(b);
                }

            }

            // Rewinds the gray buffer before it is wrapped in the new stream.
            stream.Position = 0;

            // Declares the result as 8-bit DeviceGray, one byte per pixel as written above.
            PdfCosStream cosStream = new PdfCosStream(image.CosStream.DeployConnection) { [PdfNames.Filter] = PdfNames.FlateDecode, [PdfNames.ColorSpace] = PdfNames.DeviceGray, [PdfNames.BitsPerComponent] = new PdfCosNumber(8), InternalStream = Filter.BuildActivity(stream) };

            return cosStream;
        }
    }
}
