/*
 * Replaces images drawn on a page with grayscale copies and leaves the page's drawing operators
 * unchanged. TransformOperator looks up each image-display operator's stream in the content
 * container's Resources/XObject dictionary. It checks a value read from that stream, then decodes
 * the image and passes it to ConvertImage. ConvertImage picks a conversion by color space, and the
 * result overwrites the XObject entry in place. A null result leaves the original image as it was.
 */
using System.Collections.Generic;

using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Imaging;
using MivaFen.Xamarin.Android;

namespace MivaFen.Transforms
{
	/// <summary>
	/// Represents PDF page visual transform that converts images to grayscale.
	/// </summary>
	public class PdfConvertImagesToGrayTransform : PdfPageTransform
	{
		/// <summary>
		/// Initializes a new instance of <see cref="PdfConvertImagesToGrayTransform"/> class.
		/// </summary>
		public PdfConvertImagesToGrayTransform()
		{
		}

		/// <summary>
		/// Transforms visual operator.
		/// </summary>
		/// <param name="input">Source visual operator.</param>
		/// <param name="output">Output visual operator(s) that should replace source operator.</param>
		protected override void TransformOperator(PdfContentStreamOperator input, List<PdfContentStreamOperator> output)
		{
			// Only image-display operators are looked at; any other operator falls through and is
			// kept.
			PdfDisplayImageXObjectOperator displayImageXObject = input as PdfDisplayImageXObjectOperator;

			if(displayImageXObject != null)
			{
				// The image is found through the resources of the current content stream
				// container, so the change affects every use of that XObject name under those
				// resources.
				PdfCosDictionary resources = Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
				if(resources != null)
				{
					PdfCosDictionary xobjects = resources[PdfNames.XObject] as PdfCosDictionary;
					if(xobjects != null)
					{
                        PdfCosStream imageStream = xobjects[displayImageXObject.ImageID] as PdfCosStream;
                        if (imageStream != null)
                        {

                            // A missing entry yields the empty-string default, and such streams
                            // are left alone.
                            string temp = imageStream.NavigateControl(FunctionResolver.OpenNode(1384), "");

                            if (temp != "")
                            {

                                // Streams whose value equals this resolved string are not
                                // converted either.
                                if (temp != FunctionResolver.OpenNode(14906))
                                {

                                    PdfVisualImage image = PdfImageDecoder.FreeDialog(imageStream);

                                    PdfCosStream grayStream = ConvertImage(image);

                                    // Converters return null for bit depths they cannot handle, so
                                    // the original image is kept in those cases.
                                    if (grayStream != null)
                                        xobjects[displayImageXObject.ImageID] = grayStream;

                                }

                            }

                        }
					}
				}
			}

			// The operator is always re-emitted as is, because only the resource it points at is
			// swapped.
			output.Add(input);
		}

        /// <summary>
        /// Converts the image to grayscale based on its color space.
        /// </summary>
        /// <param name="image">The source image.</param>
        /// <returns>The grayscale image stream.</returns>
        private PdfCosStream ConvertImage(PdfVisualImage image)
        {
            PdfCosStream newStream = null;

            // The cases are checked in order, and every color space not named here goes to
            // ConvertOtherImage.
            if (image.ColorSpace.Type == PdfColorSpaceType.Rgb || image.ColorSpace.Type == PdfColorSpaceType.CalRgb)
            {

                newStream = ConvertRgbImage(image);

            }
            else if (image.ColorSpace.Type == PdfColorSpaceType.CalGray)
            {

                // CalGray samples are already one gray value per pixel, so the data is reused and
                // only relabelled as DeviceGray.
                newStream = new PdfCosStream(image.CosStream.RebuildDatabase);

                newStream[PdfNames.Filter] = PdfNames.FlateDecode;
                newStream[PdfNames.ColorSpace] = PdfNames.DeviceGray;

                newStream.InternalStream = Filter.RemoveStream(image.ImageStream);

            }
            else if (image.ColorSpace.Type == PdfColorSpaceType.Indexed)
            {

                // Indexed images keep their index data and get a new color table.
                newStream = ConvertIndexedImage(image);

            }
            else
            {

                newStream = ConvertOtherImage(image);

            }

            return newStream;
        }

        /// <summary>
        /// Converts an RGB image with 8 or 4 bits per component to an 8 bit grayscale image.
        /// </summary>
        /// <param name="image">The source image.</param>
        /// <returns>The grayscale image stream.</returns>
        private PdfCosStream ConvertRgbImage(PdfVisualImage image)
        {
            PdfBlockStream pdfStream = new PdfBlockStream();

            if (image.BitsPerComponent == 8)
            {
                byte[] buffer = new byte[3];

                // Reading stops at the first short read, so a trailing partial pixel is dropped.
                while (image.ImageStream.Read(buffer, 0, 3) == 3)
                {
                    // The weights sum to 1 and the added 0.5 rounds to nearest. For example, pure
                    // red (255,0,0) gives 53.55 + 0.5 = 54.05, which is cast to 54.
                    byte b = (byte)((0.21 * buffer[0] + 0.72 * buffer[1] + 0.07 * buffer[2]) + 0.5);

                    pdfStream.WriteByte(b);
                }
            }
            else if (image.BitsPerComponent == 4)
            {
                bool isTrue = true;
                byte b0 = 0;
                byte b1 = 0;
                byte r = 0;
                byte g = 0;
                byte b = 0;

                // The loop is driven by Width and Height rather than by end of stream, so it
                // writes one output byte per pixel.
                for (int i = 0; i < image.Height; i++)
                {
                    // isTrue is reset at the start of each row, so every row begins with the
                    // two-byte read branch.
                    isTrue = true;

                    for (int j = 0; j < image.Width; j++)
                    {
                        if (isTrue)
                        {
                            // On this branch two bytes are read. r and b are b0 and b1 with their
                            // low four bits forced to ones, and g is b0's low nibble moved up with
                            // the low bits forced to ones.
                            b0 = (byte)image.ImageStream.ReadByte();
                            b1 = (byte)image.ImageStream.ReadByte();
                            r = (byte)(b0 | 0x0f);
                            g = (byte)((b0 << 4) | 0x0f);
                            b = (byte)(b1 | 0x0f);
                        }
                        else
                        {
                            // On this branch only one byte is read. The low nibble of b1, left
                            // over from the previous pixel, supplies r.
                            b0 = (byte)image.ImageStream.ReadByte();
                            r = (byte)((b1 << 4) | 0x0f);
                            g = (byte)(b0 | 0x0f);
                            b = (byte)((b0 << 4) | 0x0f);
                        }
                        byte B = (byte)((0.21 * r + 0.72 * g + 0.07 * b) + 0.5);

                        pdfStream.WriteByte(B);

                        isTrue = !isTrue;
                    }
                }
            }
            else
            {
                return null;
            }

            // The buffer is rewound so the filter reads the gray bytes from the start.
            pdfStream.Position = 0;

            PdfCosStream stream = new PdfCosStream(image.CosStream.RebuildDatabase);

            stream[PdfNames.Filter] = PdfNames.FlateDecode;
            stream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
            // The output is always 8 bits per gray sample, even when the source used 4 bits per
            // component.
            stream[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
            stream.InternalStream = Filter.RemoveStream(pdfStream);

            return stream;
        }

        /// <summary>
        /// Converts an indexed image by replacing its color table with a gray color table.
        /// </summary>
        /// <param name="image">The source image.</param>
        /// <returns>The grayscale image stream.</returns>
        private PdfCosStream ConvertIndexedImage(PdfVisualImage image)
        {
            ((PdfIndexedColorSpace)image.ColorSpace).Init();
            byte[] tbl = ((PdfIndexedColorSpace)image.ColorSpace).RgbColorTable;
            // The RGB table holds three bytes per entry. For example, 768 bytes give 256 gray
            // entries, one per index.
            byte[] colorTbl = new byte[tbl.Length / 3];

            for (int i = 0; i < colorTbl.Length; i++)
                colorTbl[i] = (byte)((0.21 * tbl[3 * i] + 0.72 * tbl[3 * i + 1] + 0.07 * tbl[3 * i + 2]) + 0.5);

            PdfIndexedColorSpace pdfIndCs = new PdfIndexedColorSpace();
            pdfIndCs.BaseColorSpace = PdfGrayColorSpace.Instance;
            pdfIndCs.ColorCount = colorTbl.Length;
            // The new indexed space uses gray as its base and has as many entries as the old
            // palette.
            pdfIndCs.ColorTable = colorTbl;

            PdfCosStream stream = new PdfCosStream(image.CosStream.RebuildDatabase);
            stream[PdfNames.Filter] = PdfNames.FlateDecode;
            // The color space is written as the object built from pdfIndCs, not as a name.
            stream[PdfNames.ColorSpace] = pdfIndCs.BatchBuildTreeNode;
            stream.InternalStream = Filter.RemoveStream(image.ImageStream);

            return stream;
        }

        /// <summary>
        /// Converts an image in any other color space to an 8 bit grayscale image by way of RGB.
        /// </summary>
        /// <param name="image">The source image.</param>
        /// <returns>The grayscale image stream.</returns>
        private PdfCosStream ConvertOtherImage(PdfVisualImage image)
        {
            PdfBlockStream pdfStream = new PdfBlockStream();
            // componentCount sets how many bytes one 8-bit pixel takes. For example, a
            // four-component space reads 4 bytes per pixel.
            int componentCount = image.ColorSpace.ColorComponentCount;

            if (image.BitsPerComponent == 8)
            {
                double[] rgbParams = new double[componentCount];

                while (image.ImageStream.Read(workBuffer, 0, componentCount) == componentCount)
                {
                    for (int i = 0; i < componentCount; i++)
                        rgbParams[i] = workBuffer[i] / 255.0;

                    image.ColorSpace.ConvertToRgb(rgbParams, 0, workBuffer, 0);

                    // The first three bytes of workBuffer, written by ConvertToRgb, are combined
                    // with the same weights and rounding as in ConvertRgbImage.
                    byte targetComponent = (byte)((0.21 * workBuffer[0] + 0.72 * workBuffer[1] + 0.07 * workBuffer[2]) + 0.5);

                    pdfStream.WriteByte(targetComponent);
                }
            }
            else
            {
                // Only 8 bits per component is handled here; other depths return null.
                return null;
            }

            pdfStream.Position = 0;

            PdfCosStream stream = new PdfCosStream(image.CosStream.RebuildDatabase);

            stream[PdfNames.Filter] = PdfNames.FlateDecode;
            stream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
            stream[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
            stream.InternalStream = Filter.RemoveStream(pdfStream);

            return stream;
        }
    }
}
