/*
 * Rewrites a page's content stream so that colour is expressed in DeviceGray. TransformOperator
 * sees each operator in turn. It tracks the current stroke and fill colour spaces across save and
 * restore, and it swaps colour-setting operators for gray ones holding a luminance value. It also
 * converts inline and XObject images to gray through ConvertImageStreamToGray and CreateGrayImage,
 * which share the convertedComponents buffer. Shadings that are not gray or CalGray are handed to
 * DeleteAddin in TransformShading.
 */
using System;
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Imaging;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Transforms
{
	/// <summary>
	/// PDF page transformation class that converts color spaces of the page to DeviceGray color space.
	/// </summary>
	public class PdfConvertToGrayTransform : PdfPageTransform
	{
		/// <summary>
		/// Current stroke colour space, one entry per open graphics-state level, with the last
		/// entry in effect; it mirrors q/Q nesting so that sc/scn values can be read in the right
		/// space.
		/// </summary>
		private List<PdfColorSpace> strokeColorSpaceStack;
		private List<PdfColorSpace> fillColorSpaceStack;
		/// <summary>
		/// Scratch buffer reused by every ChangeResource call, so conversions do not allocate per
		/// colour or per pixel; its eight slots bound how many converted components a colour space
		/// may write.
		/// </summary>
		private double[] convertedComponents;
		/// <summary>
		/// Resolved colour spaces, looked up first by Context and then by resource name, so a name
		/// used again in the same container is not parsed from the resources again.
		/// </summary>
		private Dictionary<PdfContentStreamContainer, Dictionary<PdfCosName, PdfColorSpace>> colorSpacesCache;

		/// <summary>
		/// Creates PdfConvertToGrayTransform instance.
		/// </summary>
		public PdfConvertToGrayTransform()
		{
			// Both stacks start with one gray entry, so an sc or scn that comes before any cs/CS
			// is read as gray.
			strokeColorSpaceStack = new List<PdfColorSpace>();
			strokeColorSpaceStack.Add(PdfGrayColorSpace.Instance);

			fillColorSpaceStack = new List<PdfColorSpace>();
			fillColorSpaceStack.Add(PdfGrayColorSpace.Instance);

			colorSpacesCache = new Dictionary<PdfContentStreamContainer, Dictionary<PdfCosName, PdfColorSpace>>();

			convertedComponents = new double[8];
		}

		/// <summary>
		/// Transforms content stream operator to DeviceGray color space.
		/// </summary>
		protected override void TransformOperator(PdfContentStreamOperator op, List<PdfContentStreamOperator> output)
		{
			if (op.Type == PdfContentStreamOperatorType.SaveGraphicsState)
			{
				// A save pushes a copy of the current entry, so a colour-space change inside the
				// q…Q block replaces only that copy.
				strokeColorSpaceStack.Add(strokeColorSpaceStack[strokeColorSpaceStack.Count - 1]);
				fillColorSpaceStack.Add(fillColorSpaceStack[fillColorSpaceStack.Count - 1]);
			}
			else if (op.Type == PdfContentStreamOperatorType.RestoreGraphicsState)
			{
				// A restore pops only while more than one entry remains, so an unmatched Q cannot
				// empty the stack and the top index used below stays valid.
				if (strokeColorSpaceStack.Count > 1)
				{
					strokeColorSpaceStack.RemoveAt(strokeColorSpaceStack.Count - 1);
				}
				if (fillColorSpaceStack.Count > 1)
				{
					fillColorSpaceStack.RemoveAt(fillColorSpaceStack.Count - 1);
				}
			}
			else if (op.Type == PdfContentStreamOperatorType.SetStrokeColorSpace || op.Type == PdfContentStreamOperatorType.SetFillColorSpace)
			{
				PdfColorSpace colorSpace = null;
				PdfCosName colorSpaceID;
				if (op is PdfSetStrokeColorSpaceOperator)
				{
					colorSpaceID = ((PdfSetStrokeColorSpaceOperator)op).ColorSpaceID;
				}
				else
				{
					colorSpaceID = ((PdfSetFillColorSpaceOperator)op).ColorSpaceID;
				}

				// The inner dictionary for this Context is created on first use; later cs/CS
				// operators in the same context share it.
				if (!colorSpacesCache.ContainsKey(Context))
				{
					colorSpacesCache[Context] = new Dictionary<PdfCosName, PdfColorSpace>();
				}
				Dictionary<PdfCosName, PdfColorSpace> colorSpaces = colorSpacesCache[Context];

				if (colorSpaces.ContainsKey(colorSpaceID))
				{
					colorSpace = colorSpaces[colorSpaceID];
				}
				else if (colorSpaceID.Value == SelectionResolver.NavigateProcess(15597)
					|| colorSpaceID.Value == SelectionResolver.NavigateProcess(15618)
					|| colorSpaceID.Value == SelectionResolver.NavigateProcess(15574))
				{
					colorSpace = PdfColorSpace.CreateFromCosColorSpace(colorSpaceID);
				}
				else if (colorSpaceID.Value == SelectionResolver.NavigateProcess(15641))
				{
					colorSpace = new PdfPatternColorSpace(null);
				}
				else
				{
					// Any other name is looked up in the container's Resources/ColorSpace
					// dictionary; if any link is missing, colorSpace stays null.
					PdfCosDictionary resources = Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
					if (resources != null)
					{
						PdfCosDictionary colorSpacesDictionary = resources[PdfNames.ColorSpace] as PdfCosDictionary;
						if (colorSpacesDictionary != null)
						{
							PdfCosObject colorSpaceCos = colorSpacesDictionary[colorSpaceID];

							if (colorSpaceCos != null)
							{
								colorSpace = PdfColorSpace.CreateFromCosColorSpace(colorSpaceCos);
							}
						}
					}
				}

				// An unresolved name leaves the stack and the operator untouched, so the original
				// cs/CS goes to the output unchanged.
				if (colorSpace != null)
				{
					// Indexed spaces are initialised here so that later ChangeResource calls can
					// map index values through their table.
					if (colorSpace.Type == PdfColorSpaceType.Indexed)
					{
						colorSpace.Init();
					}

					// The stack keeps the real space, so later colour values can still be
					// converted from it. Only the emitted operator changes to DeviceGray, and
					// pattern spaces keep their original operator so pattern references stay
					// valid.
					if (op.Type == PdfContentStreamOperatorType.SetStrokeColorSpace)
					{
						strokeColorSpaceStack[strokeColorSpaceStack.Count - 1] = colorSpace;

						if (colorSpace.Type != PdfColorSpaceType.Pattern)
						{
							op = new PdfSetStrokeColorSpaceOperator(PdfNames.DeviceGray);
						}
					}
					else
					{
						fillColorSpaceStack[fillColorSpaceStack.Count - 1] = colorSpace;

						if (colorSpace.Type != PdfColorSpaceType.Pattern)
						{
							op = new PdfSetFillColorSpaceOperator(PdfNames.DeviceGray);
						}
					}

					colorSpaces[colorSpaceID] = colorSpace;
				}
			}
			else if (op.Type == PdfContentStreamOperatorType.SetStrokeColor)
			{
				PdfSetStrokeColorOperator setColor = op as PdfSetStrokeColorOperator;
				PdfColorSpace strokeColorSpace = strokeColorSpaceStack[strokeColorSpaceStack.Count - 1];

				// The components are converted into the space's OrderForm (RGB, CMYK or gray), and
				// one weighted luminance value is then derived. For example, RGB (1, 0, 0) gives
				// 0.21 and RGB (0, 1, 0) gives 0.72. For any other OrderForm the single gray
				// component keeps its default of zero.
				strokeColorSpace.ChangeResource(setColor.ColorComponents, 0, convertedComponents, 0);

				double[] grayComponents = new double[1];
				if (strokeColorSpace.OrderForm == PdfColorSpaceType.Rgb)
				{
					grayComponents[0] = 0.21 * convertedComponents[0] + 0.72 * convertedComponents[1] + 0.07 * convertedComponents[2];
				}
				else if (strokeColorSpace.OrderForm == PdfColorSpaceType.Cmyk)
				{
					double r = 0, g = 0, b = 0;
					PdfColorUtility.ConvertCmykToRgb(convertedComponents, 0, ref r, ref g, ref b);
					grayComponents[0] = 0.21 * r + 0.72 * g + 0.07 * b;
				}
				else if (strokeColorSpace.OrderForm == PdfColorSpaceType.Gray)
				{
					grayComponents[0] = convertedComponents[0];
				}

				// The emitted sc has one component, which matches the DeviceGray space that the
				// rewritten CS set.
				op = new PdfSetStrokeColorOperator(grayComponents);
			}
			else if (op.Type == PdfContentStreamOperatorType.SetFillColor)
			{
				PdfSetFillColorOperator setColor = op as PdfSetFillColorOperator;
				PdfColorSpace fillColorSpace = fillColorSpaceStack[fillColorSpaceStack.Count - 1];

				fillColorSpace.ChangeResource(setColor.ColorComponents, 0, convertedComponents, 0);

				double[] grayComponents = new double[1];
				if (fillColorSpace.OrderForm == PdfColorSpaceType.Rgb)
				{
					grayComponents[0] = 0.21 * convertedComponents[0] + 0.72 * convertedComponents[1] + 0.07 * convertedComponents[2];
				}
				else if (fillColorSpace.OrderForm == PdfColorSpaceType.Cmyk)
				{
					double r = 0, g = 0, b = 0;
					PdfColorUtility.ConvertCmykToRgb(convertedComponents, 0, ref r, ref g, ref b);
					grayComponents[0] = 0.21 * r + 0.72 * g + 0.07 * b;
				}
				else if (fillColorSpace.OrderForm == PdfColorSpaceType.Gray)
				{
					grayComponents[0] = convertedComponents[0];
				}

				op = new PdfSetFillColorOperator(grayComponents);
			}
			else if (op.Type == PdfContentStreamOperatorType.SetStrokeColorN)
			{
				PdfSetStrokeColorNOperator setColor = op as PdfSetStrokeColorNOperator;
				PdfColorSpace strokeColorSpace = strokeColorSpaceStack[strokeColorSpaceStack.Count - 1];

				// Under a pattern space the scn operands name a pattern, so the operator passes
				// through unchanged; in any other space it becomes a one-component SC.
				if (strokeColorSpace.Type != PdfColorSpaceType.Pattern)
				{
					strokeColorSpace.ChangeResource(setColor.ColorComponents, 0, convertedComponents, 0);

					double[] grayComponents = new double[1];
					if (strokeColorSpace.OrderForm == PdfColorSpaceType.Rgb)
					{
						grayComponents[0] = 0.21 * convertedComponents[0] + 0.72 * convertedComponents[1] + 0.07 * convertedComponents[2];
					}
					else if (strokeColorSpace.OrderForm == PdfColorSpaceType.Cmyk)
					{
						double r = 0, g = 0, b = 0;
						PdfColorUtility.ConvertCmykToRgb(convertedComponents, 0, ref r, ref g, ref b);
						grayComponents[0] = 0.21 * r + 0.72 * g + 0.07 * b;
					}
					else if (strokeColorSpace.OrderForm == PdfColorSpaceType.Gray)
					{
						grayComponents[0] = convertedComponents[0];
					}

					op = new PdfSetStrokeColorOperator(grayComponents);
				}
			}
			else if (op.Type == PdfContentStreamOperatorType.SetFillColorN)
			{
				PdfSetFillColorNOperator setColor = op as PdfSetFillColorNOperator;
				PdfColorSpace fillColorSpace = fillColorSpaceStack[fillColorSpaceStack.Count - 1];

				if (fillColorSpace.Type != PdfColorSpaceType.Pattern)
				{
					fillColorSpace.ChangeResource(setColor.ColorComponents, 0, convertedComponents, 0);

					double[] grayComponents = new double[1];
					if (fillColorSpace.OrderForm == PdfColorSpaceType.Rgb)
					{
						grayComponents[0] = 0.21 * convertedComponents[0] + 0.72 * convertedComponents[1] + 0.07 * convertedComponents[2];
					}
					else if (fillColorSpace.OrderForm == PdfColorSpaceType.Cmyk)
					{
						double r = 0, g = 0, b = 0;
						PdfColorUtility.ConvertCmykToRgb(convertedComponents, 0, ref r, ref g, ref b);
						grayComponents[0] = 0.21 * r + 0.72 * g + 0.07 * b;
					}
					else if (fillColorSpace.OrderForm == PdfColorSpaceType.Gray)
					{
						grayComponents[0] = convertedComponents[0];
					}

					op = new PdfSetFillColorOperator(grayComponents);
				}
			}
			else if (op.Type == PdfContentStreamOperatorType.SetCmykStroke)
			{
				// The k/K operands are gathered into an array so the shared CMYK-to-RGB helper can
				// read them at offset 0. The resulting RGB is then weighted to gray and emitted as
				// a G operator.
				PdfSetCmykStrokeOperator setColor = op as PdfSetCmykStrokeOperator;
				double r = 0, g = 0, b = 0;
				var cmykComponents = new double[]
				{
					setColor.C, setColor.M, setColor.Y, setColor.K
				};
				PdfColorUtility.ConvertCmykToRgb(cmykComponents, 0, ref r, ref g, ref b);
				double gray = 0.21 * r + 0.72 * g + 0.07 * b;
				op = new PdfSetGrayStrokeOperator(gray);
			}
			else if (op.Type == PdfContentStreamOperatorType.SetCmykFill)
			{
				PdfSetCmykFillOperator setColor = op as PdfSetCmykFillOperator;
				double r = 0, g = 0, b = 0;
				var cmykComponents = new double[]
				{
					setColor.C, setColor.M, setColor.Y, setColor.K
				};
				PdfColorUtility.ConvertCmykToRgb(cmykComponents, 0, ref r, ref g, ref b);
				double gray = 0.21 * r + 0.72 * g + 0.07 * b;
				op = new PdfSetGrayFillOperator(gray);
			}
			else if (op.Type == PdfContentStreamOperatorType.SetRgbStroke)
			{
				PdfSetRgbStrokeOperator setColor = op as PdfSetRgbStrokeOperator;
				// For RGB (0.5, 0.5, 0.5) the weights add to 1, so this gives 0.5: equal channels
				// keep their level.
				double gray = 0.21 * setColor.R + 0.72 * setColor.G + 0.07 * setColor.B;
				op = new PdfSetGrayStrokeOperator(gray);
			}
			else if (op.Type == PdfContentStreamOperatorType.SetRgbFill)
			{
				PdfSetRgbFillOperator setColor = op as PdfSetRgbFillOperator;
				double gray = 0.21 * setColor.R + 0.72 * setColor.G + 0.07 * setColor.B;
				op = new PdfSetGrayFillOperator(gray);
			}
			else if (op.Type == PdfContentStreamOperatorType.BeginImageData)
			{
				// Inline images that are already gray, have no resolvable colour space or carry no
				// data are left as they are.
				PdfBeginImageDataOperator imageDataOp = op as PdfBeginImageDataOperator;
				PdfColorSpace colorSpace = PdfColorSpace.CreateFromCosColorSpace(imageDataOp.ImageDictionary[PdfNames.ColorSpace]);

				if (colorSpace != null)
				{
					if (colorSpace.Type != PdfColorSpaceType.Gray)
					{
						if (imageDataOp.ImageData != null)
						{
							// The raw inline bytes are wrapped in a stream object so they can go
							// through the same conversion as XObject images; false asks for
							// uncompressed output.
							PdfCosStream imageStream = new PdfCosStream(imageDataOp.ImageDictionary.UpdateVector);
							imageStream.InternalStream = new PdfBlockStream();
							imageStream.InternalStream.Write(imageDataOp.ImageData, 0, imageDataOp.ImageData.Length);
							PdfCosStream brayImage = ConvertImageStreamToGray(imageStream, colorSpace, false);

							imageDataOp.ImageData = (brayImage.DecodedStream as PdfBlockStream).ToArray();
							imageDataOp.ImageDictionary[PdfNames.ColorSpace] = brayImage[PdfNames.ColorSpace];
							imageDataOp.ImageDictionary[PdfNames.BitsPerComponent] = brayImage[PdfNames.BitsPerComponent];
							// The new data is raw 8-bit gray samples, so any Filter from the old
							// dictionary would no longer match and is cleared.
							imageDataOp.ImageDictionary[PdfNames.Filter] = null;
						}
					}
				}
			}
			else if (op.Type == PdfContentStreamOperatorType.DisplayXObject)
			{
				PdfDisplayImageXObjectOperator displayOp = op as PdfDisplayImageXObjectOperator;
				if (displayOp != null)
				{
					PdfCosDictionary resources = Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
					if (resources != null)
					{
						PdfCosDictionary xObjects = resources[PdfNames.XObject] as PdfCosDictionary;
						if (xObjects != null)
						{
							PdfCosStream stream = xObjects[displayOp.ImageID] as PdfCosStream;
							if (stream != null)
							{
								// An image XObject whose space is not gray is replaced in the
								// page's XObject dictionary under the same name, so this Do
								// operator and any later one draw the gray version.
								PdfColorSpace colorSpace = PdfColorSpace.CreateFromCosColorSpace(stream[PdfNames.ColorSpace]);
								if (colorSpace != null)
								{
									if (colorSpace.Type != PdfColorSpaceType.Gray)
									{
										PdfCosStream grayColorSpaceStream = ConvertImageStreamToGray(stream, colorSpace, true);
										xObjects[displayOp.ImageID] = grayColorSpaceStream;
									}
								}
							}
						}
					}
				}
			}

			// Every operator is emitted exactly once, either the original or its replacement, so
			// the operator count and order in the output match the input.
			output.Add(op);
		}

		/// <summary>
		/// Transforms shading to DeviceGray color space.
		/// </summary>
		protected override void TransformShading(PdfShading shading)
		{
			if (shading.ColorSpace != null)
			{
				// Gray and CalGray shadings are kept; a shading in any other colour space goes to
				// DeleteAddin.
				if (shading.ColorSpace.Type != PdfColorSpaceType.Gray
					&& shading.ColorSpace.Type != PdfColorSpaceType.CalGray)
				{
					shading.DeleteAddin();
				}
			}
		}

		/// <summary>
		/// Releases resources used by the transformation.
		/// </summary>
		protected override void CleanUp()
		{
			PdfCosDictionary resources = Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
		}

		#region Implementation

		/// <summary>
		/// SMask and Mask are read before conversion and put back afterwards, because
		/// CreateGrayImage returns a new dictionary that does not carry them. keepMask is passed to
		/// CreateGrayImage as its compress flag.
		/// </summary>
		private PdfCosStream ConvertImageStreamToGray(PdfCosStream imageStream, PdfColorSpace colorSpace, bool keepMask)
		{
			var smask = imageStream[PdfNames.SMask];
			var mask = imageStream[PdfNames.Mask];
			// For an indexed image, only the palette changes: the sample data stays as indices and
			// the base space becomes gray. For example, a white entry (255, 255, 255) gives
			// 0.21·255 + 0.72·255 + 0.07·255 + 0.5 = 255.5, which truncates to 255.
			if (colorSpace.Type == PdfColorSpaceType.Indexed)
			{
				PdfIndexedColorSpace indexed = colorSpace as PdfIndexedColorSpace;
				if (indexed.BaseColorSpace.OrderForm != PdfColorSpaceType.Gray)
				{
					indexed.Init();
					byte[] colorTable = indexed.RgbColorTable;
					int colorTableSize = colorTable.Length / 3;
					byte[] grayColorTable = new byte[colorTableSize];
					for (int i = 0; i < colorTableSize; i++)
					{
						grayColorTable[i] = (byte)(0.21 * colorTable[3 * i] + 0.72 * colorTable[3 * i + 1] + 0.07 * colorTable[3 * i + 2] + 0.5);
					}
					indexed.BaseColorSpace = PdfGrayColorSpace.Instance;
					indexed.ColorTable = grayColorTable;
				}
			}
			else
			{
				// Any other space is decoded and then rebuilt as a new gray image.
				PdfVisualImage image = PdfImageDecoder.BatchBuildLine(imageStream);
				imageStream = CreateGrayImage(image, keepMask);
			}

			imageStream[PdfNames.SMask] = smask;
			imageStream[PdfNames.Mask] = mask;
			return imageStream;
		}

		/// <summary>
		/// Builds an 8-bit DeviceGray image with one output byte per pixel, whatever the source
		/// depth. It is Flate-encoded when compress is true and left raw otherwise.
		/// </summary>
		private PdfCosStream CreateGrayImage(PdfVisualImage image, bool compress)
		{
			PdfBlockStream dataStream = new PdfBlockStream();

			int i, j, k;
			int numComps = image.ColorSpace.ColorComponentCount;
			int width = image.Width;
			int height = image.Height;
			bool isRgb = image.ColorSpace.Type == PdfColorSpaceType.Rgb;

			int bpc = image.BitsPerComponent;
			// maxValue is the largest sample at this depth (15 for 4 bits, 255 for 8 bits);
			// dividing by it maps each sample into the range 0 to 1.
			int maxValue = (1 << bpc) - 1;
			// Pixel data is written for 1, 2, 4, 8 and 16-bit images. For other depths the stream stays empty
			// while Width, Height and BitsPerComponent still describe a full image.
			if (bpc == 1 || bpc == 2 || bpc == 4 || bpc == 8 || bpc == 16)
			{
				double[] comps = new double[numComps];
				double r = 0, g = 0, b = 0, gray = 0;
				// One row holds width × numComps samples packed at bpc bits each, padded to a whole byte.
				byte[] row = new byte[(image.Width * numComps * bpc + 7) / 8];
				for (i = 0; i < height; ++i)
				{
					int n = image.ImageStream.Read(row, 0, row.Length);
					for (j = 0; j < width; ++j)
					{
						// 8-bit RGB takes a shortcut: the bytes are already in the range 0 to 255,
						// so they are weighted directly and rounded by adding 0.5 before
						// truncation.
						if (isRgb && bpc == 8)
						{
							gray = 0.21 * row[j * 3] + 0.72 * row[j * 3 + 1] + 0.07 * row[j * 3 + 2];
							dataStream.WriteByte((byte)(gray + 0.5));
						}
						else
						{
							for (k = 0; k < numComps; ++k)
							{
								// Each sample is normalised to the range 0 to 1, so a 4-bit value
								// of 15 becomes 1.0. It then goes through the image's colour
								// space, and the resulting gray is scaled back to a byte at the
								// end.
								comps[k] = ReadSample(row, j * numComps + k, bpc) / (double)maxValue;
							}

							image.ColorSpace.ChangeResource(comps, 0, convertedComponents, 0);

							if (image.ColorSpace.OrderForm == PdfColorSpaceType.Rgb)
							{
								gray = 0.21 * convertedComponents[0] + 0.72 * convertedComponents[1] + 0.07 * convertedComponents[2];
							}
							else if (image.ColorSpace.OrderForm == PdfColorSpaceType.Cmyk)
							{
								PdfColorUtility.ConvertCmykToRgb(convertedComponents, 0, ref r, ref g, ref b);
								gray = 0.21 * r + 0.72 * g + 0.07 * b;
							}
							else if (image.ColorSpace.OrderForm == PdfColorSpaceType.Gray)
							{
								gray = convertedComponents[0];
							}

							dataStream.WriteByte((byte)(gray * 255 + 0.5));
						}
					}
				}
			}

			// The stream is rewound so that the compressor, or a later reader, starts at the first
			// pixel.
			dataStream.Position = 0;

			PdfCosStream brayImage = new PdfCosStream();
			brayImage[PdfNames.Type] = PdfNames.XObject;
			brayImage[PdfNames.Subtype] = PdfNames.Image;
			brayImage[PdfNames.Width] = new PdfCosNumber(image.Width);
			brayImage[PdfNames.Height] = new PdfCosNumber(image.Height);
			brayImage[PdfNames.ColorSpace] = PdfNames.DeviceGray;
			brayImage[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
			if (compress)
			{
				brayImage[PdfNames.Filter] = PdfNames.FlateDecode;
				brayImage.InternalStream = Filter.BatchBuildTreeNode(dataStream);
			}
			else
			{
				brayImage.InternalStream = dataStream;
			}

			return brayImage;
		}

		/// <summary>
		/// Returns the sample at position index in a packed row. Sixteen-bit samples are read
		/// big-endian from two bytes. Narrower samples are counted from the most significant bit.
		/// For example, with bpc 4 and index 3, bitPos is 12, so the code reads byte 1 with a shift
		/// of 0, which is its low nibble. With bpc 2 and index 1, it reads byte 0 shifted right by
		/// 4 and masked with 3.
		/// </summary>
		private static int ReadSample(byte[] row, int index, int bpc)
		{
			if (bpc == 16)
			{
				return (row[2 * index] << 8) | row[2 * index + 1];
			}
			int bitPos = index * bpc;
			return (row[bitPos >> 3] >> (8 - bpc - (bitPos & 7))) & ((1 << bpc) - 1);
		}

		#endregion
	}
}
