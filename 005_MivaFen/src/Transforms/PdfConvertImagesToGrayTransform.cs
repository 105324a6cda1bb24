/*
 * Turns the images a page draws into grayscale by swapping their image XObject streams in the page
 * resources, while the content stream itself stays the same. TransformOperator looks at each
 * operator. For an image-display operator it finds the named stream under the container's
 * Resources/XObject dictionary, checks one stream entry, and decodes the image. ConvertImage then
 * picks a converter by color space. A non-null result replaces the dictionary entry under the same
 * name. Each converter builds a new stream from the source stream's UpdateVector and marks it
 * FlateDecode.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics.Operators;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Content;
using MivaFen.Imaging;
using MivaFen.Graphics;
using MivaFen.Core.Filters;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Transforms
{
    /// <summary>
    /// Represents transform that convert all images in pdf page to gray-scale.
    /// </summary>
    public class PdfConvertImagesToGrayTransform : PdfPageTransform
    {
        /// <summary>
        /// Create new instance of PdfConvertImagesToGrayTransform class.
        /// </summary>
        public PdfConvertImagesToGrayTransform()
        {
        }

        /// <summary>
        /// Transforms the operator.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <param name="output">The output.</param>
        protected override void TransformOperator(PdfContentStreamOperator input, List<PdfContentStreamOperator> output)
        {
            if (input is PdfDisplayImageXObjectOperator)
            {
                // Each lookup along Resources, XObject and the image name may yield null or
                // another object type, and any miss leaves the resources untouched.
                PdfCosDictionary resource = Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
                if (resource != null)
                {
                    PdfCosDictionary xobject = resource[PdfNames.XObject] as PdfCosDictionary;
                    if (xobject != null)
                    {
                        PdfCosStream cosStream = xobject[(input as PdfDisplayImageXObjectOperator).ImageID] as PdfCosStream;
                        if (cosStream != null)
                        {
                            // Reads a stream entry with an empty-string default, so a missing
                            // entry compares equal to String.Empty.
                            string smask = cosStream.ReplaceContext(SelectionResolver.NavigateProcess(1384), String.Empty);
                            // Conversion happens only when that entry is present and differs from
                            // the second lookup value.
                            if (smask != String.Empty && smask != SelectionResolver.NavigateProcess(15574))
                            {
                                PdfVisualImage image = PdfImageDecoder.BatchBuildLine(cosStream);
                                PdfCosStream grayStream = ConvertImage(image);
                                if (grayStream != null)
                                {
                                    // Replacing the entry in the shared XObject dictionary means
                                    // every later reference to this name in the same container
                                    // draws the gray stream.
                                    xobject[(input as PdfDisplayImageXObjectOperator).ImageID] = grayStream;
                                }
                            }

                        }
                    }
                }
            }
            // The operator is always passed through unchanged, because only the resource it names
            // is replaced.
            output.Add(input);
        }

        /// <summary>
        /// Converts the image to gray-scale.
        /// </summary>
        /// <param name="image">The image.</param>
        /// <returns></returns>
        private PdfCosStream ConvertImage(PdfVisualImage image)
        {
            PdfCosStream x = null;
            // Rgb and CalRgb share one path. Types without their own branch go to the generic
            // converter, which uses the color space's own ConvertToRgb.
            if (image.ColorSpace.Type == PdfColorSpaceType.Rgb || image.ColorSpace.Type == PdfColorSpaceType.CalRgb)
            {
                x = ConvertRgbImage(image);
            }
            else if (image.ColorSpace.Type == PdfColorSpaceType.CalGray)
            {
                // For CalGray the decoded samples are kept as they are and re-encoded. Only the
                // color space name changes to DeviceGray.
                x = new PdfCosStream(image.CosStream.UpdateVector);
                x[PdfNames.Filter] = PdfNames.FlateDecode;
                x[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                x.InternalStream = Filter.BatchBuildTreeNode(image.ImageStream);
            }
            else if (image.ColorSpace.Type == PdfColorSpaceType.Indexed)
            {
                x = ConvertIndexImage(image);
            }
            else
            {
                x = ConvertDefaultColorSpaceImage(image);
            }
            return x;
        }

        /// <summary>
        /// Converts the rgb image.
        /// </summary>
        /// <param name="image">The image.</param>
        /// <returns></returns>
        private PdfCosStream ConvertRgbImage(PdfVisualImage image)
        {
            PdfBlockStream output = new PdfBlockStream();

            // Only 8 and 4 bits per component are handled. Any other depth returns null, so the
            // original image stays.
            if (image.BitsPerComponent == 8)
            {
                byte[] rgb = new byte[3];

                // Each 3-byte RGB triple yields one gray byte. A trailing group shorter than 3
                // bytes ends the loop and is dropped.
                while (image.ImageStream.Read(rgb, 0, 3) == 3)
                {
                    // The weights sum to 1.0, so the result stays within 0..255.5 and the byte
                    // cast cannot overflow. Example: (200,100,50) gives 42+72+3.5+0.5 = 118.
                    byte gray = (byte)(0.21 * rgb[0] + 0.72 * rgb[1] + 0.07 * rgb[2] + 0.5);
                    output.WriteByte(gray);
                }
            }
            else if (image.BitsPerComponent == 4)
            {
                // At 4 bits, two pixels take six nibbles, or three bytes. Even pixels read two
                // bytes, and odd pixels read one more while reusing the second byte from the even
                // pixel.
                bool read = true;
                byte val1 = 0;
                byte r = 0;
                byte g = 0;
                byte b = 0;

                for (int y = 0; y < image.Height; y++)
                {
                    // Resetting read at each row keeps every row starting on a byte boundary.
                    read = true;
                    for (int i = 0; i < image.Width; i++)
                    {
                        if (read)
                        {
                            byte val = (byte)image.ImageStream.ReadByte();
                            val1 = (byte)image.ImageStream.ReadByte();

                            r = (byte)(val | 0x0f);
                            g = (byte)((val << 4) | 0x0f);
                            b = (byte)(val1 | 0x0f);
                        }
                        else
                        {
                            byte val2 = (byte)image.ImageStream.ReadByte();

                            r = (byte)((val1 << 4) | 0x0f);
                            g = (byte)(val2 | 0x0f);
                            b = (byte)((val2 << 4) | 0x0f);
                        }

                        byte gray = (byte)(0.21 * r + 0.72 * g + 0.07 * b + 0.5);
                        // One byte per pixel is written whatever the source depth, which is why
                        // the new stream declares 8 bits per component.
                        output.WriteByte(gray);

                        read = !read;
                    }
                }
            }
            else
            {
                return null;
            }

            // Rewinds the buffer so the encoder reads the written gray bytes from the start;
            // otherwise it would begin at the end.
            output.Position = 0;

            PdfCosStream x = new PdfCosStream(image.CosStream.UpdateVector) 
            {
                [PdfNames.Filter] = PdfNames.FlateDecode,
                [PdfNames.ColorSpace] = PdfNames.DeviceGray,
                [PdfNames.BitsPerComponent] = new PdfCosNumber(8),
            };
            x.InternalStream = Filter.BatchBuildTreeNode(output);
            return x;
        }

        /// <summary>
        /// Converts the index image.
        /// </summary>
        /// <param name="image">The image.</param>
        /// <returns></returns>
        private PdfCosStream ConvertIndexImage(PdfVisualImage image)
        {
            (image.ColorSpace as PdfIndexedColorSpace).Init();
            byte[] colorTable = (image.ColorSpace as PdfIndexedColorSpace).RgbColorTable;
            // The RGB table holds three bytes per entry. A 768-byte table gives 256 gray entries.
            byte[] grayTable = new byte[colorTable.Length / 3];

            for (int i = 0; i < grayTable.Length; i++)
            {
                grayTable[i] = (byte)(0.21 * colorTable[3 * i] + 0.72 * colorTable[3 * i + 1] + 0.07 * colorTable[3 * i + 2] + 0.5);
            }

            // A new Indexed space over DeviceGray keeps the same entry count, so the existing
            // index samples still point to valid entries.
            PdfIndexedColorSpace colorSpace = new PdfIndexedColorSpace();
            colorSpace.BaseColorSpace = PdfGrayColorSpace.Instance;
            colorSpace.ColorCount = grayTable.Length;
            colorSpace.ColorTable = grayTable;

            PdfCosStream x = new PdfCosStream(image.CosStream.UpdateVector) 
            {
                [PdfNames.Filter] = PdfNames.FlateDecode,
                [PdfNames.ColorSpace] = colorSpace.EnableForm
            };
            // The index data is copied unchanged, because only the palette the indices refer to is
            // converted to gray.
            x.InternalStream = Filter.BatchBuildTreeNode(image.ImageStream);
            return x;
        }

        /// <summary>
        /// Converts the default color space image.
        /// </summary>
        /// <param name="image">The image.</param>
        /// <returns></returns>
        private PdfCosStream ConvertDefaultColorSpaceImage(PdfVisualImage image)
        {
            PdfBlockStream output = new PdfBlockStream();

            // step is the number of components per pixel. With 8 bits, each pixel takes exactly
            // step bytes.
            int step = image.ColorSpace.ColorComponentCount;

            if (image.BitsPerComponent == 8)
            {

                double[] values = new double[step];
                // Reads one pixel at a time. A trailing partial pixel stops the loop and is
                // dropped.
                while (image.ImageStream.Read(workBuffer, 0, step) == step)
                {
                    for (int i = 0; i < step; i++)
                    {
                        // Samples are scaled to 0..1 before ConvertToRgb, whose output in
                        // workBuffer feeds the same gray weighting as the RGB path.
                        values[i] = workBuffer[i] / 255d;
                    }

                    image.ColorSpace.ConvertToRgb(values, 0, workBuffer, 0);
                    byte gray = (byte)(0.21 * workBuffer[0] + 0.72 * workBuffer[1] + 0.07 * workBuffer[2] + 0.5);
                    output.WriteByte(gray);
                }
            }
            else
            {
                // Depths other than 8 are not converted, and the null return keeps the source
                // image.
                return null;
            }

            // Rewinds the gray buffer before it is encoded into the new stream, as in the RGB
            // path.
            output.Position = 0;

            PdfCosStream x = new PdfCosStream(image.CosStream.UpdateVector) 
            {
                [PdfNames.Filter] = PdfNames.FlateDecode,
                [PdfNames.ColorSpace] = PdfNames.DeviceGray,
                [PdfNames.BitsPerComponent] = new PdfCosNumber(8),
            };
            x.InternalStream = Filter.BatchBuildTreeNode(output);
            return x;
        }
    }
}
