/*
 * Rewrites a page's content stream so that stroke and fill colours are given in DeviceCMYK, and
 * converts inline and XObject images to CMYK. TransformOperator is called once per operator. It
 * keeps a stack of the current stroke and fill colour spaces that follows q/Q, and uses the top
 * entry to read later colour values. Colour values go through the tracked space's
 * ConvertComponents into colorBuffer and are then mapped by base type: RGB through
 * PdfColorUtility.RgbToCmyk, CMYK copied as is, and gray turned into K only. Images pass through
 * ConvertImageToCmyk, which recolours an indexed palette in place or rebuilds 8-bit images as CMYK
 * streams, and carries any soft mask and its Matte across.
 */
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Imaging;
using MivaFen.NetCore;
using System;
using System.Collections.Generic;

namespace MivaFen.Transforms
{
	public class PdfConvertToCmykTransform : PdfPageTransform
	{
		/// <summary>
		/// Stack of stroke colour spaces, one entry per open q level; the top entry is the current
		/// space. It starts with one Gray entry, and Q never pops it, so the list is never empty.
		/// </summary>
		private List<PdfColorSpace> strokeColorSpaces;

		/// <summary>
		/// Fill-side counterpart of strokeColorSpaces, with the same push, pop and never-empty
		/// rules.
		/// </summary>
		private List<PdfColorSpace> fillColorSpaces;

		/// <summary>
		/// Scratch output for ConvertComponents; eight slots are enough to receive the components of
		/// any base space handled here (at most four for CMYK).
		/// </summary>
		private double[] colorBuffer;

		/// <summary>
		/// Resolved colour spaces keyed first by context and then by name. Names are resolved
		/// against each container's own Resources, so the same name in two containers can map to
		/// different spaces.
		/// </summary>
		private Dictionary<PdfContentStreamContainer, Dictionary<PdfCosName, PdfColorSpace>> colorSpaceCache;

		/// <summary>
		/// True until the first operator has been handled, so the CMYK preamble is emitted exactly
		/// once per instance.
		/// </summary>
		private bool isFirstOperator;

		public PdfConvertToCmykTransform()
		{
			strokeColorSpaces = new List<PdfColorSpace>();
			strokeColorSpaces.Add(new PdfGrayColorSpace());
			fillColorSpaces = new List<PdfColorSpace>();
			fillColorSpaces.Add(new PdfGrayColorSpace());
			colorSpaceCache = new Dictionary<PdfContentStreamContainer, Dictionary<PdfCosName, PdfColorSpace>>();
			colorBuffer = new double[8];
			isFirstOperator = true;
		}

		protected override void TransformOperator(PdfContentStreamOperator input, List<PdfContentStreamOperator> output)
		{
			// Before the first real operator, both stroke and fill are switched to DeviceCMYK and
			// set to 0 0 0 1 (black). The tracked stacks still hold Gray, so a bare sc before any
			// cs is read as gray.
			if (isFirstOperator)
			{
				PdfSetStrokeColorSpaceOperator strokeColorSpaceOperator = new PdfSetStrokeColorSpaceOperator(PdfNames.DeviceCMYK);
				output.Add(strokeColorSpaceOperator);
				PdfSetStrokeColorOperator strokeColorOperator = new PdfSetStrokeColorOperator(new double[4]
				{
					0.0,
					0.0,
					0.0,
					1.0
				});
				output.Add(strokeColorOperator);
				PdfSetFillColorSpaceOperator fillColorSpaceOperator = new PdfSetFillColorSpaceOperator(PdfNames.DeviceCMYK);
				output.Add(fillColorSpaceOperator);
				PdfSetFillColorOperator fillColorOperator = new PdfSetFillColorOperator(new double[4]
				{
					0.0,
					0.0,
					0.0,
					1.0
				});
				output.Add(fillColorOperator);
				isFirstOperator = false;
			}
			if (input.Type == PdfContentStreamOperatorType.SaveGraphicsState)
			{
				// q duplicates the top entry of each stack, so changes made inside the saved state
				// are undone by the matching Q.
				strokeColorSpaces.Add(strokeColorSpaces[strokeColorSpaces.Count - 1]);
				fillColorSpaces.Add(fillColorSpaces[fillColorSpaces.Count - 1]);
			}
			else if (input.Type == PdfContentStreamOperatorType.RestoreGraphicsState)
			{
				// A Q without a matching q leaves the bottom entry in place instead of emptying
				// the stack.
				if (strokeColorSpaces.Count > 1)
				{
					strokeColorSpaces.RemoveAt(strokeColorSpaces.Count - 1);
				}
				if (fillColorSpaces.Count > 1)
				{
					fillColorSpaces.RemoveAt(fillColorSpaces.Count - 1);
				}
			}
			else if (input.Type == PdfContentStreamOperatorType.SetStrokeColorSpace || input.Type == PdfContentStreamOperatorType.SetFillColorSpace)
			{
				PdfColorSpace colorSpace = null;
				PdfCosName colorSpaceName = null;
				if (input is PdfSetStrokeColorSpaceOperator)
				{
					colorSpaceName = ((PdfSetStrokeColorSpaceOperator)input).ColorSpaceID;
				}
				else
				{
					colorSpaceName = ((PdfSetFillColorSpaceOperator)input).ColorSpaceID;
				}
				// The cache is scoped by context, because a name only has meaning within its
				// container's /Resources /ColorSpace dictionary.
				if (!colorSpaceCache.ContainsKey(Context))
				{
					colorSpaceCache[Context] = new Dictionary<PdfCosName, PdfColorSpace>();
				}
				Dictionary<PdfCosName, PdfColorSpace> cachedColorSpaces = colorSpaceCache[Context];
				if (cachedColorSpaces.ContainsKey(colorSpaceName))
				{
					colorSpace = cachedColorSpaces[colorSpaceName];
				}
				else if (colorSpaceName.Value == "/DeviceRGB" || colorSpaceName.Value == "/DeviceCMYK" || colorSpaceName.Value == "/DeviceGray" || colorSpaceName.Value == "/Pattern")
				{
					colorSpace = PdfColorSpace.CreateFromCosColorSpace(colorSpaceName);
				}
				else
				{
					PdfCosDictionary resources = Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
					if (resources != null)
					{
						PdfCosDictionary colorSpaces = resources[PdfNames.ColorSpace] as PdfCosDictionary;
						if (colorSpaces != null)
						{
							PdfCosObject colorSpaceObject = colorSpaces[colorSpaceName];
							if (colorSpaceObject != null)
							{
								colorSpace = PdfColorSpace.CreateFromCosColorSpace(colorSpaceObject);
							}
						}
					}
				}
				if (colorSpace != null)
				{
					// Indexed spaces have Init called here, before the space is stored and later
					// used to convert colour values.
					if (colorSpace.Type == PdfColorSpaceType.Indexed)
					{
						colorSpace.Init();
					}
					if (input.Type == PdfContentStreamOperatorType.SetStrokeColorSpace)
					{
						strokeColorSpaces[strokeColorSpaces.Count - 1] = colorSpace;
						// Pattern spaces keep their original operator, because the matching scn
						// carries a pattern name that is passed through unchanged.
						if (colorSpace.Type != PdfColorSpaceType.Pattern)
						{
							input = new PdfSetStrokeColorSpaceOperator(PdfNames.DeviceCMYK);
						}
					}
					else
					{
						fillColorSpaces[fillColorSpaces.Count - 1] = colorSpace;
						if (colorSpace.Type != PdfColorSpaceType.Pattern)
						{
							input = new PdfSetFillColorSpaceOperator(PdfNames.DeviceCMYK);
						}
					}
					// The cache is filled only after a successful resolve, so a failed name is
					// looked up again each time it appears.
					cachedColorSpaces[colorSpaceName] = colorSpace;
				}
			}
			else if (input.Type == PdfContentStreamOperatorType.SetStrokeColor)
			{
				// A fresh zero array per operator means the gray branch only needs to set K. If
				// the base type is none of RGB, CMYK or gray, all four values stay zero.
				double[] cmyk = new double[4];
				PdfSetStrokeColorOperator pdfSetStrokeColorOperator = input as PdfSetStrokeColorOperator;
				// ConvertComponents writes components in the terms of the space's InternalType
				// (its base family), which is why the branches below test InternalType and not
				// Type.
				strokeColorSpaces[strokeColorSpaces.Count - 1].ConvertComponents(pdfSetStrokeColorOperator.ColorComponents, 0, colorBuffer, 0);
				if (strokeColorSpaces[strokeColorSpaces.Count - 1].InternalType == PdfColorSpaceType.Rgb)
				{
					PdfColorUtility.RgbToCmyk(colorBuffer[0], colorBuffer[1], colorBuffer[2], out cmyk[0], out cmyk[1], out cmyk[2], out cmyk[3]);
				}
				else if (strokeColorSpaces[strokeColorSpaces.Count - 1].InternalType == PdfColorSpaceType.Cmyk)
				{
					for (int i = 0; i < cmyk.Length; i++)
					{
						cmyk[i] = colorBuffer[i];
					}
				}
				else if (strokeColorSpaces[strokeColorSpaces.Count - 1].InternalType == PdfColorSpaceType.Gray)
				{
					// Gray maps to K = 1 − g; for example, gray 0.25 becomes 0 0 0 0.75.
					cmyk[3] = 1.0 - colorBuffer[0];
				}
				input = new PdfSetStrokeColorOperator(cmyk);
			}
			else if (input.Type == PdfContentStreamOperatorType.SetFillColor)
			{
				double[] cmyk = new double[4];
				PdfSetFillColorOperator pdfSetFillColorOperator = input as PdfSetFillColorOperator;
				fillColorSpaces[fillColorSpaces.Count - 1].ConvertComponents(pdfSetFillColorOperator.ColorComponents, 0, colorBuffer, 0);
				if (fillColorSpaces[fillColorSpaces.Count - 1].InternalType == PdfColorSpaceType.Rgb)
				{
					PdfColorUtility.RgbToCmyk(colorBuffer[0], colorBuffer[1], colorBuffer[2], out cmyk[0], out cmyk[1], out cmyk[2], out cmyk[3]);
				}
				else if (fillColorSpaces[fillColorSpaces.Count - 1].InternalType == PdfColorSpaceType.Cmyk)
				{
					for (int j = 0; j < cmyk.Length; j++)
					{
						cmyk[j] = colorBuffer[j];
					}
				}
				else if (fillColorSpaces[fillColorSpaces.Count - 1].InternalType == PdfColorSpaceType.Gray)
				{
					cmyk[3] = 1.0 - colorBuffer[0];
				}
				input = new PdfSetFillColorOperator(cmyk);
			}
			else if (input.Type == PdfContentStreamOperatorType.SetStrokeColorN)
			{
				double[] cmyk = new double[4];
				PdfSetStrokeColorNOperator pdfSetStrokeColorNOperator = input as PdfSetStrokeColorNOperator;
				// Under a Pattern space the scn operands are left untouched. Otherwise the
				// operator is replaced by a plain sc with four CMYK values, which matches the
				// DeviceCMYK space emitted for the cs.
				if (strokeColorSpaces[strokeColorSpaces.Count - 1].Type != PdfColorSpaceType.Pattern)
				{
					strokeColorSpaces[strokeColorSpaces.Count - 1].ConvertComponents(pdfSetStrokeColorNOperator.ColorComponents, 0, colorBuffer, 0);
					if (strokeColorSpaces[strokeColorSpaces.Count - 1].InternalType == PdfColorSpaceType.Rgb)
					{
						PdfColorUtility.RgbToCmyk(colorBuffer[0], colorBuffer[1], colorBuffer[2], out cmyk[0], out cmyk[1], out cmyk[2], out cmyk[3]);
					}
					else if (strokeColorSpaces[strokeColorSpaces.Count - 1].InternalType == PdfColorSpaceType.Cmyk)
					{
						for (int k = 0; k < cmyk.Length; k++)
						{
							cmyk[k] = colorBuffer[k];
						}
					}
					else if (strokeColorSpaces[strokeColorSpaces.Count - 1].InternalType == PdfColorSpaceType.Gray)
					{
						cmyk[3] = 1.0 - colorBuffer[0];
					}
					input = new PdfSetStrokeColorOperator(cmyk);
				}
			}
			else if (input.Type == PdfContentStreamOperatorType.SetFillColorN)
			{
				double[] cmyk = new double[4];
				PdfSetFillColorNOperator pdfSetFillColorNOperator = input as PdfSetFillColorNOperator;
				if (fillColorSpaces[fillColorSpaces.Count - 1].Type != PdfColorSpaceType.Pattern)
				{
					fillColorSpaces[fillColorSpaces.Count - 1].ConvertComponents(pdfSetFillColorNOperator.ColorComponents, 0, colorBuffer, 0);
					if (fillColorSpaces[fillColorSpaces.Count - 1].InternalType == PdfColorSpaceType.Rgb)
					{
						PdfColorUtility.RgbToCmyk(colorBuffer[0], colorBuffer[1], colorBuffer[2], out cmyk[0], out cmyk[1], out cmyk[2], out cmyk[3]);
					}
					else if (fillColorSpaces[fillColorSpaces.Count - 1].InternalType == PdfColorSpaceType.Cmyk)
					{
						for (int l = 0; l < cmyk.Length; l++)
						{
							cmyk[l] = colorBuffer[l];
						}
					}
					else if (fillColorSpaces[fillColorSpaces.Count - 1].InternalType == PdfColorSpaceType.Gray)
					{
						cmyk[3] = 1.0 - colorBuffer[0];
					}
					input = new PdfSetFillColorOperator(cmyk);
				}
			}
			else if (input.Type == PdfContentStreamOperatorType.SetGrayStroke)
			{
				PdfSetGrayStrokeOperator pdfSetGrayStrokeOperator = input as PdfSetGrayStrokeOperator;
				// A shorthand colour operator also sets its device space, so later generic colour
				// operators are converted from that space.
				strokeColorSpaces[strokeColorSpaces.Count - 1] = new PdfGrayColorSpace();
				// For example, G 0.2 becomes k 0 0 0 0.8.
				input = new PdfSetCmykStrokeOperator(0.0, 0.0, 0.0, 1.0 - pdfSetGrayStrokeOperator.G);
			}
			else if (input.Type == PdfContentStreamOperatorType.SetGrayFill)
			{
				PdfSetGrayFillOperator pdfSetGrayFillOperator = input as PdfSetGrayFillOperator;
				fillColorSpaces[fillColorSpaces.Count - 1] = new PdfGrayColorSpace();
				input = new PdfSetCmykFillOperator(0.0, 0.0, 0.0, 1.0 - pdfSetGrayFillOperator.G);
			}
			else if (input.Type == PdfContentStreamOperatorType.SetRgbStroke)
			{
				PdfSetRgbStrokeOperator pdfSetRgbStrokeOperator = input as PdfSetRgbStrokeOperator;
				// Recording RGB as the current space lets a later sc or scn, which has no cs
				// before it, be converted from RGB.
				strokeColorSpaces[strokeColorSpaces.Count - 1] = new PdfRgbColorSpace();
				double[] rgb = new double[3]
				{
					pdfSetRgbStrokeOperator.R,
					pdfSetRgbStrokeOperator.G,
					pdfSetRgbStrokeOperator.B
				};
				double[] cmyk = new double[4];
				PdfColorUtility.RgbToCmyk(rgb[0], rgb[1], rgb[2], out cmyk[0], out cmyk[1], out cmyk[2], out cmyk[3]);
				input = new PdfSetCmykStrokeOperator(cmyk[0], cmyk[1], cmyk[2], cmyk[3]);
			}
			else if (input.Type == PdfContentStreamOperatorType.SetRgbFill)
			{
				PdfSetRgbFillOperator pdfSetRgbFillOperator = input as PdfSetRgbFillOperator;
				fillColorSpaces[fillColorSpaces.Count - 1] = new PdfRgbColorSpace();
				double[] rgb = new double[3]
				{
					pdfSetRgbFillOperator.R,
					pdfSetRgbFillOperator.G,
					pdfSetRgbFillOperator.B
				};
				double[] cmyk = new double[4];
				PdfColorUtility.RgbToCmyk(rgb[0], rgb[1], rgb[2], out cmyk[0], out cmyk[1], out cmyk[2], out cmyk[3]);
				input = new PdfSetCmykFillOperator(cmyk[0], cmyk[1], cmyk[2], cmyk[3]);
			}
			else if (input.Type == PdfContentStreamOperatorType.SetCmykStroke)
			{
				// k and K are already CMYK and pass through unchanged; only the tracked space is
				// updated.
				strokeColorSpaces[strokeColorSpaces.Count - 1] = new PdfCmykColorSpace();
			}
			else if (input.Type == PdfContentStreamOperatorType.SetCmykFill)
			{
				fillColorSpaces[fillColorSpaces.Count - 1] = new PdfCmykColorSpace();
			}
			else if (input.Type == PdfContentStreamOperatorType.BeginImageData)
			{
				PdfBeginImageDataOperator pdfBeginImageDataOperator = input as PdfBeginImageDataOperator;
				// Inline images in Gray are left as they are, and so are those with no data.
				// Unlike XObjects, CMYK inline images still go through conversion.
				PdfColorSpace imageColorSpace = PdfColorSpace.CreateFromCosColorSpace(pdfBeginImageDataOperator.ImageDictionary[PdfNames.ColorSpace]);
				if (imageColorSpace != null)
				{
					if (imageColorSpace.Type != PdfColorSpaceType.Gray && pdfBeginImageDataOperator.ImageData != null)
					{
						// A temporary stream is built from the inline dictionary and raw bytes so
						// that the XObject conversion path can be reused. It is converted without
						// Flate compression.
						PdfCosStream imageStream = new PdfCosStream(pdfBeginImageDataOperator.ImageDictionary.Objects);
						imageStream.InternalStream = new PdfBlockStream();
						imageStream.InternalStream.Write(pdfBeginImageDataOperator.ImageData, 0, pdfBeginImageDataOperator.ImageData.Length);
						PdfCosStream cmykImageStream = ConvertImageToCmyk(imageStream, imageColorSpace, false);
						// The converted bytes and the entries that describe them (ColorSpace,
						// BitsPerComponent, Filter) are copied back into the inline operator, so
						// the data and its dictionary stay consistent.
						pdfBeginImageDataOperator.ImageData = (cmykImageStream.DecodedStream as PdfBlockStream).ToArray();
						pdfBeginImageDataOperator.ImageDictionary[PdfNames.ColorSpace] = cmykImageStream[PdfNames.ColorSpace];
						pdfBeginImageDataOperator.ImageDictionary[PdfNames.BitsPerComponent] = cmykImageStream[PdfNames.BitsPerComponent];
						pdfBeginImageDataOperator.ImageDictionary[PdfNames.Filter] = cmykImageStream[PdfNames.Filter];
					}
				}
			}
			else if (input.Type == PdfContentStreamOperatorType.DisplayXObject)
			{
				PdfDisplayImageXObjectOperator pdfDisplayImageXObjectOperator = input as PdfDisplayImageXObjectOperator;
				if (pdfDisplayImageXObjectOperator != null)
				{
					PdfCosDictionary resources = Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
					if (resources != null)
					{
						PdfCosDictionary xObjects = resources[PdfNames.XObject] as PdfCosDictionary;
						if (xObjects != null)
						{
							PdfCosStream imageStream = xObjects[pdfDisplayImageXObjectOperator.ImageID] as PdfCosStream;
							if (imageStream != null)
							{
								PdfColorSpace imageColorSpace = PdfColorSpace.CreateFromCosColorSpace(imageStream[PdfNames.ColorSpace]);
								if (imageColorSpace != null)
								{
									// Gray and CMYK XObjects are skipped. Any other image is
									// replaced under the same name in the container's XObject
									// dictionary, so every Do of that name now draws the converted
									// stream.
									if (imageColorSpace.Type != PdfColorSpaceType.Gray)
									{
										if (imageColorSpace.Type != PdfColorSpaceType.Cmyk)
										{
											PdfCosStream cmykImageStream = ConvertImageToCmyk(imageStream, imageColorSpace, true);
											xObjects[pdfDisplayImageXObjectOperator.ImageID] = cmykImageStream;
										}
									}
								}
							}
						}
					}
				}
			}
			output.Add(input);
		}

		protected override void CleanUp()
		{
			PdfCosDictionary pdfCosDictionary = Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
		}

		private PdfCosStream ConvertImageToCmyk(PdfCosStream imageStream, PdfColorSpace colorSpace, bool compress)
		{
			// The soft mask is read before the stream may be replaced, so it can be attached to
			// the new stream and its Matte converted.
			PdfCosDictionary softMask = imageStream[PdfNames.SMask] as PdfCosDictionary;
			if (colorSpace.Type == PdfColorSpaceType.Indexed)
			{
				PdfIndexedColorSpace indexedColorSpace = colorSpace as PdfIndexedColorSpace;
				// Only the palette is rewritten for indexed images; the index samples stay the
				// same. Palettes whose base is already Gray or CMYK are left alone.
				if (indexedColorSpace.BaseColorSpace.InternalType != PdfColorSpaceType.Gray && indexedColorSpace.BaseColorSpace.InternalType != PdfColorSpaceType.Cmyk)
				{
					indexedColorSpace.Init();
					double[] baseColors = indexedColorSpace.ColorTableComponents;
					// The table is read as three components per entry, and each entry is rewritten
					// as four CMYK bytes.
					int colorCount = baseColors.Length / 3;
					double[] cmyk = new double[4];
					byte[] colorTable = new byte[colorCount * 4];
					for (int i = 0; i < colorCount; i++)
					{
						PdfColorUtility.RgbToCmyk(baseColors[3 * i], baseColors[3 * i + 1], baseColors[3 * i + 2], out cmyk[0], out cmyk[1], out cmyk[2], out cmyk[3]);
						// Components are scaled to 0–255 and rounded half up; for example, 0.5 →
						// 128.0 → 128, and 1.0 → 255.5 → 255.
						colorTable[4 * i] = (byte)(cmyk[0] * 255.0 + 0.5);
						colorTable[4 * i + 1] = (byte)(cmyk[1] * 255.0 + 0.5);
						colorTable[4 * i + 2] = (byte)(cmyk[2] * 255.0 + 0.5);
						colorTable[4 * i + 3] = (byte)(cmyk[3] * 255.0 + 0.5);
					}
					indexedColorSpace.BaseColorSpace = new PdfCmykColorSpace();
					indexedColorSpace.ColorTable = colorTable;
				}
			}
			else
			{
				PdfVisualImage image = PdfImageDecoder.DecodeWithoutMask(imageStream);
				// Other depths are not converted; the original image is kept.
				if (image.BitsPerComponent != 8)
				{
					return imageStream;
				}
				imageStream = CreateCmykImage(image, compress);
				// The new stream has only the entries that CreateCmykImage sets, so the soft mask
				// reference is copied over here.
				imageStream[PdfNames.SMask] = softMask;
			}
			if (softMask != null)
			{
				// Matte is given in the image's colour components. It is converted through the
				// same mapping, so it matches the image's new CMYK values.
				PdfCosArray matte = softMask[PdfNames.Matte] as PdfCosArray;
				if (matte != null)
				{
					softMask[PdfNames.Matte] = ConvertMatteToCmyk(matte, colorSpace);
				}
			}
			return imageStream;
		}

		/// <summary>
		/// Only 8-bit sources are converted; ConvertImageToCmyk keeps images of any other depth.
		/// </summary>
		private PdfCosStream CreateCmykImage(PdfVisualImage image, bool compress)
		{
			// buffer is the same array as workBuffer. Each pixel's input bytes are read into it
			// and then overwritten with its four output bytes.
			byte[] buffer = workBuffer;
			PdfBlockStream data = new PdfBlockStream();
			int colorComponentCount = image.ColorSpace.ColorComponentCount;
			if (image.BitsPerComponent == 8)
			{
				double[] components = new double[colorComponentCount];
				double[] cmyk = new double[4];
				// One pixel (colorComponentCount bytes) is read per pass, and the loop stops at
				// the first short read, so a trailing partial pixel is dropped.
				while (image.ImageStream.Read(workBuffer, 0, colorComponentCount) == colorComponentCount)
				{
					for (int i = 0; i < colorComponentCount; i++)
					{
						components[i] = buffer[i] / 255.0;
					}
					image.ColorSpace.ConvertComponents(components, 0, colorBuffer, 0);
					if (image.ColorSpace.InternalType == PdfColorSpaceType.Rgb)
					{
						PdfColorUtility.RgbToCmyk(colorBuffer[0], colorBuffer[1], colorBuffer[2], out cmyk[0], out cmyk[1], out cmyk[2], out cmyk[3]);
					}
					else if (image.ColorSpace.InternalType == PdfColorSpaceType.Cmyk)
					{
						for (int j = 0; j < cmyk.Length; j++)
						{
							cmyk[j] = colorBuffer[j];
						}
					}
					else if (image.ColorSpace.InternalType == PdfColorSpaceType.Gray)
					{
						// cmyk is reused across pixels, so C, M and Y must be zeroed here or they
						// would keep the previous pixel's values. For example, gray byte 64 →
						// 0.251 → K 0.749 → 191.
						cmyk[0] = (cmyk[1] = (cmyk[2] = 0.0));
						cmyk[3] = 1.0 - colorBuffer[0];
					}
					buffer[0] = (byte)(cmyk[0] * 255.0 + 0.5);
					buffer[1] = (byte)(cmyk[1] * 255.0 + 0.5);
					buffer[2] = (byte)(cmyk[2] * 255.0 + 0.5);
					buffer[3] = (byte)(cmyk[3] * 255.0 + 0.5);
					// Output is always four bytes per pixel at 8 bits, which matches the
					// DeviceCMYK and BitsPerComponent 8 entries written below.
					data.Write(buffer, 0, 4);
				}
			}
			// The stream is rewound so that Flate encoding, or a later reader, starts at the first
			// pixel.
			data.Position = 0L;
			PdfCosStream result = new PdfCosStream();
			result[PdfNames.Type] = PdfNames.XObject;
			result[PdfNames.Subtype] = PdfNames.Image;
			result[PdfNames.Width] = new PdfCosNumber((double)image.Width);
			result[PdfNames.Height] = new PdfCosNumber((double)image.Height);
			result[PdfNames.ColorSpace] = PdfNames.DeviceCMYK;
			result[PdfNames.BitsPerComponent] = new PdfCosNumber(8.0);
			// When compress is false (the inline path), no Filter entry is set, and the data stays
			// as raw samples.
			if (compress)
			{
				result[PdfNames.Filter] = PdfNames.FlateDecode;
				result.InternalStream = StreamFilters.FlateEncode(data);
			}
			else
			{
				result.InternalStream = data;
			}
			return result;
		}

		private PdfCosArray ConvertMatteToCmyk(PdfCosArray matte, PdfColorSpace colorSpace)
		{
			// A fresh array is used, so the gray branch could leave C, M and Y at zero; they are
			// set anyway. Other base types give 0 0 0 0.
			double[] cmyk = new double[4];
			double[] components = matte.ToDoubleArray();
			colorSpace.ConvertComponents(components, 0, colorBuffer, 0);
			if (colorSpace.InternalType == PdfColorSpaceType.Rgb)
			{
				PdfColorUtility.RgbToCmyk(colorBuffer[0], colorBuffer[1], colorBuffer[2], out cmyk[0], out cmyk[1], out cmyk[2], out cmyk[3]);
			}
			else if (colorSpace.InternalType == PdfColorSpaceType.Cmyk)
			{
				for (int i = 0; i < cmyk.Length; i++)
				{
					cmyk[i] = colorBuffer[i];
				}
			}
			else if (colorSpace.InternalType == PdfColorSpaceType.Gray)
			{
				cmyk[0] = (cmyk[1] = (cmyk[2] = 0.0));
				cmyk[3] = 1.0 - colorBuffer[0];
			}
			// The result always has four numbers, one per CMYK component.
			return new PdfCosArray(cmyk);
		}
	}
}
