/*
 * Rewrites the images drawn on a page as grayscale, leaving the page's drawing operators as they
 * are. For each image-drawing operator, TransformOperator looks up the named image stream in the
 * container's resource dictionary and replaces that entry with a new stream built by
 * ConvertImageToGray. ConvertImageToGray chooses a converter by colour space: RGB samples are
 * reduced to luminance, CalGray samples are copied, Indexed images keep their samples but get a
 * gray palette, and all other spaces go through ConvertToRgb first. Every converter produces a
 * FlateDecode stream in the same domain as the source image.
 */
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using MivaFen.Imaging;
using MivaFen.Graphics.Operators;

namespace MivaFen.Transforms
{
    public class PdfConvertImagesToGrayTransform : PdfPageTransform
    {
        public PdfConvertImagesToGrayTransform()
            : base()
        {
        }

        protected override void TransformOperator(PdfContentStreamOperator input, List<PdfContentStreamOperator> output)
        {
            // Only image-drawing operators lead to a conversion; every operator, including these,
            // is passed on unchanged at the end.
            var op = input as PdfDisplayImageXObjectOperator;

            if (op != null)
            {
                // Each missing or mistyped step in the Resources, XObject, image chain simply
                // skips the conversion.
                var resources = Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;

                if (resources != null)
                {
                    var xObjects = resources[PdfNames.XObject] as PdfCosDictionary;

                    if (xObjects != null)
                    {
                        var image = xObjects[op.ImageID] as PdfCosStream;

                        if (image != null)
                        {
                            // An empty result leaves the image untouched, and DCTDecode images are
                            // also skipped.
                            string filter = image.ViewCommand("FlateDecode", "");

                            if (filter != "")
                            {
                                if (filter != "DCTDecode")
                                {
                                    PdfVisualImage vi = PdfImageDecoder.BatchBuildTeltanex(image);
                                    PdfCosStream newImage = ConvertImageToGray(vi);
                                    // The resource entry is overwritten in place, so later
                                    // operators naming the same image see the gray version.
                                    xObjects[op.ImageID] = newImage;
                                }
                            }
                        }
                    }
                }
            }

            // The operator stream itself is never altered; only the resource it points at changes.
            output.Add(input);
        }

        private PdfCosStream ConvertImageToGray(PdfVisualImage image)
        {
            PdfCosStream result = null;

            // Both RGB variants share one path because they are read the same way here.
            if (image.ColorSpace.Type == PdfColorSpaceType.Rgb || image.ColorSpace.Type == PdfColorSpaceType.CalRgb)
            {
                result = ConvertRgbImageToGray(image);
            }
            else if (image.ColorSpace.Type == PdfColorSpaceType.CalGray)
            {
                // CalGray samples are already single-channel, so the decoded data is copied into a
                // new stream with only the colour space renamed.
                result = new PdfCosStream(image.CosStream.UncheckDomain);

                result[PdfNames.Filter] = PdfNames.FlateDecode;
                result[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                result.InternalStream = Filter.UncheckNode(image.ImageStream);
            }
            else if (image.ColorSpace.Type == PdfColorSpaceType.Indexed)
            {
                result = ConvertIndexedImageToGray(image);
            }
            else
            {
                result = ConvertOtherImageToGray(image);
            }

            return result;
        }

        private PdfCosStream ConvertRgbImageToGray(PdfVisualImage image)
        {
            PdfBlockStream wrappedStream = new PdfBlockStream();

            if (image.BitsPerComponent == 8)
            {
                var buffer = new byte[3];
                while (image.ImageStream.Read(buffer, 0, 3) == 3)
                {
                    // Weighted luminance with 0.5 added so the byte cast rounds; for example pure
                    // red (255,0,0) gives 53.55 + 0.5 = 54.05, stored as 54.
                    byte val = (byte)((0.21 * buffer[0]) + (0.72 * buffer[1]) + (0.07 * buffer[2]) + 0.5);
                    wrappedStream.WriteByte(val);
                }
            }
            else if (image.BitsPerComponent == 4)
            {
                // At 4 bits two RGB pixels take three bytes, so even pixels read two bytes and odd
                // pixels read one, reusing the second byte of the pair through byte3.
                bool even = true;

                byte byte3 = 0;

                byte byte0;
                byte byte1;
                byte byte2;

                for (int i = 0; i < image.Height; i++)
                {
                    // Resetting even at each row makes every row start at a fresh byte.
                    even = true;

                    for (int j = 0; j < image.Width; j++)
                    {
                        if (even)
                        {
                            var srcByte0 = (byte)image.ImageStream.ReadByte();
                            byte3 = (byte)image.ImageStream.ReadByte();

                            // Each nibble is moved to the high half and the low half filled with
                            // ones, so a nibble of 0xA becomes 0xAF, which is 175, giving 8-bit
                            // values from 15 to 255.
                            byte0 = (byte)(srcByte0 | 0x0F);
                            byte1 = (byte)(srcByte0 << 4 | 0x0F);
                            byte2 = (byte)(byte3 | 0x0F);
                        }
                        else
                        {
                            var srcByte1 = (byte)image.ImageStream.ReadByte();

                            byte0 = (byte)(byte3 << 4 | 0x0F);
                            byte1 = (byte)(srcByte1 | 0x0F);
                            byte2 = (byte)(srcByte1 << 4 | 0x0F);
                        }

                        byte val = (byte)((0.21 * byte0) + (0.72 * byte1) + (0.07 * byte2) + 0.5);
                        wrappedStream.WriteByte(val);

                        even = !even;
                    }
                }
            }

            // Rewound so the filter reads the gray bytes from the start.
            wrappedStream.Position = 0;

            var result = new PdfCosStream(image.CosStream.UncheckDomain);

            result[PdfNames.Filter] = PdfNames.FlateDecode;
            result[PdfNames.ColorSpace] = PdfNames.DeviceGray;
            // The output is always written one byte per pixel, whatever the source depth.
            result[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
            result.InternalStream = Filter.UncheckNode(wrappedStream);

            return result;
        }

        private PdfCosStream ConvertIndexedImageToGray(PdfVisualImage image)
        {
            (image.ColorSpace as PdfIndexedColorSpace).Init();
            byte[] rgbColorTable = (image.ColorSpace as PdfIndexedColorSpace).RgbColorTable;

            // The RGB palette holds three bytes per entry, so a table of 768 bytes gives 256 gray
            // entries.
            byte[] grayColorTable = new byte[rgbColorTable.Length / 3];

            for (int i = 0; i < grayColorTable.Length; i++)
            {
                grayColorTable[i] = (byte)((0.21 * rgbColorTable[3 * i]) + (0.72 * rgbColorTable[3 * i + 1]) + (0.07 * rgbColorTable[3 * i + 2]) + 0.5);
            }

            var newColorSpace = new PdfIndexedColorSpace();

            newColorSpace.BaseColorSpace = PdfGrayColorSpace.Instance;
            newColorSpace.ColorCount = grayColorTable.Length;
            newColorSpace.ColorTable = grayColorTable;

            var result = new PdfCosStream(image.CosStream.UncheckDomain);

            result[PdfNames.Filter] = PdfNames.FlateDecode;
            result[PdfNames.ColorSpace] = newColorSpace.AllocateMethod;
            // Sample indices still point at the same palette positions, so the decoded data is
            // reused as is.
            result.InternalStream = Filter.UncheckNode(image.ImageStream);

            return result;
        }

        private PdfCosStream ConvertOtherImageToGray(PdfVisualImage image)
        {
            PdfBlockStream wrappedStream = new PdfBlockStream();

            int cmponentCount = image.ColorSpace.ColorComponentCount;

            if (image.BitsPerComponent == 8)
            {
                double[] comps = new double[cmponentCount];

                // Reads one pixel at a time, with one byte per component; only 8-bit data is
                // converted on this path.
                while (image.ImageStream.Read(workBuffer, 0, cmponentCount) == cmponentCount)
                {
                    for (int i = 0; i < cmponentCount; i++)
                    {
                        // Components are scaled to the range 0 to 1 before ConvertToRgb, which
                        // writes its RGB bytes back into workBuffer starting at index 0.
                        comps[i] = workBuffer[i] / 255.0;
                    }

                    image.ColorSpace.ConvertToRgb(comps, 0, workBuffer, 0);

                    byte val = (byte)((0.21 * workBuffer[0]) + (0.72 * workBuffer[1]) + (0.07 * workBuffer[2]) + 0.5);
                    wrappedStream.WriteByte(val);
                }
            }

            wrappedStream.Position = 0;

            var result = new PdfCosStream(image.CosStream.UncheckDomain);

            result[PdfNames.Filter] = PdfNames.FlateDecode;
            result[PdfNames.ColorSpace] = PdfNames.DeviceGray;
            result[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
            result.InternalStream = Filter.UncheckNode(wrappedStream);

            return result;
        }
    }
}
