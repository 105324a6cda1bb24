/*
 * Turns a PDF image stream, either a stored object or an inline image, into a PdfVisualImage that
 * holds decoded samples, color space, size and any mask. Decode reads the dictionary entries, runs
 * the data through the filter chain via DecodeStream, repairs JPEG 2000 color and alpha, applies
 * /Decode ranges, and calls itself to decode a /Mask or /SMask stream into img.Mask. When the
 * context asks for the next-gen engine, PostprocessImageForNextGenEngine then rewrites the samples
 * into 8-bit palettes or 24-bit RGB or 32-bit RGBA/BGRA rows, and folds any mask into the alpha
 * byte. Almost every helper replaces Strips[0] of the image's PdfImageStream in place, so each
 * step reads the byte layout the previous step left there.
 */
using System;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using MivaFen.Content;
using MivaFen.Uwp;

namespace MivaFen.Imaging
{
	/// <summary>
	/// Represents image class used to decode raster images.
	/// </summary>
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
	public class PdfImageDecoder
	{
		/// <summary>
		/// Initializes a new instance of the PdfImageDecoder class.
		/// </summary>
		public PdfImageDecoder()
		{
		}

		/// <summary>
		/// Decodes image.
		/// </summary>
		/// <param name="imageObject">Image resource.</param>
		internal static PdfVisualImage DecodeImage(PdfCosStream imageObject)
		{
			// Uses the plain defaults: JPEG data is decoded to raw samples and no /Mask or /SMask
			// stream is followed. With a null context none of the next-gen flags are set, so no
			// postprocessing happens.
			return PdfImageDecoder.Decode(imageObject, true, false, false, null);
		}

        /// <summary>
        /// Decodes image.
        /// </summary>
        /// <param name="imageObject">Image resource.</param>
        /// <param name="decodeJpeg">true if decode JPEG image.</param>
        /// <param name="decodeMask">true if decode image mask;false to skip mask image.</param>  
		/// <param name="isMask">Determines whether the image being decoded is a image mask.</param>
        /// <param name="context">Decoding context information.</param> 
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public static PdfVisualImage Decode(PdfCosStream imageObject, bool decodeJpeg, bool decodeMask, bool isMask, PdfImageDecoderContext context)
		{
			// Stride alignment and BGRA order only take effect together with
			// DecodeForNextGenEngine, while Force32BitImages is read on its own; a null context
			// leaves all four flags false.
			bool nextGen = ((context != null) && context.DecodeForNextGenEngine);
			bool decodeToBgra = (context != null && context.DecodeToBgra && nextGen);
			bool alignStride = (context != null && context.AlignStrideTo4Bytes && nextGen);
			bool force32bit = (context != null && context.Force32BitImages);

			// A missing Width or Height reads as 0. A negative value fails the size check below,
			// which leaves ImageStream null.
			int imageWidth = (int)imageObject.GetKeyValueAsInt(PdfNames.Width, 0);
			int imageHeight = (int)imageObject.GetKeyValueAsInt(PdfNames.Height, 0);

			// Defaults to 8 when absent; an image mask forces 1 bit and one component whatever the
			// dictionary says.
			int bitsPerComponent = (int)imageObject.GetKeyValueAsInt(PdfNames.BitsPerComponent, 8);
			int colorComponentCount = 0;

			bool isImageMask = imageObject.GetKeyValueAsBool(PdfNames.ImageMask, false);

			if (isImageMask)
			{
				bitsPerComponent = 1;
				colorComponentCount = 1;
			}

			PdfColorSpace colorSpace = null;

			// An image mask never takes a color space, so colorSpace stays null and the component
			// count stays 1. Any other image without /ColorSpace keeps a count of 0 until the JPEG
			// 2000 inference below.
			if (imageObject[PdfNames.ColorSpace] != null && !isImageMask)
			{
				colorSpace = PdfColorSpace.CreateFromCosColorSpace(imageObject[PdfNames.ColorSpace]);
				colorComponentCount = colorSpace.ColorComponentCount;
			}

			// The decode ranges and chroma key are read before decoding; for JPEG 2000 the decode
			// ranges are read again once the real color space is known.
			double[] imgDecode = PdfImageDecoder.ExtractImgDecode(imageObject, colorSpace, colorComponentCount, bitsPerComponent);
			int[] imgMask = PdfImageDecoder.ExtractImgMask(imageObject, colorComponentCount);

			PdfVisualImageFormat imgFormat = PdfVisualImageFormat.Raw;
			PdfImageStream imgStream = null;

			PdfBlockStream smaskStream = null;

			string filter = imageObject.GetKeyValueAsString(PdfNames.Filter, "");

			// A substring test on the filter text detects DCT (JPEG) and JPX (JPEG 2000) data.
			bool isJpeg = filter.IndexOf("/DCT") != -1;
			bool isJpegQ = filter.IndexOf("/JPX") != -1;

			int jpegQSMaskInDataValue = 0;

			// SMaskInData is read only for JPEG 2000. A value of 1 adds one extra channel per
			// pixel to the row length below, so RGB data then counts as 4 components.
			if (isJpegQ)
				jpegQSMaskInDataValue = (int)imageObject.GetKeyValueAsInt("/SMaskInData", 0);
			
			
			// With decodeJpeg false the compressed bytes are passed on unchanged and only tagged
			// with their format. The raw-sample fixes further down are then skipped, because
			// imgFormat is no longer Raw.
			if (!decodeJpeg)
			{
				if (isJpeg)
					imgFormat = PdfVisualImageFormat.Jpeg;
				else if (isJpegQ)
					imgFormat = PdfVisualImageFormat.Jpeg2000;
			}

			

			// Row size in bytes, rounded up to a whole byte: width 10 with 3 components at 8 bits
			// gives (240 + 7) / 8 = 30, and width 10 with 1 component at 1 bit gives (10 + 7) / 8
			// = 2. The double only feeds the overflow test below, and the long arithmetic keeps
			// the int result from wrapping before the cast.
			double lineBytes = ((double)imageWidth * (colorComponentCount + jpegQSMaskInDataValue) * bitsPerComponent + 7) / 8;
			int lineLength = (int)(((long)imageWidth * (colorComponentCount + jpegQSMaskInDataValue) * bitsPerComponent + 7) / 8);

			
			// Decoding runs only when row bytes times height stays below int.MaxValue. Otherwise
			// the image is still returned with its size and color space set, but with a null
			// ImageStream.
			if (imageWidth >= 0 && imageHeight >= 0 && lineBytes >= 0 && (lineBytes * imageHeight) < int.MaxValue)
			{
				// When rendering, a plain 8-bit DCT image in DeviceRGB or DeviceCMYK is decoded by
				// JpegDecoder straight into 3-byte pixels, so the color space is replaced with RGB
				// whatever the dictionary named.
				if (context != null && context.DecodeForRendering && PdfImageDecoder.IsDecodableJpeg(imageObject))
				{
					imgStream = PdfImageDecoder.DecodeJpegAsCmyk(imageObject, imageWidth, imageHeight);
					colorSpace = PdfRgbColorSpace.Instance;
				}
				else
				{
					// JPEG 2000 without /ColorSpace takes its color from the codestream, so no row
					// length built from dictionary counts is passed on, not even the extra
					// SMaskInData channel.
					if (isJpegQ && colorSpace == null)
					{
						lineLength = 0;

					}

					// Width and height are passed by ref, so any dimensions the filter chain sets
					// replace the dictionary values for every later step. The colorInitialized
					// argument is false whenever SMaskInData is set.
					imgStream = PdfImageDecoder.DecodeStream(imageObject, lineLength, decodeJpeg, jpegQSMaskInDataValue == 0, colorComponentCount, ref imageWidth, ref imageHeight);
					
					// An empty decode result is treated the same as no data, so later steps only
					// need a null check.
					if (imgStream != null && imgStream.Length == 0)
					{
						imgStream = null;
					}

					if (imgStream != null && isJpegQ)
					{
						// Sepecial cases for JPEG 2000 encoder color overrides and sampling corrections.
						if (colorSpace == null)
						{
							// Infers the color space from bytes per pixel. For a 10 x 10 image,
							// 100 bytes means gray, 300 means RGB, and 400 means RGB plus alpha
							// when SMaskInData is 1, otherwise CMYK. /Decode is removed from the
							// image dictionary itself, so the caller's object changes and the
							// later ExtractImgDecode falls back to default ranges.
							if (imgStream.Length == (imageWidth * imageHeight))
							{
								colorSpace = PdfGrayColorSpace.Instance;

								imageObject[PdfNames.Decode] = null;
								colorComponentCount = 1;
							}
							else if (imgStream.Length == (imageWidth * imageHeight * 3) || (imgStream.Length == (imageWidth * imageHeight * 4) && jpegQSMaskInDataValue == 1))
							{
								colorSpace = PdfRgbColorSpace.Instance;
								imageObject[PdfNames.Decode] = null;
								colorComponentCount = 3;
							}
							else if (imgStream.Length == (imageWidth * imageHeight * 4))
							{
								colorSpace = PdfCmykColorSpace.Instance;
								imageObject[PdfNames.Decode] = null;
								colorComponentCount = 4;
							}
						}
						// A DeviceN space is resolved to plain gray or RGB samples through its own
						// ConvertToRgb, so later steps never see DeviceN data from JPEG 2000.
						if (colorSpace != null && colorSpace.Type == PdfColorSpaceType.DeviceN)
						{
							PdfDeviceNColorSpace deviceN = colorSpace as PdfDeviceNColorSpace;
							int componentCount = deviceN.ColorComponentCount;
							byte[] rgb = new byte[3];
							double[] encoded = null;
							// With one component, a 256-entry table is built once: each possible
							// sample i is converted at i / 255 and its RGB result averaged to gray
							// with rounding. For example, RGB (10, 20, 31) becomes 61 / 3 + 0.5 =
							// 20.8, stored as 20.
							if (componentCount == 1)
							{
								byte[] converted = new byte[256];
								encoded = new double[1];
								for (int i = 0; i < converted.Length; i++)
								{
									encoded[0] = i / 255.0;
									deviceN.ConvertToRgb(encoded, 0, rgb, 0);
									converted[i] = (byte)((rgb[0] + rgb[1] + rgb[2]) / 3.0 + 0.5);
								}
								imgStream.Position = 0;

								// Each byte is replaced in place by its table entry: Peek gives
								// the current byte and WriteByte puts the mapped value over it.
								for (int i = 0; i < imgStream.Length; i++)
								{
									imgStream.WriteByte(converted[imgStream.Peek()]);
								}
								colorSpace = PdfGrayColorSpace.Instance;
							}
							else
							{
								// With several components, each pixel's componentCount bytes are
								// scaled to 0..1, converted, and written as 3 RGB bytes into a new
								// stream. Reading stops at the first incomplete pixel.
								PdfImageStream rgbStream = new PdfImageStream(imageWidth * 3, imageHeight);
								imgStream.Position = 0;

								byte[] buff = new byte[componentCount];
								encoded = new double[componentCount];
								int cnt = imgStream.Read(buff, 0, componentCount);
								while (cnt == componentCount)
								{
									for (int i = 0; i < componentCount; i++)
									{
										encoded[i] = buff[i] / 255.0;
									}
									deviceN.ConvertToRgb(encoded, 0, rgb, 0);
									rgbStream.Write(rgb, 0, 3);

									cnt = imgStream.Read(buff, 0, componentCount);
								}
								imgStream = rgbStream;
								colorSpace = PdfRgbColorSpace.Instance;
							}
						}
						// Lab data is left alone here. For RGB, or ICC with an RGB alternate, a
						// raster of exactly 4 bytes per pixel means an alpha channel sits next to
						// the color.
						if (colorSpace != null && colorSpace.Type != PdfColorSpaceType.Lab)
						{
							if (colorSpace.Type == PdfColorSpaceType.IccBased || colorSpace.Type == PdfColorSpaceType.Rgb)
							{
								bool passthrough = true;
								PdfIccColorSpace iccColorSpace = colorSpace as PdfIccColorSpace;
								if (iccColorSpace != null)
								{
									passthrough = iccColorSpace.AlternateColorSpace.Type == PdfColorSpaceType.Rgb;
								}
								if (passthrough)
								{
									int rasterLength = imageWidth * imageHeight * 4;
									if (imgStream.Length == rasterLength)
									{
										// The next-gen path keeps the 4-byte pixels. Unless
										// SMaskInData is 1 it overwrites every fourth byte with
										// 255, so the extra channel reads as opaque.
										if (nextGen)
										{
											if (jpegQSMaskInDataValue != 1)
											{
												byte[][] lines = imgStream.Strips;
												for (int i = 0; i < lines.Length; i++)
												{
													for (int j = 0; j < lines[i].Length; j = j + 4)
													{
														lines[i][j + 3] = (byte)byte.MaxValue;
													}
												}
											}
										}
										else
										{
											// The other path splits the 4-byte pixels into a
											// packed RGB stream and a one-byte-per-pixel alpha
											// stream. The alpha is kept as a soft mask only when
											// SMaskInData is 1, and it becomes img.Mask after
											// decoding.
											lineLength = (int)(((long)imageWidth * colorComponentCount * bitsPerComponent + 7) / 8);
											PdfImageStream rgbStream = new PdfImageStream(lineLength, imageHeight);
											smaskStream = new PdfBlockStream();
											byte[] smctx = new byte[4];

											for (int i = 0; i < rasterLength; i = i + 4)
											{
												int cnt = imgStream.Read(smctx, 0, 4);
												rgbStream.Write(smctx, 0, 3);
												smaskStream.WriteByte(smctx[3]);
											}
											smaskStream.Position = 0;
											rgbStream.Position = 0;
											imgStream = rgbStream;

											if (jpegQSMaskInDataValue != 1)
											{
												smaskStream = null;
											}
										}
									}
								}
							}
						}
						// Recomputed because the color space and component count may have changed
						// above, and /Decode may have been removed.
						imgDecode = PdfImageDecoder.ExtractImgDecode(imageObject, colorSpace, colorComponentCount, bitsPerComponent);
					}

					// Raw-sample fixes apply only when samples were actually decoded; compressed
					// JPEG passthrough skips them.
					if (imgFormat == PdfVisualImageFormat.Raw && imgStream != null)
					{
						// Later steps index Strips directly, so a stream without strips is copied
						// into a strip-based stream of lineLength bytes per row. The buffer starts
						// zero-filled, so a short read leaves zeros at the end.
						if (imgStream.Strips == null)
						{
							PdfImageStream rawStream = new PdfImageStream(lineLength, imageHeight);
							byte[] ctx = new byte[imageHeight * lineLength];

							int cnt = imgStream.Read(ctx, 0, ctx.Length);

							rawStream.Write(ctx, 0, ctx.Length);

							imgStream = rawStream;
							imgStream.Position = 0;
						}

						// Handles data that decoded to three bytes per sample although the space
						// is gray: each triple is averaged with truncation, so (10, 20, 31) gives
						// 20.
						if (imgStream.Length == (imageHeight * lineLength * 3) && colorSpace != null)
						{
							if (colorSpace.Type == PdfColorSpaceType.Gray)
							{
								imgStream.Position = 0;
								PdfImageStream converted = new PdfImageStream(lineLength, imageHeight);
								byte[] buff = new byte[3];
								while (imgStream.Read(buff, 0, buff.Length) == buff.Length)
								{
									converted.WriteByte((byte)((buff[0] + buff[1] + buff[2]) / 3));
								}
								imgStream = converted;
								imgStream.Position = 0;
							}
						}
						// For an image mask every bit of the packed samples is flipped, since in a
						// PDF image mask a 0 sample marks the painted area by default.
						if (isImageMask)
						{
							for (int i = 0; i < imgStream.Strips.Length; i++)
							{
								for (int j = 0; j < imgStream.Strips[i].Length; j++)
								{
									imgStream.Strips[i][j] = (byte)(~(imgStream.Strips[i][j]));
								}
							}
						}
						// Indexed images remap index values against (1 << bits) - 1, which is 15
						// for 4-bit indexes; all other images rescale each component through its
						// decode pair.
						if (colorSpace != null && colorSpace.Type == PdfColorSpaceType.Indexed)
						{
							PdfImageDecoder.FixImgDecode(imgStream, imgDecode, (1 << bitsPerComponent) - 1);
						}
						else
						{
							PdfImageDecoder.FixImgMask(imgStream, imgDecode, colorComponentCount);
						}
					}
				}
			}

			// A PdfVisualImage is always returned, even when decoding was skipped and ImageStream
			// is null.
			PdfVisualImage img = new PdfVisualImage();

			img.CosStream = imageObject;
			img.ImageFormat = imgFormat;
			img.ImageStream = imgStream;
			img.BitsPerComponent = bitsPerComponent;
			img.ColorSpace = colorSpace;
			img.Width = imageWidth;
			img.Height = imageHeight;
			img.IsImageMask = isImageMask;
			img.ChromaKeyMask = imgMask;

			// A /Mask given as a stream wins over /SMask; a /Mask given as an array was already
			// turned into ChromaKeyMask.
			if (decodeMask)
			{
				PdfCosStream maskStream = imageObject[PdfNames.Mask] as PdfCosStream;
				if (maskStream == null)
				{
					maskStream = imageObject[PdfNames.SMask] as PdfCosStream;
				}
				if (maskStream != null)
				{
					// Stride alignment is switched off while the mask is decoded, because the mask
					// combiners below index mask rows as tightly packed. It is restored afterwards
					// because the context object is shared with the caller. The mask is decoded
					// with isMask true, so it is never postprocessed itself.
					if (alignStride && (context != null)) context.AlignStrideTo4Bytes = false;
					img.Mask = PdfImageDecoder.Decode(maskStream, true, false, true, context);
					if (context != null)
					{
						context.AlignStrideTo4Bytes = alignStride;
					}
				}
			}
			// Alpha split out of JPEG 2000 data becomes an 8-bit gray mask of the image's size,
			// replacing any mask decoded above.
			if (smaskStream != null)
			{
				PdfVisualImage mask = new PdfVisualImage();
				mask.CosStream = imageObject;
				mask.ImageStream = smaskStream;
				mask.BitsPerComponent = 8;
				mask.ColorSpace = PdfGrayColorSpace.Instance;
				mask.Width = imageWidth;
				mask.Height = imageHeight;
				img.Mask = mask;
			}

			// nextGen being true implies a non-null context. Postprocessing returns null when the
			// color space or bit depth is not handled.
			if (nextGen && !isMask)
			{
				img = PdfImageDecoder.PostprocessImageForNextGenEngine(img, decodeToBgra, context.DecodeForNextGenNativeEngine, alignStride, force32bit);
			}

			return img;
		}

		static PdfImageStream DecodeStream(PdfCosStream imgObj, int lineLength, bool decodeJpeg, bool colorInitialized, int colorComponentCount, ref int imageWidth, ref int imageHeight)
		{
			PdfStream stream;
			// The internal stream is cloned so filter decoding moves its own cursor; for a stream
			// object that cursor restarts at 0.
			stream = imgObj.InternalStream.Clone();

			if (!imgObj.IsInline)
			{
				stream.Position = 0;
			}

			PdfCosArray filters = new PdfCosArray();
			PdfCosArray parms = new PdfCosArray();

			//get filters
			Filter.GetFilterNames(imgObj, filters, parms);

			//decode
			if (imgObj.IsInline)
			{
				// Inline image data begins where the content parser currently stands, so the clone
				// starts at that position.
				stream.Position = imgObj.InternalStream.Position;
			}

			PdfImageStream imgStream = Filter.DecodeStream(stream, filters, parms, decodeJpeg, imgObj.IsInline, colorInitialized, colorComponentCount, lineLength, ref imageWidth, ref imageHeight);

			if (imgObj.IsInline)
			{
				// The parser's stream is then moved to where decoding stopped, so parsing resumes
				// after the inline data.
				imgObj.InternalStream.Position = stream.Position;
			}

			return imgStream;
		}

		static double[] ExtractImgDecode(PdfCosStream imgObj, PdfColorSpace colorSpace, int colorComponentCount, int bitsPerComponent)
		{
			// A fixed 64 entries allow up to 32 components. Only the first colorComponentCount * 2
			// slots are filled and the rest stay 0.
			double[] result = new double[64];
			PdfCosArray decodeArray = imgObj[PdfNames.Decode] as PdfCosArray;

			if (decodeArray != null)
			{
				double[] tmp = decodeArray.ToDoubleArray();
				// At most two values per component are copied and extra entries are ignored; a
				// short array leaves the remaining slots at 0.
				for (int i = 0, cnt = System.Math.Min(colorComponentCount * 2, tmp.Length); i < cnt; i++)
				{
					result[i] = tmp[i];
				}
			}
			else
			{
				// Default ranges are [0 1] per component, or [0 (1 << bits) - 1] for Indexed. So 3
				// components give 0,1,0,1,0,1 and a 4-bit Indexed image gives 0,15.
				int dMax = 1;

				if (colorSpace != null && colorSpace.Type == PdfColorSpaceType.Indexed)
				{
					dMax = (1 << bitsPerComponent) - 1;
				}
				double d = (double)dMax;
				for (int i = 0; i < (colorComponentCount * 2); i++)
				{
					result[i] = (i & 1) == 1 ? d : 0.0;
				}
			}
			return result;
		}

		static int[] ExtractImgMask(PdfCosStream imgObj, int colorComponentCount)
		{
			// Returns null when /Mask is absent or is a stream. An array is copied into exactly
			// two ints per component, padded with 0 or truncated; 3 components take six values.
			int[] result = null;

			PdfCosArray maskArray = imgObj[PdfNames.Mask] as PdfCosArray;

			if (maskArray != null)
			{
				int[] tmp = maskArray.ToIntArray();
				int copyLength = System.Math.Min(tmp.Length, colorComponentCount * 2);
				result = new int[colorComponentCount * 2];
				for (int i = 0; i < copyLength; i++)
				{
					result[i] = tmp[i];
				}
			}
			return result;
		}

		static void FixImgDecode(PdfImageStream img, double[] dec, int vmaxIf1)
		{
			// Each bound is truncated to int first and then scaled by 256. With the default decode
			// [0 vmax] nothing changes. For 1-bit indexes a [1 0] decode gives dmin 256 and dmax
			// 0, so every packed bit is inverted.
			int dmin = (int)dec[0] * 256;
			int dmax = (int)dec[1] * 256;
			int d0 = dmin;
			int d1 = (dmax - dmin) / vmaxIf1;

			if (dmin != 0 || dmax != (vmaxIf1 * 256))
			{
				if (vmaxIf1 == 1)
				{
					for (int i = 0; i < img.Strips.Length; i++)
					{
						for (int j = 0; j < img.Strips[i].Length; j++)
						{
							img.Strips[i][j] = (byte)~img.Strips[i][j];
						}
					}
				}
				else
				{
					// Other index depths map each stored byte through a fixed-point line starting
					// at d0 with slope d1, working on whole bytes of the strips.
					for (int i = 0; i < img.Strips.Length; i++)
					{
						for (int j = 0; j < img.Strips[i].Length; j++)
						{
							img.Strips[i][j] = (byte)((d0 + ((img.Strips[i][j] << 8) * d1 >> 8)) >> 8);
						}
					}
				}
			}
		}

		static void FixImgMask(PdfImageStream img, double[] msk, int vc)
		{
			// Holds offsets and range widths for up to 32 components in 0..255 units; mdef becomes
			// true as soon as any pair differs from [0 1].
			int[] a = new int[32];
			int[] b = new int[32];
			bool mdef = false;
			for (int i = 0; i < vc; i++)
			{
				// Each decode pair is scaled to bytes: [1 0] gives a = 255 and b = -255, which
				// inverts that component.
				int dmin = (int)(msk[i * 2] * 255.0);
				int dmax = (int)(msk[i * 2 + 1] * 255.0);
				a[i] = dmin;
				b[i] = dmax - dmin;
				mdef = mdef || ((dmin != 0) || (dmax != 255));
			}
			if (mdef)
			{
				int d = 0;
				long fmpos = img.Position;
				// Walks the stream one component at a time from its current position until Peek
				// reports the end, clamping results above 255, and then restores the starting
				// position for the caller.
				while (true)
				{
					if (img.Peek() == -1)
					{
						break;
					}
					for (int i = 0; i < vc; i++)
					{
						d = img.Peek();
						d = a[i] + ColorMath.Multiply(d, b[i]);
						if (d > 255)
						{
							d = 255;
						}
						img.WriteByte((byte)d);
					}
				}
				img.Position = fmpos;
			}
		}

		static PdfImageStream DecodeJpegAsCmyk(PdfCosStream imgObj, int imageWidth, int imageHeight)
		{
			// The decoder writes three bytes per pixel, which matches the RGB color space Decode
			// assigns after this call.
			PdfImageStream imageStream = new PdfImageStream(imageWidth * 3, imageHeight);

			// Decoding starts from the beginning of the still-compressed data.
			imgObj.InternalStream.Position = 0;

			new JpegDecoder(imgObj) { DecodeJpegAsCmykRelative = false }.DecodeJpegStream(imgObj.InternalStream, imageStream, true, false);

			return imageStream;
		}

		static bool IsDecodableJpeg(PdfCosStream imgObj)
		{
			// Accepts only 8 bits per component, DeviceRGB or DeviceCMYK named directly, exactly
			// one filter that is DCTDecode, and no /Decode array. A missing BitsPerComponent reads
			// as 0 and fails the test.
			int bitsPerComponent = (int)imgObj.GetKeyValueAsInt(PdfNames.BitsPerComponent, 0);
			string colorSpace = imgObj.GetKeyValueAsString(PdfNames.ColorSpace, "");
			PdfCosArray filters = imgObj[PdfNames.Filter] as PdfCosArray;
			PdfCosArray decodeParams = imgObj[PdfNames.Decode] as PdfCosArray;

			bool dctFilterPresent = false;

			if (filters == null)
			{
				// A single filter name is wrapped in an array so both forms are tested the same
				// way.
				PdfCosName singleFilter = imgObj[PdfNames.Filter] as PdfCosName;

				if (singleFilter != null)
				{
					filters = new PdfCosArray();
					filters.Add(singleFilter);
				}
			}

			if (filters != null)
			{
				if (filters.Length == 1)
				{
					dctFilterPresent = ((filters[0] as PdfCosName).Value == "/DCTDecode");
				}
			}

			bool decodeParamsEmpty = decodeParams == null;

			return bitsPerComponent == 8 && (colorSpace == "/DeviceRGB" || colorSpace == "/DeviceCMYK") && dctFilterPresent && decodeParamsEmpty;
		}

		static PdfVisualImage PostprocessImageForNextGenEngine(PdfVisualImage rawImage, bool decodeToBgra, bool decodeForNextGenNativeEngine, bool alignStrideTo4Bytes, bool force32bitImages)
		{
			// hasMask covers both a decoded mask image and a chroma key; it decides whether pixels
			// need a fourth alpha byte.
			int[] chromaKeyMask = rawImage.ChromaKeyMask;
			bool hasMask = (rawImage.Mask != null || chromaKeyMask != null);
			byte[] nextGenPalette = null;
			PdfColorSpace colorSpace = rawImage.ColorSpace;
			// A null color space is treated as gray. ICC spaces are replaced by their alternate
			// until a concrete type remains.
			if (colorSpace == null) colorSpace = PdfGrayColorSpace.Instance;

			PdfColorSpaceType type = colorSpace.Type;
			while (type == PdfColorSpaceType.IccBased)
			{
				colorSpace = (colorSpace as PdfIccColorSpace).AlternateColorSpace;
				type = colorSpace.Type;
			}

			switch (type)
			{
				case PdfColorSpaceType.Rgb:
				case PdfColorSpaceType.CalRgb:
					bool is8bitRgbDetached = false;

					// 8-bit RGB gets an alpha byte when a mask must be merged or 32-bit output is
					// forced; otherwise its rows are only padded. 16-bit, 4-bit and 1-bit RGB are
					// first converted to 8 bits, and any other depth returns null.
					switch (rawImage.BitsPerComponent)
					{
						case 16:
							// When a mask follows, the red and blue swap is left to
							// AddAlphaChannel, so the swap happens only once.
							rawImage = PdfImageDecoder.ConvertRgb48ImageTo24bitImage(rawImage, decodeToBgra && !hasMask, alignStrideTo4Bytes);
							if (hasMask)
							{
								rawImage = PdfImageDecoder.AddAlphaChannel(rawImage, decodeToBgra);
							}
							break;
						case 8:
							if ((force32bitImages || hasMask) && !is8bitRgbDetached)
							{
								rawImage = PdfImageDecoder.AddAlphaChannel(rawImage, decodeToBgra);
							}
							else if (alignStrideTo4Bytes)
							{
								rawImage = PdfImageDecoder.AlignStrideTo4Bytes(rawImage, decodeToBgra);
							}
							break;
						case 4:
							rawImage = PdfImageDecoder.ConvertRgb444ImageTo24bitImage(rawImage, decodeToBgra, alignStrideTo4Bytes);
							break;
						case 1:
							rawImage = PdfImageDecoder.ConvertRgb1ImageTo24bitImage(rawImage, decodeToBgra, alignStrideTo4Bytes);
							break;
						default:
							rawImage = null;
							break;
					}
					break;
				case PdfColorSpaceType.Cmyk:
					if (rawImage.BitsPerComponent == 8)
					{
						// CMYK is handled only at 8 bits per component. It is converted to RGB,
						// with an alpha byte when a mask is present or 32-bit output is forced.
						rawImage = PdfImageDecoder.ConvertCmykImageTo32bitImage(rawImage, hasMask | force32bitImages, decodeToBgra, alignStrideTo4Bytes);
						// A CMYK chroma key holds a minimum and a maximum for four components. The
						// four minimums and the four maximums are each converted to one RGB color,
						// giving the six values used by the chroma-key test at the end.
						if (chromaKeyMask != null && chromaKeyMask.Length == 8)
						{
							int[] convertedChromaKeyMask = new int[6];
							double[] encoded = new double[4];
							double r = 0.0;
							double g = 0.0;
							double b = 0.0;
							encoded[0] = chromaKeyMask[0] / 255.0;
							encoded[1] = chromaKeyMask[1] / 255.0;
							encoded[2] = chromaKeyMask[2] / 255.0;
							encoded[3] = chromaKeyMask[3] / 255.0;
							PdfColorUtility.ConvertCmykToRgb(encoded, 0, ref r, ref g, ref b);
							convertedChromaKeyMask[0] = (int)(r * 255.0 + 0.5);
							convertedChromaKeyMask[1] = (int)(g * 255.0 + 0.5);
							convertedChromaKeyMask[2] = (int)(b * 255.0 + 0.5);
							encoded[0] = chromaKeyMask[4] / 255.0;
							encoded[1] = chromaKeyMask[5] / 255.0;
							encoded[2] = chromaKeyMask[6] / 255.0;
							encoded[3] = chromaKeyMask[7] / 255.0;
							PdfColorUtility.ConvertCmykToRgb(encoded, 0, ref r, ref g, ref b);
							convertedChromaKeyMask[3] = (int)(r * 255.0 + 0.5);
							convertedChromaKeyMask[4] = (int)(g * 255.0 + 0.5);
							convertedChromaKeyMask[5] = (int)(b * 255.0 + 0.5);
							chromaKeyMask = convertedChromaKeyMask;
						}
					}
					else
					{
						rawImage = null;
					}
					break;
				case PdfColorSpaceType.Gray:
				case PdfColorSpaceType.CalGray:
					switch (rawImage.BitsPerComponent)
					{
						// 1-bit gray uses a two-entry palette of black and white, four bytes each
						// with alpha last. A chroma key is clamped to index 0 or 1 and zeroes the
						// alpha of those entries, so key [1 1] hides white. The key is then
						// dropped, because the palette now carries it.
						case 1:
							//FF000000, FFFFFFFF
							nextGenPalette = new byte[] { 0x00, 0x00, 0x00, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF };
							if (chromaKeyMask != null)
							{
								if (chromaKeyMask[0] > 1) chromaKeyMask[0] = 1;
								if (chromaKeyMask[1] > 1) chromaKeyMask[1] = 1;
								nextGenPalette[(4 * chromaKeyMask[0]) + 3] = 0x00;
								nextGenPalette[(4 * chromaKeyMask[1]) + 3] = 0x00;
								chromaKeyMask = null;
							}
							// With a decoded mask, the pixels are expanded through the palette to
							// 4 bytes each so the mask can be written into alpha. Otherwise the
							// packed indexes stay and the palette is attached.
							if (hasMask && rawImage.Mask != null && rawImage.Mask.ImageStream != null)
							{
								rawImage = PdfImageDecoder.ConvertG1ImageWithMasksToBgraImage(rawImage, nextGenPalette);
							}
							else
							{
								rawImage.Palette = nextGenPalette;
								if (alignStrideTo4Bytes)
								{
									rawImage = PdfImageDecoder.AlignIndexedStrideTo4Bytes(rawImage);
								}
							}
							break;
						// 2-bit gray uses four evenly spaced levels in steps of 0x55, each opaque.
						case 2:
							//FF000000, FF555555, FFAAAAAA, FFFFFFFF
							nextGenPalette = new byte[] { 0x00, 0x00, 0x00, 0xFF, 0x55, 0x55, 0x55, 0xFF, 0xAA, 0xAA, 0xAA, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF };
							rawImage.Palette = nextGenPalette;
							if (alignStrideTo4Bytes)
							{
								rawImage = PdfImageDecoder.AlignIndexedStrideTo4Bytes(rawImage);
							}
							break;
						// 4-bit gray uses sixteen levels in steps of 0x11, so index 10 maps to
						// 0xAA.
						case 4:
							//  FF000000, FF111111, FF222222, FF333333, FF444444, FF555555, FF666666, FF777777, FF888888, FF999999, FFAAAAAA, FFBBBBBB, FFCCCCCC, FFDDDDDD, FFEEEEEE, FFFFFFFF
							nextGenPalette = new byte[]{
								0x00, 0x00, 0x00, 0xFF, 
								0x11, 0x11, 0x11, 0xFF, 
								0x22, 0x22, 0x22, 0xFF, 
								0x33, 0x33, 0x33, 0xFF, 
								0x44, 0x44, 0x44, 0xFF, 
								0x55, 0x55, 0x55, 0xFF, 
								0x66, 0x66, 0x66, 0xFF, 
								0x77, 0x77, 0x77, 0xFF, 
								0x88, 0x88, 0x88, 0xFF, 
								0x99, 0x99, 0x99, 0xFF, 
								0xAA, 0xAA, 0xAA, 0xFF, 
								0xBB, 0xBB, 0xBB, 0xFF, 
								0xCC, 0xCC, 0xCC, 0xFF, 
								0xDD, 0xDD, 0xDD, 0xFF, 
								0xEE, 0xEE, 0xEE, 0xFF, 
								0xFF, 0xFF, 0xFF, 0xFF
								};
							if (hasMask && rawImage.Mask != null && rawImage.Mask.ImageStream != null)
							{
								rawImage = PdfImageDecoder.ConvertIndexed4ImageWithMasksToRbgaImage(rawImage, nextGenPalette);
							}
							else
							{
								rawImage.Palette = nextGenPalette;
								if (alignStrideTo4Bytes)
								{
									rawImage = PdfImageDecoder.AlignIndexedStrideTo4Bytes(rawImage);
								}
							}
							break;
						case 8:
						case 16:
							// 16-bit gray is first reduced to the high byte of each sample. It is
							// then treated like 8-bit gray with an identity palette in which entry
							// i is (i, i, i, 255).
							if (rawImage.BitsPerComponent == 16)
							{
								rawImage = PdfImageDecoder.Decode16BitsPerComponentTo8BitsPerComponent(rawImage, alignStrideTo4Bytes);
							}
							nextGenPalette = new byte[1024];
							int offset = 0;
							for (int i = 0; i < 256; i++)
							{
								offset = (4 * i);
								nextGenPalette[offset + 2] = nextGenPalette[offset + 1] = nextGenPalette[offset + 0] = (byte)i;
								nextGenPalette[offset + 3] = 0xFF;
							}
							// With a mask, each index is expanded to 4 bytes, and a gray
							// chroma-key pair is widened to six values for the RGB range test at
							// the end.
							if (hasMask)
							{
								rawImage = PdfImageDecoder.ConvertIndexed8ImageWithMasksToRbgaImage(rawImage, nextGenPalette);
								if (chromaKeyMask != null) chromaKeyMask = new int[] { chromaKeyMask[0], chromaKeyMask[0], chromaKeyMask[0], chromaKeyMask[1], chromaKeyMask[1], chromaKeyMask[1] };
							}
							else
							{
								rawImage.Palette = nextGenPalette;
								if (alignStrideTo4Bytes)
								{
									rawImage = PdfImageDecoder.AlignIndexedStrideTo4Bytes(rawImage);
								}
							}
							break;
						default:
							rawImage = null;
							break;
					}
					break;
				case PdfColorSpaceType.Indexed:
					// Without a chroma key, the range {256, 256} lies beyond every index, so all
					// palette entries stay opaque.
					bool originalChromaKeyMaskPresent = ((chromaKeyMask != null));

					if (chromaKeyMask == null)
					{
						chromaKeyMask = new int[] { 256, 256 };
					}

					int j_idx = 0;

					PdfIndexedColorSpace indexedColorSpace = colorSpace as PdfIndexedColorSpace;
					indexedColorSpace.Init();
					byte[] cp = indexedColorSpace.RgbColorTable;
					int cpOffset = 0;
					int cmax = indexedColorSpace.ColorCount;
					// At most 256 entries are copied, and never more than the lookup table holds:
					// a 300-byte table allows 100 colors.
					cmax = System.Math.Min(256, System.Math.Min(cmax, cp.Length / 3));

					nextGenPalette = new byte[1024];

					cmax = cmax * 4;

					//fill in the transparent buffer by RGB buffer
					for (int i = 0; i < cmax; i += 4)
					{
						System.Buffer.BlockCopy(cp, cpOffset, nextGenPalette, i, 3);
						// Entries whose index falls inside the key range get alpha 0; with key [2
						// 5], indexes 2 to 5 are transparent.
						nextGenPalette[i + 3] = (byte)((j_idx < chromaKeyMask[0]) || (j_idx > chromaKeyMask[1]) ? 255 : 0);
						cpOffset += 3;
						j_idx++;
					}

					// Only a mask image expands indexes to 4-byte pixels, since a chroma key is
					// already encoded in the palette. When BGRA is wanted, red and blue are
					// swapped in the palette first, so expansion needs no extra pass. 3-bit
					// indexes are left unchanged.
					if (hasMask && !originalChromaKeyMaskPresent)
					{
						if (decodeToBgra)
						{
							for (int i = 0, cnt = nextGenPalette.Length; i < cnt; i += 4)
							{
								byte tmp = nextGenPalette[i];
								nextGenPalette[i] = nextGenPalette[i + 2];
								nextGenPalette[i + 2] = tmp;
							}
						}

						switch (rawImage.BitsPerComponent)
						{
							case 3:
								break;
							case 1:
								rawImage = PdfImageDecoder.ConvertG1ImageWithMasksToBgraImage(rawImage, nextGenPalette);
								break;
							case 2:
								rawImage = PdfImageDecoder.ConvertIndexed2ImageWithMasksToRbgaImage(rawImage, nextGenPalette);
								break;
							case 4:
								rawImage = PdfImageDecoder.ConvertIndexed4ImageWithMasksToRbgaImage(rawImage, nextGenPalette);
								break;
							case 8:
								rawImage = PdfImageDecoder.ConvertIndexed8ImageWithMasksToRbgaImage(rawImage, nextGenPalette);
								break;
						}
					}
					else
					{
						//clear chroma key mask
						rawImage.ChromaKeyMask = null;
						// Either no mask exists or the chroma key now lives in the palette's
						// alpha, so hasMask is cleared and the final mask step is skipped.
						hasMask = false;
						rawImage.Palette = nextGenPalette;
						if (alignStrideTo4Bytes)
						{
							rawImage = PdfImageDecoder.AlignIndexedStrideTo4Bytes(rawImage);
						}
					}
					break;
				case PdfColorSpaceType.Separation:
					PdfSeparationColorSpace separationColorSpace = colorSpace as PdfSeparationColorSpace;
					double[] encodedSeparation = new double[1];
					// Separation palettes come from the space's own tint conversion. 1 bit gives
					// two entries for tints 0 and 1, and 8 bits gives 256 entries for tint i /
					// 255, each with alpha 255.
					switch (rawImage.BitsPerComponent)
					{
						case 1:
							nextGenPalette = new byte[8];
							encodedSeparation[0] = 0.0;
							separationColorSpace.ConvertToRgb(encodedSeparation, 0, nextGenPalette, 0);
							nextGenPalette[3] = 0xFF;
							encodedSeparation[0] = 1.0;
							separationColorSpace.ConvertToRgb(encodedSeparation, 0, nextGenPalette, 4);
							nextGenPalette[7] = 0xFF;
							break;
						case 8:
							nextGenPalette = new byte[1024];
							for (int i = 0; i < 256; i++)
							{
								encodedSeparation[0] = i / 255.0;
								separationColorSpace.ConvertToRgb(encodedSeparation, 0, nextGenPalette, i * 4);
								nextGenPalette[(i * 4) + 3] = 0xFF;
							}
							break;
					}
					if (hasMask)
					{
						rawImage = PdfImageDecoder.ConvertIndexed8ImageWithMasksToRbgaImage(rawImage, nextGenPalette);
					}
					else
					{
						rawImage.Palette = nextGenPalette;
						if (alignStrideTo4Bytes)
						{
							rawImage = PdfImageDecoder.AlignIndexedStrideTo4Bytes(rawImage);
						}
					}
					break;
				case PdfColorSpaceType.DeviceN:
					PdfDeviceNColorSpace deviceNColorSpace = colorSpace as PdfDeviceNColorSpace;
					double[] enc = new double[deviceNColorSpace.ColorComponentCount];
					nextGenPalette = new byte[1024];
					// One-component DeviceN uses a 256-entry tint palette like Separation. With
					// several components the samples are converted pixel by pixel into 3-byte RGB,
					// or 4 bytes when a mask follows.
					if (deviceNColorSpace.ColorComponentCount == 1)
					{
						for (int i = 0; i < 256; i++)
						{
							enc[0] = i / 255.0;
							deviceNColorSpace.ConvertToRgb(enc, 0, nextGenPalette, i * 4);
							nextGenPalette[(i * 4) + 3] = 0xFF;
						}
						if (hasMask)
						{
							rawImage = PdfImageDecoder.ConvertIndexed8ImageWithMasksToRbgaImage(rawImage, nextGenPalette);
						}
						else
						{
							rawImage.Palette = nextGenPalette;
							if (alignStrideTo4Bytes)
							{
								rawImage = PdfImageDecoder.AlignIndexedStrideTo4Bytes(rawImage);
							}
						}
					}
					else
					{
						deviceNColorSpace.PrepareForImageColorConversion();

						int imageWidth = rawImage.Width;
						int imageHeight = rawImage.Height;
						byte[] sourceBytes = (rawImage.ImageStream as PdfImageStream).Strips[0];

						int destinationStride = hasMask ? 4 : 3;
						byte[] destinationBytes = new byte[imageWidth * imageHeight * destinationStride];
						int sourceStride = deviceNColorSpace.ColorComponentCount;
						for (int y = 0; y < imageHeight; y++)
						{
							for (int x = 0; x < imageWidth; x++)
							{
								int srcOffset = ((y * imageWidth) + x) * sourceStride;
								// The last byte of each destination pixel is preset to 0xFF before
								// conversion; with a 4-byte stride it stays as opaque alpha.
								destinationBytes[(((y * imageWidth) + x) * destinationStride) + (destinationStride - 1)] = 0xFF;
								deviceNColorSpace.ConvertImageSamplesToRgb(sourceBytes, srcOffset, sourceStride, destinationBytes, ((y * imageWidth) + x) * destinationStride);
							}
						}
						(rawImage.ImageStream as PdfImageStream).Strips[0] = destinationBytes;
					}
					break;
				case PdfColorSpaceType.Lab:
					// Lab is converted only at 8 bits; other depths return null.
					if (rawImage.BitsPerComponent == 8)
					{
						rawImage = PdfImageDecoder.ConvertLabImageToBgraImage(rawImage, hasMask | force32bitImages, decodeToBgra, alignStrideTo4Bytes);
					}
					else
					{
						rawImage = null;
					}
					break;
				default:
					rawImage = null;
					break;
			}

			// A mask image is merged into the alpha byte according to its bit depth (1, 8 or 16);
			// otherwise a chroma key marks matching pixels transparent. Masks of other depths are
			// left on the image.
			if (hasMask && rawImage != null)
			{
				if (rawImage.Mask != null && rawImage.Mask.ImageStream != null)
				{
					switch (rawImage.Mask.BitsPerComponent)
					{
						case 1:
							rawImage = PdfImageDecoder.ConvertBgraImageTransparencyMaskWithBitmask(rawImage, decodeForNextGenNativeEngine);
							break;
						case 8:
							rawImage = PdfImageDecoder.ConvertBgraImageTransparencyMaskWith8bitMask(rawImage);
							break;
						case 16:
							rawImage = PdfImageDecoder.ConvertBgraImageTransparencyMaskWith16bitMask(rawImage);
							break;
					}
				}
				else if (chromaKeyMask != null)
				{
					rawImage = PdfImageDecoder.ConvertBgraImageTransparencyMaskWithChromaKeyMask(rawImage, chromaKeyMask);
				}
			}
			return rawImage;
		}

		static PdfVisualImage ConvertLabImageToBgraImage(PdfVisualImage sourceImage, bool hasMask, bool decodeToBgra, bool alignStrideTo4Bytes)
		{
			PdfImageStream imageStream = sourceImage.ImageStream as PdfImageStream;

			int imgWidth = sourceImage.Width;
			int imgHeight = sourceImage.Height;

			// Output pixels are 3 bytes, or 4 with alpha 255 when a mask follows. Only 3-byte rows
			// are padded to a multiple of 4: width 5 gives 15 bytes, padded to 16.
			int dstStride = hasMask ? 4 : 3;
			byte[] defaultBytes = new byte[dstStride];
			if (hasMask)
			{
				defaultBytes[3] = 255;
			}

			int lineLen = imgWidth * dstStride;
			if (alignStrideTo4Bytes && !hasMask)
			{
				lineLen = ((imgWidth * 3 + 3) / 4) * 4;
			}

			byte[] result = new byte[lineLen * imgHeight];

			int srcLineLen = imgWidth * 3;
			int srcPos = 0;
			int destPos = 0;
			byte[] src = imageStream.Strips[0];
			double[] encoded = new double[3];

			PdfLabColorSpace defaultLab = new PdfLabColorSpace();

			for (int i = 0; i < imgHeight; i++)
			{
				srcPos = i * srcLineLen;
				destPos = i * lineLen;
				for (int srcOffset = 0, destOffset = 0; srcOffset < srcLineLen; srcOffset += 3, destOffset += dstStride)
				{
					// Bytes are mapped to Lab ranges: L goes from 0..255 to 0..100, and a and b
					// are shifted by -128. So bytes 255, 128, 128 mean L 100, a 0, b 0.
					encoded[0] = src[srcPos + srcOffset] / 255.0 * 100.0;
					encoded[1] = src[srcPos + srcOffset + 1] - 128;
					encoded[2] = src[srcPos + srcOffset + 2] - 128;
					defaultLab.ConvertToRgb(encoded, 0, defaultBytes, 0);

					Buffer.BlockCopy(defaultBytes, 0, result, destPos + destOffset, dstStride);
				}
			}

			// BGRA order swaps the first and third bytes of every pixel and leaves the row padding
			// untouched.
			if (decodeToBgra)
			{
				int len = imgWidth * dstStride;
				for (int i = 0; i < imgHeight; i++)
				{
					destPos = i * lineLen;
					for (int j = 0; j < len; j = j + dstStride)
					{
						int index = destPos + j;
						byte tmp = result[index + 0];
						result[index + 0] = result[index + 2];
						result[index + 2] = tmp;

					}
				}
			}
			imageStream.Strips[0] = result;
			return sourceImage;
		}

		/// <summary>
		/// Same layout and padding rules as the Lab conversion, but each byte is scaled to 0..1 and
		/// passed through a default CalRGB space.
		/// </summary>
		static PdfVisualImage ConvertCalRgbImageToBgraImage(PdfVisualImage sourceImage, bool hasMask, bool decodeToBgra, bool alignStrideTo4Bytes)
		{
			PdfImageStream imageStream = sourceImage.ImageStream as PdfImageStream;

			int imgWidth = sourceImage.Width;
			int imgHeight = sourceImage.Height;

			int dstStride = hasMask ? 4 : 3;
			byte[] defaultBytes = new byte[dstStride];
			if (hasMask)
			{
				defaultBytes[3] = 255;
			}

			int lineLen = imgWidth * dstStride;
			if (alignStrideTo4Bytes && !hasMask)
			{
				lineLen = ((imgWidth * 3 + 3) / 4) * 4;
			}

			byte[] result = new byte[lineLen * imgHeight];

			int srcLineLen = imgWidth * 3;
			int srcPos = 0;
			int destPos = 0;
			byte[] src = imageStream.Strips[0];
			double[] encoded = new double[3];

			PdfCalRgbColorSpace defaultCalRgb = new PdfCalRgbColorSpace();

			for (int i = 0; i < imgHeight; i++)
			{
				srcPos = i * srcLineLen;
				destPos = i * lineLen;
				for (int srcOffset = 0, destOffset = 0; srcOffset < srcLineLen; srcOffset += 3, destOffset += dstStride)
				{
					encoded[0] = src[srcPos + srcOffset] / 255.0;
					encoded[1] = src[srcPos + srcOffset + 1] / 255.0;
					encoded[2] = src[srcPos + srcOffset + 2] / 255.0;
					defaultCalRgb.ConvertToRgb(encoded, 0, defaultBytes, 0);

					Buffer.BlockCopy(defaultBytes, 0, result, destPos + destOffset, dstStride);
				}
			}

			if (decodeToBgra)
			{
				int len = imgWidth * dstStride;
				for (int i = 0; i < imgHeight; i++)
				{
					destPos = i * lineLen;
					for (int j = 0; j < len; j = j + dstStride)
					{
						int index = destPos + j;
						byte tmp = result[index + 0];
						result[index + 0] = result[index + 2];
						result[index + 2] = tmp;
					}
				}
			}
			imageStream.Strips[0] = result;
			return sourceImage;
		}

		static PdfVisualImage ConvertRgb48ImageTo24bitImage(PdfVisualImage sourceImage, bool decodeToBgra, bool alignStrideTo4Bytes)
		{
			PdfImageStream imageStream = sourceImage.ImageStream as PdfImageStream;
			byte[] sourceStrip = imageStream.Strips[0];
			int imageWidth = sourceImage.Width;
			int imageHeight = sourceImage.Height;

			// Each 16-bit RGB pixel is 6 bytes. Only the first byte of each sample is kept, which
			// is the high byte because PDF stores multi-byte samples big-endian.
			int sourceStride = imageWidth * 6; // 16 * 3;
			int destinationStride = imageWidth * 3;
			if (alignStrideTo4Bytes)
			{
				destinationStride = ((destinationStride + 3) / 4) * 4;
			}

			byte[] strip = new byte[destinationStride * imageHeight];
			int offsetDst;
			int offsetSrc;
			for (int y = 0; y < imageHeight; y++)
			{
				for (int x = 0; x < imageWidth; x++)
				{
					offsetSrc = y * sourceStride + x * 6;
					offsetDst = y * destinationStride + x * 3;
					strip[offsetDst + 0] = sourceStrip[offsetSrc + 0];
					strip[offsetDst + 1] = sourceStrip[offsetSrc + 2];
					strip[offsetDst + 2] = sourceStrip[offsetSrc + 4];
				}
			}
			imageStream.Strips[0] = strip;
			// The depth is updated so later steps treat the image as 8-bit.
			sourceImage.BitsPerComponent = 8;

			if (decodeToBgra)
			{
				byte temp;
				for (int y = 0; y < imageHeight; y++)
				{
					for (int x = 0; x < imageWidth; x++)
					{
						offsetDst = y * destinationStride + x * 3;
						temp = strip[offsetDst + 0];
						strip[offsetDst + 0] = strip[offsetDst + 2];
						strip[offsetDst + 2] = temp;
					}
				}
			}
			return sourceImage;
		}

		static PdfVisualImage ConvertRgb444ImageTo24bitImage(PdfVisualImage sourceImage, bool decodeToBgra, bool alignStrideTo4Bytes)
		{
			PdfImageStream imageStream = sourceImage.ImageStream as PdfImageStream;
			byte[] sourceStrip = imageStream.Strips[0];
			int imageWidth = sourceImage.Width;
			int imageHeight = sourceImage.Height;

			// Two 12-bit pixels share three bytes, so a row of width 3 needs (9 + 1) / 2 = 5
			// bytes. Even pixels take the high nibble, the low nibble, then the next byte's high
			// nibble; odd pixels start at the low nibble. Multiplying a nibble by 0x11 stretches
			// 0..15 to 0..255, so 0xA becomes 0xAA.
			int sourceStride = (imageWidth * 3 + 1) / 2;
			int destinationStride = imageWidth * 3;
			if (alignStrideTo4Bytes)
			{
				destinationStride = ((destinationStride + 3) / 4) * 4;
			}

			byte[] strip = new byte[destinationStride * imageHeight];
			bool sourcePixelMoved;
			int sourceOffset = 0;
			byte c1, c2, c3;
			int offsetDst;
			for (int y = 0; y < imageHeight; y++)
			{
				sourceOffset = 0;
				sourcePixelMoved = false;
				for (int x = 0; x < imageWidth; x++)
				{
					if (sourcePixelMoved)
					{
						c1 = (byte)((sourceStrip[y * sourceStride + sourceOffset] & 0x0F) * 0x11);  //0x11 == 17 == 255 / 15
						c2 = (byte)(((sourceStrip[y * sourceStride + sourceOffset + 1] >> 4) & 0x0F) * 0x11);
						c3 = (byte)((sourceStrip[y * sourceStride + sourceOffset + 1] & 0x0F) * 0x11);
						sourceOffset++;
					}
					else
					{
						c1 = (byte)(((sourceStrip[y * sourceStride + sourceOffset] >> 4) & 0x0F) * 0x11);// 0x11 = 17 = 255 / 15
						c2 = (byte)((sourceStrip[y * sourceStride + sourceOffset] & 0x0F) * 0x11);
						c3 = (byte)(((sourceStrip[y * sourceStride + sourceOffset + 1] >> 4) & 0x0F) * 0x11);
					}
					sourceOffset++;
					sourcePixelMoved = !sourcePixelMoved;
					offsetDst = y * destinationStride + x * 3;
					strip[offsetDst] = c1;
					strip[offsetDst + 1] = c2;
					strip[offsetDst + 2] = c3;
				}
			}
			imageStream.Strips[0] = strip;
			if (decodeToBgra)
			{
				byte temp;
				for (int y = 0; y < imageHeight; y++)
				{
					for (int x = 0; x < imageWidth; x++)
					{
						offsetDst = y * destinationStride + x * 3;
						temp = strip[offsetDst];
						strip[offsetDst] = strip[offsetDst + 2];
						strip[offsetDst + 2] = temp;
					}
				}
			}
			return sourceImage;
		}

		static PdfVisualImage ConvertRgb1ImageTo24bitImage(PdfVisualImage sourceImage, bool decodeToBgra, bool alignStrideTo4Bytes)
		{
			PdfImageStream imageStream = sourceImage.ImageStream as PdfImageStream;
			int imageWidth = sourceImage.Width;
			int imageHeight = sourceImage.Height;

			int destinationStride = imageWidth * 3;
			if (alignStrideTo4Bytes)
			{
				destinationStride = ((destinationStride + 3) / 4) * 4;
			}

			byte[] strip = new byte[destinationStride * imageHeight];
			int offset;
			byte c1, c2, c3;

			// Each pixel is three single bits, each expanded to 0 or 255. Init runs before each
			// row because packed PDF rows start on a byte boundary.
			BitStreamReader pr = new BitStreamReader(new PdfMemoryStream(imageStream.Strips[0]));

			for (int y = 0; y < imageHeight; y++)
			{
				pr.Init();
				for (int x = 0; x < imageWidth; x++)
				{
					c1 = (byte)(pr.ReadBits(1) * 255);
					c2 = (byte)(pr.ReadBits(1) * 255);
					c3 = (byte)(pr.ReadBits(1) * 255);
					offset = y * destinationStride + x * 3;
					strip[offset + 0] = c1;
					strip[offset + 1] = c2;
					strip[offset + 2] = c3;
				}
			}

			imageStream.Strips[0] = strip;
			if (decodeToBgra)
			{
				byte temp;
				for (int y = 0; y < imageHeight; y++)
				{
					for (int x = 0; x < imageWidth; x++)
					{
						offset = y * destinationStride + x * 3;
						temp = strip[offset];
						strip[offset] = strip[offset + 2];
						strip[offset + 2] = temp;
					}
				}
			}
			return sourceImage;
		}

		static PdfVisualImage AlignStrideTo4Bytes(PdfVisualImage image, bool decodeToBgra)
		{
			PdfImageStream imageStream = image.ImageStream as PdfImageStream;

			int imgWidth = image.Width;
			int imgHeight = image.Height;

			// Pads 3-byte rows to a multiple of 4 only when needed, e.g. width 5 goes from 15 to
			// 16 bytes. If BGRA is wanted it then swaps red and blue within the real pixel bytes.
			int alignedStride = ((imgWidth * 3 + 3) / 4) * 4;
			int sourceStride = imgWidth * 3;

			if (alignedStride != sourceStride)
			{
				byte[] srcStrip = imageStream.Strips[0];

				byte[] strip = new byte[alignedStride * imgHeight];

				for (int i = 0; i < imgHeight; i++)
				{
					Buffer.BlockCopy(srcStrip, i * sourceStride, strip, i * alignedStride, sourceStride);
				}
				imageStream.Strips[0] = strip;
			}

			if (decodeToBgra)
			{
				byte[] strip = imageStream.Strips[0];
				int offset;

				for (int i = 0; i < imgHeight; i++)
				{
					for (int j = 0; j < sourceStride; j = j + 3)
					{
						offset = i * alignedStride + j;
						byte tmp = strip[offset + 0];
						strip[offset + 0] = strip[offset + 2];
						strip[offset + 2] = tmp;
					}
				}
			}
			return image;
		}

		static PdfVisualImage AlignIndexedStrideTo4Bytes(PdfVisualImage image)
		{
			// Packed row size by index depth: width 10 needs 2 bytes at 1 bit, 3 at 2 bits, 5 at 4
			// bits and 10 at 8 bits, padded to 4, 4, 8 and 12. Any other depth leaves the image
			// unchanged.
			int sourceStride = 0;
			switch (image.BitsPerComponent)
			{
				case 1:
					sourceStride = (image.Width + 7) / 8;
					break;
				case 2:
					sourceStride = (image.Width + 3) / 4;
					break;
				case 4:
					sourceStride = (image.Width + 1) / 2;
					break;
				case 8:
					sourceStride = image.Width;
					break;
			}

			int alignedStride = ((sourceStride + 3) / 4) * 4;

			if (sourceStride != alignedStride)
			{
				PdfImageStream imageStream = image.ImageStream as PdfImageStream;
				byte[] srcStrip = imageStream.Strips[0];
				byte[] strip = new byte[alignedStride * image.Height];

				for (int i = 0; i < image.Height; i++)
				{
					Buffer.BlockCopy(srcStrip, i * sourceStride, strip, i * alignedStride, sourceStride);
				}
				imageStream.Strips[0] = strip;
			}
			return image;
		}

		static PdfVisualImage Decode16BitsPerComponentTo8BitsPerComponent(PdfVisualImage sourceImage, bool decodeForNextGenNative)
		{
			PdfImageStream imageStream = sourceImage.ImageStream as PdfImageStream;
			byte[] source = imageStream.Strips[0];
			// Keeps the high byte of each 16-bit gray sample. When the flag is set, rows are
			// padded to a multiple of 4, so width 5 becomes 8 bytes.
			int sourceStride = sourceImage.Width * 2;
			int newStride = sourceImage.Width;

			if (decodeForNextGenNative)
			{
				newStride = ((newStride + 3) / 4) * 4;
			}

			byte[] alignedStrip = new byte[newStride * sourceImage.Height];
			int destinationOffset, sourceOffset;

			for (int y = 0; y < sourceImage.Height; ++y)
			{
				for (int x = 0; x < sourceImage.Width; ++x)
				{
					sourceOffset = y * sourceStride + (x * 2);
					destinationOffset = y * newStride + (x * 1);
					alignedStrip[destinationOffset] = source[sourceOffset];
				}
			}

			imageStream.Strips[0] = alignedStrip;
			sourceImage.BitsPerComponent = 8;

			return sourceImage;
		}

		static PdfVisualImage AddAlphaChannel(PdfVisualImage sourceImage, bool decodeToBgra)
		{
			PdfImageStream imageStream = sourceImage.ImageStream as PdfImageStream;
			byte[] src = imageStream.Strips[0];
			// Expects tightly packed 3-byte pixels and writes 4-byte pixels with alpha 255. The
			// loop runs over the whole source strip, so its length must be width * height * 3.
			byte[] result = new byte[sourceImage.Width * sourceImage.Height * 4];

			int destOffset = 0;
			for (int srcOffset = 0; srcOffset < src.Length; srcOffset += 3)
			{
				Buffer.BlockCopy(src, srcOffset, result, destOffset, 3);
				//FF000000
				result[destOffset + 3] = 0xFF;
				destOffset += 4;
			}

			imageStream.Strips[0] = result;

			if (decodeToBgra)
			{
				for (int i = 0; i < result.Length; i += 4)
				{
					byte tmp = result[i];
					result[i] = result[i + 2];
					result[i + 2] = tmp;
				}
			}
			return sourceImage;
		}

		static PdfVisualImage ConvertCmykImageTo32bitImage(PdfVisualImage sourceImage, bool hasMask, bool decodeToBgra, bool alignStrideTo4Bytes)
		{
			PdfImageStream imageStream = sourceImage.ImageStream as PdfImageStream;
			int imgWidth = sourceImage.Width;
			int imgHeight = sourceImage.Height;

			// Same layout rules as the Lab conversion: 3 or 4 output bytes per pixel, with padding
			// only for 3-byte rows.
			int dstStride = hasMask ? 4 : 3;
			byte[] defaultBytes = new byte[dstStride];
			if (hasMask)
			{
				//FF000000
				defaultBytes[3] = 0xFF;
			}

			int lineLen = imgWidth * dstStride;
			if (alignStrideTo4Bytes && !hasMask) // if no masks should be created and source bytes should be copied by three bytes we need to provide stride to be a multiple 4
			{
				lineLen = ((imgWidth * 3 + 3) / 4) * 4;
			}

			byte[] result = new byte[lineLen * imgHeight];

			int srcLineLen = imgWidth * 4;
			int srcPos;
			int destPos;
			int srcOffset;
			int destOffset;
			byte[] src = imageStream.Strips[0];
			double[] encoded = new double[4];
			double r = 0;
			double g = 0;
			double b = 0;

			for (int i = 0; i < imgHeight; i++)
			{
				srcPos = i * srcLineLen;
				destPos = i * lineLen;
				int imgW = imgWidth;

				srcOffset = 0;
				destOffset = 0;
				while (imgW-- > 0)
				{
					// Each CMYK byte is scaled to 0..1, converted with PdfColorUtility, and
					// rounded back to a byte.
					encoded[0] = src[srcPos + srcOffset + 0] / 255.0;
					encoded[1] = src[srcPos + srcOffset + 1] / 255.0;
					encoded[2] = src[srcPos + srcOffset + 2] / 255.0;
					encoded[3] = src[srcPos + srcOffset + 3] / 255.0;
					PdfColorUtility.ConvertCmykToRgb(encoded, 0, ref r, ref g, ref b);
					defaultBytes[0] = (byte)(r * 255.0 + 0.5);
					defaultBytes[1] = (byte)(g * 255.0 + 0.5);
					defaultBytes[2] = (byte)(b * 255.0 + 0.5);
					Buffer.BlockCopy(defaultBytes, 0, result, destPos + destOffset, dstStride);
					srcOffset += 4;
					destOffset += dstStride;
				}
			}

			if (decodeToBgra)
			{
				int len = imgWidth * dstStride;
				int idx;
				byte tmp;
				for (int i = 0; i < imgHeight; i++)
				{
					destPos = i * lineLen;
					for (int j = 0; j < len; j = j + dstStride)
					{
						idx = destPos + j;
						tmp = result[idx + 0];
						result[idx + 0] = result[idx + 2];
						result[idx + 2] = tmp;

					}
				}
			}

			imageStream.Strips[0] = result;
			return sourceImage;
		}

		static PdfVisualImage ConvertG1ImageWithMasksToBgraImage(PdfVisualImage sourceImage, byte[] palette)
		{
			PdfImageStream imageStream = sourceImage.ImageStream as PdfImageStream;

			byte[] strip = imageStream.Strips[0];
			byte[] result = new byte[sourceImage.Width * sourceImage.Height * 4];
			// Unpacks 1-bit indexes most significant bit first. Pixel i of row j reads bit 7 - (i
			// & 7) of byte i / 8, so pixel 10 uses bit 5 of byte 1, and the matching 4-byte
			// palette entry is copied. Output rows are unpadded.
			int srcLineLen = (sourceImage.Width + 7) / 8;
			int c = 0;

			for (int j = 0; j < sourceImage.Height; j++)
			{
				for (int i = 0; i < sourceImage.Width; i++)
				{
					c = (strip[(j * srcLineLen) + (i / 8)] >> (7 - (i & 7))) & 1;
					Buffer.BlockCopy(palette, 4 * c, result, 4 * ((j * sourceImage.Width) + i), 4);
				}
			}
			imageStream.Strips[0] = result;
			return sourceImage;
		}

		static PdfVisualImage ConvertIndexed8ImageWithMasksToRbgaImage(PdfVisualImage sourceImage, byte[] palette)
		{
			PdfImageStream imageStream = sourceImage.ImageStream as PdfImageStream;

			byte[] strip = imageStream.Strips[0];
			byte[] result = new byte[sourceImage.Width * sourceImage.Height * 4];

			// One source byte per pixel, so the strip must have no row padding; each byte selects
			// a 4-byte palette entry.
			for (int i = 0; i < strip.Length; i++)
			{
				Buffer.BlockCopy(palette, 4 * strip[i], result, 4 * i, 4);
			}
			imageStream.Strips[0] = result;
			return sourceImage;
		}

		static PdfVisualImage ConvertIndexed4ImageWithMasksToRbgaImage(PdfVisualImage sourceImage, byte[] palette)
		{
			PdfImageStream imageStream = sourceImage.ImageStream as PdfImageStream;

			byte[] strip = imageStream.Strips[0];
			byte[] result = new byte[sourceImage.Width * sourceImage.Height * 4];

			int srcLineLen = (sourceImage.Width + 1) / 2;
			int c = 0;

			for (int j = 0; j < sourceImage.Height; j++)
			{
				for (int i = 0; i < sourceImage.Width; i++)
				{
					// 4-bit indexes take the high nibble for even pixels and the low nibble for
					// odd ones. Each row starts on a new byte, (width + 1) / 2 bytes long.
					c = (strip[(j * srcLineLen) + (i / 2)] >> (4 - 4 * (i % 2))) & 0x0F;
					Buffer.BlockCopy(palette, 4 * c, result, 4 * ((j * sourceImage.Width) + i), 4);
				}
			}
			imageStream.Strips[0] = result;
			return sourceImage;
		}

		static PdfVisualImage ConvertIndexed2ImageWithMasksToRbgaImage(PdfVisualImage sourceImage, byte[] palette)
		{
			PdfImageStream imageStream = sourceImage.ImageStream as PdfImageStream;

			byte[] strip = imageStream.Strips[0];
			byte[] result = new byte[sourceImage.Width * sourceImage.Height * 4];

			int srcLineLen = (sourceImage.Width + 3) / 4;
			int c = 0;

			for (int j = 0; j < sourceImage.Height; j++)
			{
				for (int i = 0; i < sourceImage.Width; i++)
				{
					// 2-bit indexes are read from the top bits down: a pixel with i % 4 == 0
					// shifts by 6, and one with i % 4 == 3 shifts by 0.
					c = (strip[(j * srcLineLen) + (i / 4)] >> (6 - 2 * (i % 4))) & 0x03;
					Buffer.BlockCopy(palette, 4 * c, result, 4 * ((j * sourceImage.Width) + i), 4);
				}
			}
			imageStream.Strips[0] = result;
			return sourceImage;
		}

		static PdfVisualImage ConvertBgraImageTransparencyMaskWithChromaKeyMask(PdfVisualImage sourceImage, int[] chromaKeyMask)
		{
			PdfImageStream imageStream = sourceImage.ImageStream as PdfImageStream;

			byte[] strip = imageStream.Strips[0];

			int r, g, b;
			int alphaChannelAndOffsetR = 0;
			int offsetG = 1;
			int offsetB = 2;
			int offsetR;
			int offsetRGB;
			// Walks 4-byte pixels and zeroes alpha when all three channels fall inside the key's
			// ranges [0..1], [2..3] and [4..5]. Channels are read in stored order, so the first
			// byte is tested against the first range.
			for (offsetR = 0, offsetRGB = 0; offsetR < strip.Length; offsetR = offsetR + 4)
			{
				offsetRGB = offsetR;
				r = strip[alphaChannelAndOffsetR + offsetR];
				g = strip[offsetG + offsetRGB];
				b = strip[offsetB + offsetRGB];
				if (r >= chromaKeyMask[0] && r <= chromaKeyMask[1] && g >= chromaKeyMask[2] && g <= chromaKeyMask[3] && b >= chromaKeyMask[4] && b <= chromaKeyMask[5])
				{
					strip[offsetR + 3] = 0;
				}
			}
			return sourceImage;
		}

		static PdfVisualImage ConvertBgraImageTransparencyMaskWithBitmask(PdfVisualImage sourceImage, bool decodeForNextGenNativeEngine)
		{
			PdfImageStream image = sourceImage.ImageStream as PdfImageStream;
			byte[] imageStrip = image.Strips[0];
			PdfImageStream mask = sourceImage.Mask.ImageStream as PdfImageStream;
			byte[] maskStrip = mask.Strips[0];

			int imgHeight = sourceImage.Height;
			int imgWidth = sourceImage.Width;

			int r;
			int offset;
			bool sizesAreSame = false;


			// When either image side is larger, the mask is stretched to the image size as one
			// byte per pixel. When the image is smaller, it is stretched to the mask size and its
			// size is updated: by nearest-pixel copy when both sides are at least 16, and by
			// bilinear interpolation otherwise.
			if (imgWidth != sourceImage.Mask.Width || imgHeight != sourceImage.Mask.Height)
			{
				if (imgWidth > sourceImage.Mask.Width || imgHeight > sourceImage.Mask.Height)
				{
					// stretch mask to image.

					maskStrip = ConvertBitmaskUsingBilinearInterpolation(maskStrip, sourceImage.Mask.Width, sourceImage.Mask.Height, imgWidth, imgHeight);
					sizesAreSame = true;
				}
				else if (imgWidth < sourceImage.Mask.Width || imgHeight < sourceImage.Mask.Height)
				{
					// stretch image to mask.

					if (imgWidth >= 16 && imgHeight >= 16)
					{
						imageStrip = ConvertImageByReferencingPixels(imageStrip, imgWidth, imgHeight, sourceImage.Mask.Width, sourceImage.Mask.Height);
					}
					else
					{
						imageStrip = ConvertImageByCopyingPixelsUsingBilinearInterpolation(imageStrip, imgWidth, imgHeight, sourceImage.Mask.Width, sourceImage.Mask.Height);
					}
					image.Strips[0] = imageStrip;
					// The image now takes the mask's size, so later row offsets use the new width.
					imgWidth = sourceImage.Width = sourceImage.Mask.Width;
					imgHeight = sourceImage.Height = sourceImage.Mask.Height;

				}
				else //same width and different heights or vice versa
				{
					maskStrip = ConvertBitmaskUsingBilinearInterpolation(maskStrip, sourceImage.Mask.Width, sourceImage.Mask.Height, imgWidth, imgHeight);
					sizesAreSame = true;
				}
			}

			int srcWidth;
			int srcIndex;

			// A stretched mask already has one alpha byte per pixel and is copied directly;
			// otherwise mask bits are read most significant first and turned into 0 or 255.
			if (sizesAreSame)
			{
				for (int y = 0; y < imgHeight; y++)
				{
					offset = y * imgWidth;
					for (int x = 0; x < imgWidth; x++)
					{
						imageStrip[(offset * 4) + x * 4 + 3] = maskStrip[(y * imgWidth) + x];
					}
				}
			}
			else
			{
				srcWidth = (imgWidth + 7) / 8;
				for (int y = 0; y < imgHeight; y++)
				{
					offset = y * imgWidth;
					srcIndex = y * srcWidth;
					for (int x = 0; x < imgWidth; x++)
					{
						r = maskStrip[srcIndex + (x >> 3)];
						imageStrip[(offset * 4) + (x * 4) + 3] = (byte)(255 * ((r >> (7 - (x & 7))) & 1));
					}
				}
			}

			// When image and mask now share a size, the mask is written into the alpha channel and
			// removed from the image.
			if (imgWidth == sourceImage.Mask.Width && imgHeight == sourceImage.Mask.Height)
			{
				srcWidth = (imgWidth + 7) / 8;

				for (int y = 0; y < imgHeight; y++)
				{
					offset = y * imgWidth;
					srcIndex = y * srcWidth;
					for (int x = 0; x < imgWidth; x++)
					{
						r = maskStrip[srcIndex + (x >> 3)];
						imageStrip[(offset * 4) + (x * 4) + 3] = (byte)(255 * ((r >> (7 - (x & 7))) & 1));
					}
				}
				sourceImage.Mask = null;
			}

			return sourceImage;
		}

		static PdfVisualImage ConvertBgraImageTransparencyMaskWith8bitMask(PdfVisualImage sourceImage)
		{
			PdfImageStream image = sourceImage.ImageStream as PdfImageStream;
			byte[] imageStrip = image.Strips[0];
			PdfImageStream mask = sourceImage.Mask.ImageStream as PdfImageStream;
			byte[] maskStrip = mask.Strips[0];

			int imgHeight = sourceImage.Height;
			int imgWidth = sourceImage.Width;



			// A larger image stretches the mask to its size, and a 1x1 image is tiled to the mask
			// size. A small image with a side below 16 is stretched to the mask, and in every
			// other case the mask is interpolated to the image size.
			if (imgWidth != sourceImage.Mask.Width || imgHeight != sourceImage.Mask.Height)
			{
				if (imgWidth > sourceImage.Mask.Width || imgHeight > sourceImage.Mask.Height)
				{
					// stretch mask to image.

					maskStrip = ConvertImageTransparencyMaskUsingBilinearInterpolation(maskStrip, sourceImage.Mask.Width, sourceImage.Mask.Height, imgWidth, imgHeight);
				}
				else if (imgWidth == 1 && imgHeight == 1)
				{
					// A 1x1 image repeats its single 4-byte pixel over the whole mask area.
					int total = sourceImage.Mask.Width * sourceImage.Mask.Height;
					byte[] newImageStrip = new byte[total * 4];

					for (int i = 0; i < newImageStrip.Length; i = i + 4)
					{
						Buffer.BlockCopy(imageStrip, 0, newImageStrip, i, 4);
					}

					imageStrip = newImageStrip;
					image.Strips[0] = imageStrip;
					sourceImage.Width = sourceImage.Mask.Width;
					sourceImage.Height = sourceImage.Mask.Height;

					imgWidth = sourceImage.Width;
					imgHeight = sourceImage.Height;

				}
				else if ((imgWidth < sourceImage.Mask.Width || imgHeight < sourceImage.Mask.Height) && (imgWidth < 16 || imgHeight < 16))
				{
					// stretch image to mask.
					imageStrip = ConvertImageByCopyingPixelsUsingBilinearInterpolation(imageStrip, imgWidth, imgHeight, sourceImage.Mask.Width, sourceImage.Mask.Height);
					image.Strips[0] = imageStrip;
					sourceImage.Width = sourceImage.Mask.Width;
					sourceImage.Height = sourceImage.Mask.Height;

					imgWidth = sourceImage.Width;
					imgHeight = sourceImage.Height;

				}
				else
				{
					maskStrip = ConvertImageTransparencyMaskUsingBilinearInterpolation(maskStrip, sourceImage.Mask.Width, sourceImage.Mask.Height, imgWidth, imgHeight);
				}
			}

			int offset;

			// Mask bytes become alpha directly, one byte per pixel, and the mask is then dropped
			// from the image.
			for (int y = 0; y < imgHeight; y++)
			{
				offset = y * imgWidth;
				for (int x = 0; x < imgWidth; x++)
				{
					imageStrip[(offset * 4) + x * 4 + 3] = maskStrip[offset + x];
				}
			}
			sourceImage.Mask = null;
			return sourceImage;
		}

		static PdfVisualImage ConvertBgraImageTransparencyMaskWith16bitMask(PdfVisualImage sourceImage)
		{
			PdfImageStream imageMask = sourceImage.Mask.ImageStream as PdfImageStream;

			byte[] maskSource = imageMask.Strips[0];

            // Keeps the high byte of each 16-bit mask sample, then merges the result as an 8-bit
            // mask.
            byte[] strip = new byte[sourceImage.Mask.Width * sourceImage.Mask.Height];

			for (int i = 0; i < maskSource.Length / 2; i++)
			{
				strip[i] = maskSource[i * 2];
			}

			imageMask.Strips[0] = strip;
			return PdfImageDecoder.ConvertBgraImageTransparencyMaskWith8bitMask(sourceImage);
		}

		static byte[] ConvertImageByReferencingPixels(byte[] sourceStrip, int sourceWidth, int sourceHeight, int destinationWidth, int destinationHeight)
		{
			byte[] destination = new byte[destinationWidth * destinationHeight * 4];
			// Nearest-pixel scaling: destination x maps to floor(x / step), so going from 16 to 32
			// pixels gives step 2 and x 5 reads source 2. Alpha is always 255.
			double stepX = destinationWidth / (double)sourceWidth;
			double stepY = destinationHeight / (double)sourceHeight;
			int imgX;
			int imgY;

			for (int y = 0; y < destinationHeight; y++)
			{
				for (int x = 0; x < destinationWidth; x++)
				{
					imgX = (int)(x / stepX);
					imgY = (int)(y / stepY);

					destination[4 * (y * destinationWidth + x)] = sourceStrip[4 * (imgY * sourceWidth + imgX)];
					destination[4 * (y * destinationWidth + x) + 1] = sourceStrip[4 * (imgY * sourceWidth + imgX) + 1];
					destination[4 * (y * destinationWidth + x) + 2] = sourceStrip[4 * (imgY * sourceWidth + imgX) + 2];
					destination[4 * (y * destinationWidth + x) + 3] = 0xFF;
				}
			}
			return destination;
		}

		static byte[] ConvertImageByCopyingPixelsUsingBilinearInterpolation(byte[] sourceStrip, int sourceWidth, int sourceHeight, int destinationWidth, int destinationHeight)
		{
			byte[] destination = new byte[destinationWidth * destinationHeight * 4];
			double stepX = destinationWidth / (double)sourceWidth;
			double stepY = destinationHeight / (double)sourceHeight;

			for (int y = 0; y < destinationHeight; y++)
			{
				for (int x = 0; x < destinationWidth; x++)
				{
					// Each channel blends the four neighbours by the fractional position, and at
					// the last row or column the neighbour is clamped to the edge. A source x of
					// 2.25 weights column 2 by 0.75 and column 3 by 0.25.
					double xOffset = x / stepX;
					double yOffset = y / stepY;
					int imgX = (int)Math.Floor(x / stepX);
					int imgY = (int)Math.Floor(y / stepY);

					int imgX1 = imgX < sourceWidth - 1 ? imgX + 1 : imgX;
					int imgY1 = imgY >= sourceHeight - 1 ? imgY : imgY + 1;

					double xxOffset = xOffset - imgX;
					double yyOffset = yOffset - imgY;

					byte srcB1 = sourceStrip[4 * (imgY * sourceWidth + imgX)];
					byte srcB2 = sourceStrip[4 * (imgY * sourceWidth + imgX1)];
					byte srcB3 = sourceStrip[4 * (imgY1 * sourceWidth + imgX1)];
					byte srcB4 = sourceStrip[4 * (imgY1 * sourceWidth + imgX)];

					byte c = (byte)Math.Round(srcB1 * (1 - xxOffset) * (1 - yyOffset) + srcB2 * xxOffset * (1 - yyOffset) + srcB4 * (1 - xxOffset) * yyOffset + srcB3 * xxOffset * yyOffset);

					destination[4 * (y * destinationWidth + x)] = c;

					srcB1 = sourceStrip[4 * (imgY * sourceWidth + imgX) + 1];
					srcB2 = sourceStrip[4 * (imgY * sourceWidth + imgX1) + 1];
					srcB3 = sourceStrip[4 * (imgY1 * sourceWidth + imgX1) + 1];
					srcB4 = sourceStrip[4 * (imgY1 * sourceWidth + imgX) + 1];

					c = (byte)Math.Round(srcB1 * (1 - xxOffset) * (1 - yyOffset) + srcB2 * xxOffset * (1 - yyOffset) + srcB4 * (1 - xxOffset) * yyOffset + srcB3 * xxOffset * yyOffset);

					destination[4 * (y * destinationWidth + x) + 1] = c;

					srcB1 = sourceStrip[4 * (imgY * sourceWidth + imgX) + 2];
					srcB2 = sourceStrip[4 * (imgY * sourceWidth + imgX1) + 2];
					srcB3 = sourceStrip[4 * (imgY1 * sourceWidth + imgX1) + 2];
					srcB4 = sourceStrip[4 * (imgY1 * sourceWidth + imgX) + 2];

					c = (byte)Math.Round(srcB1 * (1 - xxOffset) * (1 - yyOffset) + srcB2 * xxOffset * (1 - yyOffset) + srcB4 * (1 - xxOffset) * yyOffset + srcB3 * xxOffset * yyOffset);

					destination[4 * (y * destinationWidth + x) + 2] = c;

					destination[4 * (y * destinationWidth + x) + 3] = 0xFF;

				}
			}
			return destination;
		}

		static byte[] ConvertImageTransparencyMaskUsingBilinearInterpolation(byte[] sourceStrip, int sourceWidth, int sourceHeight, int destinationWidth, int destinationHeight)
		{
			// Single-channel form of the same bilinear blend, used for 8-bit masks.
			byte[] destination = new byte[destinationWidth * destinationHeight];
			double stepX = destinationWidth / (double)sourceWidth;
			double stepY = destinationHeight / (double)sourceHeight;

			for (int y = 0; y < destinationHeight; y++)
			{
				for (int x = 0; x < destinationWidth; x++)
				{
					double xOffset = x / stepX;
					double yOffset = y / stepY;
					int imgX = (int)Math.Floor(x / stepX);
					int imgY = (int)Math.Floor(y / stepY);

					int imgX1 = imgX < sourceWidth - 1 ? imgX + 1 : imgX;
					int imgY1 = imgY >= sourceHeight - 1 ? imgY : imgY + 1;

					double xxOffset = xOffset - imgX;
					double yyOffset = yOffset - imgY;

					byte srcB1 = sourceStrip[imgY * sourceWidth + imgX];
					byte srcB2 = sourceStrip[imgY * sourceWidth + imgX1];
					byte srcB3 = sourceStrip[imgY1 * sourceWidth + imgX1];
					byte srcB4 = sourceStrip[imgY1 * sourceWidth + imgX];

					byte c = (byte)Math.Round(srcB1 * (1 - xxOffset) * (1 - yyOffset) + srcB2 * xxOffset * (1 - yyOffset) + srcB4 * (1 - xxOffset) * yyOffset + srcB3 * xxOffset * yyOffset);

					destination[y * destinationWidth + x] = c;
				}
			}
			return destination;
		}

		static byte[] ConvertBitmaskUsingBilinearInterpolation(byte[] sourceStrip, int sourceWidth, int sourceHeight, int destinationWidth, int destinationHeight)
		{
			byte[] destination = new byte[destinationWidth * destinationHeight];
			double stepX = destinationWidth / (double)sourceWidth;
			double stepY = destinationHeight / (double)sourceHeight;
			// Source bits are unpacked most significant first to 0 or 255 before blending, so the
			// edges of a 1-bit mask become graded values in the one-byte-per-pixel output.
			int sourceStride = (sourceWidth + 7) / 8;

			for (int y = 0; y < destinationHeight; y++)
			{
				for (int x = 0; x < destinationWidth; x++)
				{
					double xOffset = x / stepX;
					double yOffset = y / stepY;
					int imgX = (int)Math.Floor(x / stepX);
					int imgY = (int)Math.Floor(y / stepY);

					int imgX1 = imgX < sourceWidth - 1 ? imgX + 1 : imgX;
					int imgY1 = imgY >= sourceHeight - 1 ? imgY : imgY + 1;

					double xxOffset = xOffset - imgX;
					double yyOffset = yOffset - imgY;

					byte srcB1 = (byte)(255 * ((sourceStrip[imgY * sourceStride + imgX / 8] >> (7 - imgX % 8)) & 1));
					byte srcB2 = (byte)(255 * ((sourceStrip[imgY * sourceStride + imgX1 / 8] >> (7 - imgX1 % 8)) & 1));
					byte srcB3 = (byte)(255 * ((sourceStrip[imgY1 * sourceStride + imgX1 / 8] >> (7 - imgX1 % 8)) & 1));
					byte srcB4 = (byte)(255 * ((sourceStrip[imgY1 * sourceStride + imgX / 8] >> (7 - imgX % 8)) & 1));

					byte c = (byte)Math.Round(srcB1 * (1 - xxOffset) * (1 - yyOffset) + srcB2 * xxOffset * (1 - yyOffset) + srcB4 * (1 - xxOffset) * yyOffset + srcB3 * xxOffset * yyOffset);

					destination[y * destinationWidth + x] = c;
				}
			}
			return destination;
		}
	}
}
