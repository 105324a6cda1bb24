/*
 * Rewrites a page's content stream operators so that painted colors and images end up in gray. As
 * operators pass through TransformOperator, it keeps two stacks of the current stroke and fill
 * color spaces. These are pushed and popped with graphics-state save and restore, so each color
 * operator is read in the space in force where it appears. Color values become a single gray level
 * using 0.21/0.72/0.07 weights on red, green and blue. Images are rebuilt or have their palette
 * recolored through ConvertImageToGray and CreateGrayImage, shadings are converted by their own
 * ConvertToGray, and color space lookups by name are cached per Context.
 */
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Imaging;
using MivaFen.NetCore;

namespace MivaFen.Transforms
{
	public class PdfConvertToGrayTransform : PdfPageTransform
	{
		/// <summary>
		/// Stack of stroke color spaces with one entry per open graphics state; the last entry is
		/// the current space. It starts with one DeviceGray entry and restore never pops below one,
		/// so indexing Count - 1 stays valid.
		/// </summary>
		List<PdfColorSpace> strokeColorSpaces;
		/// <summary>
		/// Fill counterpart of strokeColorSpaces, kept in step by the same save and restore
		/// handling.
		/// </summary>
		List<PdfColorSpace> fillColorSpaces;
		/// <summary>
		/// Scratch buffer that ConvertComponents writes into, shared by every color and pixel
		/// conversion in this class and sized for up to eight components.
		/// </summary>
		double[] colorBuffer;
		/// <summary>
		/// Resolved color spaces per Context, keyed by the name used in the color space operator,
		/// so a name is looked up in the resources once per container.
		/// </summary>
		Dictionary<PdfContentStreamContainer, Dictionary<PdfCosName, PdfColorSpace>> colorSpaceCache;

		/// <summary>
		/// Both stacks start with DeviceGray as the color space of the initial graphics state.
		/// </summary>
		public PdfConvertToGrayTransform()
		{
			strokeColorSpaces = new List<PdfColorSpace>();
			strokeColorSpaces.Add(new PdfGrayColorSpace());
			fillColorSpaces = new List<PdfColorSpace>();
			fillColorSpaces.Add(new PdfGrayColorSpace());
			colorSpaceCache = new Dictionary<PdfContentStreamContainer, Dictionary<PdfCosName, PdfColorSpace>>();
			colorBuffer = new double[8];
		}

		/// <summary>
		/// Handles one content stream operator and appends exactly one operator to output: either
		/// the input unchanged or a replacement built in one of the branches. Color space and
		/// shorthand color operators update the tracked spaces before later color operators are
		/// converted, so operators must arrive in stream order.
		/// </summary>
		protected override void TransformOperator(PdfContentStreamOperator input, List<PdfContentStreamOperator> output)
		{
			if (input.Type == PdfContentStreamOperatorType.SaveGraphicsState)
			{
				// A save duplicates the current entry, so changes made inside the saved state are
				// undone by the matching restore.
				strokeColorSpaces.Add(strokeColorSpaces[strokeColorSpaces.Count - 1]);
				fillColorSpaces.Add(fillColorSpaces[fillColorSpaces.Count - 1]);
			}
			else if (input.Type == PdfContentStreamOperatorType.RestoreGraphicsState)
			{
				// An unbalanced restore is ignored once only the base entry remains.
				if (strokeColorSpaces.Count > 1)
				{
					strokeColorSpaces.RemoveAt(strokeColorSpaces.Count - 1);
				}
				if (fillColorSpaces.Count > 1)
				{
					fillColorSpaces.RemoveAt(fillColorSpaces.Count - 1);
				}
			}
			else if ((input.Type == PdfContentStreamOperatorType.SetStrokeColorSpace) || (input.Type == PdfContentStreamOperatorType.SetFillColorSpace))
			{
				PdfColorSpace colorSpace = null;
				PdfCosName colorSpaceID = null;
				// The operator type was checked above, so an input that is not the stroke form is
				// the fill form.
				PdfSetStrokeColorSpaceOperator setStrokeColorSpaceOperator = input as PdfSetStrokeColorSpaceOperator;
				if (setStrokeColorSpaceOperator != null)
				{
					colorSpaceID = setStrokeColorSpaceOperator.ColorSpaceID;
				}
				else
				{
					colorSpaceID = (input as PdfSetFillColorSpaceOperator).ColorSpaceID;
				}
				// The per-container dictionary is created on first use; a cached name returns the
				// same instance that was resolved earlier.
				if (!colorSpaceCache.ContainsKey(Context))
				{
					colorSpaceCache[Context] = new Dictionary<PdfCosName, PdfColorSpace>();
				}
				Dictionary<PdfCosName, PdfColorSpace> cachedColorSpaces = colorSpaceCache[Context];
				if (cachedColorSpaces.ContainsKey(colorSpaceID))
				{
					colorSpace = cachedColorSpaces[colorSpaceID];
				}
				else if (colorSpaceID.Value == "/DeviceRGB" || colorSpaceID.Value == "/DeviceCMYK" || colorSpaceID.Value == "/DeviceGray")
				{
					// Device space names resolve directly without consulting the resources.
					colorSpace = PdfColorSpace.CreateFromCosColorSpace(colorSpaceID);
				}
				else if (colorSpaceID.Value == "/Pattern")
				{
					// A Pattern space is tracked without a pattern; it only marks that later color
					// operators name a pattern and must be left alone.
					colorSpace = new PdfPatternColorSpace((PdfPattern)null);
				}
				else
				{
					// Any other name is looked up in the container's Resources ColorSpace
					// dictionary; if any level is missing, colorSpace stays null.
					PdfCosDictionary resources = Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
					if (resources != null)
					{
						PdfCosDictionary colorSpaces = resources[PdfNames.ColorSpace] as PdfCosDictionary;
						if (colorSpaces != null)
						{
							PdfCosObject colorSpaceCos = colorSpaces[colorSpaceID];
							if (colorSpaceCos != null)
							{
								colorSpace = PdfColorSpace.CreateFromCosColorSpace(colorSpaceCos);
							}
						}
					}
				}
				// When resolution fails, the operator is passed through unchanged and the tracked
				// space stays the previous one.
				if (colorSpace != null)
				{
					// Indexed spaces are initialised here so their palette is ready before
					// ConvertComponents is called on them.
					if (colorSpace.Type == PdfColorSpaceType.Indexed)
					{
						colorSpace.Init();
					}
					// The real space is stored for converting later values, while the emitted
					// operator switches to DeviceGray. A Pattern space keeps its operator so the
					// pattern name stays valid.
					if (input.Type == PdfContentStreamOperatorType.SetStrokeColorSpace)
					{
						strokeColorSpaces[strokeColorSpaces.Count - 1] = colorSpace;
						if (colorSpace.Type != PdfColorSpaceType.Pattern)
						{
							input = new PdfSetStrokeColorSpaceOperator(PdfNames.DeviceGray);
						}
					}
					else
					{
						fillColorSpaces[fillColorSpaces.Count - 1] = colorSpace;
						if (colorSpace.Type != PdfColorSpaceType.Pattern)
						{
							input = new PdfSetFillColorSpaceOperator(PdfNames.DeviceGray);
						}
					}
					// Only successful resolutions are cached, so a name that failed is looked up
					// again the next time it appears.
					cachedColorSpaces[colorSpaceID] = colorSpace;
				}
			}
			else if (input.Type == PdfContentStreamOperatorType.SetStrokeColor)
			{
				// SC values are read in the current stroke space, then reduced to one gray value.
				// RGB 1, 0, 0 gives 0.21, and CMYK goes through RGB first. A space whose internal
				// type is not RGB, CMYK or gray leaves the value at 0.
				PdfSetStrokeColorOperator setStrokeColorOperator = input as PdfSetStrokeColorOperator;
				PdfColorSpace strokeColorSpace = strokeColorSpaces[strokeColorSpaces.Count - 1];
				strokeColorSpace.ConvertComponents(setStrokeColorOperator.ColorComponents, 0, colorBuffer, 0);
				double[] grayColorComponent = new double[1];
				if (strokeColorSpace.InternalType == PdfColorSpaceType.Rgb)
				{
					grayColorComponent[0] = 0.21 * colorBuffer[0] + 0.72 * colorBuffer[1] + 0.07 * colorBuffer[2];
				}
				else if (strokeColorSpace.InternalType == PdfColorSpaceType.Cmyk)
				{
					double r = 0, g = 0, b = 0;
					PdfColorUtility.ConvertCmykToRgb(colorBuffer, 0, ref r, ref g, ref b);
					grayColorComponent[0] = 0.21 * r + 0.72 * g + 0.07 * b;
				}
				else if (strokeColorSpace.InternalType == PdfColorSpaceType.Gray)
				{
					grayColorComponent[0] = colorBuffer[0];
				}
				// The replacement holds one component, matching the DeviceGray space emitted by
				// the color space branch.
				input = new PdfSetStrokeColorOperator(grayColorComponent);
			}
			else if (input.Type == PdfContentStreamOperatorType.SetFillColor)
			{
				// Fill counterpart of the SC branch above, read in the current fill space.
				PdfSetFillColorOperator setFillColorOperator = input as PdfSetFillColorOperator;
				PdfColorSpace fillColorSpace = fillColorSpaces[fillColorSpaces.Count - 1];
				fillColorSpace.ConvertComponents(setFillColorOperator.ColorComponents, 0, colorBuffer, 0);
				double[] grayColorComponent = new double[1];
				if (fillColorSpace.InternalType == PdfColorSpaceType.Rgb)
				{
					grayColorComponent[0] = 0.21 * colorBuffer[0] + 0.72 * colorBuffer[1] + 0.07 * colorBuffer[2];
				}
				else if (fillColorSpace.InternalType == PdfColorSpaceType.Cmyk)
				{
					double r = 0, g = 0, b = 0;
					PdfColorUtility.ConvertCmykToRgb(colorBuffer, 0, ref r, ref g, ref b);
					grayColorComponent[0] = 0.21 * r + 0.72 * g + 0.07 * b;
				}
				else if (fillColorSpace.InternalType == PdfColorSpaceType.Gray)
				{
					grayColorComponent[0] = colorBuffer[0];
				}
				input = new PdfSetFillColorOperator(grayColorComponent);
			}
			else if (input.Type == PdfContentStreamOperatorType.SetStrokeColorN)
			{
				// SCN is converted like SC but emitted as an SC operator with one gray component.
				PdfSetStrokeColorNOperator setStrokeColorNOperator = input as PdfSetStrokeColorNOperator;
				PdfColorSpace strokeColorSpace = strokeColorSpaces[strokeColorSpaces.Count - 1];
				// Under a Pattern space the operands name a pattern, so the operator is passed
				// through untouched.
				if (strokeColorSpace.Type != PdfColorSpaceType.Pattern)
				{
					strokeColorSpace.ConvertComponents(setStrokeColorNOperator.ColorComponents, 0, colorBuffer, 0);
					double[] grayColorComponent = new double[1];
					if (strokeColorSpace.InternalType == PdfColorSpaceType.Rgb)
					{
						grayColorComponent[0] = 0.21 * colorBuffer[0] + 0.72 * colorBuffer[1] + 0.07 * colorBuffer[2];
					}
					else if (strokeColorSpace.InternalType == PdfColorSpaceType.Cmyk)
					{
						double r = 0, g = 0, b = 0;
						PdfColorUtility.ConvertCmykToRgb(colorBuffer, 0, ref r, ref g, ref b);
						grayColorComponent[0] = 0.21 * r + 0.72 * g + 0.07 * b;
					}
					else if (strokeColorSpace.InternalType == PdfColorSpaceType.Gray)
					{
						grayColorComponent[0] = colorBuffer[0];
					}
					input = new PdfSetStrokeColorOperator(grayColorComponent);
				}
			}
			else if (input.Type == PdfContentStreamOperatorType.SetFillColorN)
			{
				// Fill counterpart of the SCN branch above, with the same Pattern pass-through.
				PdfSetFillColorNOperator setFillColorNOperator = input as PdfSetFillColorNOperator;
				PdfColorSpace fillColorSpace = fillColorSpaces[fillColorSpaces.Count - 1];
				if (fillColorSpace.Type != PdfColorSpaceType.Pattern)
				{
					fillColorSpace.ConvertComponents(setFillColorNOperator.ColorComponents, 0, colorBuffer, 0);
					double[] grayColorComponent = new double[1];
					if (fillColorSpace.InternalType == PdfColorSpaceType.Rgb)
					{
						grayColorComponent[0] = 0.21 * colorBuffer[0] + 0.72 * colorBuffer[1] + 0.07 * colorBuffer[2];
					}
					else if (fillColorSpace.InternalType == PdfColorSpaceType.Cmyk)
					{
						double r = 0, g = 0, b = 0;
						PdfColorUtility.ConvertCmykToRgb(colorBuffer, 0, ref r, ref g, ref b);
						grayColorComponent[0] = 0.21 * r + 0.72 * g + 0.07 * b;
					}
					else if (fillColorSpace.InternalType == PdfColorSpaceType.Gray)
					{
						grayColorComponent[0] = colorBuffer[0];
					}
					input = new PdfSetFillColorOperator(grayColorComponent);
				}
			}
			else if (input.Type == PdfContentStreamOperatorType.SetCmykStroke)
			{
				PdfSetCmykStrokeOperator setStrokeOperator = input as PdfSetCmykStrokeOperator;
				// A shorthand color operator also sets its device space, so later generic color
				// operators are converted from that space.
				strokeColorSpaces[strokeColorSpaces.Count - 1] = new PdfCmykColorSpace();
				double[] cmykColor = new double[] { setStrokeOperator.C, setStrokeOperator.M, setStrokeOperator.Y, setStrokeOperator.K };
				double r = 0, g = 0, b = 0;
				PdfColorUtility.ConvertCmykToRgb(cmykColor, 0, ref r, ref g, ref b);
				input = new PdfSetGrayStrokeOperator(0.21 * r + 0.72 * g + 0.07 * b);
			}
			else if (input.Type == PdfContentStreamOperatorType.SetCmykFill)
			{
				PdfSetCmykFillOperator setFillOperator = input as PdfSetCmykFillOperator;
				fillColorSpaces[fillColorSpaces.Count - 1] = new PdfCmykColorSpace();
				// The four operands are packed into an array so ConvertCmykToRgb can be used, then
				// weighted into the level of a gray fill operator.
				double[] cmykColor = new double[] { setFillOperator.C, setFillOperator.M, setFillOperator.Y, setFillOperator.K };
				double r = 0, g = 0, b = 0;
				PdfColorUtility.ConvertCmykToRgb(cmykColor, 0, ref r, ref g, ref b);
				input = new PdfSetGrayFillOperator(0.21 * r + 0.72 * g + 0.07 * b);
			}
			else if (input.Type == PdfContentStreamOperatorType.SetRgbStroke)
			{
				PdfSetRgbStrokeOperator setStrokeOperator = input as PdfSetRgbStrokeOperator;
				strokeColorSpaces[strokeColorSpaces.Count - 1] = new PdfRgbColorSpace();
				// RGB shorthand values are weighted directly: 0.2, 0.4, 0.6 gives 0.042 + 0.288 +
				// 0.042 = 0.372.
				input = new PdfSetGrayStrokeOperator(0.21 * setStrokeOperator.R + 0.72 * setStrokeOperator.G + 0.07 * setStrokeOperator.B);
			}
			else if (input.Type == PdfContentStreamOperatorType.SetRgbFill)
			{
				PdfSetRgbFillOperator setFillOperator = input as PdfSetRgbFillOperator;
				fillColorSpaces[fillColorSpaces.Count - 1] = new PdfRgbColorSpace();
				input = new PdfSetGrayFillOperator(0.21 * setFillOperator.R + 0.72 * setFillOperator.G + 0.07 * setFillOperator.B);
			}
			else if (input.Type == PdfContentStreamOperatorType.SetGrayStroke)
			{
				// Gray shorthand operators are already gray; only the tracked space changes, so
				// later SC values are read as one component.
				strokeColorSpaces[strokeColorSpaces.Count - 1] = new PdfGrayColorSpace();
			}
			else if (input.Type == PdfContentStreamOperatorType.SetGrayFill)
			{
				fillColorSpaces[fillColorSpaces.Count - 1] = new PdfGrayColorSpace();
			}
			else if (input.Type == PdfContentStreamOperatorType.BeginImageData)
			{
				PdfBeginImageDataOperator beginImageDataOperator = input as PdfBeginImageDataOperator;
				// The inline image's color space comes from its own dictionary; gray images and
				// images without data are left as they are.
				PdfColorSpace imageColorSpace = PdfColorSpace.CreateFromCosColorSpace(beginImageDataOperator.ImageDictionary[PdfNames.ColorSpace]);
				if (imageColorSpace != null)
				{
					if (imageColorSpace.Type != PdfColorSpaceType.Gray)
					{
						if (beginImageDataOperator.ImageData != null)
						{
							// The raw inline bytes are wrapped in a stream sharing the image
							// dictionary's entries, so the conversion used for XObjects can run on
							// them.
							PdfCosStream inlineImage = new PdfCosStream(beginImageDataOperator.ImageDictionary.Objects);
							inlineImage.InternalStream = new PdfBlockStream();
							inlineImage.InternalStream.Write(beginImageDataOperator.ImageData, 0, beginImageDataOperator.ImageData.Length);
							PdfCosStream grayImage;
							// No compression is requested for inline data. The decoded bytes of
							// the result are written back, and ColorSpace, BitsPerComponent and
							// Filter are taken from the returned stream so the dictionary
							// describes the new data.
							grayImage = ConvertImageToGray(inlineImage, imageColorSpace, false);
							beginImageDataOperator.ImageData = (grayImage.DecodedStream as PdfBlockStream).ToArray();
							beginImageDataOperator.ImageDictionary[PdfNames.ColorSpace] = grayImage[PdfNames.ColorSpace];
							beginImageDataOperator.ImageDictionary[PdfNames.BitsPerComponent] = grayImage[PdfNames.BitsPerComponent];
							beginImageDataOperator.ImageDictionary[PdfNames.Filter] = grayImage[PdfNames.Filter];
						}
					}
				}
			}
			else if (input.Type == PdfContentStreamOperatorType.DisplayXObject)
			{
				PdfDisplayImageXObjectOperator displayImageOperator = input as PdfDisplayImageXObjectOperator;
				if (displayImageOperator != null)
				{
					PdfCosDictionary resources = Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
					if (resources != null)
					{
						PdfCosDictionary xObjects = resources[PdfNames.XObject] as PdfCosDictionary;
						if (xObjects != null)
						{
							// The image is found by its ID in the container's Resources XObject
							// dictionary; a missing dictionary or a non-stream entry leaves
							// everything unchanged.
							PdfCosStream image = xObjects[displayImageOperator.ImageID] as PdfCosStream;
							if (image != null)
							{
								PdfColorSpace imageColorSpace = PdfColorSpace.CreateFromCosColorSpace(image[PdfNames.ColorSpace]);
								if (imageColorSpace != null)
								{
									if (imageColorSpace.Type != PdfColorSpaceType.Gray)
									{
										PdfCosStream grayImage = ConvertImageToGray(image, imageColorSpace, true);
										// The resource entry is replaced, so the Do operator
										// itself is emitted unchanged, and later uses of the same
										// name in this resources dictionary draw the gray stream.
										xObjects[displayImageOperator.ImageID] = grayImage;
									}
								}
							}
						}
					}
				}
			}
			// Reached by every branch, so each input produces one output operator.
			output.Add(input);
		}

		/// <summary>
		/// Shadings whose color space is DeviceGray or CalGray are kept; any other non-null space
		/// is converted by the shading itself.
		/// </summary>
		protected override void TransformShading(PdfShading shading)
		{
			if (shading.ColorSpace != null)
			{
				if (shading.ColorSpace.Type != PdfColorSpaceType.Gray)
				{
					if (shading.ColorSpace.Type != PdfColorSpaceType.CalGray)
					{
						shading.ConvertToGray();
					}
				}
			}
		}

		protected override void CleanUp()
		{
			PdfCosDictionary resources = Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
		}

		/// <summary>
		/// Returns either a new gray image stream or the input stream; for Indexed images, the
		/// input is returned with its color space changed in place.
		/// </summary>
		PdfCosStream ConvertImageToGray(PdfCosStream image, PdfColorSpace imageColorSpace, bool compress)
		{
			// Only the palette of an Indexed image is recolored; pixel indices stay valid because
			// the table keeps one entry per color.
			if (imageColorSpace.Type == PdfColorSpaceType.Indexed)
			{
				PdfIndexedColorSpace indexedColorSpace = imageColorSpace as PdfIndexedColorSpace;
				if (indexedColorSpace.BaseColorSpace.InternalType != PdfColorSpaceType.Gray)
				{
					indexedColorSpace.Init();
					byte[] rgbColorTable = indexedColorSpace.RgbColorTable;
					// The RGB table holds three bytes per entry, so 6 bytes give 2 colors. Each
					// entry is weighted and rounded by adding 0.5 before the truncating cast: 200,
					// 100, 50 gives 117.5 + 0.5, stored as 118.
					int colorCount = (rgbColorTable.Length / 3);
					byte[] grayColorTable = new byte[colorCount];
					for (int i = 0; i < colorCount; i++)
					{
						grayColorTable[i] = (byte)(0.21 * rgbColorTable[3 * i] + 0.72 * rgbColorTable[3 * i + 1] + 0.07 * rgbColorTable[3 * i + 2] + 0.5);
					}
					// The base becomes gray, so the one-byte table entries are read as gray
					// levels.
					indexedColorSpace.BaseColorSpace = new PdfGrayColorSpace();
					indexedColorSpace.ColorTable = grayColorTable;
				}
			}
			else
			{
				// An 8-bit image in any other color space is decoded to pixels and rebuilt as a
				// new 8-bit DeviceGray image; other depths keep the original image.
				PdfVisualImage visualImage = PdfImageDecoder.DecodeWithoutMask(image);
				if (visualImage.BitsPerComponent == 8)
				{
					image = CreateGrayImage(visualImage, compress);
				}
			}
			return image;
		}

		/// <summary>
		/// Builds an 8-bit DeviceGray image XObject from decoded pixels, writing one output byte
		/// per pixel and optionally compressing with Flate.
		/// </summary>
		PdfCosStream CreateGrayImage(PdfVisualImage visualImage, bool compress)
		{
			PdfBlockStream blockStream = new PdfBlockStream();
			int colorComponentCount = visualImage.ColorSpace.ColorComponentCount;
			int width = visualImage.Width;
			int height = visualImage.Height;
			bool isRgb = visualImage.ColorSpace.Type == PdfColorSpaceType.Rgb;
			if (visualImage.BitsPerComponent == 8)
			{
				double[] components = new double[colorComponentCount];
				double r = 0, g = 0, b = 0, gray = 0;
				// One row buffer holds Width times the component count bytes and is refilled for
				// each row.
				byte[] line = new byte[visualImage.Width * colorComponentCount];
				for (int y = 0; y < height; y++)
				{
					int bytesRead = visualImage.ImageStream.Read(line, 0, line.Length);
					for (int x = 0; x < width; x++)
					{
						if (isRgb)
						{
							// RGB bytes are weighted directly in the 0 to 255 range, so only
							// rounding is needed.
							gray = 0.21 * line[x * 3] + 0.72 * line[x * 3 + 1] + 0.07 * line[x * 3 + 2];
							blockStream.WriteByte((byte)(gray + 0.5));
						}
						else
						{
							for (int componentIndex = 0; componentIndex < colorComponentCount; componentIndex++)
							{
								// Other spaces are normalised to 0 to 1 for ConvertComponents and
								// scaled back: gray byte 128 gives 128/255, then 128.5, stored as
								// 128.
								components[componentIndex] = line[x * colorComponentCount + componentIndex] / 255d;
							}
							visualImage.ColorSpace.ConvertComponents(components, 0, colorBuffer, 0);
							if (visualImage.ColorSpace.InternalType == PdfColorSpaceType.Rgb)
							{
								gray = 0.21 * colorBuffer[0] + 0.72 * colorBuffer[1] + 0.07 * colorBuffer[2];
							}
							else if (visualImage.ColorSpace.InternalType == PdfColorSpaceType.Cmyk)
							{
								PdfColorUtility.ConvertCmykToRgb(colorBuffer, 0, ref r, ref g, ref b);
								gray = 0.21 * r + 0.72 * g + 0.07 * b;
							}
							else if (visualImage.ColorSpace.InternalType == PdfColorSpaceType.Gray)
							{
								gray = colorBuffer[0];
							}
							blockStream.WriteByte((byte)(gray * 255 + 0.5));
						}
					}
				}
			}
			// Rewinds the pixel data so it is read from the start when encoded or stored.
			blockStream.Position = 0;
			PdfCosStream gray8ImageStream = new PdfCosStream();
			gray8ImageStream[PdfNames.Type] = PdfNames.XObject;
			gray8ImageStream[PdfNames.Subtype] = PdfNames.Image;
			gray8ImageStream[PdfNames.Width] = new PdfCosNumber(visualImage.Width);
			gray8ImageStream[PdfNames.Height] = new PdfCosNumber(visualImage.Height);
			gray8ImageStream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
			gray8ImageStream[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
			// Compressed output gets a FlateDecode filter entry; otherwise the raw bytes are
			// stored and no Filter is set.
			if (compress)
			{
				gray8ImageStream[PdfNames.Filter] = PdfNames.FlateDecode;
				gray8ImageStream.InternalStream = StreamFilters.FlateEncode(blockStream);
			}
			else
			{
				gray8ImageStream.InternalStream = blockStream;
			}
			return gray8ImageStream;
		}
	}
}
