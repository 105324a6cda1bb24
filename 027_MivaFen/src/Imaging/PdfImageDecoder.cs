/*
 * Turns a PDF image stream object into a PdfVisualImage. Decode reads the image dictionary (size,
 * bit depth, color space, decode array, chroma-key mask and filter) and gets the sample bytes from
 * DecodeImageData. It then normalizes those samples: it infers a color space for JPX data,
 * converts DeviceN, splits an alpha channel out of four-byte data, collapses RGB-sized gray data,
 * inverts image masks and remaps by the decode array. A Mask or SMask stream is decoded by a
 * recursive Decode call with isMask set. When the context asks for the next-gen engine,
 * AdjustImage rewrites the single strip into palettes or 3/4-byte pixels and merges masks into the
 * fourth byte; most helpers replace Strips[0] in place and return the same image.
 */
using MivaFen.Core;
using MivaFen.Content;
using System.IO;
using System;
using System.ComponentModel;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using MivaFen.Mono;

namespace MivaFen.Imaging {
	/// <summary>
	/// Decoder of PDF images, converts PDF stream object to PdfImage.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class PdfImageDecoder {
		/// <summary>
		/// Decodes JPEG data, skips Mask/SMask decoding and passes no context, so the rendering
		/// alternative and every next-gen adjustment are skipped.
		/// </summary>
		internal static PdfVisualImage BatchBuildTeltanex(PdfCosStream imageObject)
		{
			return Decode(imageObject, true, false, false, null);
		}

		/// <summary>
		/// Decodes PDF image from the specified PDF stream object.
		/// </summary>
		/// <param name="imageObject">The PDF stream object.</param>
		/// <param name="decodeJpeg">The value indicating whether JPEG compression should be decoded or embedded into image as is.</param>
		/// <param name="decodeMask">value indicating whether image masks should be decoded or ignored.</param>
		/// <param name="isMask">value indicating whether decoded image is image mask of other image.</param>
		/// <param name="context">The image decoder context.</param>
		/// <returns>Instance of PdfImage.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static PdfVisualImage Decode(PdfCosStream imageObject, bool decodeJpeg, bool decodeMask, bool isMask, PdfImageDecoderContext context) {
			// With a null context every option is off. BGRA output and 4-byte row alignment also
			// need DecodeForNextGenEngine, but Force32BitImages does not.
			bool decodeForNextGenEngine = (context != null && context.DecodeForNextGenEngine);
			bool decodeToBgra = (context != null && context.DecodeToBgra) && decodeForNextGenEngine;
			bool alignStride = (context != null && context.AlignStrideTo4Bytes) && decodeForNextGenEngine;
			bool force32BitImages = (context != null && context.Force32BitImages);

			// The second argument is the fallback handed to ChangeConnection: 0 for width and
			// height, 8 for bits per component.
			int width = imageObject.ChangeConnection(PdfNames.Width, 0);
			int height = imageObject.ChangeConnection(PdfNames.Height, 0);
			int bpc = imageObject.ChangeConnection(PdfNames.BitsPerComponent, 8);

			int numColorComps = 0;

			bool isImageMask = imageObject.GetKeyValueAsBool(PdfNames.ImageMask, false);

			// An image mask is always 1 bit and 1 component, and its ColorSpace entry is ignored
			// below, so colorSpace stays null for it.
			if (isImageMask) {
				bpc = 1;
				numColorComps = 1;
			}

			PdfColorSpace colorSpace = null;

			// A non-mask image with no ColorSpace entry keeps numColorComps at 0. This is the JPX
			// case whose color space is inferred later from the decoded byte count.
			if (imageObject[PdfNames.ColorSpace] != null
				&& !isImageMask) {
				colorSpace = PdfColorSpace.CreateFromCosColorSpace(imageObject[PdfNames.ColorSpace]);
				numColorComps = colorSpace.ColorComponentCount;
			}

			// Built here from the declared space. It is rebuilt after JPX inference because the
			// component count and the Decode entry may change.
			double[] decodeArray = GetDecodeArray(imageObject, colorSpace, numColorComps, bpc);
			// Non-null only when Mask is an array (a chroma-key range). A Mask stream is handled
			// later, under decodeMask.
			int[] mask = GetChromaKeyMask(imageObject, numColorComps);

			PdfVisualImageFormat imageFormat = PdfVisualImageFormat.Raw;
			PdfImageStream imageData = null;
			PdfBlockStream alphaMask = null;

			string filter = imageObject.GetKeyValueAsString(PdfNames.Filter, "");

			// Both flags come from substring searches in the Filter value, so a missing Filter,
			// which falls back to an empty string, leaves both false.
			bool isDCT = (filter.IndexOf(ClientSettings.CloneDirectory(27095)) != -1);
			bool isJPX = (filter.IndexOf(ClientSettings.CloneDirectory(27104)) != -1);

			int bjp2cs = 0;

			// bjp2cs is added to the component count when sizing rows. The value 1 later marks a
			// fourth JPX component as alpha, and 0 is passed to DecodeImageData as the isJ2CMono
			// flag.
			if (isJPX) {
				bjp2cs = imageObject.ChangeConnection(ClientSettings.CloneDirectory(27113), 0);
			}

			// With decodeJpeg false, DCT and JPX images keep a compressed format. The Raw
			// post-processing below then skips them, but the JPX inference block still runs on
			// whatever data comes back.
			if (!decodeJpeg) {
				if (isDCT) {
					imageFormat = PdfVisualImageFormat.Jpeg;
				} else if (isJPX) {
					imageFormat = PdfVisualImageFormat.Jpeg2000;
				}
			}

			long rowBytes;
			try {
				// Row bytes are rounded up to whole bytes: width 10, 3 components, 8 bpc gives
				// (240 + 7) / 8 = 30; width 3, 1 component, 1 bpc gives (3 + 7) / 8 = 1. An
				// overflow yields long.MaxValue, which fails the size check below.
				rowBytes = checked(((long)width * (numColorComps + bjp2cs) * bpc + 7) / 8);
			} catch (OverflowException) {
				rowBytes = long.MaxValue;
			}

			// Clamped to int so the cast cannot wrap. Any value that was clamped also fails the
			// size check, so a clamped stride is never used for decoding.
			int stride = (int)Math.Min(rowBytes, (long)int.MaxValue);

			PdfVisualImage pdfImage;

			// Negative sizes or bit depth, or a total of rowBytes × height at or above
			// int.MaxValue, skip decoding entirely. The image is still built, with a null
			// ImageStream and the declared properties.
			if (width >= 0 && height >= 0 && bpc >= 0
				&& rowBytes >= 0 && rowBytes <= int.MaxValue
				&& (rowBytes * height) < int.MaxValue) {
				// When the context asks for rendering and the dictionary matches
				// IsAlternativeForRendering, the data comes from DecodeAlternativeForRendering as
				// 3 bytes per pixel. The color space is forced to RGB and all JPX, gray and
				// decode-array processing is skipped.
				if (context != null) {
					if (context.DecodeForRendering) {
						if (IsAlternativeForRendering(imageObject)) {
							imageData = DecodeAlternativeForRendering(imageObject, width, height);
							colorSpace = PdfRgbColorSpace.Instance;
							goto imageDecoded;
						}
					}
				}

				// A JPX image with no declared color space has an unknown component count, so a
				// stride of 0 is passed and the layout is left to the decoded data.
				if (isJPX && colorSpace == null) {
					stride = 0;
				}

				// Width and height are passed by reference, so every later size computation uses
				// the values DecodeImageData leaves in them.
				imageData = DecodeImageData(imageObject, stride, decodeJpeg, bjp2cs == 0, numColorComps, ref width, ref height);

				// Empty output is turned into null so that every later step treats it as "no
				// data".
				if (imageData != null
					&& imageData.Length == 0) {
					imageData = null;
				}

				// The color space is inferred from bytes per pixel. For 100×50: 5000 bytes gives
				// gray, 15000 gives RGB, and 20000 gives RGB with alpha when bjp2cs is 1,
				// otherwise CMYK. Decode is cleared so defaults are rebuilt, and colorSpace stays
				// null when no size matches.
				if (imageData != null
					&& isJPX) {
					if (colorSpace == null) {
						if (imageData.Length == width * height) {
							colorSpace = PdfGrayColorSpace.Instance;
							imageObject[PdfNames.Decode] = null;
							numColorComps = 1;
						} else if (imageData.Length == width * height * 3
							|| (imageData.Length == width * height * 4
								&& bjp2cs == 1)) {
							colorSpace = PdfRgbColorSpace.Instance;
							imageObject[PdfNames.Decode] = null;
							numColorComps = 3;
						} else if (imageData.Length == width * height * 4) {
							colorSpace = PdfCmykColorSpace.Instance;
							imageObject[PdfNames.Decode] = null;
							numColorComps = 4;
						}
					}

					// DeviceN samples are turned into gray (one component) or 3-byte RGB (several
					// components), so later stages never see DeviceN data from a JPX image.
					if (colorSpace.Type == PdfColorSpaceType.DeviceN) {
						PdfDeviceNColorSpace deviceNcolorSpace = colorSpace as PdfDeviceNColorSpace;
						int cmpCount = deviceNcolorSpace.ColorComponentCount;

						byte[] rgb8 = new byte[3];

						double[] cmpsVals = null;

						if (cmpCount == 1) {
							// Lookup table from tint byte to the rounded mean of its RGB
							// conversion; a tint that converts to (255, 0, 0) maps to 85.
							byte[] trans = new byte[256];
							cmpsVals = new double[1];
							for (int i = 0; i < trans.Length; i++) {
								cmpsVals[0] = i / 255d;
								deviceNcolorSpace.ConvertToRgb(cmpsVals, 0, rgb8, 0);
								trans[i] = (byte)((rgb8[0] + rgb8[1] + rgb8[2]) / 3d + 0.5d);
							}
							//only single component color space can be N-bit so no need to go to next byte
							imageData.Position = 0;
							// The byte at the current position is replaced in place. The loop ends
							// only because WriteByte advances Position while Peek leaves it where
							// it is.
							while (imageData.Position < imageData.Length) {
								imageData.WriteByte(trans[imageData.Peek()]);
							}
							colorSpace = PdfGrayColorSpace.Instance;
						} else {
							// The output has width × 3 bytes per row and height rows. Pixels are
							// read cmpCount bytes at a time until a short read, and each byte is
							// scaled to 0..1 before conversion.
							PdfImageStream newImageData = new PdfImageStream(width * 3, height);

							imageData.Position = 0;

							byte[] comps = new byte[cmpCount];

							cmpsVals = new double[cmpCount];

							int readLen = imageData.Read(comps, 0, cmpCount);

							while (readLen == cmpCount) {
								for (int i = 0; i < cmpCount; i++) {
									cmpsVals[i] = comps[i] / 255d;
								}
								deviceNcolorSpace.ConvertToRgb(cmpsVals, 0, rgb8, 0);

								newImageData.Write(rgb8, 0, 3);

								readLen = imageData.Read(comps, 0, cmpCount);
							}

							imageData = newImageData;
							colorSpace = PdfRgbColorSpace.Instance;
						}
					}

					// Handles four-byte pixels in an RGB space, or an ICC space whose alternate is
					// RGB: a fourth byte per pixel is either alpha (bjp2cs 1) or filler.
					if (colorSpace.Type != PdfColorSpaceType.Lab) {
						if (colorSpace.Type == PdfColorSpaceType.IccBased
						|| colorSpace.Type == PdfColorSpaceType.Rgb) {
							bool isRgbBased = true;

							PdfIccColorSpace iccColorSpace = colorSpace as PdfIccColorSpace;
							if (iccColorSpace != null) {
								isRgbBased = iccColorSpace.AlternateColorSpace.Type == PdfColorSpaceType.Rgb;
							}

							if (isRgbBased) {
								int cmykLength = width * height * 4;
								if (imageData.Length == cmykLength) {
									// The next-gen engine keeps 4-byte pixels in place. The fourth
									// byte is forced to opaque unless bjp2cs is 1, in which case
									// it is kept as alpha.
									if (decodeForNextGenEngine) {
										if (bjp2cs != 1) {
											byte[][] strips = imageData.Strips;
											for (int i = 0; i < strips.Length; i++) {
												for (int j = 0; j < strips[i].Length; j += 4) {
													strips[i][j + 3] = (byte)(255);
												}
											}
										}
									} else {
										// With numColorComps 3 and 8 bpc this is width × 3, the
										// packed RGB row. Each 4-byte pixel is split into 3 color
										// bytes and 1 alpha byte.
										stride = ((width * numColorComps * bpc) + 7) / 8;
										PdfImageStream newImageData = new PdfImageStream(stride, height);
										alphaMask = new PdfBlockStream();

										byte[] cmyk = new byte[4];
										for (int i = 0; i < cmykLength; i += 4) {
											imageData.Read(cmyk, 0, 4);
											newImageData.Write(cmyk, 0, 3);
											alphaMask.WriteByte(cmyk[3]);
										}
										alphaMask.Position = 0;
										newImageData.Position = 0;

										imageData = newImageData;

										// The split-off alpha bytes are kept as a mask only when
										// the fourth component is alpha; otherwise they are
										// dropped.
										if (bjp2cs != 1) {
											alphaMask = null;
										}
									}
								}
							}
						}
					}

					// Rebuilt because inference may have changed the color space and component
					// count, and may have cleared the Decode entry.
					decodeArray = GetDecodeArray(imageObject, colorSpace, numColorComps, bpc);
				}

				// The steps below run only on Raw sample data, never on data kept as Jpeg or
				// Jpeg2000.
				if (imageFormat == PdfVisualImageFormat.Raw) {
					if (imageData != null) {
						// Data without strips is copied into a single-strip stream of height ×
						// stride bytes, because the later loops index Strips directly. Bytes the
						// read does not fill stay zero.
						if (imageData.Strips == null) {
							PdfImageStream newImageData = new PdfImageStream(stride, height);

							byte[] stripData = new byte[height * stride];

							int readLen = imageData.Read(stripData, 0, stripData.Length);
							newImageData.Write(stripData, 0, stripData.Length);
							imageData = newImageData;
							imageData.Position = 0;
						}

						// A Gray image whose data is three times the expected size holds RGB
						// triples. They are averaged with integer division, so (30, 60, 90)
						// becomes 60.
						if (imageData.Length == (height * stride * 3)
							&& colorSpace != null) {
							if (colorSpace.Type == PdfColorSpaceType.Gray) {
								imageData.Position = 0;
								PdfImageStream newImageData  = new PdfImageStream(stride, height);
								byte[] rgb = new byte[3];
								while (imageData.Read(rgb, 0, rgb.Length) == rgb.Length) {
									newImageData.WriteByte((byte)((rgb[0] + rgb[1] + rgb[2]) / 3));
								}
								imageData = newImageData;
								imageData.Position = 0;
							}
						}

						// Every byte of an image mask is inverted, swapping set and clear bits:
						// 10110000 becomes 01001111.
						if (isImageMask) {
							for (int i = 0; i < imageData.Strips.Length; i++) {
								for (int j = 0; j < imageData.Strips[i].Length; j++) {
									imageData.Strips[i][j] = (byte)(~imageData.Strips[i][j]);
								}
							}
						}

						// Indexed images get only the index-range remap and bypass ApplyDecode,
						// which works on 0..1 component ranges.
						if (colorSpace != null) {
							if (colorSpace.Type == PdfColorSpaceType.Indexed) {
								ApplyIndexedDecode(imageData, decodeArray, (1 << bpc) - 1);
								goto imageDecoded;
							}
						}

						ApplyDecode(imageData, decodeArray, numColorComps);
					}
				}
			}

			// Every path joins here, including the skipped and rendering-alternative paths. The
			// result uses the possibly updated width, height and color space.
			imageDecoded:

			pdfImage = new PdfVisualImage();

			pdfImage.CosStream = imageObject;
			pdfImage.ImageFormat = imageFormat;
			pdfImage.ImageStream = imageData;
			pdfImage.BitsPerComponent = bpc;
			pdfImage.ColorSpace = colorSpace;
			pdfImage.Width = width;
			pdfImage.Height = height;
			pdfImage.IsImageMask = isImageMask;
			pdfImage.ChromaKeyMask = mask;

			// A Mask stream is tried first and SMask second; a Mask array is not a stream and
			// falls through to SMask. The nested call runs with decodeMask false and isMask true,
			// so it does not recurse further and skips AdjustImage.
			if (decodeMask) {
				PdfCosStream maskCosStream = imageObject[PdfNames.Mask] as PdfCosStream;
				if (maskCosStream == null) {
					maskCosStream = imageObject[PdfNames.SMask] as PdfCosStream;
				}
				if (maskCosStream != null) {
					// The shared context's AlignStrideTo4Bytes is cleared for the nested call and
					// set back to this call's value afterwards, so the mask strip stays unpadded
					// for the mask helpers, which index tightly packed rows.
					if (alignStride && context != null) {
						context.AlignStrideTo4Bytes = false;
					}
					pdfImage.Mask = Decode(maskCosStream, true, false, true, context);
					if (context != null) {
						context.AlignStrideTo4Bytes = alignStride;
					}
				}
			}

			// Alpha split out of JPX data replaces any Mask or SMask image decoded above. It
			// becomes an 8-bit gray image of the same size that shares this CosStream.
			if (alphaMask != null) {
				PdfVisualImage maskImage = new PdfVisualImage();
				maskImage.CosStream = imageObject;
				maskImage.ImageStream = alphaMask;
				maskImage.BitsPerComponent = 8;
				maskImage.ColorSpace = PdfGrayColorSpace.Instance;
				maskImage.Width = width;
				maskImage.Height = height;

				pdfImage.Mask = maskImage;
			}

			// Only top-level images are adjusted. context is non-null here because
			// decodeForNextGenEngine requires it. AdjustImage can return null, so Decode can too.
			if (decodeForNextGenEngine && !isMask) {
				pdfImage = AdjustImage(pdfImage, decodeToBgra, context.DecodeForNextGenNativeEngine, alignStride, force32BitImages);
			}

			return pdfImage;
		}

		static PdfImageStream DecodeImageData(PdfCosStream imageObject, int stride, bool decodeJpeg, bool isJ2CMono, int nccmp, ref int width, ref int height) {
			// The original internal stream is not decoded directly; its clone is.
			PdfStream decodedImageData = imageObject.InternalStream.Clone();

			// When ShowForm is false, decoding starts at offset 0. When it is true, the clone
			// starts at the original stream's position as it stands after the filter arrays are
			// built.
			if (!imageObject.ShowForm) {
				decodedImageData.Position = 0;
			}

			PdfCosArray filters = new PdfCosArray();
			PdfCosArray filterParams = new PdfCosArray();

			Filter.BatchBuildTeltanex(imageObject, filters, filterParams);

			if (imageObject.ShowForm) {
				decodedImageData.Position = imageObject.InternalStream.Position;
			}

			PdfImageStream imageData = Filter.Register(decodedImageData, filters, filterParams, decodeJpeg, imageObject.ShowForm, isJ2CMono, nccmp, stride, ref width, ref height);

			// With ShowForm, the position reached by decoding is copied back to the original
			// stream, so the next reader of that shared stream starts after the consumed data.
			if (imageObject.ShowForm) {
				imageObject.InternalStream.Position = decodedImageData.Position;
			}

			return imageData;
		}

		/// <summary>
		/// Returns a fixed array of 64 slots, room for 32 min/max pairs; slots past nccmp × 2 stay
		/// 0.
		/// </summary>
		static double[] GetDecodeArray(PdfCosStream imageObject, PdfColorSpace colorSpace, int nccmp, int bpc) {
			double[] decodeArray = new double[64];

			PdfCosArray decode = imageObject[PdfNames.Decode] as PdfCosArray;

			// An explicit Decode array is copied up to nccmp × 2 values. Any missing values stay
			// 0.
			if (decode != null) {
				double[] decodeValues = decode.UnregisterSymbol();

				int len = Math.Min(nccmp * 2, decodeValues.Length);

				for (int i = 0; i < len; i++) {
					decodeArray[i] = decodeValues[i];
				}
			} else {
				// The default is [0, 1] per component, or [0, 2^bpc − 1] for Indexed; for example,
				// Indexed at 4 bpc gives [0, 15].
				int max;

				if (colorSpace != null
					&& colorSpace.Type == PdfColorSpaceType.Indexed) {
					max = (1 << bpc) - 1;
				} else {
					max = 1;
				}

				double maxValue = max;

				for (int i = 0; i < nccmp * 2; i++) {
					decodeArray[i] = ((i % 2) == 1) ? maxValue : 0;

				}
			}

			return decodeArray;
		}

		/// <summary>
		/// Returns null when Mask is not an array. Otherwise returns nccmp × 2 entries: with 3
		/// components and Mask [10 20 30 40] the result is [10, 20, 30, 40, 0, 0].
		/// </summary>
		static int[] GetChromaKeyMask(PdfCosStream imageObject, int nccmp)
		{
			int[] mask = null;

			PdfCosArray maskObj = imageObject[PdfNames.Mask] as PdfCosArray;

			if (maskObj != null) {
				int[] maskValues = maskObj.InsertEmulator();

				int len = Math.Min(maskValues.Length, nccmp * 2);

				mask = new int[nccmp * 2];

				for (int i = 0; i < len; i++) {
					mask[i] = maskValues[i];
				}
			}

			return mask;
		}

		static void ApplyIndexedDecode(PdfImageStream imageData, double[] ranges, int maxColorVal)
		{
			// Each bound is truncated to an integer and then scaled by 256 into fixed point with 8
			// fraction bits.
			int rangeL = (int)ranges[0] * 256;
			int rangeH = (int)ranges[1] * 256;

			int addVal = rangeL;
			int addInc = (rangeH - rangeL) / maxColorVal;

			// The identity range [0, maxColorVal] leaves the data untouched.
			if (rangeL != 0 || rangeH != maxColorVal * 256) {
				// At 1 bpc any other range is treated as the reversed range [1 0], and every byte
				// is inverted, flipping all packed indices.
				if (maxColorVal == 1) {
					for (int i = 0; i < imageData.Strips.Length; i++) {
						for (int j = 0; j < imageData.Strips[i].Length; j++) {
							imageData.Strips[i][j] = (byte)(~imageData.Strips[i][j]);
						}
					}
				} else {
					for (int i = 0; i < imageData.Strips.Length; i++) {
						for (int j = 0; j < imageData.Strips[i].Length; j++) {
							// Each byte v maps to (rangeL + ((v << 8) × addInc >> 8)) >> 8. For 8
							// bpc with Decode [255 0]: rangeL 65280 and addInc −256, so v = 0
							// gives 255 and v = 255 gives 0.
							imageData.Strips[i][j] = (byte)((addVal + ((((imageData.Strips[i][j]) << 8) * addInc) >> 8)) >> 8);
						}
					}
				}
			}
		}

		/// <summary>
		/// Remaps interleaved one-byte samples through per-component ranges scaled to 0..255.
		/// Component j of each pixel uses addVal[j] and addInc[j], so at most 32 components fit.
		/// </summary>
		static void ApplyDecode(PdfImageStream imageData, double[] ranges, int nccmp)
		{
			int[] addVal = new int[32];
			int[] addInc = new int[32];

			bool compOut = false;

			// Gray with Decode [1 0] gives addVal 255 and addInc −255, which marks the data for
			// rewriting. When every component keeps [0 1], nothing is rewritten.
			for (int j = 0; j < nccmp; j++) {
				int rangeL = (int)(ranges[j * 2] * 255);
				int rangeH = (int)(ranges[j * 2 + 1] * 255);

				addVal[j] = (int)(rangeL);
				addInc[j] = (int)(rangeH - rangeL);

				compOut = compOut || (rangeL != 0 || rangeH != 255);
			}

			if (compOut) {
				int pixelVal = 0;

				long spos = imageData.Position;

				// Bytes are rewritten in place, cycling through the components. Results above 255
				// are clamped, and the starting position is restored afterwards.
				while (imageData.Peek() != -1) {
					for (int j = 0; j < nccmp; j++) {
						pixelVal = imageData.Peek();
						pixelVal = addVal[j] + SymbolResolver.BatchBuildTeltanex(pixelVal, addInc[j]);
						if (pixelVal > (255)) {
							pixelVal = (255);
						}
						imageData.WriteByte((byte)pixelVal);
					}
				}

				imageData.Position = spos;
			}
		}

		/// <summary>
		/// Produces 3 bytes per pixel by rewinding the internal stream to 0 and passing it, with
		/// the new image stream, to NodeQueue.DisposeMethod with ListPage off.
		/// </summary>
		static PdfImageStream DecodeAlternativeForRendering(PdfCosStream imageObject, int width, int height)
		{
			PdfImageStream newImageData = new PdfImageStream(width * 3, height);

			imageObject.InternalStream.Position = 0;

			NodeQueue cr = new NodeQueue(imageObject);
			cr.ListPage = false;
			cr.DisposeMethod((Stream)imageObject.InternalStream, newImageData, true, false);

			return newImageData;
		}

		static bool IsAlternativeForRendering(PdfCosStream imageObject)
		{
			// The fallback is 0, so a missing BitsPerComponent entry fails the 8-bit test below.
			int bpc = imageObject.ChangeConnection(PdfNames.BitsPerComponent, 0);
			string colorSpace = imageObject.GetKeyValueAsString(PdfNames.ColorSpace, "");
			PdfCosArray filter = imageObject[PdfNames.Filter] as PdfCosArray;
			PdfCosArray decodeArray = imageObject[PdfNames.Decode] as PdfCosArray;

			bool hasFlateFilter = false;

			// A single filter name is wrapped into a one-element array so that both forms are
			// checked the same way.
			if (filter == null) {
				var filterName = imageObject[PdfNames.Filter] as PdfCosName;
				if (filterName != null) {
					filter = new PdfCosArray();
					filter.Add(filterName);
				}
			}

			// Only a chain of exactly one filter can match; longer chains leave hasFlateFilter
			// false.
			if (filter != null) {
				if (filter.Length == 1) {
					hasFlateFilter = (((PdfCosName)filter[0]).Value == ClientSettings.CloneDirectory(27138));
				}
			}
			
			bool noDecode = (decodeArray == null);


			// True only for 8 bpc, a ColorSpace name equal to one of the two configured names, the
			// single matching filter, and no Decode array.
			return (bpc == 8
				&& (colorSpace == ClientSettings.CloneDirectory(15455)
					|| colorSpace == ClientSettings.CloneDirectory(15476)))
				&& hasFlateFilter && noDecode;

		}

		/// <summary>
		/// Rewrites the decoded strip for the next-gen engine: palettes for low-depth gray,
		/// indexed, separation and single-component DeviceN, 3/4-byte pixels otherwise. It then
		/// merges a mask image or chroma key into the fourth byte, and returns null for unsupported
		/// depth and color-space pairs.
		/// </summary>
		static PdfVisualImage AdjustImage(PdfVisualImage pdfImage, bool toBgra, bool toNextGenNative, bool alignStride, bool force32BitImages) {
			int[] chromaKeyMask = pdfImage.ChromaKeyMask;
			
			// hasMask covers both a mask image and a chroma-key range. Several branches need
			// 4-byte pixels when it is set.
			bool hasMask = (pdfImage.Mask != null || chromaKeyMask != null);

			byte[] palette = null;
			PdfColorSpace colorSpace = pdfImage.ColorSpace;
			// A null color space, as with image masks, is handled as Gray.
			if (colorSpace == null) {
				colorSpace = PdfGrayColorSpace.Instance;
			}
			PdfColorSpaceType colorSpaceType = colorSpace.Type;

			// ICC spaces are unwrapped repeatedly until a non-ICC alternate is reached.
			while (colorSpaceType == PdfColorSpaceType.IccBased) {
				colorSpace = ((PdfIccColorSpace)colorSpace).AlternateColorSpace;
				colorSpaceType = colorSpace.Type;
			}
			switch (colorSpaceType) {
				case PdfColorSpaceType.Rgb:
				case PdfColorSpaceType.CalRgb:
					bool isPacked32BitImage = false;

					switch (pdfImage.BitsPerComponent) {
						// 16-bit RGB is reduced to 8 bits. The red/blue swap is done there only
						// when no mask follows, because AdjustRgbMask performs it itself; this way
						// it happens exactly once.
						case 16:
							pdfImage = Adjust16BppRgb(pdfImage, !hasMask && toBgra, alignStride);
							if (hasMask) {
								pdfImage = AdjustRgbMask(pdfImage, toBgra);
							}
							break;
						case 8:
							// A mask, or Force32BitImages, expands pixels to 4 bytes. Otherwise
							// rows are only padded when alignment is on, and left as they are when
							// it is off.
							if ((force32BitImages | hasMask) & !isPacked32BitImage) {
								pdfImage = AdjustRgbMask(pdfImage, toBgra);
							} else if (alignStride) {
								pdfImage = AdjustRgb(pdfImage, toBgra);
							}
							break;
						case 4:
							pdfImage = Adjust4BppRgb(pdfImage, toBgra, alignStride);
							break;
						case 1:
							pdfImage = Adjust1BppRgb(pdfImage, toBgra, alignStride);
							break;
						default:
							pdfImage = null;
							break;
					}
					break;
				case PdfColorSpaceType.Cmyk:
					// Only 8-bit CMYK is converted, to 4-byte pixels when a mask follows or 32-bit
					// output is forced, and to 3-byte pixels otherwise.
					if (pdfImage.BitsPerComponent == 8) {
						pdfImage = AdjustCmyk(pdfImage, hasMask || force32BitImages, toBgra, alignStride);

						// A four-pair CMYK chroma key is converted into six RGB values that
						// replace chromaKeyMask for the final mask pass. The four lower bounds are
						// converted as one color and the four upper bounds as another.
						if (chromaKeyMask != null && chromaKeyMask.Length == 8) {
							int[] chromaKeyMaskConv = new int[6];

							double[] c0 = new double[4];
							double r, g, b;

							r = 0;
							g = 0;
							b = 0;

							c0[0] = chromaKeyMask[0] / 255d;
							c0[1] = chromaKeyMask[1] / 255d;
							c0[2] = chromaKeyMask[2] / 255d;
							c0[3] = chromaKeyMask[3] / 255d;

							PdfColorUtility.ConvertCmykToRgb(c0, 0, ref r, ref g, ref b);
							
							chromaKeyMaskConv[0] = (int)(r * 255d + 0.5d);
							chromaKeyMaskConv[1] = (int)(g * 255d + 0.5d);
							chromaKeyMaskConv[2] = (int)(b * 255d + 0.5d);

							c0[0] = chromaKeyMask[4] / 255d;
							c0[1] = chromaKeyMask[5] / 255d;
							c0[2] = chromaKeyMask[6] / 255d;
							c0[3] = chromaKeyMask[7] / 255d;

							PdfColorUtility.ConvertCmykToRgb(c0, 0, ref r, ref g, ref b);

							chromaKeyMaskConv[3] = (int)(r * 255d + 0.5d);
							chromaKeyMaskConv[4] = (int)(g * 255d + 0.5d);
							chromaKeyMaskConv[5] = (int)(b * 255d + 0.5d);

							chromaKeyMask = chromaKeyMaskConv;
						}
					}
					else {
						pdfImage = null;
					}
					break;
				case PdfColorSpaceType.Gray:
				case PdfColorSpaceType.CalGray:
					switch (pdfImage.BitsPerComponent) {
						case 1:
							// Two opaque RGBA entries: index 0 is black and index 1 is white.
							palette = new byte[] { 0, 0, 0, 255, 255, 255, 255, 255 };
							// Chroma-key bounds are clamped to 1 and the matching palette entries
							// get alpha 0; Mask [1 1] makes white transparent. The key is then
							// cleared so that no chroma pass runs later.
							if (chromaKeyMask != null) {
								if (chromaKeyMask[0] > 1) {
									chromaKeyMask[0] = 1;
								}
								if (chromaKeyMask[1] > 1) {
									chromaKeyMask[1] = 1;
								}

								palette[chromaKeyMask[0] * 4 + 3] = (byte)0;
								palette[chromaKeyMask[1] * 4 + 3] = (byte)0;

								chromaKeyMask = null;
							}
							// With mask image data, pixels are expanded to 4-byte palette colors
							// so alpha can be merged. Without it, the palette is attached and the
							// 1-bit strip is kept.
							if (hasMask) {
								if (pdfImage.Mask != null) {
									if (pdfImage.Mask.ImageStream != null) {
										pdfImage = Apply1BppGrayMask(pdfImage, palette);
										break;
									}
								}
							}
							pdfImage.Palette = palette;
							if (alignStride) {
								pdfImage = FixStride(pdfImage);
							}
							break;
						case 2:
							// Four opaque gray levels, i × 85.
							palette = new byte[] { 0, 0, 0, 255, 85, 85, 85, 255, 170, 170, 170, 255, 255, 255, 255, 255 };
							pdfImage.Palette = palette;
							if (alignStride) {
								pdfImage = FixStride(pdfImage);
							}
							break;
						case 4:
							// Sixteen opaque gray levels, i × 17, so index 15 maps to 255.
							palette = new byte[] { 0, 0, 0, 255, 17, 17, 17, 255, 34, 34, 34, 255, 51, 51, 51, 255, 68, 68, 68, 255, 85, 85, 85, 255,
							102, 102, 102, 255, 119, 119, 119, 255, 136, 136, 136, 255, 153, 153, 153, 255, 170, 170, 170, 255, 187, 187, 187, 255,
							204, 204, 204, 255, 221, 221, 221, 255, 238, 238, 238, 255, 255, 255, 255, 255 };

							if (hasMask) {
								if (pdfImage.Mask != null && pdfImage.Mask.ImageStream != null) {
									pdfImage = Apply4BppGrayMask(pdfImage, palette);
									break;
								}
							}

							pdfImage.Palette = palette;
							if (alignStride) {
								pdfImage = FixStride(pdfImage);
							}
							break;
						case 8:
						case 16:
							// 16-bit gray keeps the first (high-order) byte of each sample before
							// taking the 8-bit path.
							if (pdfImage.BitsPerComponent == 16) {
								pdfImage = Fix16BitsPerPixelImage(pdfImage, alignStride);
							}
							// Identity gray ramp: entry i is (i, i, i, 255).
							palette = new byte[1024];
							int offset = 0;
							for (int i = 0; i < 256; i++) {
								offset = i * 4;
								palette[offset] = palette[offset + 1] = palette[offset + 2] = (byte)i;
								palette[offset + 3] = (byte)255;
							}

							// With a mask, pixels are expanded to 4 bytes, and a gray chroma key
							// is repeated into six entries for the RGBA chroma pass.
							if (hasMask) {
								pdfImage = Apply8BppGrayMask(pdfImage, palette);
								if (chromaKeyMask != null) {
									chromaKeyMask = new int[] { chromaKeyMask[0], chromaKeyMask[0], chromaKeyMask[0], chromaKeyMask[1], chromaKeyMask[1], chromaKeyMask[1] };
								}
							} else {
								pdfImage.Palette = palette;
								if (alignStride) {
									pdfImage = FixStride(pdfImage);
								}
							}
							break;
						default:
							pdfImage = null;
							break;
					}
					break;
				case PdfColorSpaceType.Indexed:
					// insertedHasMask records whether a chroma key exists. Without one, the
					// sentinel range {256, 256} matches no index from 0 to 255, so every entry
					// stays opaque.
					bool insertedHasMask = (chromaKeyMask != null);

					if (chromaKeyMask == null) {
						chromaKeyMask = new int[] { 256, 256 };
					}

					int transparentStart = 0;

					PdfIndexedColorSpace indexedColorSpace = colorSpace as PdfIndexedColorSpace;

					indexedColorSpace.Init();

					byte[] rgbValues = indexedColorSpace.RgbColorTable;

					int rPos = 0;
					int len = indexedColorSpace.ColorCount;

					// At most 256 entries are filled: the fewest of 256, ColorCount and the RGB
					// table length divided by 3. Unfilled entries stay zero, which is transparent
					// black.
					len = Math.Min(256, Math.Min(len, rgbValues.Length / 3));

					palette = new byte[1024];
					len *= 4;
					for (int i = 0; i < len; i += 4) {
						Buffer.BlockCopy(rgbValues, rPos, palette, i, 3);
						// Indices inside the inclusive chroma range get alpha 0; Mask [3 5] makes
						// entries 3, 4 and 5 transparent.
						if (transparentStart >= chromaKeyMask[0] && (transparentStart <= chromaKeyMask[1])) {
							palette[i + 3] = (byte)0;
						} else {
							palette[i + 3] = (byte)255;
						}

						rPos += 3;
						transparentStart++;
					}


					// Expansion happens only for a mask image without a chroma key. The palette is
					// swapped to BGR first because the expanded pixels are copied straight from
					// it.
					if (hasMask && !insertedHasMask) {
						if (toBgra) {
							for (int i = 0; i < (palette.Length / 4); i++) {
								byte t = palette[i * 4];
								palette[i * 4] = palette[i * 4 + 2];
								palette[i * 4 + 2] = t;
							}
						}

						switch (pdfImage.BitsPerComponent) {
							case 1:
								pdfImage = Apply1BppGrayMask(pdfImage, palette);
								break;
							case 2:
								pdfImage = Apply2BppGrayMask(pdfImage, palette);
								break;
							case 4:
								pdfImage = Apply4BppGrayMask(pdfImage, palette);
								break;
							case 8:
								pdfImage = Apply8BppGrayMask(pdfImage, palette);
								break;
						}
					} else {
						// When a chroma key exists, transparency lives only in the palette alpha.
						// hasMask is cleared, so the final merge is skipped even if a mask image
						// is present.
						pdfImage.ChromaKeyMask = null;
						hasMask = false;
						pdfImage.Palette = palette;

						if (alignStride) {
							pdfImage = FixStride(pdfImage);
						}
					}
					break;

				case PdfColorSpaceType.Separation:
					PdfSeparationColorSpace separationColorSpace = colorSpace as PdfSeparationColorSpace;
					double[] clrComponents = new double[1];

					// 1 bpc gets a two-entry palette for tints 0 and 1, and 8 bpc gets 256 tints.
					// Any other depth leaves palette null.
					switch (pdfImage.BitsPerComponent) {
						case 1:
							palette = new byte[8];
							clrComponents[0] = 0;
							separationColorSpace.ConvertToRgb(clrComponents, 0, palette, 0);
							palette[3] = (byte)255;

							clrComponents[0] = 1;
							separationColorSpace.ConvertToRgb(clrComponents, 0, palette, 4);
							palette[7] = (byte)255;
							break;
						case 8:
							palette = new byte[1024];

							for (int i = 0; i < 256; i++) {
								clrComponents[0] = i / 255.0;
								separationColorSpace.ConvertToRgb(clrComponents, 0, palette, i * 4);
								palette[i * 4 + 3] = (byte)255;
							}
							break;
					}

					// With a mask, the image is always expanded as one palette index per byte,
					// whatever the bit depth.
					if (hasMask) {
						pdfImage = Apply8BppGrayMask(pdfImage, palette);
					} else {
						pdfImage.Palette = palette;
						if (alignStride) {
							pdfImage = FixStride(pdfImage);
						}
					}
					break;

				case PdfColorSpaceType.DeviceN:
					PdfDeviceNColorSpace deviceNColorSpace = colorSpace as PdfDeviceNColorSpace;
					double[] clrComps = new double[deviceNColorSpace.ColorComponentCount];

					palette = new byte[1024];

					// A single-component DeviceN image gets a 256-tint palette; multi-component
					// data is converted to RGB pixels below.
					if (deviceNColorSpace.ColorComponentCount == 1) {
						for (int i = 0; i < 256; i++) {
							clrComps[0] = i / 255d;
							deviceNColorSpace.ConvertToRgb(clrComps, 0, palette, i * 4);
							palette[i * 4 + 3] = (byte)255;
						}

						if (hasMask) {
							pdfImage = Apply8BppGrayMask(pdfImage, palette);
						} else {
							pdfImage.Palette = palette;
							if (alignStride) {
								pdfImage = FixStride(pdfImage);
							}
						}
					} else {
						// Each pixel of numComps bytes becomes 3 bytes, or 4 when a mask follows.
						// Rows are not padded.
						deviceNColorSpace.PrepareForImageColorConversion();

						int width = pdfImage.Width, height = pdfImage.Height;
						byte[] swValues = ((PdfImageStream)pdfImage.ImageStream).Strips[0];
						int cmpCount = hasMask ? 4 : 3;
						byte[] newImageData = new byte[width * height * cmpCount];

						int numComps = deviceNColorSpace.ColorComponentCount;
						for (int i = 0; i < height; i++) {
							for (int j = 0; j < width; j++) {
								int pOff = (i * width + j) * numComps;
								// The last byte of each output pixel is preset to 255. With 4-byte
								// output this is opaque alpha for the later mask merge.
								newImageData[(i * width + j) * cmpCount + (cmpCount - 1)] = 255;
								deviceNColorSpace.ConvertImageSamplesToRgb(swValues, pOff, numComps, newImageData, (i * width + j) * cmpCount);
							}
						}
						((PdfImageStream)pdfImage.ImageStream).Strips[0] = newImageData;
					}
					break;
				case PdfColorSpaceType.Lab:
					if (pdfImage.BitsPerComponent == 8) {
						// Only 8-bit Lab is converted; other depths give null.
						pdfImage = AdjustLab(pdfImage, hasMask || force32BitImages, toBgra, alignStride);
					} else {
						pdfImage = null;
					}
					break;

				default:
					pdfImage = null;
					break;
			}

			// The mask image is merged into the fourth byte according to its bit depth; other
			// depths are left as they are. Without one, the chroma key clears alpha instead. Both
			// need 4-byte pixels.
			if (hasMask) {
				if (pdfImage != null) {
					if (pdfImage.Mask != null && pdfImage.Mask.ImageStream != null) {
						switch (pdfImage.Mask.BitsPerComponent) {
							case 1:
								pdfImage = Apply1BppBitMask(pdfImage, toNextGenNative);
								break;
							case 8:
								pdfImage = Apply8BppBitMask(pdfImage);
								break;
							case 16:
								pdfImage = Apply16BppBitMask(pdfImage);
								break;
						}
					}
					else if (chromaKeyMask != null) {
						pdfImage = ApplyChromaKeyMask(pdfImage, chromaKeyMask);
					}
				}
			}

			return pdfImage;
		}

		/// <summary>
		/// Expands packed RGB to RGBA with alpha 255, stepping through the strip 3 bytes at a time.
		/// The input must have no row padding.
		/// </summary>
		static PdfVisualImage AdjustRgbMask(PdfVisualImage pdfImage, bool toBgra) {
			PdfImageStream fiStream = pdfImage.ImageStream as PdfImageStream;
			byte[] str0 = fiStream.Strips[0];
			byte[] imageData = new byte[pdfImage.Width * pdfImage.Height * 4];

			int i = 0;
			for (int j = 0; j < str0.Length; j += 3) {
				Buffer.BlockCopy(str0, j, imageData, i, 3);
				imageData[i + 3] = 255;
				i += 4;
			}
			fiStream.Strips[0] = imageData;

			if (toBgra) {
				for (int j = 0; j < imageData.Length; j += 4) {
					byte t = imageData[j];
					imageData[j] = imageData[j + 2];
					imageData[j + 2] = t;
				}
			}
			return pdfImage;
		}

		/// <summary>
		/// Keeps the first byte of each 16-bit sample. Source rows are width × 6 bytes, and output
		/// rows are width × 3 bytes, padded to a multiple of 4 when aligned (width 5 gives 15, then
		/// 16).
		/// </summary>
		static PdfVisualImage Adjust16BppRgb(PdfVisualImage pdfImage, bool toBgra, bool alignStride) {
			PdfImageStream fiStream = pdfImage.ImageStream as PdfImageStream;
			byte[] str0 = fiStream.Strips[0];

			int stride = pdfImage.Width * 6;
			int stride1 = pdfImage.Width * 3;
			if (alignStride) {
				stride1 = ((stride1 + 3) / 4) * 4; //align stride to 4 bytes
			}

			byte[] imageData = new byte[stride1 * pdfImage.Height];

			int str0Idx, str1Idx;
			for (int y = 0; y < pdfImage.Height; y++) {
				for (int x = 0; x < pdfImage.Width; x++) {
					str0Idx = y * stride + 6 * x;
					str1Idx = y * stride1 + 3 * x;
					imageData[str1Idx] = str0[str0Idx];
					imageData[str1Idx + 1] = str0[str0Idx + 2];
					imageData[str1Idx + 2] = str0[str0Idx + 4];
				}
			}

			fiStream.Strips[0] = imageData;
			pdfImage.BitsPerComponent = 8;

			if (toBgra) {
				byte t;
				for (int y = 0; y < pdfImage.Height; y++) {
					for (int x = 0; x < pdfImage.Width; x++) {
						str1Idx = y * stride1 + 3 * x;
						t = imageData[str1Idx];
						imageData[str1Idx] = imageData[str1Idx + 2];
						imageData[str1Idx + 2] = t;
					}
				}
			}
			return pdfImage;
		}

		/// <summary>
		/// Unpacks three 4-bit samples per pixel; source rows are ceil(width × 3 / 2) bytes. Two
		/// pixels share 3 bytes, so even pixels start at a high nibble and odd pixels at a low
		/// nibble.
		/// </summary>
		static PdfVisualImage Adjust4BppRgb(PdfVisualImage pdfImage, bool toBgra, bool alignStride) {
			PdfImageStream fiStream = pdfImage.ImageStream as PdfImageStream;
			byte[] str0 = fiStream.Strips[0];

			int stride = (pdfImage.Width * 3 + 1) / 2;
			int stride1 = pdfImage.Width * 3;
			if (alignStride) {
				stride1 = ((stride1 + 3) / 4) * 4; //align stride to 4 bytes
			}

			byte[] imageData = new byte[stride1 * pdfImage.Height];

			int str0Idx, str1Idx;
			bool oddPixel;
			byte rv, gv, bv;
			for (int y = 0; y < pdfImage.Height; y++) {
				str0Idx = y * stride;
				oddPixel = false;
				for (int x = 0; x < pdfImage.Width; x++) {
					if (oddPixel) {
						// Odd pixel: red is the low nibble of the shared byte, and green and blue
						// fill the next byte. Multiplying by 17 maps 0..15 onto 0..255 (15 × 17 =
						// 255).
						rv = (byte)((str0[str0Idx] & 15) * 17);
						gv = (byte)(((str0[str0Idx + 1] >> 4) & 15) * 17);
						bv = (byte)((str0[str0Idx + 1] & 15) * 17);
						str0Idx++;
					} else {
						// Even pixel: red and green fill the current byte, and blue is the high
						// nibble of the next. The index advances only once, leaving the low nibble
						// for the odd pixel.
						rv = (byte)(((str0[str0Idx] >> 4) & 15) * 17);
						gv = (byte)((str0[str0Idx] & 15) * 17);
						bv = (byte)(((str0[str0Idx + 1] >> 4) & 15) * 17);
					}
					str0Idx++;
					oddPixel = !oddPixel;

					str1Idx = y * stride1 + 3 * x;
					imageData[str1Idx] = rv;
					imageData[str1Idx + 1] = gv;
					imageData[str1Idx + 2] = bv;
				}
			}

			fiStream.Strips[0] = imageData;

			if (toBgra) {
				byte t;
				for (int y = 0; y < pdfImage.Height; y++) {
					for (int x = 0; x < pdfImage.Width; x++) {
						str1Idx = y * stride1 + 3 * x;
						t = imageData[str1Idx];
						imageData[str1Idx] = imageData[str1Idx + 2];
						imageData[str1Idx + 2] = t;
					}
				}
			}
			return pdfImage;
		}

		/// <summary>
		/// Reads three single bits per pixel, maps each to 0 or 255, and writes 3-byte pixels into
		/// rows padded when alignment is on.
		/// </summary>
		static PdfVisualImage Adjust1BppRgb(PdfVisualImage pdfImage, bool toBgra, bool alignStride) {
			PdfImageStream fiStream = pdfImage.ImageStream as PdfImageStream;

			int stride1 = pdfImage.Width * 3;
			if (alignStride) {
				stride1 = ((stride1 + 3) / 4) * 4; //align stride to 4 bytes
			}

			byte[] imageData = new byte[stride1 * pdfImage.Height];

			int str1Idx;
			byte rv, gv, bv;
			BitStreamReader br = new BitStreamReader(new PdfMemoryStream(fiStream.Strips[0]));
			for (int y = 0; y < pdfImage.Height; y++) {
				// The reader's Init is called at the start of every row.
				br.Init();
				for (int x = 0; x < pdfImage.Width; x++) {
					rv = (byte)(br.ReadBits(1) * 255);
					gv = (byte)(br.ReadBits(1) * 255);
					bv = (byte)(br.ReadBits(1) * 255);
					str1Idx = y * stride1 + 3 * x;
					imageData[str1Idx] = rv;
					imageData[str1Idx + 1] = gv;
					imageData[str1Idx + 2] = bv;
				}
			}
			fiStream.Strips[0] = imageData;

			if (toBgra) {
				byte t;
				for (int y = 0; y < pdfImage.Height; y++) {
					for (int x = 0; x < pdfImage.Width; x++) {
						str1Idx = y * stride1 + 3 * x;
						t = imageData[str1Idx];
						imageData[str1Idx] = imageData[str1Idx + 2];
						imageData[str1Idx + 2] = t;
					}
				}
			}
			return pdfImage;
		}

		/// <summary>
		/// Pads 8-bit RGB rows to a multiple of 4 bytes, copying rows only when padding is needed,
		/// then optionally swaps red and blue.
		/// </summary>
		static PdfVisualImage AdjustRgb(PdfVisualImage pdfImage, bool toBgra) {
			PdfImageStream fiStream = pdfImage.ImageStream as PdfImageStream;

			int fiStride = (pdfImage.Width * 3 + 3) / 4 * 4;
			int siStride = pdfImage.Width * 3;

			if (fiStride != siStride) {
				byte[] fiStrip = fiStream.Strips[0];
				byte[] newImageData = new byte[fiStride * pdfImage.Height];

				for (int i = 0; i < pdfImage.Height; i++) {
					Buffer.BlockCopy(fiStrip, i * siStride, newImageData, i * fiStride, siStride);
				}

				fiStream.Strips[0] = newImageData;
			}

			if (toBgra) {
				byte[] imageData = fiStream.Strips[0];
				byte t;
				for (int i = 0; i < pdfImage.Height; i++) {
					// The swap covers the width × 3 pixel bytes of each row and never touches
					// padding.
					for (int j = 0; j < siStride; j += 3) {
						int idx1 = i * fiStride + j;
						t = imageData[idx1];
						imageData[idx1] = imageData[idx1 + 2];
						imageData[idx1 + 2] = t;
					}
				}
			}

			return pdfImage;
		}

		/// <summary>
		/// Reduces 16-bit gray to 8 bits by keeping the first byte of each 2-byte sample,
		/// optionally padding rows, and sets BitsPerComponent to 8.
		/// </summary>
		static PdfVisualImage Fix16BitsPerPixelImage(PdfVisualImage pdfImage, bool alignStride) {
			PdfImageStream fiStream = pdfImage.ImageStream as PdfImageStream;
			byte[] str0 = fiStream.Strips[0];
			int srcStride = pdfImage.Width * 2;
			int mask8BpcStride = pdfImage.Width;
			if (alignStride) {
				mask8BpcStride = ((mask8BpcStride + 3) / 4) * 4;
			}
			byte[] newStrip = new byte[mask8BpcStride * pdfImage.Height];
			int idx1, idx2;
			for (int i = 0; i < pdfImage.Height; i++) {
				for (int j = 0; j < pdfImage.Width; j++) {
					idx2 = i * srcStride + 2 * j;
					idx1 = i * mask8BpcStride + j;
					newStrip[idx1] = str0[idx2];
				}
			}

			fiStream.Strips[0] = newStrip;
			pdfImage.BitsPerComponent = 8;

			return pdfImage;
		}

		/// <summary>
		/// Expands packed 1-bit indices into unpadded 4-byte palette entries. Source rows are
		/// ceil(width / 8) bytes.
		/// </summary>
		static PdfVisualImage Apply1BppGrayMask(PdfVisualImage pdfImage, byte[] palette) {
			PdfImageStream fiStream = pdfImage.ImageStream as PdfImageStream;
			byte[] str0 = fiStream.Strips[0];
			byte[] imageData = new byte[pdfImage.Width * pdfImage.Height * 4];
			int str0Stride = (pdfImage.Width + 7) / 8;
			int pix = 0;
			for (int i = 0; i < pdfImage.Height; i++) {
				for (int j = 0; j < pdfImage.Width; j++) {
					// Bits are read most significant first: pixel 10 uses byte 1, shifted right by
					// 7 − 2 = 5.
					pix = (str0[i * str0Stride + j / 8] >> 7 - (j % 8)) & 1;
					Buffer.BlockCopy(palette, 4 * pix, imageData, 4 * (i * pdfImage.Width + j), 4);

				}
			}

			fiStream.Strips[0] = imageData;

			return pdfImage;
		}

		/// <summary>
		/// Expands 2-bit indices, four per byte, high bits first: pixel 5 uses byte 1, shifted
		/// right by 4.
		/// </summary>
		static PdfVisualImage Apply2BppGrayMask(PdfVisualImage pdfImage, byte[] palette) {
			PdfImageStream fiStream = pdfImage.ImageStream as PdfImageStream;
			byte[] str0 = fiStream.Strips[0];
			byte[] imageData = new byte[pdfImage.Width * pdfImage.Height * 4];
			int str0Stride = (pdfImage.Width + 3) / 4;
			int pix = 0;
			for (int i = 0; i < pdfImage.Height; i++) {
				for (int j = 0; j < pdfImage.Width; j++) {
					pix = (str0[i * str0Stride + j / 4] >> 6 - ((j % 4) * 2)) & 3;
					Buffer.BlockCopy(palette, 4 * pix, imageData, 4 * (i * pdfImage.Width + j), 4);

				}
			}

			fiStream.Strips[0] = imageData;

			return pdfImage;
		}

		/// <summary>
		/// Expands 4-bit indices, two per byte: even pixels use the high nibble and odd pixels the
		/// low one.
		/// </summary>
		static PdfVisualImage Apply4BppGrayMask(PdfVisualImage pdfImage, byte[] palette) {
			PdfImageStream fiStream = pdfImage.ImageStream as PdfImageStream;
			byte[] str0 = fiStream.Strips[0];
			byte[] imageData = new byte[pdfImage.Width * pdfImage.Height * 4];
			int str0Stride = (pdfImage.Width + 1) / 2;
			int pix = 0;
			for (int i = 0; i < pdfImage.Height; i++) {
				for (int j = 0; j < pdfImage.Width; j++) {
					pix = (str0[i * str0Stride + j / 2] >> 4 - ((j % 2) * 4)) & 15;
					Buffer.BlockCopy(palette, 4 * pix, imageData, 4 * (i * pdfImage.Width + j), 4);

				}
			}

			fiStream.Strips[0] = imageData;

			return pdfImage;
		}

		/// <summary>
		/// Each source byte indexes a palette entry. The loop follows the source length, so
		/// unpadded rows are expected, and any pixels the source does not cover stay zero.
		/// </summary>
		static PdfVisualImage Apply8BppGrayMask(PdfVisualImage pdfImage, byte[] palette) {
			PdfImageStream fiStream = pdfImage.ImageStream as PdfImageStream;
			byte[] str0 = fiStream.Strips[0];
			byte[] imageData = new byte[pdfImage.Width * pdfImage.Height * 4];
			for (int i = 0; i < str0.Length; i++) {
				Buffer.BlockCopy(palette, 4 * str0[i], imageData, 4 * i, 4);
			}

			fiStream.Strips[0] = imageData;

			return pdfImage;
		}

		/// <summary>
		/// Pads packed palette rows to a multiple of 4 bytes; at 1 bpc and width 20, 3 bytes become
		/// 4. An unlisted depth gives stride 0, which already matches, so nothing changes.
		/// </summary>
		static PdfVisualImage FixStride(PdfVisualImage pdfImage) {
			int stride;

			switch (pdfImage.BitsPerComponent) {
				default:
					stride = 0;
					break;
				case 8:
					stride = pdfImage.Width;
					break;
				case 1:
					stride = (pdfImage.Width + 7) / 8;
					break;
				case 2:
					stride = (pdfImage.Width + 3) / 4;
					break;
				case 4:
					stride = (pdfImage.Width + 1) / 2;
					break;
			}

			int strideCorrected = ((stride + 3) / 4) * 4;

			if (stride != strideCorrected) {
				PdfImageStream fiStream = pdfImage.ImageStream as PdfImageStream;
				byte[] str0 = fiStream.Strips[0];

				byte[] newImageData = new byte[strideCorrected * pdfImage.Height];

				for (int i = 0; i < pdfImage.Height; i++) {
					Buffer.BlockCopy(str0, i * stride, newImageData, i * strideCorrected, stride);
				}

				fiStream.Strips[0] = newImageData;
			}

			return pdfImage;
		}

		static PdfVisualImage AdjustCmyk(PdfVisualImage pdfImage, bool first4Byte, bool toBgra, bool alignStride) {
			PdfImageStream fiStream = pdfImage.ImageStream as PdfImageStream;

			int width = pdfImage.Width;
			int height = pdfImage.Height;

			// first4Byte selects 4-byte output with opaque alpha; alignment applies only to 3-byte
			// output.
			int cmpCount = first4Byte ? 4 : 3;
			byte[] rgb = new byte[cmpCount];

			if (first4Byte) {
				rgb[3] = (byte)255;
			}

			int strideDest = width * cmpCount;

			if (alignStride && !first4Byte) {
				strideDest = ((width * 3 + 3) / 4) * 4;
			}

			byte[] imageData = new byte[strideDest * height];

			int strideSrc = width * 4;

			int srcPixelPos;
			int dstPixelPos;

			byte[] srcData = fiStream.Strips[0];

			double[] srcDataComps = new double[4];

			double rn, gn, bn;

			rn = gn = bn = 0;

			for (int y = 0; y < height; y++) {
				srcPixelPos = y * strideSrc;
				dstPixelPos = y * strideDest;

				int xPosSrc = 0;
				int xPosDst = 0;

				while (xPosSrc < strideSrc) {
					srcDataComps[0] = srcData[srcPixelPos + xPosSrc] / 255d;
					srcDataComps[1] = srcData[srcPixelPos + xPosSrc + 1] / 255d;
					srcDataComps[2] = srcData[srcPixelPos + xPosSrc + 2] / 255d;
					srcDataComps[3] = srcData[srcPixelPos + xPosSrc + 3] / 255d;

					// CMYK bytes are scaled to 0..1, converted, and rounded back to bytes. Source
					// rows are taken as width × 4 bytes with no padding.
					PdfColorUtility.ConvertCmykToRgb(srcDataComps, 0, ref rn, ref gn, ref bn);

					rgb[0] = (byte)(rn * 255d + 0.5d);
					rgb[1] = (byte)(gn * 255d + 0.5d);
					rgb[2] = (byte)(bn * 255d + 0.5d);

					Buffer.BlockCopy(rgb, 0, imageData, dstPixelPos + xPosDst, cmpCount);

					xPosSrc += 4;
					xPosDst += cmpCount;
				}
			}

			if (toBgra) {
				int pos;
				byte t;
				int count = (width) * cmpCount;
				for (int y = 0; y < height; y++) {
					dstPixelPos = y * strideDest;
					int xPos = 0;
					while (xPos < count) {
						pos = dstPixelPos + xPos;
						t = imageData[pos];
						imageData[pos] = imageData[pos + 2];
						imageData[pos + 2] = t;
						xPos += cmpCount;
					}
				}
			}

			fiStream.Strips[0] = imageData;

			return pdfImage;
		}

		static PdfVisualImage AdjustLab(PdfVisualImage pdfImage, bool first4Byte, bool toBgra, bool alignStride) {
			PdfImageStream fiStream = pdfImage.ImageStream as PdfImageStream;

			int width = pdfImage.Width;
			int height = pdfImage.Height;

			int cmpCount = first4Byte ? 4 : 3;
			byte[] rgb = new byte[cmpCount];

			if (first4Byte) {
				rgb[3] = (byte)255;
			}

			int strideDest = width * cmpCount;

			if (alignStride && !first4Byte) {
				strideDest = ((width * 3 + 3) / 4) * 4;
			}

			byte[] imageData = new byte[strideDest * height];

			int strideSrc = width * 3;

			int srcPixelPos;
			int dstPixelPos;

			byte[] srcData = fiStream.Strips[0];

			double[] srcDataComps = new double[3];

			// A new default Lab space is used for the conversion, not the image's own color-space
			// object.
			PdfLabColorSpace labColorSpace = new PdfLabColorSpace();

			for (int y = 0; y < height; y++) {
				srcPixelPos = y * strideSrc;
				dstPixelPos = y * strideDest;

				int xPosSrc = 0;
				int xPosDst = 0;

				while (xPosSrc < strideSrc) {
					// L is scaled from 0..255 to 0..100, and a and b are shifted by −128; bytes
					// (255, 128, 128) become L 100, a 0, b 0.
					srcDataComps[0] = srcData[srcPixelPos + xPosSrc] / 255d * 100;
					srcDataComps[1] = srcData[srcPixelPos + xPosSrc + 1] - 128;
					srcDataComps[2] = srcData[srcPixelPos + xPosSrc + 2] - 128;

					labColorSpace.ConvertToRgb(srcDataComps, 0, rgb, 0);

					Buffer.BlockCopy(rgb, 0, imageData, dstPixelPos + xPosDst, cmpCount);

					xPosSrc += 3;
					xPosDst += cmpCount;
				}
			}

			if (toBgra) {
				int pos;
				byte t;
				int count = (width) * cmpCount;
				for (int y = 0; y < height; y++) {
					dstPixelPos = y * strideDest;
					int xPos = 0;
					while (xPos < count) {
						pos = dstPixelPos + xPos;
						t = imageData[pos];
						imageData[pos] = imageData[pos + 2];
						imageData[pos + 2] = t;
						xPos += cmpCount;
					}
				}
			}

			fiStream.Strips[0] = imageData;

			return pdfImage;

		}

		static PdfVisualImage ApplyChromaKeyMask(PdfVisualImage pdfImage, int[] cMask) {
			byte[] str0 = ((PdfImageStream)pdfImage.ImageStream).Strips[0];

			// Clears alpha on every 4-byte pixel whose three channels all fall within their
			// inclusive [min, max] pairs; [0, 10, 0, 10, 0, 10] makes near-black pixels
			// transparent.
			for (int i = 0; i < str0.Length; i += 4) {
				if ((str0[i] >= cMask[0] && str0[i] <= cMask[1])
					&& (str0[i + 1] >= cMask[2] && str0[i + 1] <= cMask[3])
					&& (str0[i + 2] >= cMask[4] && str0[i + 2] <= cMask[5])) {
					str0[i + 3] = (byte)(0);
				}
			}
			return pdfImage;
		}

		static PdfVisualImage Apply1BppBitMask(PdfVisualImage pdfImage, bool toNextGenNative) {
			PdfImageStream fiStream = pdfImage.ImageStream as PdfImageStream;
			byte[] str0 = fiStream.Strips[0];

			byte[] str1 = ((PdfImageStream)pdfImage.Mask.ImageStream).Strips[0];

			int pxHeight = pdfImage.Height;
			int pxWidth = pdfImage.Width;

			int iPosStride;

			bool newBitmap = false;

			// Makes the image and its 1-bit mask the same size before the alpha copy.
			if (pxWidth != pdfImage.Mask.Width || pxHeight != pdfImage.Mask.Height) {
				// If the image is larger in either dimension, the mask is resampled to the image
				// size as 8-bit alpha.
				if (pxWidth > pdfImage.Mask.Width || pxHeight > pdfImage.Mask.Height) {
					str1 = ResampleBitMask(str1, pdfImage.Mask.Width, pdfImage.Mask.Height, pxWidth, pxHeight);
					newBitmap = true;
				} else if (pxWidth < pdfImage.Mask.Width || pxHeight < pdfImage.Mask.Height) {
					if (pxWidth < 16 || pxHeight < 16) { // Avoid blurry images in small sizes
						str0 = Enlarge(str0, pxWidth, pxHeight, pdfImage.Mask.Width, pdfImage.Mask.Height);
					} else {
						str0 = Downsample(str0, pxWidth, pxHeight, pdfImage.Mask.Width, pdfImage.Mask.Height);
					}

					fiStream.Strips[0] = str0;

					pxWidth = pdfImage.Width = pdfImage.Mask.Width;
					pxHeight = pdfImage.Height = pdfImage.Mask.Height;
				} else {
					str1 = ResampleBitMask(str1, pdfImage.Mask.Width, pdfImage.Mask.Height, pxWidth, pxHeight);
					newBitmap = true;
				}
			}

			// A resampled mask already holds one alpha byte per pixel. An original mask is
			// unpacked bit by bit, most significant first, with a set bit giving 255.
			if (newBitmap) {
				for (int y = 0; y < pxHeight; y++) {
					iPosStride = y * pxWidth;

					for (int x = 0; x < pxWidth; x++) {
						str0[(iPosStride + x) * 4 + 3] = str1[iPosStride + x];
					}
				}
			} else {
				int str1Stride = (pxWidth + 7) / 8;

				int mask;
				int b1Pos;

				for (int y = 0; y < pxHeight; y++) {
					iPosStride = y * pxWidth;

					b1Pos = y * str1Stride;

					for (int x = 0; x < pxWidth; x++) {
						mask = str1[b1Pos + x / 8];

						str0[(iPosStride + x) * 4 + 3] = (byte)(255 * ((mask >> 7 - (x % 8)) & 1));
					}
				}
			}			

			// The mask is removed from the image only when the sizes match; after resampling it
			// stays attached.
			if (pxWidth == pdfImage.Mask.Width) {
				if (pxHeight == pdfImage.Mask.Height) {
					int str1Stride = (pxWidth + 7) / 8;

					int mask;
					int b1Pos;

					for (int y = 0; y < pxHeight; y++) {
						iPosStride = y * pxWidth;

						b1Pos = y * str1Stride;

						for (int x = 0; x < pxWidth; x++) {
							mask = str1[b1Pos + x / 8];

							str0[(iPosStride + x) * 4 + 3] = (byte)(255 * ((mask >> 7 - (x % 8)) & 1));
						}
					}
					pdfImage.Mask = null;
				}
			}

			return pdfImage;
		}

		static PdfVisualImage Apply8BppBitMask(PdfVisualImage pdfImage) {
			PdfImageStream fiStream = pdfImage.ImageStream as PdfImageStream;
			byte[] str0 = fiStream.Strips[0];

			byte[] str1 = ((PdfImageStream)pdfImage.Mask.ImageStream).Strips[0];

			int pxHeight = pdfImage.Height;
			int pxWidth = pdfImage.Width;

			int stride;

			// Same-size handling for 8-bit masks, in one of three ways: resample the mask,
			// replicate a 1×1 image, or enlarge the image.
			if (pxWidth != pdfImage.Mask.Width || pxHeight != pdfImage.Mask.Height) {
				// An image larger in either dimension gets the mask resampled bilinearly to its
				// size.
				if (pxWidth > pdfImage.Mask.Width || pxHeight > pdfImage.Mask.Height) {
					str1 = ResampleGrayscale(str1, pdfImage.Mask.Width, pdfImage.Mask.Height, pxWidth, pxHeight);
				} else if (pxWidth == 1 && pxHeight == 1) {
					int stride1 = pdfImage.Mask.Width * pdfImage.Mask.Height;
					byte[] rdata = new byte[stride1 * 4];
					for (int i = 0; i < rdata.Length; i += 4) {
						Buffer.BlockCopy(str0, 0, rdata, i, 4);
					}
					str0 = rdata;
					fiStream.Strips[0] = str0;
					pdfImage.Width = pdfImage.Mask.Width;
					pdfImage.Height = pdfImage.Mask.Height;
					pxHeight = pdfImage.Height;
					pxWidth = pdfImage.Width;
				} else {
					// When the image is smaller, the mask is shrunk to the image if both sides are
					// at least 16. Otherwise the image is enlarged to the mask size and resampling
					// is skipped.
					if (pxWidth < pdfImage.Mask.Width || pxHeight < pdfImage.Mask.Height) {
						if (pxWidth >= 16 && pxHeight >= 16) {  // Avoid blurry images in small sizes
							str1 = ResampleGrayscale(str1, pdfImage.Mask.Width, pdfImage.Mask.Height, pxWidth, pxHeight);
						} else {
							str0 = Enlarge(str0, pxWidth, pxHeight, pdfImage.Mask.Width, pdfImage.Mask.Height);
							fiStream.Strips[0] = str0;
							pdfImage.Width = pdfImage.Mask.Width;
							pdfImage.Height = pdfImage.Mask.Height;
							pxHeight = pdfImage.Height;
							pxWidth = pdfImage.Width;
							goto widthHeightEqual;
						}
					} else {
						str1 = ResampleGrayscale(str1, pdfImage.Mask.Width, pdfImage.Mask.Height, pxWidth, pxHeight);
					}
				}
			}

			widthHeightEqual:

			for (int i = 0; i < pxHeight; i++) {
				// Mask byte i becomes the alpha of pixel i; both buffers are indexed without row
				// padding.
				stride = i * pxWidth;

				for (int x = 0; x < pxWidth; x++) {
					str0[4 * (stride + x) + 3] = str1[stride + x];
				}
			}

			pdfImage.Mask = null;

			return pdfImage;
		}

		static PdfVisualImage Apply16BppBitMask(PdfVisualImage pdfImage) {
			PdfImageStream maskStream = pdfImage.Mask.ImageStream as PdfImageStream;
			byte[] str1 = maskStream.Strips[0];

			// Keeps the first byte of each 16-bit mask sample, then reuses the 8-bit merge.
			byte[] mask8bpc = new byte[pdfImage.Mask.Width * pdfImage.Mask.Height];

			for (int i = 0; i < str1.Length / 2; i++) {
				mask8bpc[i] = str1[2 * i];
			}

			maskStream.Strips[0] = mask8bpc;

			return Apply8BppBitMask(pdfImage);
		}

		static byte[] Downsample(byte[] src, int srcWidth, int srcHeight, int destWidth, int destHeight) {

			byte[] dest = new byte[destWidth * destHeight * 4];

			// Nearest-neighbour scaling of 4-byte pixels. Each output pixel takes the source pixel
			// at floor(x / scale): scaling width 10 to 20 maps x = 7 to 3. Alpha is set to 255 for
			// the later mask merge.
			double xScale = (double)destWidth / (double)srcWidth;
			double yScale = (double)destHeight / (double)srcHeight;
			int rx;
			int ry;
			{
				for (int y = 0; y < destHeight; y++) {
					for (int x = 0; x < destWidth; x++) {
						rx = (int)(x / xScale);
						ry = (int)(y / yScale);
						dest[4 * (y * destWidth + x)] = src[4 * (ry * srcWidth + rx)];
						dest[4 * (y * destWidth + x) + 1] = src[4 * (ry * srcWidth + rx) + 1];
						dest[4 * (y * destWidth + x) + 2] = src[4 * (ry * srcWidth + rx) + 2];
						dest[4 * (y * destWidth + x) + 3] = 255;
					}
				}
			}
			return dest;
		}

		static byte[] Enlarge(byte[] src, int srcWidth, int srcHeight, int destWidth, int destHeight) {

			byte[] dest = new byte[destWidth * destHeight * 4];

			// Bilinear scaling of 4-byte pixels with alpha set to 255. Each output pixel blends
			// its four nearest source pixels, weighted by the fractional offsets xd and yd.
			double xScale = (double)destWidth / (double)srcWidth;
			double yScale = (double)destHeight / (double)srcHeight;

			{
				double xr, yr;
				int x1, y1;
				int x2, y2;
				int x3, y3;
				double xd, yd;

				byte rv, gv, bv;

				for (int y = 0; y < destHeight; y++) {
					for (int x = 0; x < destWidth; x++) {
						xr = x / xScale;
						yr = y / yScale;

						x1 = (int)Math.Floor(x / xScale);
						y1 = (int)Math.Floor(y / yScale);


						// Neighbours are clamped at the last column and row, so edge pixels blend
						// with themselves instead of reading past the row.
						if (x1 >= (srcWidth - 1)) {
							x2 = x1;
						} else {
							x2 = x1 + 1;
						}

						x3 = x2;

						y2 = y1 < srcHeight - 1 ? y1 + 1 : y1;

						y3 = y2;

						// With a scale of 2, x = 3 gives xr 1.5, columns 1 and 2, and xd 0.5: an
						// even blend of the two columns.
						xd = xr - x1;
						yd = yr - y1;

						rv = (byte)Math.Round(src[4 * (y1 * srcWidth + x1)] * (1 - xd) * (1 - yd)
							+ src[4 * (y1 * srcWidth + x2)] * xd * (1 - yd)
							+ src[4 * (y3 * srcWidth + x1)] * (1 - xd) * yd
							+ src[4 * (y2 * srcWidth + x3)] * xd * yd);

						gv = (byte)Math.Round(src[4 * (y1 * srcWidth + x1) + 1] * (1 - xd) * (1 - yd)
							+ src[4 * (y1 * srcWidth + x2) + 1] * xd * (1 - yd)
							+ src[4 * (y3 * srcWidth + x1) + 1] * (1 - xd) * yd
							+ src[4 * (y2 * srcWidth + x3) + 1] * xd * yd);

						bv = (byte)Math.Round(src[4 * (y1 * srcWidth + x1) + 2] * (1 - xd) * (1 - yd)
							+ src[4 * (y1 * srcWidth + x2) + 2] * xd * (1 - yd)
							+ src[4 * (y3 * srcWidth + x1) + 2] * (1 - xd) * yd
							+ src[4 * (y2 * srcWidth + x3) + 2] * xd * yd);

						dest[4 * (y * destWidth + x)] = rv;
						dest[4 * (y * destWidth + x) + 1] = gv;
						dest[4 * (y * destWidth + x) + 2] = bv;
						dest[4 * (y * destWidth + x) + 3] = 255;
					}
				}
			}

			return dest;
		}

		static byte[] ResampleGrayscale(byte[] src, int srcWidth, int srcHeight, int destWidth, int destHeight) {
			byte[] dest = new byte[destWidth * destHeight];

			// Bilinear scaling of one byte per pixel, used for 8-bit mask alpha, with the same
			// clamping as Enlarge.
			double xScale = (double)destWidth / (double)srcWidth;
			double yScale = (double)destHeight / (double)srcHeight;

			double xr, yr;
			int x1, y1;
			int x2, y2;
			int x3, y3;
			double xd, yd;

			byte rv;

			for (int y = 0; y < destHeight; y++) {
				for (int x = 0; x < destWidth; x++) {
					xr = x / xScale;
					yr = y / yScale;

					x1 = (int)Math.Floor(x / xScale);
					y1 = (int)Math.Floor(y / yScale);


					if (x1 >= (srcWidth - 1)) {
						x2 = x1;
					} else {
						x2 = x1 + 1;
					}

					x3 = x2;

					y2 = y1 < srcHeight - 1 ? y1 + 1 : y1;

					y3 = y2;

					xd = xr - x1;
					yd = yr - y1;

					rv = (byte)Math.Round(src[(y1 * srcWidth + x1)] * (1 - xd) * (1 - yd)
						+ src[(y1 * srcWidth + x2)] * xd * (1 - yd)
						+ src[(y3 * srcWidth + x1)] * (1 - xd) * yd
						+ src[(y2 * srcWidth + x3)] * xd * yd);

					dest[(y * destWidth + x)] = rv;
				}
			}

			return dest;
		}

		static byte[] ResampleBitMask(byte[] src, int srcWidth, int srcHeight, int destWidth, int destHeight) {
			byte[] dest = new byte[destWidth * destHeight];

			double xScale = (double)destWidth / (double)srcWidth;
			double yScale = (double)destHeight / (double)srcHeight;

			// Bilinear scaling of a packed 1-bit mask into one alpha byte per pixel. Source rows
			// are ceil(width / 8) bytes.
			int srcStride = (srcWidth + 7) / 8;

			double xr, yr;
			int x1, y1;
			int x2, y2;
			double xd, yd;

			byte v11, v21, v22, v12;

			for (int y = 0; y < destHeight; y++) {
				for (int x = 0; x < destWidth; x++) {
					xr = x / xScale;
					yr = y / yScale;

					x1 = (int)Math.Floor(x / xScale);
					y1 = (int)Math.Floor(y / yScale);

					if (x1 >= (srcWidth - 1)) {
						x2 = x1;
					} else {
						x2 = x1 + 1;
					}

					y2 = y1 < srcHeight - 1 ? y1 + 1 : y1;

					xd = xr - x1;
					yd = yr - y1;

					// Each of the four neighbouring bits is unpacked most significant first and
					// mapped to 0 or 255.
					v11 = (byte)(255 * ((src[y1 * srcStride + x1 / 8] >> 7 - (x1 % 8)) & 1));
					v21 = (byte)(255 * ((src[y1 * srcStride + x2 / 8] >> 7 - (x2 % 8)) & 1));
					v22 = (byte)(255 * ((src[y2 * srcStride + x2 / 8] >> 7 - (x2 % 8)) & 1));
					v12 = (byte)(255 * ((src[y2 * srcStride + x1 / 8] >> 7 - (x1 % 8)) & 1));

					// Blending softens edges: halfway between a 0 and a 255 neighbour gives 127.5,
					// which rounds to 128.
					dest[(y * destWidth + x)] = (byte)Math.Round(v11 * (1 - xd) * (1 - yd)
						+ v21 * xd * (1 - yd)
						+ v12 * (1 - xd) * yd
						+ v22 * xd * yd);
				}
			}

			return dest;
		}
	}
}
