/*
 * Turns a PDF image stream into a PdfVisualImage. It reads size, bit depth, color space, Decode
 * and Mask entries from the dictionary, runs the stream's filters to get raw sample rows, and then
 * corrects JPX color data, folds RGB back to gray, inverts stencil masks and applies Decode ranges
 * in place. When the context asks for speed, ConvertForSpeed rewrites the samples into renderer
 * layouts (8-bit RGB, RGBA or BGRA, 4-byte palettes, 4-byte-aligned rows) and merges a mask image
 * or color key into the alpha byte. Decode recurses once for a Mask or SMask stream with isMask
 * set, so the mask stays raw until it is merged. The context's AlignStrideTo4Bytes flag is shared
 * state that Decode switches off around that recursive call.
 */
using System;
using System.ComponentModel;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.NetCore;

namespace MivaFen.Imaging {
	/// <summary>
	/// Decodes PDF image into PdfVisualImage object.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class PdfImageDecoder {
		/// <summary>
		/// Initializes a new instance of the PdfImageDecoder class.
		/// </summary>
		public PdfImageDecoder() {
		}

		/// <summary>
		/// Decodes specified PDF image object without its mask.
		/// </summary>
		internal static PdfVisualImage DecodeWithoutMask(PdfCosStream imageObject) {
			// With no context, neither the JPEG fast path nor the speed conversion runs, and
			// decodeMask false leaves Mask and SMask streams undecoded; a /Mask array is still
			// read as a color key.
			return Decode(imageObject, false, false, null);

		}

		/// <summary>
		/// Decodes specified PDF image object.
		/// </summary>
		/// <param name="imageObject">PDF image object to decode.</param>
		/// <param name="decodeMask">true to decode mask.</param>
		/// <param name="isMask">true if decoding image mask.</param>
		/// <param name="context">Decode context.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static PdfVisualImage Decode(PdfCosStream imageObject, bool decodeMask, bool isMask, PdfImageDecoderContext context) {
			// The renderers' next-gen engine takes the same pixel layouts as decoding for speed.
			bool decodeForSpeed = context != null && (context.DecodeForSpeed || context.DecodeForNextGenEngine);
			// BGRA output and 4-byte row alignment count only in speed mode; the aligned value is
			// kept so it can be written back to the context after the mask recursion below.
			bool decodeForSpeedAndBgraFormat = decodeForSpeed && context != null && context.DecodeToBgra;
			bool decodeForSpeedAndAligned = decodeForSpeed && context != null && context.AlignStrideTo4Bytes;

			// A missing Width or Height reads as 0, which fails the size check below and returns
			// an image with a null ImageStream.
			int width = imageObject.GetKeyValueAsInteger(PdfNames.Width, 0);
			int height = imageObject.GetKeyValueAsInteger(PdfNames.Height, 0);
			int bitsPerComponent = imageObject.GetKeyValueAsInteger(PdfNames.BitsPerComponent, 8);
			int colorComponentCount = 0;
			// A stencil mask is always handled as one component of one bit, whatever
			// BitsPerComponent says, and its ColorSpace entry is skipped.
			bool isImageMask = imageObject.GetKeyValueAsBool(PdfNames.ImageMask, false);
			if (isImageMask) {
				bitsPerComponent = 1;
				colorComponentCount = 1;
			}
			// get image color space.
			PdfColorSpace colorSpace = null;
			if (imageObject[PdfNames.ColorSpace] != null && !isImageMask) {
				colorSpace = PdfColorSpace.CreateFromCosColorSpace(imageObject[PdfNames.ColorSpace]);
				colorComponentCount = colorSpace.ColorComponentCount;
			}
			// get decode array.
			double[] decodeArray = GetDecodeArray(imageObject, colorSpace, colorComponentCount, bitsPerComponent);

			//get color key mask.
			int[] chromaKeyMask = GetChromaKeyMask(imageObject, colorComponentCount);

			PdfVisualImageFormat imageFormat = PdfVisualImageFormat.Raw;
			PdfImageStream imageStream = null;
			PdfBlockStream maskStream = null;
			// Substring test on the string form of the Filter entry.
			bool isJpxDecoder = imageObject.GetKeyValueAsString(PdfNames.Filter, "").IndexOf("/JPX") != -1;
			int pcmInData = 0;
			if (isJpxDecoder) {
				// The SMaskInData value is added to the component count when sizing rows, so a
				// nonzero value widens every row.
				pcmInData = imageObject.GetKeyValueAsInteger("/SMaskInData", 0);
			}
			// Bytes per row, computed in long and rounded up to whole bytes: width 10 with 3
			// components at 8 bits gives (240 + 7) / 8 = 30; width 10 at 1 bit gives (10 + 7) / 8
			// = 2. strideBytes is the same value clamped into int range.
			long strideLength = ((long) width * (colorComponentCount + pcmInData) * bitsPerComponent + 7) / 8;
			int strideBytes = (int) Math.Max(0L, Math.Min(strideLength, (long) int.MaxValue));

			// Decoding runs only for positive dimensions with both a row and the whole image under
			// int.MaxValue bytes; otherwise the result carries the dictionary's width, height and
			// color space with no pixel data.
			if (width > 0 && height > 0 && strideLength > 0 && strideLength < 2147483647 && strideLength * (long) height < 2147483647) {

				// decode JPEG images directly to RGB for rendering speed.
				bool decodedForRendering = false;
				// The fast path needs a context asking for rendering and an image
				// CanDecodeJpegDirectly accepts; the DCT filter then writes 3 bytes per pixel, so
				// the color space becomes RGB and all raw-data steps below are skipped.
				if (context != null) {
					if (context.DecodeForRendering && CanDecodeJpegDirectly(imageObject)) {
						imageStream = DecodeJpegToRgb(imageObject, width, height);
						colorSpace = new PdfRgbColorSpace();
						decodedForRendering = true;
					}
				}

				if (!decodedForRendering) {
					// parse pixels from decoder.
					imageStream = DecodeImageData(imageObject, strideBytes, pcmInData == 0, ref width, ref height);
					if (imageStream != null) {
						// An empty result is treated the same as no data, so the later steps and
						// the returned image see null.
						if (imageStream.Length == 0)
							imageStream = null;
					}

					// correct the color space of JPX images from the decoded data.
					if (imageStream != null && isJpxDecoder) {

						// JPX images may omit ColorSpace; the decoded byte count then picks one,
						// e.g. a 10x10 image with 300 bytes becomes RGB and one with 400 bytes
						// CMYK. Setting Decode to null removes the entry from the shared
						// dictionary itself, so every later read of this object sees no Decode
						// array.
						if (colorSpace == null) {
							if (imageStream.Length == width * height * 3) {
								colorSpace = new PdfRgbColorSpace();
								imageObject[PdfNames.Decode] = null;
								colorComponentCount = 3;
							}
							if (imageStream.Length == width * height * 4) {
								colorSpace = new PdfCmykColorSpace();
								imageObject[PdfNames.Decode] = null;
								colorComponentCount = 4;
							}
						}

						// not all PDF files are logically consistent; we prefer real over declared values.
						// Load image according to color space.
						if (colorSpace != null && colorSpace.Type == PdfColorSpaceType.DeviceN) {
							// A one-component DeviceN image is mapped to gray through a 256-entry
							// table: each sample's RGB conversion is averaged and rounded, so a
							// conversion of (255, 0, 0) gives 255 / 3 + 0.5 = 85.5, stored as 85.
							PdfDeviceNColorSpace deviceNColorSpace = colorSpace as PdfDeviceNColorSpace;
							int nDeviceComponentCount = deviceNColorSpace.ColorComponentCount;
							byte[] ntemp = new byte[3];
							double[] nval = null;
							if (nDeviceComponentCount == 1) {
								byte[] mapTable = new byte[256];
								nval = new double[1];
								for (int i = 0; i < mapTable.Length; i++) {
									nval[0] = i / 255.0;
									deviceNColorSpace.ConvertToRgb(nval, 0, ntemp, 0);
									mapTable[i] = (byte) ((ntemp[0] + ntemp[1] + ntemp[2]) / 3.0 + 0.5);
								}
								// The samples are then rewritten through the table from the start
								// of the stream, and the color space is reported as gray.
								imageStream.Position = 0;
								int skipRx = 0;
								while (skipRx < imageStream.Length) {
									imageStream.WriteByte(mapTable[imageStream.Peek()]);
									skipRx++;
								}
								colorSpace = new PdfGrayColorSpace();
							}
							else {
								// Several DeviceN components are converted pixel by pixel into a
								// new stream with 3-byte RGB pixels; reading stops at the first
								// incomplete pixel.
								PdfImageStream newImageStream = new PdfImageStream(width * 3, height);
								imageStream.Position = 0;
								byte[] dLine = new byte[nDeviceComponentCount];
								nval = new double[nDeviceComponentCount];
								int bytesRead = imageStream.Read(dLine, 0, nDeviceComponentCount);
								while (bytesRead == nDeviceComponentCount) {
									for (int j = 0; j < nDeviceComponentCount; j++)
										nval[j] = dLine[j] / 255.0;
									deviceNColorSpace.ConvertToRgb(nval, 0, ntemp, 0);
									newImageStream.Write(ntemp, 0, 3);
									bytesRead = imageStream.Read(dLine, 0, nDeviceComponentCount);
								}
								imageStream = newImageStream;
								colorSpace = new PdfRgbColorSpace();
							}
						}
						else if (colorSpace != null && (colorSpace.Type == PdfColorSpaceType.IccBased || colorSpace.Type == PdfColorSpaceType.Rgb)) {
							// A plain RGB space keeps isCal true; an ICC space qualifies only when
							// its alternate is RGB.
							bool isCal = true;
							if (colorSpace is PdfIccColorSpace) {
								isCal = (colorSpace as PdfIccColorSpace).AlternateColorSpace.Type == PdfColorSpaceType.Rgb;
							}
							if (isCal) {
								int rgbaLength = width * height * 4;
								// Only data with exactly four bytes per pixel, RGB plus an extra
								// byte from the JPX decoder, is reshaped here.
								if (imageStream.Length == rgbaLength) {
									// Speed mode keeps 4-byte pixels; unless SMaskInData is 1 the
									// fourth byte is forced to 0xFF so it cannot act as
									// transparency.
									if (decodeForSpeed) {
										if (pcmInData != 1) {
											byte[][] strips = imageStream.Strips;
											for (int stripIndex = 0; stripIndex < strips.Length; stripIndex++) {
												for (int offset = 0; offset < strips[stripIndex].Length; offset += 4) {
													strips[stripIndex][offset + 3] = 0xFF;
												}
											}
										}
									}
									else {
										// The row width is recomputed from the current component
										// count, e.g. 3 components at 8 bits and width 10 give 30
										// bytes, so the packing step below sees RGB rows.
										strideBytes = (width * colorComponentCount * bitsPerComponent + 7) / 8;
										PdfImageStream rgbStream = new PdfImageStream(strideBytes, height);
										maskStream = new PdfBlockStream();
										byte[] pixel = new byte[4];
										// Each 4-byte pixel is split: the first three bytes go to
										// the RGB stream and the fourth to the mask stream.
										for (int i = 0; i < rgbaLength; i += 4) {
											imageStream.Read(pixel, 0, 4);
											rgbStream.Write(pixel, 0, 3);
											maskStream.WriteByte(pixel[3]);
										}
										maskStream.Position = 0;
										rgbStream.Position = 0;
										imageStream = rgbStream;
										// The split bytes become a soft mask only when SMaskInData
										// is 1; in every other case they are dropped.
										if (pcmInData != 1)
											maskStream = null;
									}
								}
							}
						}

						// Rebuilt because the color space, component count or dictionary Decode
						// entry may have changed above.
						decodeArray = GetDecodeArray(imageObject, colorSpace, colorComponentCount, bitsPerComponent);
					}

					// imageFormat is never changed from Raw in this method, so this block runs
					// whenever decoded data exists.
					if (imageFormat == PdfVisualImageFormat.Raw && imageStream != null) {
						// Streams without strips are copied into a strip-backed stream of height
						// rows of strideBytes each, because the steps below index Strips directly.
						if (imageStream.Strips == null) {
							PdfImageStream tempStream = new PdfImageStream(strideBytes, height);
							byte[] rawImageBuffer = new byte[height * strideBytes];
							imageStream.Read(rawImageBuffer, 0, rawImageBuffer.Length);
							tempStream.Write(rawImageBuffer, 0, rawImageBuffer.Length);
							imageStream = tempStream;
							imageStream.Position = 0;
						}

						// Gray images whose data came out three times the declared size are folded
						// back to one byte per pixel by averaging, e.g. (30, 60, 90) becomes 60.
						if (imageStream.Length == height * strideBytes * 3 && colorSpace != null) {
							if (colorSpace.Type == PdfColorSpaceType.Gray) {
								imageStream.Position = 0;
								PdfImageStream grayStream = new PdfImageStream(strideBytes, height);
								byte[] rgbPixel = new byte[3];
								while (imageStream.Read(rgbPixel, 0, rgbPixel.Length) == rgbPixel.Length)
									grayStream.WriteByte((byte)((rgbPixel[0] + rgbPixel[1] + rgbPixel[2]) / 3));
								imageStream = grayStream;
								imageStream.Position = 0;
							}
						}

						// invert image if used for mask.
						if (isImageMask) {
							// Every byte is bit-inverted, which flips each one-bit stencil sample;
							// any padding bits at the end of a row flip too.
							for (int i = 0; i < imageStream.Strips.Length; i++) {
								for (int j = 0; j < imageStream.Strips[i].Length; j++)
									imageStream.Strips[i][j] = (byte) ~imageStream.Strips[i][j];
							}
						}
						// indexed images get the decode range applied to their color indices.
						if (colorSpace != null && colorSpace.Type == PdfColorSpaceType.Indexed) {
							// Indexed images get the range applied to palette indices, with (1 <<
							// bits) - 1 as the top index, e.g. 15 for 4 bits.
							ApplyIndexedDecode(imageStream, decodeArray, (1 << bitsPerComponent) - 1);
						}
						else {
							// Other images get per-component ranges, read from the same decode
							// array in component order.
							ApplyDecode(imageStream, decodeArray, colorComponentCount);
						}
					}
				}
			}

			// The result holds the dictionary values or the ones corrected above; ImageStream
			// stays null when nothing was decoded.
			PdfVisualImage visualImage = new PdfVisualImage();
			visualImage.CosStream = imageObject;
			visualImage.ImageFormat = imageFormat;
			visualImage.ImageStream = imageStream;
			visualImage.BitsPerComponent = bitsPerComponent;
			visualImage.ColorSpace = colorSpace;
			visualImage.Width = width;
			visualImage.Height = height;
			visualImage.IsImageMask = isImageMask;
			visualImage.ChromaKeyMask = chromaKeyMask;

			if (decodeMask) {
				// A /Mask stream is preferred over /SMask; a /Mask array is not a stream, so it
				// falls through to /SMask and was already read as a color key.
				PdfCosStream maskImageObject = imageObject[PdfNames.Mask] as PdfCosStream;
				if (maskImageObject == null)
					maskImageObject = imageObject[PdfNames.SMask] as PdfCosStream;
				if (maskImageObject != null) {
					// Row alignment is switched off on the shared context while the mask decodes,
					// and the context is set to decodeForSpeedAndAligned again after the call; the
					// mask merge code indexes mask rows as tightly packed.
					if (decodeForSpeedAndAligned && context != null)
						context.AlignStrideTo4Bytes = false;
					// isMask true keeps the mask out of ConvertForSpeed, so it reaches the merge
					// step in its raw layout, and decodeMask false stops any deeper recursion.
					visualImage.Mask = Decode(maskImageObject, false, true, context);
					if (context != null)
						context.AlignStrideTo4Bytes = decodeForSpeedAndAligned;
				}
			}

			// Alpha bytes split from JPX data become an 8-bit gray soft mask of the same size,
			// replacing any mask image decoded just above.
			if (maskStream != null) {
				PdfVisualImage maskimage = new PdfVisualImage();
				maskimage.CosStream = imageObject;
				maskimage.ImageStream = maskStream;
				maskimage.BitsPerComponent = 8;
				maskimage.ColorSpace = new PdfGrayColorSpace();
				maskimage.Width = width;
				maskimage.Height = height;
				visualImage.Mask = maskimage;
			}

			// Only the top-level image is converted, with its mask merged into alpha there;
			// ConvertForSpeed returns null for color spaces and bit depths it does not handle.
			if (decodeForSpeed && !isMask) {
				visualImage = ConvertForSpeed(visualImage, decodeForSpeedAndBgraFormat, decodeForSpeedAndAligned, context.Force32BitImages);
			}
			return visualImage;

		}

		/// <summary>
		/// Runs the filter chain on a clone of the raw stream. For inline images, reading starts at
		/// the parent stream's current position, and the parent position is moved to where decoding
		/// stopped, so content parsing resumes after the image data.
		/// </summary>
		static PdfImageStream DecodeImageData(PdfCosStream imageObject, int strideBytes, bool noSMaskInData, ref int width, ref int height) {

			// Working on a clone leaves the object's own stream position untouched for regular
			// images, where reading starts at 0.
			PdfStream imageStream = imageObject.InternalStream.Clone();
			if (!imageObject.IsInlineImage)
				imageStream.Position = 0;

			PdfCosArray ptypes = new PdfCosArray();
			PdfCosArray poptions = new PdfCosArray();

			// PrepareFilters fills ptypes and poptions from the dictionary; DecodeImage receives
			// both alongside the data.
			StreamFilters.PrepareFilters(imageObject, ptypes, poptions);

			// This position is set only after PrepareFilters has run.
			if (imageObject.IsInlineImage)
				imageStream.Position = imageObject.InternalStream.Position;

			var pimg = StreamFilters.DecodeImage(imageStream, ptypes, poptions, imageObject.IsInlineImage, noSMaskInData, strideBytes, ref width, ref height);

			//reset raw stream position
			if (imageObject.IsInlineImage)
				imageObject.InternalStream.Position = imageStream.Position;

			return pimg;
		}

		/// <summary>
		/// Returns a fixed 64-slot array of min/max pairs, two slots per component, with unused
		/// slots 0. A Decode entry is copied up to 2 × components values, so short arrays leave
		/// zeros; without one, each pair is [0 1], or [0 2^bits - 1] for indexed, e.g. [0 15] at 4
		/// bits.
		/// </summary>
		static double[] GetDecodeArray(PdfCosStream imageObject, PdfColorSpace colorSpace, int colorComponentCount, int bitsPerComponent) {
			double[] pdecode = new double[64];
			PdfCosArray idecode = imageObject[PdfNames.Decode] as PdfCosArray;

			if (idecode != null) {
				double[] ndecodes = idecode.ToDoubleArray();
				var count = Math.Min(colorComponentCount * 2, ndecodes.Length);
				for (int i = 0; i < count; i++)
					pdecode[i] = ndecodes[i];
			}
			else {
				double maxValue = colorSpace != null && colorSpace.Type == PdfColorSpaceType.Indexed ? (1 << bitsPerComponent) - 1 : 1.0;
				for (int i = 0; i < colorComponentCount * 2; i++)
					pdecode[i] = (i & 1) == 1 ? maxValue : 0.0;
			}

			return pdecode;
		}

		/// <summary>
		/// Returns null unless /Mask is an array. The result always has 2 × components entries: a
		/// short array is padded with 0 and extra values are dropped, e.g. an RGB key [10 20 30 40]
		/// becomes [10 20 30 40 0 0].
		/// </summary>
		static int[] GetChromaKeyMask(PdfCosStream imageObject, int colorComponentCount) {
			int[] chromaKeys = null;
			PdfCosArray maskArray = imageObject[PdfNames.Mask] as PdfCosArray;
			if (maskArray != null) {
				int[] maskValues = maskArray.ToIntArray();
				int count = Math.Min(maskValues.Length, colorComponentCount * 2);
				chromaKeys = new int[colorComponentCount * 2];
				for (int i = 0; i < count; i++)
					chromaKeys[i] = maskValues[i];
			}
			return chromaKeys;
		}

		/// <summary>
		/// Works in fixed point with 8 fractional bits, using the whole-number part of each Decode
		/// bound times 256. Example for 8 bits with Decode [255 0]: min 65280, max 0, scale -65280
		/// / 255 = -256; index 10 gives (2560 × -256) &gt;&gt; 8 = -2560, then (65280 - 2560)
		/// &gt;&gt; 8 = 245.
		/// </summary>
		static void ApplyIndexedDecode(PdfImageStream imageStream, double[] decodeArray, int maxIndex) {

			int decodeMin = (int) decodeArray[0] * 256;
			int decodeMax = (int) decodeArray[1] * 256;
			int offset = decodeMin;
			int scale = (decodeMax - decodeMin) / maxIndex;

			// The default range [0 maxIndex] maps every index to itself, so the rewrite is
			// skipped.
			if (decodeMin != 0 || decodeMax != maxIndex * 256) {

				for (int i = 0; i < imageStream.Strips.Length; i++) {
					for (int j = 0; j < imageStream.Strips[i].Length; j++) {
						imageStream.Strips[i][j] = (byte) (offset + ((imageStream.Strips[i][j] << 8) * scale >> 8) >> 8);
					}
				}

			}

		}

		/// <summary>
		/// Maps each sample of component j to the channel's minimum plus MathHelper.MultiplyAlpha
		/// of the sample and the channel's range, all in 0..255 units, clamping results above 255.
		/// Samples are read in component order from the current position to the end of the stream.
		/// </summary>
		static void ApplyDecode(PdfImageStream imageStream, double[] decodeArray, int colorComponentCount) {

			int[] decodeMin = new int[32];
			int[] decodeRange = new int[32];
			bool decode = false;
			for (int i = 0; i < colorComponentCount; i++) {
				// Decode bounds are scaled to bytes, e.g. Decode [1 0] gives minimum 255 and range
				// -255 for that channel.
				int minValue = (int) (decodeArray[i * 2] * 255.0);
				int maxValue = (int) (decodeArray[i * 2 + 1] * 255.0);
				decodeMin[i] = minValue;
				decodeRange[i] = maxValue - minValue;
				// When every component has the default [0 1] pair, nothing is rewritten.
				decode = decode || (minValue != 0 || maxValue != 255);
			}

			if (decode) {
				int value = 0;
				// The starting position is saved so the stream is handed back positioned where it
				// was before the rewrite.
				long pos = imageStream.Position;
				while (imageStream.Peek() != -1) {
					for (int j = 0; j < colorComponentCount; j++) {
						value = imageStream.Peek();

						value = (int) (decodeMin[j] + MathHelper.MultiplyAlpha(value, decodeRange[j]));

						if (value > 255)
							value = 255;

						imageStream.WriteByte((byte) value);
					}
				}
				imageStream.Position = pos;
			}
		}
		/// <summary>
		/// Decodes the DCT data from the start of the object's own stream straight into a stream
		/// with 3-byte pixels and a width × 3 row stride.
		/// </summary>
		static PdfImageStream DecodeJpegToRgb(PdfCosStream imageObject, int width, int height) {
			int stride = width * 3;
			PdfImageStream imageStream = new PdfImageStream(stride, height);
			imageObject.InternalStream.Position = 0;
			DctDecodeFilter paneLayout = new DctDecodeFilter(imageObject);
			paneLayout.AlternateMode = false;
			paneLayout.Decode(imageObject.InternalStream, imageStream, true, false);
			return imageStream;
		}

		/// <summary>
		/// True only for an 8-bit image whose ColorSpace is the name /DeviceRGB or /DeviceCMYK,
		/// whose only filter is /DCTDecode, given as a name or a one-element array, and that has no
		/// Decode array. A chain such as another filter followed by DCTDecode fails the
		/// single-filter test.
		/// </summary>
		static bool CanDecodeJpegDirectly(PdfCosStream imageObject) {
			int configEncode = imageObject.GetKeyValueAsInteger(PdfNames.BitsPerComponent, 0);
			string colorSpaceToken = imageObject.GetKeyValueAsString(PdfNames.ColorSpace, "");
			PdfCosArray filter = imageObject[PdfNames.Filter] as PdfCosArray;
			PdfCosArray decodeArray = imageObject[PdfNames.Decode] as PdfCosArray;
			bool isDctFilter = false;
			if (filter == null) {
				PdfCosName filterName = imageObject[PdfNames.Filter] as PdfCosName;
				if (filterName != null) {
					filter = new PdfCosArray();
					filter.Add(filterName);
				}
			}
			if (filter != null) {
				if (filter.Length == 1) {
					isDctFilter = (filter[0] as PdfCosName).Value == "/DCTDecode";
				}
			}
			bool noDecodeArray = decodeArray == null;
			return configEncode == 8 && (colorSpaceToken == "/DeviceRGB" || colorSpaceToken == "/DeviceCMYK") && isDctFilter && noDecodeArray;
		}

		/// <summary>
		/// Picks a target layout from the color space, with ICC resolved to its alternate, and from
		/// the bit depth: RGB and CMYK become packed 8-bit RGB or 4-byte pixels, while gray,
		/// indexed, Separation and one-component DeviceN get a 4-byte-per-entry palette or are
		/// expanded to 4-byte pixels. hasMask covers both a mask image and a color key; while it
		/// stays set, the mask is written into the fourth byte of each pixel at the end.
		/// </summary>
		static PdfVisualImage ConvertForSpeed(PdfVisualImage image, bool bgra, bool alignStride, bool force32bit) {
			int[] chromaKeyMask = image.ChromaKeyMask;
			bool hasMask = image.Mask != null || chromaKeyMask != null;
			byte[] palette = null;
			PdfColorSpace PdfColor = image.ColorSpace;
			if (PdfColor == null)
				PdfColor = new PdfGrayColorSpace();
			PdfColorSpaceType type = PdfColor.Type;
			// ICC spaces can nest, so alternates are followed until a non-ICC space is reached.
			while (type == PdfColorSpaceType.IccBased) {
				PdfColor = (PdfColor as PdfIccColorSpace).AlternateColorSpace;
				type = PdfColor.Type;
			}
			switch (type) {
				case PdfColorSpaceType.Rgb:
				case PdfColorSpaceType.CalRgb: {
						bool skipAlpha = false;
						switch (image.BitsPerComponent) {
							case 4:
								// BGR swapping and alignment happen in the 8-bit step only when no
								// alpha is added; otherwise ConvertRgb8ToRgba swaps on 4-byte
								// pixels, which must stay unpadded for the mask merge.
								image = ConvertRgb4ToRgb8(image, bgra && !hasMask, alignStride && !hasMask);
								if (hasMask)
									image = ConvertRgb8ToRgba(image, bgra);
								break;
							case 8:
								// skipAlpha is always false here, so masks or forced 32-bit output
								// alone choose 4-byte pixels.
								if ((hasMask || force32bit) && !skipAlpha) {
									image = ConvertRgb8ToRgba(image, bgra);
								}
								else if (alignStride)
									image = AlignRgb8(image, bgra);
								break;
							case 16:
								image = ConvertRgb16ToRgb8(image, bgra && !hasMask, alignStride && !hasMask);
								if (hasMask)
									image = ConvertRgb8ToRgba(image, bgra);
								break;
							default:
								image = null;
								break;
						}
						break;
					}
				case PdfColorSpaceType.Cmyk: {
						if (image.BitsPerComponent == 8) {
							// Four-byte output is requested for masks or forced 32-bit output;
							// alignment applies only to 3-byte output.
							image = ConvertCmyk8ToRgb8(image, hasMask || force32bit, bgra, alignStride);
							// Only an eight-value key, one min/max pair for each of C, M, Y and K,
							// is converted; pass i = 0 gathers the minimums and i = 1 the
							// maximums, e.g. key [0 10 0 10 0 10 0 10] gives CMYK (0,0,0,0) then
							// four values of 10/255.
							if (chromaKeyMask != null && chromaKeyMask.Length == 8) {
								// The key's minimums and its maximums are each turned into RGB,
								// and each channel's pair is put back in order, as more ink gives
								// less light.
								int[] rgbKey = new int[6];
								double[] cmyk = new double[4];
								double r = 0, g = 0, b = 0;
								for (int i = 0; i < 2; i++) {
									for (int k = 0; k < 4; k++)
										cmyk[k] = chromaKeyMask[2 * k + i] / 255.0;
									PdfColorUtility.ConvertCmykToRgb(cmyk, 0, ref r, ref g, ref b);
									rgbKey[i] = (int)(r * 255 + 0.5);
									rgbKey[2 + i] = (int)(g * 255 + 0.5);
									rgbKey[4 + i] = (int)(b * 255 + 0.5);
								}
								for (int k = 0; k < 6; k += 2) {
									if (rgbKey[k] > rgbKey[k + 1]) {
										int t = rgbKey[k];
										rgbKey[k] = rgbKey[k + 1];
										rgbKey[k + 1] = t;
									}
								}
								// Only the local key changes; the final merge reads this local
								// copy, and image.ChromaKeyMask is cleared there.
								chromaKeyMask = rgbKey;
							}
						}
						else
							image = null;
						break;
					}
				case PdfColorSpaceType.Gray:
				case PdfColorSpaceType.CalGray: {
						switch (image.BitsPerComponent) {
							case 1:
								// Two 4-byte entries, picked by the sample bit.
								palette = new byte[] {
									0,
									0,
									0,
									0xFF,
									0xFF,
									0xFF,
									0xFF,
									0xFF
								};
								// Any mask or key forces expansion to 4-byte pixels so alpha can
								// be written; otherwise the packed bits stay and the palette is
								// attached.
								if (hasMask) {
									image = ExpandIndexed1ToRgba(image, palette);
								}
								else {
									image.Palette = palette;
									if (alignStride) {
										image = AlignRows(image);
									}
								}
								break;
							case 2:
								palette = new byte[] {
									0,
									0,
									0,
									0xFF,
									0x55,
									0x55,
									0x55,
									0xFF,
									0xAA,
									0xAA,
									0xAA,
									0xFF,
									0xFF,
									0xFF,
									0xFF,
									0xFF
								};
								// Only a real mask image forces expansion; a key alone is folded
								// into the palette by zeroing the alpha of keyed indices, and
								// hasMask is cleared so no per-pixel pass runs.
								if (hasMask && image.Mask != null) {
									image = ExpandIndexed2ToRgba(image, palette);
								}
								else {
									if (chromaKeyMask != null) {
										ApplyChromaKeyToPalette(palette, chromaKeyMask);
										image.ChromaKeyMask = null;
										hasMask = false;
									}
									image.Palette = palette;
									if (alignStride) {
										image = AlignRows(image);
									}
								}
								break;
							case 4:
								palette = new byte[] {
									0, 0, 0, 0xff,
									0x11, 0x11, 0x11, 0xff,
									0x22, 0x22, 0x22, 0xff,
									0x33, 0x33, 0x33, 0xff,
									0x44, 0x44, 0x44, 0xff,
									0x55, 0x55, 0x55, 0xff,
									0x66, 0x66, 0x66, 0xff,
									0x77, 0x77, 0x77, 0xff,
									0x88, 0x88, 0x88, 0xff,
									0x99, 0x99, 0x99, 0xff,
									0xaa, 0xaa, 0xaa, 0xff,
									0xbb, 0xbb, 0xbb, 0xff,
									0xcc, 0xcc, 0xcc, 0xff,
									0xdd, 0xdd, 0xdd, 0xff,
									0xee, 0xee, 0xee, 0xff,
									0xff, 0xff, 0xff, 0xff
								};
								// Same handling as 2-bit samples, with sixteen 4-byte entries
								// picked by each nibble.
								if (hasMask && image.Mask != null) {
									image = ExpandIndexed4ToRgba(image, palette);
								}
								else {
									if (chromaKeyMask != null) {
										ApplyChromaKeyToPalette(palette, chromaKeyMask);
										image.ChromaKeyMask = null;
										hasMask = false;
									}
									image.Palette = palette;
									if (alignStride) {
										image = AlignRows(image);
									}
								}
								break;
							case 8:
							case 16:
								// 16-bit gray keeps the first byte of each sample, so it can share
								// the 256-entry gray palette below.
								if (image.BitsPerComponent == 16)
									image = ConvertGray16ToGray8(image, false);
								// Entry i is gray level i in three bytes followed by 0xff, e.g.
								// entry 7 occupies bytes 28..31 as 7, 7, 7, 255.
								palette = new byte[1024];
								int offset = 0;
								for (int i = 0; i < 256; i++) {
									offset = 4 * i;
									palette[offset + 1] = palette[offset + 2] = palette[offset] = (byte) i;
									palette[offset + 3] = 0xff;
								}
								if (hasMask) {
									image = ExpandIndexed8ToRgba(image, palette);
									// The gray key pair becomes the same pair for red, green and
									// blue, as the colour-key test reads a min/max pair per channel.
									if (chromaKeyMask != null)
										chromaKeyMask = new int[] { chromaKeyMask[0], chromaKeyMask[1], chromaKeyMask[0], chromaKeyMask[1], chromaKeyMask[0], chromaKeyMask[1] };
								}
								else {
									image.Palette = palette;
									if (alignStride) {
										image = AlignRows(image);
									}
								}
								break;
							default:
								image = null;
								break;
						}
						break;
					}
				case PdfColorSpaceType.Indexed: {
						// Without a key, the range [256 256] matches no index in 0..255, so every
						// entry is opaque; with a key [3 5], entries 3, 4 and 5 get alpha 0.
						bool hasChromaKey = chromaKeyMask != null;
						if (chromaKeyMask == null) {
							chromaKeyMask = new int[] { 256, 256 };
						}
						int index = 0;
						PdfIndexedColorSpace indexedPdfColor = PdfColor as PdfIndexedColorSpace;
						indexedPdfColor.Init();
						// RgbColorTable is read as three bytes per color after Init.
						byte[] rgbColorTable = indexedPdfColor.RgbColorTable;
						int tableOffset = 0;
						int colorCount = indexedPdfColor.ColorCount;
						palette = new byte[1024];
						// colorCount is scaled by 4 so i walks palette byte offsets while
						// tableOffset walks the 3-byte table.
						colorCount *= 4;
						for (int i = 0; i < colorCount; i += 4) {
							Buffer.BlockCopy(rgbColorTable, tableOffset, palette, i, 3);
							palette[i + 3] = (byte)((index >= chromaKeyMask[0] && index <= chromaKeyMask[1]) ? 0 : 0xFF);
							tableOffset += 3;
							index++;
						}


						// A key is fully handled by palette alpha, so only a mask image without a
						// key forces expansion; in every other case the mask state is cleared and
						// the palette form is kept.
						if (hasMask && !hasChromaKey) {
							switch (image.BitsPerComponent) {
								case 1:
									image = ExpandIndexed1ToRgba(image, palette);
									break;

								case 2:
									image = ExpandIndexed2ToRgba(image, palette);
									break;

								case 4:
									image = ExpandIndexed4ToRgba(image, palette);
									break;

								case 8:
									image = ExpandIndexed8ToRgba(image, palette);
									break;
							}
						}
						else {
							image.ChromaKeyMask = null;
							hasMask = false;
							image.Palette = palette;
							if (alignStride) {
								image = AlignRows(image);
							}
						}
						break;
					}
				case PdfColorSpaceType.Separation: {
						// One palette entry per possible sample value, with tint i / (levels - 1),
						// so 2 bits give tints 0, 1/3, 2/3 and 1.
						PdfSeparationColorSpace sepPdfColor = PdfColor as PdfSeparationColorSpace;
						double[] sepVal = new double[1];
						switch (image.BitsPerComponent) {
							case 1:
							case 2:
							case 4:
							case 8:
								int levels = 1 << image.BitsPerComponent;
								palette = new byte[levels * 4];
								for (int i = 0; i < levels; i++) {
									sepVal[0] = i / (double)(levels - 1);
									sepPdfColor.ConvertToRgb(sepVal, 0, palette, i * 4);
									palette[i * 4 + 3] = 255;
								}
								break;
						}
						if (hasMask) {
							switch (image.BitsPerComponent) {
								case 1:
									image = ExpandIndexed1ToRgba(image, palette);
									break;
								case 2:
									image = ExpandIndexed2ToRgba(image, palette);
									break;
								case 4:
									image = ExpandIndexed4ToRgba(image, palette);
									break;
								default:
									// This branch also takes 8-bit samples.
									image = ExpandIndexed8ToRgba(image, palette);
									break;
							}
						}
						else {
							image.Palette = palette;
							if (alignStride) {
								image = AlignRows(image);
							}
						}
						break;
					}
				case PdfColorSpaceType.DeviceN: {
						PdfDeviceNColorSpace deviceNPdfColor = PdfColor as PdfDeviceNColorSpace;
						double[] nval = new double[deviceNPdfColor.ColorComponentCount];
						palette = new byte[1024];
						// One component gives a 256-entry palette from tint i / 255, used like the
						// gray palette.
						if (deviceNPdfColor.ColorComponentCount == 1) {
							for (int i = 0; i < 256; i++) {
								nval[0] = i / 255.0;
								deviceNPdfColor.ConvertToRgb(nval, 0, palette, i * 4);
								palette[i * 4 + 3] = 255;
							}
							if (hasMask) {
								image = ExpandIndexed8ToRgba(image, palette);
							}
							else {
								image.Palette = palette;
								if (alignStride) {
									image = AlignRows(image);
								}
							}
						}
						else {
							// strideBytes here counts pixels per row, not bytes; each source pixel
							// is read at (row × width + column) × components from the first strip,
							// one byte per component, and written as 3 or 4 bytes.
							int strideBytes = image.Width;
							int rowsW = image.Height;
							byte[] pixelRow = (image.ImageStream as PdfImageStream).Strips[0];
							int pixelSize = hasMask ? 4 : 3;
							byte[] rgb = new byte[strideBytes * rowsW * pixelSize];
							int colorComponentCount = deviceNPdfColor.ColorComponentCount;
							for (int i = 0; i < rowsW; i++) {
								for (int j = 0; j < strideBytes; j++) {
									int sourceOffset = (i * strideBytes + j) * colorComponentCount;
									for (int k = 0; k < colorComponentCount; k++)
										nval[k] = pixelRow[sourceOffset + k] / 255.0;
									int pixelIndex = (i * strideBytes + j) * pixelSize;
									// The pixel's last byte is preset to 255 before conversion:
									// with 4-byte pixels it is alpha, with 3-byte pixels the
									// conversion then overwrites it.
									rgb[pixelIndex + pixelSize - 1] = 255;
									deviceNPdfColor.ConvertToRgb(nval, 0, rgb, pixelIndex);
									if (bgra) {
										byte temp = rgb[pixelIndex];
										rgb[pixelIndex] = rgb[pixelIndex + 2];
										rgb[pixelIndex + 2] = temp;
									}
								}
							}
							(image.ImageStream as PdfImageStream).Strips[0] = rgb;
							// bgra is passed as false because red and blue were already swapped
							// above.
							if (alignStride && !hasMask)
								image = AlignRgb8(image, false);
						}
						break;
					}
				default:
					image = null;
					break;
			}
			// The mask image's bit depth picks how its samples become the fourth byte; without a
			// mask image, the key is tested per pixel. Both fields are cleared afterwards so the
			// result carries no separate mask.
			if (hasMask && image != null) {
				if (image.Mask != null) {
					switch (image.Mask.BitsPerComponent) {
						case 1:
							image = ApplyBitMask(image);
							break;
						case 8:
							image = ApplyByteMask(image);
							break;
						case 16:
							image = ApplyWordMask(image);
							break;
					}
				}
				else {
					image = ApplyChromaKeyMask(image, chromaKeyMask);
				}
				image.Mask = null;
				image.ChromaKeyMask = null;
			}
			return image;
		}

		/// <summary>
		/// Reads the first strip as packed RGB triples and writes 4-byte pixels with a fourth byte
		/// of 255; for BGRA, bytes 0 and 2 are then swapped, so (10, 20, 30) becomes (30, 20, 10,
		/// 255).
		/// </summary>
		static PdfVisualImage ConvertRgb8ToRgba(PdfVisualImage image, bool bgra) {
			PdfImageStream imageStream = image.ImageStream as PdfImageStream;
			byte[] source = imageStream.Strips[0];
			byte[] dest = new byte[((image.Width * image.Height) * 4)];
			int destIndex = 0;
			for (int i = 0; i < source.Length; i += 3) {
				System.Buffer.BlockCopy(source, i, dest, destIndex, 3);
				dest[destIndex + 3] = 255;
				destIndex += 4;
			}
			imageStream.Strips[0] = dest;
			if (bgra) {
				for (int i = 0; i < dest.Length; i += 4) {
					byte temp = dest[i];
					dest[i] = dest[i + 2];
					dest[i + 2] = temp;
				}
			}
			return image;
		}

		/// <summary>
		/// Keeps the first byte of each two-byte channel, so a pixel's six bytes give bytes 0, 2
		/// and 4. Output rows are width × 3 bytes, rounded up to a multiple of 4 when aligned, e.g.
		/// width 5 gives 15, padded to 16; the swap skips padding bytes.
		/// </summary>
		static PdfVisualImage ConvertRgb16ToRgb8(PdfVisualImage image, bool bgr, bool alignStride) {
			int rownum;
			int colnum;
			PdfImageStream imageStream = image.ImageStream as PdfImageStream;
			byte[] source = imageStream.Strips[0];
			int sourceStride = image.Width * 6;
			int strideBytes = image.Width * 3;
			if (alignStride)
				strideBytes = (strideBytes + 3) / 4 * 4;
			byte[] destRGB = new byte[strideBytes * image.Height];
			for (rownum = 0; rownum < image.Height; rownum++) {
				colnum = 0;
				while (colnum < image.Width) {
					int sourceIndex = (rownum * sourceStride) + (6 * colnum);
					int destIndex = (rownum * strideBytes) + (3 * colnum);
					destRGB[destIndex] = source[sourceIndex];
					destRGB[destIndex + 1] = source[sourceIndex + 2];
					destRGB[destIndex + 2] = source[sourceIndex + 4];
					colnum++;
				}
			}
			imageStream.Strips[0] = destRGB;
			image.BitsPerComponent = 8;
			if (bgr) {
				for (rownum = 0; rownum < image.Height; rownum++) {
					for (colnum = 0; colnum < image.Width; colnum++) {
						int index = (rownum * strideBytes) + (3 * colnum);
						byte temp = destRGB[index];
						destRGB[index] = destRGB[index + 2];
						destRGB[index + 2] = temp;
					}
				}
			}
			return image;
		}

		/// <summary>
		/// Two pixels share three bytes. An even pixel takes the high and low nibbles of byte b and
		/// the high nibble of b + 1; the odd one takes the low nibble of b + 1 and both nibbles of
		/// b + 2, and byteOffset moves past b + 2. Each nibble times 17 spreads 0..15 over 0..255,
		/// e.g. 0xA gives 170.
		/// </summary>
		static PdfVisualImage ConvertRgb4ToRgb8(PdfVisualImage image, bool bgr, bool alignStride) {
			PdfImageStream imageStream = image.ImageStream as PdfImageStream;
			byte[] source = imageStream.Strips[0];
			// Source rows are rounded up to whole bytes, e.g. width 3 gives 9 nibbles in 5 bytes.
			int sourceStride = (((image.Width * 3) + 1) / 2);
			int strideBytes = image.Width * 3;
			if (alignStride)
				strideBytes = (strideBytes + 3) / 4 * 4;
			byte[] destRGB = new byte[strideBytes * image.Height];

			int i = 0;
			while (i < image.Height) {
				int byteOffset = 0;
				bool oddPixel = false;
				int j = 0;
				while (j < image.Width) {
					byte red = 0;
					byte green = 0;
					byte blue = 0;
					if (oddPixel) {
						red = (byte)((source[(i * sourceStride) + byteOffset] & 15) * 17);
						green = (byte)((((source[(i * sourceStride) + byteOffset + 1] >> 4) & 15)) * 17);
						blue = (byte)((((source[(i * sourceStride) + byteOffset + 1]) & 15)) * 17);
						byteOffset++;
					}
					else {
						red = (byte)(((source[(i * sourceStride) + byteOffset] >> 4) & 15) * 17);
						green = (byte)((((source[(i * sourceStride) + byteOffset]) & 15)) * 17);
						blue = (byte)((((source[(i * sourceStride) + byteOffset + 1] >> 4) & 15)) * 17);
					}
					byteOffset++;
					oddPixel = !oddPixel;
					int destIndex = (i * strideBytes) + (3 * j);
					destRGB[destIndex] = red;
					destRGB[destIndex + 1] = green;
					destRGB[destIndex + 2] = blue;
					j++;
				}
				i++;
			}
			imageStream.Strips[0] = destRGB;
			if (bgr) {
				i = 0;
				while (i < image.Height) {
					int j = 0;
					while (j < image.Width) {
						int destIndex = (i * strideBytes) + (3 * j);
						byte temp = destRGB[destIndex];
						destRGB[destIndex] = destRGB[destIndex + 2];
						destRGB[destIndex + 2] = temp;
						j++;
					}
					i++;
				}
			}
			return image;
		}

		/// <summary>
		/// Pads rows to a multiple of 4 bytes only when needed, e.g. width 5 gives 15 bytes padded
		/// to 16. The optional swap walks only the real pixels of each padded row.
		/// </summary>
		static PdfVisualImage AlignRgb8(PdfVisualImage image, bool bgr) {
			PdfImageStream imageStream = image.ImageStream as PdfImageStream;
			int alignedStride = (image.Width * 3 + 3) / 4 * 4;
			int stride = image.Width * 3;
			if (alignedStride != stride) {
				byte[] source = imageStream.Strips[0];
				byte[] aligned = new byte[alignedStride * image.Height];
				for (int i = 0; i < image.Height; i++) {
					System.Buffer.BlockCopy(source, i * stride, aligned, i * alignedStride, stride);
				}
				imageStream.Strips[0] = aligned;
			}
			if (bgr) {
				byte[] strip = imageStream.Strips[0];
				for (int i = 0; i < image.Height; i++) {
					for (int j = 0; j < stride; j += 3) {
						int index = (i * alignedStride) + j;
						byte temp = strip[index];
						strip[index] = strip[index + 2];
						strip[index + 2] = temp;
					}
				}
			}
			return image;
		}
		/// <summary>
		/// Keeps the first byte of each two-byte sample; rows are padded to a multiple of 4 bytes
		/// only when alignStride is set.
		/// </summary>
		static PdfVisualImage ConvertGray16ToGray8(PdfVisualImage image, bool alignStride) {
			PdfImageStream imageStream = image.ImageStream as PdfImageStream;
			byte[] source = imageStream.Strips[0];
			int sourceStride = image.Width * 2;
			int strideBytes = image.Width;
			if (alignStride) {
				strideBytes = (strideBytes + 3) / 4 * 4;
			}
			byte[] destMask = new byte[strideBytes * image.Height];
			for (int i = 0; i < image.Height; i++) {
				for (int j = 0; j < image.Width; j++) {
					int sourceIndex = (i * sourceStride) + (2 * j);
					int destIndex = (i * strideBytes) + j;
					destMask[destIndex] = source[sourceIndex];
				}
			}
			imageStream.Strips[0] = destMask;
			image.BitsPerComponent = 8;
			return image;
		}

		/// <summary>
		/// Source rows are (width + 7) / 8 bytes of packed bits, highest bit first, and each bit
		/// picks a 4-byte palette entry; for pixel 10 the bit is bit 5 of row byte 1.
		/// </summary>
		static PdfVisualImage ExpandIndexed1ToRgba(PdfVisualImage image, byte[] palette) {
			PdfImageStream imageStream = image.ImageStream as PdfImageStream;
			byte[] source = imageStream.Strips[0];
			byte[] destArgb = new byte[(image.Width * image.Height) * 4];
			int rowBytes = (image.Width + 7) / 8;
			int colorIndex = 0;
			for (int i = 0; i < image.Height; i++) {
				for (int j = 0; j < image.Width; j++) {
					colorIndex = source[(i * rowBytes) + (j / 8)] >> 7 - (j % 8) & 1;
					System.Buffer.BlockCopy(palette, 4 * colorIndex, destArgb, 4 * ((i * image.Width) + j), 4);
				}
			}
			imageStream.Strips[0] = destArgb;
			return image;
		}

		/// <summary>
		/// Four 2-bit indices per byte, highest pair first; pixel 5 is read from row byte 1 shifted
		/// right by 4 and masked with 3.
		/// </summary>
		static PdfVisualImage ExpandIndexed2ToRgba(PdfVisualImage image, byte[] palette) {
			PdfImageStream imageStream = image.ImageStream as PdfImageStream;
			byte[] source = imageStream.Strips[0];
			byte[] destArgb = new byte[(image.Width * image.Height) * 4];
			int rowBytes = (image.Width + 3) / 4;
			int colorIndex = 0;
			for (int i = 0; i < image.Height; i++) {
				for (int j = 0; j < image.Width; j++) {
					colorIndex = source[(i * rowBytes) + (j / 4)] >> 6 - (2 * (j % 4)) & 3;
					System.Buffer.BlockCopy(palette, 4 * colorIndex, destArgb, 4 * ((i * image.Width) + j), 4);
				}
			}
			imageStream.Strips[0] = destArgb;
			return image;
		}

		/// <summary>
		/// Two 4-bit indices per byte, high nibble for even pixels and low nibble for odd ones.
		/// </summary>
		static PdfVisualImage ExpandIndexed4ToRgba(PdfVisualImage image, byte[] palette) {
			PdfImageStream imageStream = image.ImageStream as PdfImageStream;
			byte[] source = imageStream.Strips[0];
			byte[] destArgb = new byte[(image.Width * image.Height) * 4];
			int rowBytes = (image.Width + 1) / 2;
			int colorIndex = 0;
			for (int i = 0; i < image.Height; i++) {
				for (int j = 0; j < image.Width; j++) {
					colorIndex = source[(i * rowBytes) + (j / 2)] >> 4 - (4 * (j % 2)) & 15;
					System.Buffer.BlockCopy(palette, 4 * colorIndex, destArgb, 4 * ((i * image.Width) + j), 4);
				}
			}
			imageStream.Strips[0] = destArgb;
			return image;
		}

		/// <summary>
		/// Each source byte indexes a 4-byte palette entry; the loop covers the whole strip, so it
		/// is read as width × height packed bytes.
		/// </summary>
		static PdfVisualImage ExpandIndexed8ToRgba(PdfVisualImage image, byte[] palette) {
			PdfImageStream imageStream = image.ImageStream as PdfImageStream;
			byte[] source = imageStream.Strips[0];
			byte[] dest = new byte[(image.Width * image.Height) * 4];
			for (int i = 0; i < source.Length; i++) {
				System.Buffer.BlockCopy(palette, 4 * source[i], dest, 4 * i, 4);
			}
			imageStream.Strips[0] = dest;
			return image;
		}

		/// <summary>
		/// Row size follows the bit depth, e.g. 1-bit width 20 gives 3 bytes, padded to 4. Other
		/// depths leave rowBytes at 0, which equals its aligned value, so nothing is copied.
		/// </summary>
		static PdfVisualImage AlignRows(PdfVisualImage image) {
			int rowBytes = 0;
			switch (image.BitsPerComponent) {
				case 8:
					rowBytes = image.Width;
					break;

				case 4:
					rowBytes = (image.Width + 1) / 2;
					break;

				case 2:
					rowBytes = (image.Width + 3) / 4;
					break;

				case 1:
					rowBytes = (image.Width + 7) / 8;
					break;
			}
			int alignedRowBytes = (rowBytes + 3) / 4 * 4;
			if (rowBytes != alignedRowBytes) {
				PdfImageStream imageStream = image.ImageStream as PdfImageStream;
				byte[] source = imageStream.Strips[0];
				byte[] aligned = new byte[alignedRowBytes * image.Height];
				for (int i = 0; i < image.Height; i++) {
					System.Buffer.BlockCopy(source, i * rowBytes, aligned, i * alignedRowBytes, rowBytes);
				}
				imageStream.Strips[0] = aligned;
			}
			return image;
		}

		/// <summary>
		/// Each 4-byte CMYK pixel is scaled to 0..1, converted through PdfColorUtility and rounded
		/// to bytes. One scratch pixel is reused for all writes, so its fourth byte is set to 255
		/// once. Output rows are width × 3 or width × 4 bytes, and only 3-byte rows are padded when
		/// aligned.
		/// </summary>
		static PdfVisualImage ConvertCmyk8ToRgb8(PdfVisualImage image, bool hasAlpha, bool bgr, bool alignStride) {
			PdfImageStream imageStream = image.ImageStream as PdfImageStream;
			int width = image.Width;
			int height = image.Height;
			int pixelSize = hasAlpha ? 4 : 3;
			byte[] destArgb = new byte[pixelSize];
			if (hasAlpha) {
				destArgb[3] = 255;
			}
			int destStride = width * pixelSize;
			if (alignStride && !hasAlpha) {
				destStride = (width * 3 + 3) / 4 * 4;
			}
			byte[] destBgra = new byte[destStride * height];
			int sourceStride = width * 4;
			byte[] source = imageStream.Strips[0];
			double[] val = new double[4];
			double R = 0.0;
			double G = 0.0;
			double B = 0.0;
			for (int i = 0; i < height; i++) {
				int sourceRow = i * sourceStride;
				int destRow = i * destStride;
				int j = 0;
				int index = 0;
				while (j < sourceStride) {
					val[0] = source[sourceRow + j] / 255.0;
					val[1] = source[sourceRow + j + 1] / 255.0;
					val[2] = source[sourceRow + j + 2] / 255.0;
					val[3] = source[sourceRow + j + 3] / 255.0;
					PdfColorUtility.ConvertCmykToRgb(val, 0, ref R, ref G, ref B);
					destArgb[0] = (byte)((R * 255.0 + 0.5));
					destArgb[1] = (byte)((G * 255.0 + 0.5));
					destArgb[2] = (byte)((B * 255.0 + 0.5));
					System.Buffer.BlockCopy(destArgb, 0, destBgra, destRow + index, pixelSize);
					j += 4;
					index += pixelSize;
				}
			}
			// The swap walks only the pixel bytes of each row, skipping any padding.
			if (bgr) {
				int rowLength = width * pixelSize;
				for (int l = 0; l < height; l++) {
					int destRow = l * destStride;
					int m = 0;
					while (m < rowLength) {
						int pixelIndex = destRow + m;
						byte temp = destBgra[pixelIndex];
						destBgra[pixelIndex] = destBgra[pixelIndex + 2];
						destBgra[pixelIndex + 2] = temp;
						m += pixelSize;
					}
				}
			}
			imageStream.Strips[0] = destBgra;
			return image;
		}

		/// <summary>
		/// Clears the fourth byte of each entry whose index lies in the key's first pair, clamped
		/// to the palette, e.g. four entries with key [2 9] clear entries 2 and 3.
		/// </summary>
		static void ApplyChromaKeyToPalette(byte[] palette, int[] chromaKeyMask) {
			for (int i = Math.Max(0, chromaKeyMask[0]); i <= Math.Min(palette.Length / 4 - 1, chromaKeyMask[1]); i++)
				palette[4 * i + 3] = 0;
		}

		/// <summary>
		/// Needs 4-byte pixels and a six-value key; a pixel becomes transparent only when every
		/// channel lies within its pair, e.g. key [250 255 250 255 250 255] clears only near-white
		/// pixels.
		/// </summary>
		static PdfVisualImage ApplyChromaKeyMask(PdfVisualImage image, int[] chromaKeyMask) {
			PdfImageStream imageStream = image.ImageStream as PdfImageStream;
			byte[] strip = imageStream.Strips[0];
			for (int i = 0; i < strip.Length; i += 4) {
				if (strip[i] >= chromaKeyMask[0] && strip[i] <= chromaKeyMask[1]
					&& strip[i + 1] >= chromaKeyMask[2] && strip[i + 1] <= chromaKeyMask[3]
					&& strip[i + 2] >= chromaKeyMask[4] && strip[i + 2] <= chromaKeyMask[5]) {
					strip[i + 3] = 0;
				}
			}
			return image;
		}

		/// <summary>
		/// When sizes differ and the color image is larger in either dimension, the mask is
		/// resampled to the color size. When the color image is smaller in both and one side is
		/// under 16, the color pixels are resampled up to the mask size instead and the image size
		/// is updated. Otherwise the mask is resampled down.
		/// </summary>
		static PdfVisualImage ApplyBitMask(PdfVisualImage image) {

			PdfImageStream colorImageStream = image.ImageStream as PdfImageStream;
			byte[] strip = colorImageStream.Strips[0];
			PdfImageStream maskImageStream = image.Mask.ImageStream as PdfImageStream;
			byte[] numMask = maskImageStream.Strips[0];

			int height = image.Height;
			int width = image.Width;
			bool maskScaled = false;
			if (width != image.Mask.Width || height != image.Mask.Height) {
				if (width > image.Mask.Width || height > image.Mask.Height) {
					numMask = ResizeBitMask(numMask, image.Mask.Width, image.Mask.Height, width, height);
					maskScaled = true;
				}
				else if ((width < image.Mask.Width || height < image.Mask.Height) && (width < 16 || height < 16)) {
					strip = ResizeRgba(strip, width, height, image.Mask.Width, image.Mask.Height);
					colorImageStream.Strips[0] = strip;
					width = image.Width = image.Mask.Width;
					height = image.Height = image.Mask.Height;
				}
				else {
					numMask = ResizeBitMask(numMask, image.Mask.Width, image.Mask.Height, width, height);
					maskScaled = true;
				}
			}
			// A resampled mask is one byte per pixel, so its values are copied straight into the
			// fourth byte.
			if (maskScaled) {
				for (int i = 0; i < height; i++) {
					int rowStart = i * width;
					for (int k = 0; k < width; k++) {
						strip[(4 * (rowStart + k)) + 3] = numMask[rowStart + k];
					}
				}
			}
			else {
				// An unscaled mask keeps packed bits in (width + 7) / 8 bytes per row; a set bit
				// gives 255 and a clear bit 0.
				int maskStride = (width + 7) / 8;
				for (int i = 0; i < height; i++) {
					int rowStart = i * width;
					int maskRowStart = i * maskStride;
					for (int l = 0; l < width; l++) {
						int maskByte = numMask[maskRowStart + (l / 8)];
						strip[(4 * (rowStart + l)) + 3] = (byte)(0xff * (maskByte >> 7 - (l % 8) & 1));
					}
				}
			}
			return image;
		}
		/// <summary>
		/// Follows the same size rules as ApplyBitMask, but resamples the mask with ResizeGray; the
		/// mask bytes then become the fourth byte of each pixel.
		/// </summary>
		static PdfVisualImage ApplyByteMask(PdfVisualImage image) {
			PdfImageStream colorImageStream = image.ImageStream as PdfImageStream;
			byte[] strip = colorImageStream.Strips[0];
			PdfImageStream maskImageStream = image.Mask.ImageStream as PdfImageStream;
			byte[] numMask = maskImageStream.Strips[0];
			int height = image.Height;
			int width = image.Width;

			if (width != image.Mask.Width || height != image.Mask.Height) {
				if (width > image.Mask.Width || height > image.Mask.Height) {
					numMask = ResizeGray(numMask, image.Mask.Width, image.Mask.Height, width, height);
				}
				else if ((width < image.Mask.Width || height < image.Mask.Height) && (width < 16 || height < 16)) {
					strip = ResizeRgba(strip, width, height, image.Mask.Width, image.Mask.Height);
					colorImageStream.Strips[0] = strip;
					width = image.Width = image.Mask.Width;
					height = image.Height = image.Mask.Height;
				}
				else {
					numMask = ResizeGray(numMask, image.Mask.Width, image.Mask.Height, width, height);
				}
			}
			for (int i = 0; i < height; i++) {
				int rowStart = i * width;
				for (int j = 0; j < width; j++) {
					strip[(4 * (rowStart + j)) + 3] = numMask[rowStart + j];
				}
			}
			return image;
		}

		/// <summary>
		/// Keeps the first byte of each 16-bit mask sample, replaces the mask's strip with the
		/// result, then takes the 8-bit path.
		/// </summary>
		static PdfVisualImage ApplyWordMask(PdfVisualImage image) {
			PdfImageStream imageStream = image.Mask.ImageStream as PdfImageStream;
			byte[] source = imageStream.Strips[0];
			byte[] dest = new byte[image.Mask.Width * image.Mask.Height];
			for (int i = 0; i < (source.Length / 2); i++) {
				dest[i] = source[2 * i];
			}
			imageStream.Strips[0] = dest;
			return ApplyByteMask(image);
		}

		/// <summary>
		/// Bilinear resampling: each target pixel maps back to (j / scaleX, i / scaleY) and blends
		/// its four source neighbors by their fractional distances, with neighbors clamped at the
		/// last row and column. Upscaling width 2 to 4 gives scaleX 2, so j = 1 reads x = 0.5,
		/// halfway between columns 0 and 1. The fourth byte is always 255.
		/// </summary>
		static byte[] ResizeRgba(byte[] source, int sourceWidth, int sourceHeight, int destWidth, int destHeight) {

			byte[] buffer = new byte[(destWidth * destHeight) * 4];
			double scaleX = destWidth / (double)sourceWidth;
			double scaleY = destHeight / (double)sourceHeight;
			for (int i = 0; i < destHeight; i++) {
				for (int j = 0; j < destWidth; j++) {
					double sourceX = j / scaleX;
					double sourceY = i / scaleY;
					int x0 = (int)Math.Floor((double)(j / scaleX));
					int y0 = (int)Math.Floor((double)(i / scaleY));
					int x1 = (x0 < (sourceWidth - 1)) ? (x0 + 1) : x0;
					int y1 = (y0 < (sourceHeight - 1)) ? (y0 + 1) : y0;
					double fx = sourceX - x0;
					double fy = sourceY - y0;
					byte red00 = source[4 * ((y0 * sourceWidth) + x0)];
					byte red01 = source[4 * ((y0 * sourceWidth) + x1)];
					byte red11 = source[4 * ((y1 * sourceWidth) + x1)];
					byte red10 = source[4 * ((y1 * sourceWidth) + x0)];
					byte red = (byte)Math.Round(red00 * (1.0 - fx) * (1.0 - fy) + red01 * fx * (1.0 - fy) + red10 * (1.0 - fx) * fy + red11 * fx * fy);
					byte green00 = source[(4 * ((y0 * sourceWidth) + x0)) + 1];
					byte green01 = source[(4 * ((y0 * sourceWidth) + x1)) + 1];
					byte green11 = source[(4 * ((y1 * sourceWidth) + x1)) + 1];
					byte green10 = source[(4 * ((y1 * sourceWidth) + x0)) + 1];
					byte green = (byte)Math.Round(green00 * (1.0 - fx) * (1.0 - fy) + green01 * fx * (1.0 - fy) + green10 * (1.0 - fx) * fy + green11 * fx * fy);
					byte blue00 = source[(4 * ((y0 * sourceWidth) + x0)) + 2];
					byte blue01 = source[(4 * ((y0 * sourceWidth) + x1)) + 2];
					byte blue11 = source[(4 * ((y1 * sourceWidth) + x1)) + 2];
					byte blue10 = source[(4 * ((y1 * sourceWidth) + x0)) + 2];
					byte blue = (byte)Math.Round(blue00 * (1.0 - fx) * (1.0 - fy) + blue01 * fx * (1.0 - fy) + blue10 * (1.0 - fx) * fy + blue11 * fx * fy);
					buffer[4 * ((i * destWidth) + j)] = red;
					buffer[(4 * ((i * destWidth) + j)) + 1] = green;
					buffer[(4 * ((i * destWidth) + j)) + 2] = blue;
					buffer[(4 * ((i * destWidth) + j)) + 3] = 0xff;
				}
			}
			return buffer;
		}

		/// <summary>
		/// Same bilinear resampling as ResizeRgba for one byte per pixel.
		/// </summary>
		static byte[] ResizeGray(byte[] source, int sourceWidth, int sourceHeight, int destWidth, int destHeight) {
			byte[] buffer = new byte[destWidth * destHeight];
			double scaleX = destWidth / (double)sourceWidth;
			double scaleY = destHeight / (double)sourceHeight;
			for (int i = 0; i < destHeight; i++) {
				for (int j = 0; j < destWidth; j++) {
					double sourceX = j / scaleX;
					double sourceY = i / scaleY;
					int x0 = (int)Math.Floor((double)(j / scaleX));
					int y0 = (int)Math.Floor((double)(i / scaleY));
					int x1 = (x0 < (sourceWidth - 1)) ? (x0 + 1) : x0;
					int y1 = (y0 < (sourceHeight - 1)) ? (y0 + 1) : y0;
					double fx = sourceX - x0;
					double fy = sourceY - y0;
					byte value00 = source[(y0 * sourceWidth) + x0];
					byte value01 = source[(y0 * sourceWidth) + x1];
					byte value11 = source[(y1 * sourceWidth) + x1];
					byte value10 = source[(y1 * sourceWidth) + x0];
					byte value = (byte)Math.Round(value00 * (1.0 - fx) * (1.0 - fy) + value01 * fx * (1.0 - fy) + value10 * (1.0 - fx) * fy + value11 * fx * fy);
					buffer[(i * destWidth) + j] = value;
				}
			}
			return buffer;
		}

		/// <summary>
		/// Unpacks the four neighboring bits to 0 or 255 and blends them like ResizeGray, so the
		/// result is an 8-bit soft mask; halfway between a set bit and a clear bit gives 127.5,
		/// which Math.Round takes to 128.
		/// </summary>
		static byte[] ResizeBitMask(byte[] source, int sourceWidth, int sourceHeight, int destWidth, int destHeight) {

			byte[] buffer = new byte[destWidth * destHeight];
			double scaleX = destWidth / (double)sourceWidth;
			double scaleY = destHeight / (double)sourceHeight;
			int sourceStride = (sourceWidth + 7) / 8;
			for (int i = 0; i < destHeight; i++) {
				for (int j = 0; j < destWidth; j++) {
					double sourceX = j / scaleX;
					double sourceY = i / scaleY;
					int x0 = (int)Math.Floor((double)(j / scaleX));
					int y0 = (int)Math.Floor((double)(i / scaleY));
					int x1 = (x0 < (sourceWidth - 1)) ? (x0 + 1) : x0;
					int y1 = (y0 < (sourceHeight - 1)) ? (y0 + 1) : y0;
					double fx = sourceX - x0;
					double fy = sourceY - y0;
					byte maskByte = source[(y0 * sourceStride) + (x0 / 8)];
					byte value00 = (byte)(0xff * (maskByte >> 7 - (x0 % 8) & 1));
					maskByte = source[(y0 * sourceStride) + (x1 / 8)];
					byte value01 = (byte)(0xff * (maskByte >> 7 - (x1 % 8) & 1));
					maskByte = source[(y1 * sourceStride) + (x1 / 8)];
					byte value11 = (byte)(0xff * (maskByte >> 7 - (x1 % 8) & 1));
					maskByte = source[(y1 * sourceStride) + (x0 / 8)];
					byte value10 = (byte)(0xff * (maskByte >> 7 - (x0 % 8) & 1));
					byte value = (byte)Math.Round(value00 * (1.0 - fx) * (1.0 - fy) + value01 * fx * (1.0 - fy) + value10 * (1.0 - fx) * fy + value11 * fx * fy);
					buffer[(i * destWidth) + j] = value;
				}
			}
			return buffer;

		}

	}
}
