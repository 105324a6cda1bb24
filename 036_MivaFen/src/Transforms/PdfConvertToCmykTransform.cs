/*
 * Rewrites a page's content-stream operators so their colors come out in DeviceCMYK.
 * TransformOperator takes each operator in turn and keeps stroke and fill color-space stacks that
 * follow q/Q. It replaces color-space, color, gray and RGB operators with CMYK ones, and writes a
 * CMYK black default before the first operator. Color spaces named in a container's resources are
 * resolved and cached per container. Inline images and image XObjects go through
 * ConvertImageToCmyk, which either rewrites an indexed palette or re-encodes 8-bit pixels through
 * CreateCmykImageStream, and converts any soft-mask Matte with ConvertMatteToCmyk.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Imaging;
using MivaFen.Core.Filters;
using MivaFen.Content;

namespace MivaFen.Transforms
{
	/// <summary>
	/// All state lives in instance fields that carry over between calls: the color-space stacks,
	/// the cache and the first-operator flag. An instance therefore depends on receiving operators
	/// in content order.
	/// </summary>
	public class PdfConvertToCmykTransform : PdfPageTransform
	{
		public PdfConvertToCmykTransform()
		{
			#region strokeColorSpaces
			// Each list is used as a stack whose last entry is the current color space. It starts
			// with DeviceGray, the PDF initial space, so color operators always find a top entry
			// to read.
			strokeColorSpaces = new List<PdfColorSpace>();
			strokeColorSpaces.Add(PdfGrayColorSpace.Instance);
			#endregion

			#region fillColorSpaces
			fillColorSpaces = new List<PdfColorSpace>();
			fillColorSpaces.Add(PdfGrayColorSpace.Instance);
			#endregion
			
			this.colorSpaceCache = new Dictionary<PdfContentStreamContainer, Dictionary<PdfCosName, PdfColorSpace>>();
			
			// Scratch output for ConnectMemory, shared by every conversion in the class. Each use
			// reads its first one, three or four slots right after ConnectMemory fills them.
			this.colorBuffer = new double[8];
			
			this.isFirstOperator = true;
		}
		
		double[] colorBuffer;
		
		#region strokeColorSpaces
		List<PdfColorSpace> strokeColorSpaces;
		#endregion

		#region fillColorSpaces
		List<PdfColorSpace> fillColorSpaces;
		#endregion
		
		/// <summary>
		/// The outer key is the content stream container (Context) and the inner key is the
		/// color-space name. The same resource name can mean different spaces in different
		/// containers.
		/// </summary>
		Dictionary<PdfContentStreamContainer, Dictionary<PdfCosName, PdfColorSpace>> colorSpaceCache;
		
		/// <summary>
		/// Only the constructor sets this to true, so the default CMYK black below is written once
		/// per instance.
		/// </summary>
		bool isFirstOperator;
		
		protected override void TransformOperator(PdfContentStreamOperator input, List<PdfContentStreamOperator> output)
		{
			// Before the first real operator, both stroke and fill are set to DeviceCMYK 0,0,0,1,
			// which is black and matches PDF's initial color. These operators go to output only;
			// the stacks still hold DeviceGray.
			if (isFirstOperator)
			{
				PdfSetStrokeColorSpaceOperator strokeColorSpaceOperator = new PdfSetStrokeColorSpaceOperator(PdfNames.DeviceCMYK);
				output.Add(strokeColorSpaceOperator);

				PdfSetStrokeColorOperator strokeColorOperator = new PdfSetStrokeColorOperator(new double[] { 0, 0, 0, 1 });
				output.Add(strokeColorOperator);

				PdfSetFillColorSpaceOperator fillColorSpaceOperator = new PdfSetFillColorSpaceOperator(PdfNames.DeviceCMYK);
				output.Add(fillColorSpaceOperator);

				PdfSetFillColorOperator fillColorOperator = new PdfSetFillColorOperator(new double[] { 0, 0, 0, 1 });
				output.Add(fillColorOperator);

				isFirstOperator = false;
			}
			
			if (input.Type == PdfContentStreamOperatorType.SaveGraphicsState)
			{
				// q duplicates the top of each stack, so a color-space change inside the saved
				// state is undone by the matching Q.
				strokeColorSpaces.Add(strokeColorSpaces[strokeColorSpaces.Count - 1]);
				fillColorSpaces.Add(fillColorSpaces[fillColorSpaces.Count - 1]);
			}
			else if (input.Type == PdfContentStreamOperatorType.RestoreGraphicsState)
			{
				// Q drops the top entry and returns to the space that was in force at the matching
				// q.
				strokeColorSpaces.RemoveAt(strokeColorSpaces.Count - 1);
				fillColorSpaces.RemoveAt(fillColorSpaces.Count - 1);
			}
			else if ((input.Type == PdfContentStreamOperatorType.SetStrokeColorSpace) || (input.Type == PdfContentStreamOperatorType.SetFillColorSpace))
			{
				PdfColorSpace colorSpace = null;
				PdfCosName colorSpaceName = null;
				PdfSetStrokeColorSpaceOperator setStrokeColorSpaceOperator = input as PdfSetStrokeColorSpaceOperator;
				if (setStrokeColorSpaceOperator != null)
				{
					colorSpaceName = setStrokeColorSpaceOperator.ColorSpaceID;
				}
				else
				{
					colorSpaceName = ((PdfSetFillColorSpaceOperator)input).ColorSpaceID;
				}

				// The first time a container is seen, it gets an empty name map.
				if (!colorSpaceCache.ContainsKey(this.Context))
				{
					colorSpaceCache[this.Context] = new Dictionary<PdfCosName, PdfColorSpace>();
				}
				Dictionary<PdfCosName, PdfColorSpace> colorSpaces = colorSpaceCache[this.Context];

				if (colorSpaces.ContainsKey(colorSpaceName))
				{
					colorSpace = colorSpaces[colorSpaceName];
				}
				else
				{
					// The three device names and Pattern are built straight from the name. Any
					// other name is looked up in the container's /Resources /ColorSpace
					// dictionary. If any step of that lookup is absent, colorSpace stays null and
					// the operator passes through unchanged.
					if ((colorSpaceName.Value == "DeviceRGB") || 
						(colorSpaceName.Value == "DeviceGray") || 
						(colorSpaceName.Value == "DeviceCMYK") || 
						(colorSpaceName.Value == "Pattern"))
					{
						colorSpace = PdfColorSpace.CreateFromCosColorSpace(colorSpaceName);
					}
					else
					{
						PdfCosDictionary resources = this.Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
						if (resources != null)
						{
							PdfCosDictionary colorSpaceListInit = resources[PdfNames.ColorSpace] as PdfCosDictionary;
							if (colorSpaceListInit != null)
							{
								PdfCosObject colorSpaceObject = colorSpaceListInit[colorSpaceName];
								if (colorSpaceObject != null)
								{
									colorSpace = PdfColorSpace.CreateFromCosColorSpace(colorSpaceObject);
								}
							}
						}
					}
				}

				if (colorSpace != null)
				{
					// Indexed spaces get Init called on both a fresh resolution and a cache hit.
					if (colorSpace.Type == PdfColorSpaceType.Indexed)
					{
						colorSpace.Init();
					}

					// The resolved space replaces the top of the matching stack, so later sc/scn
					// operands are read in it. The emitted cs/CS becomes DeviceCMYK except for
					// Pattern, which is kept so a following scn with a pattern name still refers
					// to a pattern space.
					if (input.Type == PdfContentStreamOperatorType.SetStrokeColorSpace)
					{
						strokeColorSpaces[strokeColorSpaces.Count - 1] = colorSpace;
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
					colorSpaces[colorSpaceName] = colorSpace;
				}
			}
			else if (input.Type == PdfContentStreamOperatorType.SetStrokeColor) 
			{
				// The sc operands are mapped by the current stroke space through ConnectMemory
				// into colorBuffer, then chosen by IncreaseSelection. RGB goes to
				// PdfColorUtility.InsertMethod, which fills the four outputs, and CMYK is copied.
				// Gray gives K = 1 - gray with C, M and Y left at 0, so gray 0.2 gives 0,0,0,0.8.
				// Any other value leaves all four components at 0.
				double[] colorCmyk = new double[4];
				PdfSetStrokeColorOperator setStrokeColorOperator = input as PdfSetStrokeColorOperator;
				strokeColorSpaces[strokeColorSpaces.Count - 1].ConnectMemory(setStrokeColorOperator.ColorComponents, 0, colorBuffer, 0);
				if (strokeColorSpaces[strokeColorSpaces.Count - 1].IncreaseSelection == PdfColorSpaceType.Rgb)
				{
					PdfColorUtility.InsertMethod(colorBuffer[0], colorBuffer[1], colorBuffer[2], out colorCmyk[0], out colorCmyk[1], out colorCmyk[2], out colorCmyk[3]);
				}
				else if (strokeColorSpaces[strokeColorSpaces.Count - 1].IncreaseSelection == PdfColorSpaceType.Cmyk)
				{
					for (int i = 0; i < colorCmyk.Length; i++)
					{
						colorCmyk[i] = colorBuffer[i];
					}
				}
				else if (strokeColorSpaces[strokeColorSpaces.Count - 1].IncreaseSelection == PdfColorSpaceType.Gray)
				{
					colorCmyk[3] = 1 - colorBuffer[0];
				}
				input = new PdfSetStrokeColorOperator(colorCmyk);
			}
			else if (input.Type == PdfContentStreamOperatorType.SetFillColor)
			{
				// This is the same mapping as the stroke branch, but it reads the fill stack and
				// emits a fill operator.
				double[] colorCmyk = new double[4];
				PdfSetFillColorOperator setFillColorOperator = input as PdfSetFillColorOperator;
				fillColorSpaces[fillColorSpaces.Count - 1].ConnectMemory(setFillColorOperator.ColorComponents, 0, colorBuffer, 0);
				if (fillColorSpaces[fillColorSpaces.Count - 1].IncreaseSelection == PdfColorSpaceType.Rgb)
				{
					PdfColorUtility.InsertMethod(colorBuffer[0], colorBuffer[1], colorBuffer[2], out colorCmyk[0], out colorCmyk[1], out colorCmyk[2], out colorCmyk[3]);
				}
				else if (fillColorSpaces[fillColorSpaces.Count - 1].IncreaseSelection == PdfColorSpaceType.Cmyk)
				{
					for (int i = 0; i < colorCmyk.Length; i++)
					{
						colorCmyk[i] = colorBuffer[i];
					}
				}
				else if (fillColorSpaces[fillColorSpaces.Count - 1].IncreaseSelection == PdfColorSpaceType.Gray)
				{
					colorCmyk[3] = 1 - colorBuffer[0];
				}
				input = new PdfSetFillColorOperator(colorCmyk);
			}
			else if (input.Type == PdfContentStreamOperatorType.SetStrokeColorN)
			{
				// SCN is mapped like sc and emitted as a plain SetStrokeColor operator. When the
				// current stroke space is Pattern, the operator, including any pattern name,
				// passes through unchanged.
				double[] colorCmyk = new double[4];
				PdfSetStrokeColorNOperator setStrokeColorOperator = input as PdfSetStrokeColorNOperator;
				if (strokeColorSpaces[strokeColorSpaces.Count - 1].Type != PdfColorSpaceType.Pattern)
				{
					strokeColorSpaces[strokeColorSpaces.Count - 1].ConnectMemory(setStrokeColorOperator.ColorComponents, 0, colorBuffer, 0);
					if (strokeColorSpaces[strokeColorSpaces.Count - 1].IncreaseSelection == PdfColorSpaceType.Rgb)
					{
						PdfColorUtility.InsertMethod(colorBuffer[0], colorBuffer[1], colorBuffer[2], out colorCmyk[0], out colorCmyk[1], out colorCmyk[2], out colorCmyk[3]);
					}
					else if (strokeColorSpaces[strokeColorSpaces.Count - 1].IncreaseSelection == PdfColorSpaceType.Cmyk)
					{
						for (int i = 0; i < colorCmyk.Length; i++)
						{
							colorCmyk[i] = colorBuffer[i];
						}
					}
					else if (strokeColorSpaces[strokeColorSpaces.Count - 1].IncreaseSelection == PdfColorSpaceType.Gray)
					{
						colorCmyk[3] = 1 - colorBuffer[0];
					}
					input = new PdfSetStrokeColorOperator(colorCmyk);
				}
			}
			else if (input.Type == PdfContentStreamOperatorType.SetFillColorN)
			{
				// This is the fill counterpart of the SCN branch. It uses the fill stack and
				// leaves scn under a Pattern space untouched.
				double[] colorCmyk = new double[4];
				PdfSetFillColorNOperator setFillColorOperator = input as PdfSetFillColorNOperator;
				if (fillColorSpaces[fillColorSpaces.Count - 1].Type != PdfColorSpaceType.Pattern)
				{
					fillColorSpaces[fillColorSpaces.Count - 1].ConnectMemory(setFillColorOperator.ColorComponents, 0, colorBuffer, 0);
					if (fillColorSpaces[fillColorSpaces.Count - 1].IncreaseSelection == PdfColorSpaceType.Rgb)
					{
						PdfColorUtility.InsertMethod(colorBuffer[0], colorBuffer[1], colorBuffer[2], out colorCmyk[0], out colorCmyk[1], out colorCmyk[2], out colorCmyk[3]);
					}
					else if (fillColorSpaces[fillColorSpaces.Count - 1].IncreaseSelection == PdfColorSpaceType.Cmyk)
					{
						for (int i = 0; i < colorCmyk.Length; i++)
						{
							colorCmyk[i] = colorBuffer[i];
						}
					}
					else if (fillColorSpaces[fillColorSpaces.Count - 1].IncreaseSelection == PdfColorSpaceType.Gray)
					{
						colorCmyk[3] = 1 - colorBuffer[0];
					}
					input = new PdfSetFillColorOperator(colorCmyk);
				}
			}
			else if (input.Type == PdfContentStreamOperatorType.SetGrayStroke)
			{
				// G/g become K/k with only black set, so gray 1 (white) gives 0,0,0,0.
				PdfSetGrayStrokeOperator setGrayStrokeOperator = input as PdfSetGrayStrokeOperator;
				input = new PdfSetCmykStrokeOperator(0, 0, 0, 1-setGrayStrokeOperator.G);
			}
			else if (input.Type == PdfContentStreamOperatorType.SetGrayFill)
			{
				PdfSetGrayFillOperator setGrayFillOperator = input as PdfSetGrayFillOperator;
				input = new PdfSetCmykFillOperator(0, 0, 0, 1-setGrayFillOperator.G);
			}
			else if (input.Type == PdfContentStreamOperatorType.SetRgbStroke)
			{
				// RG/rg carry RGB directly, so no color-space lookup is needed before the
				// conversion.
				PdfSetRgbStrokeOperator setRgbStrokeOperator = input as PdfSetRgbStrokeOperator;
				double[] colorRgb = new double[] { setRgbStrokeOperator.R, setRgbStrokeOperator.G, setRgbStrokeOperator.B };
				double[] colorCmyk = new double[4];
				PdfColorUtility.InsertMethod(colorRgb[0], colorRgb[1], colorRgb[2], out colorCmyk[0], out colorCmyk[1], out colorCmyk[2], out colorCmyk[3]);
				input = new PdfSetCmykStrokeOperator(colorCmyk[0], colorCmyk[1], colorCmyk[2], colorCmyk[3]);
			}
			else if (input.Type == PdfContentStreamOperatorType.SetRgbFill)
			{
				PdfSetRgbFillOperator setRgbFillOperator = input as PdfSetRgbFillOperator;
				double[] colorRgb = new double[] { setRgbFillOperator.R, setRgbFillOperator.G, setRgbFillOperator.B };
				double[] colorCmyk = new double[4];
				PdfColorUtility.InsertMethod(colorRgb[0], colorRgb[1], colorRgb[2], out colorCmyk[0], out colorCmyk[1], out colorCmyk[2], out colorCmyk[3]);
				input = new PdfSetCmykFillOperator(colorCmyk[0], colorCmyk[1], colorCmyk[2], colorCmyk[3]);
			}
			else if (input.Type == PdfContentStreamOperatorType.BeginImageData)
			{
				// For an inline image, the space is read from the inline dictionary. Any non-gray
				// image with data is converted, CMYK included. The data is wrapped in a temporary
				// stream and converted uncompressed. The decoded bytes and the new /ColorSpace are
				// then written back into the operator itself.
				PdfBeginImageDataOperator beginImageDataOperator = input as PdfBeginImageDataOperator;
				PdfColorSpace imageColorSpace = PdfColorSpace.CreateFromCosColorSpace(beginImageDataOperator.ImageDictionary[PdfNames.ColorSpace]);
				if (imageColorSpace != null)
				{
					if (imageColorSpace.Type != PdfColorSpaceType.Gray)
					{
						if (beginImageDataOperator.ImageData != null)
						{
							PdfCosStream imageStream = new PdfCosStream(beginImageDataOperator.ImageDictionary.EnableDevice);
							imageStream.InternalStream = new PdfBlockStream();
							imageStream.InternalStream.Write(beginImageDataOperator.ImageData, 0, beginImageDataOperator.ImageData.Length);
							PdfCosStream cmykImageStream = ConvertImageToCmyk(imageStream, imageColorSpace, false);
							beginImageDataOperator.ImageData = ((PdfBlockStream)cmykImageStream.DecodedStream).ToArray();
							beginImageDataOperator.ImageDictionary[PdfNames.ColorSpace] = cmykImageStream[PdfNames.ColorSpace];
						}
					}
				}
			}
			else if (input.Type == PdfContentStreamOperatorType.DisplayXObject)
			{
				// Only image XObjects are handled, found by ImageID in /Resources /XObject. Gray
				// and CMYK images are skipped. The converted, compressed stream replaces the
				// resource entry, and the Do operator itself is emitted unchanged.
				PdfDisplayImageXObjectOperator imageOperator = input as PdfDisplayImageXObjectOperator;
				if (imageOperator != null)
				{
					PdfCosDictionary resources = this.Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
					if (resources != null)
					{
						PdfCosDictionary xObjectDictList = resources[PdfNames.XObject] as PdfCosDictionary;
						if (xObjectDictList != null)
						{
							PdfCosStream imageStream = xObjectDictList[imageOperator.ImageID] as PdfCosStream;
							if (imageStream != null)
							{
								PdfColorSpace imageColorSpace = PdfColorSpace.CreateFromCosColorSpace(imageStream[PdfNames.ColorSpace]);
								if (imageColorSpace != null)
								{
									if ((imageColorSpace.Type != PdfColorSpaceType.Gray) && 
										(imageColorSpace.Type != PdfColorSpaceType.Cmyk))
									{
										PdfCosStream cmykImageStream = ConvertImageToCmyk(imageStream, imageColorSpace, true);
										xObjectDictList[imageOperator.ImageID] = cmykImageStream;
									}
								}
							}
						}
					}
				}
			}
			// Every branch reaches this line, so each input gives exactly one output operator,
			// possibly replaced. The four defaults come before the first one.
			output.Add(input);
		}

		protected override void CleanUp()
		{
		}

		PdfCosStream ConvertImageToCmyk(PdfCosStream imageStream, PdfColorSpace imageColorSpace, bool compress)
		{
			// SMask and Mask are read first because the non-indexed path swaps imageStream for a
			// new stream that must carry them over.
			PdfCosDictionary maskImage = imageStream[PdfNames.SMask] as PdfCosDictionary;
			PdfCosObject mask = imageStream[PdfNames.Mask];
			// For Indexed images the pixel indices stay as they are. The palette is rewritten only
			// when its base is neither gray nor CMYK, and it is read as RGB triples. For example,
			// 768 values give 256 colors and a 1024-byte CMYK table. Bytes are rounded by adding
			// 0.5 before the cast, so 0.5 gives 127.5 + 0.5, which is 128.
			if (imageColorSpace.Type == PdfColorSpaceType.Indexed)
			{
				PdfIndexedColorSpace indexColorSpace = imageColorSpace as PdfIndexedColorSpace;
				if (indexColorSpace.BaseColorSpace.IncreaseSelection != PdfColorSpaceType.Gray)
				{
					if (indexColorSpace.BaseColorSpace.IncreaseSelection != PdfColorSpaceType.Cmyk)
					{
						indexColorSpace.Init();
						double[] colorTableRgb = indexColorSpace.AttachSolution;
						int colorCount = colorTableRgb.Length / 3;
						double[] colorCmyk = new double[4];
						byte[] colorTableCmyk = new byte[colorCount * 4];
						for (int k = 0; k < colorCount; k++)
						{
							PdfColorUtility.InsertMethod(colorTableRgb[3 * k], colorTableRgb[3 * k + 1], colorTableRgb[3 * k + 2],
								out colorCmyk[0], out colorCmyk[1], out colorCmyk[2], out colorCmyk[3]);
							colorTableCmyk[4 * k] = (byte)((colorCmyk[0] * 255) + 0.5);
							colorTableCmyk[4 * k + 1] = (byte)((colorCmyk[1] * 255) + 0.5);
							colorTableCmyk[4 * k + 2] = (byte)((colorCmyk[2] * 255) + 0.5);
							colorTableCmyk[4 * k + 3] = (byte)((colorCmyk[3] * 255) + 0.5);
						}
						// The base becomes DeviceCMYK together with the new table, so each entry
						// is read as four bytes. The original imageStream object is what gets
						// returned.
						indexColorSpace.BaseColorSpace = PdfCmykColorSpace.Instance;
						indexColorSpace.ColorTable = colorTableCmyk;
					}
				}
			}
			else
			{
				// Non-indexed images are decoded in full; only those with 8 bits per component are
				// re-encoded.
				PdfVisualImage originalImage = PdfImageDecoder.InsertMethod(imageStream);
				// Other depths are not converted; the original image is kept.
				if (originalImage.BitsPerComponent != 8)
				{
					return imageStream;
				}
				imageStream = CreateCmykImageStream(originalImage, compress);
				imageStream[PdfNames.SMask] = maskImage;
				imageStream[PdfNames.Mask] = mask;
			}

			// Matte components are given in the parent image's color space, so they are converted
			// with imageColorSpace rather than with CMYK.
			if (maskImage != null)
			{
				PdfCosArray matte = maskImage[PdfNames.Matte] as PdfCosArray;
				if (matte != null)
				{
					maskImage[PdfNames.Matte] = ConvertMatteToCmyk(matte, imageColorSpace);
				}
			}
			return imageStream;
		}

		PdfCosStream CreateCmykImageStream(PdfVisualImage image, bool compress)
		{
			// chunk aliases workBuffer. Each pixel's source bytes are read into it, then its four
			// CMYK bytes are written over them before output, so it must hold at least the larger
			// of the component count and 4.
			byte[] chunk = this.workBuffer;
			PdfBlockStream outputStream = new PdfBlockStream();
			int colorComponentCount = image.ColorSpace.ColorComponentCount;
			// Only 8-bit images are converted; ConvertImageToCmyk keeps images of any other depth.
			if (image.BitsPerComponent == 8)
			{
				double[] colorComponentsInit = new double[colorComponentCount];
				double[] colorCmyk = new double[4];
				// Each pass reads one pixel. The loop stops at the first short read, so a trailing
				// partial pixel is dropped. For example, RGB bytes 255,0,0 become 1,0,0 before
				// mapping.
				while (image.ImageStream.Read(workBuffer, 0, colorComponentCount) == colorComponentCount)
				{
					for (int i = 0; i < colorComponentCount; i++) colorComponentsInit[i] = chunk[i] / 255.0;
					image.ColorSpace.ConnectMemory(colorComponentsInit, 0, colorBuffer, 0);
					if (image.ColorSpace.IncreaseSelection == PdfColorSpaceType.Rgb)
					{
						PdfColorUtility.InsertMethod(colorBuffer[0], colorBuffer[1], colorBuffer[2],
							out colorCmyk[0], out colorCmyk[1], out colorCmyk[2], out colorCmyk[3]);
					}
					else if (image.ColorSpace.IncreaseSelection == PdfColorSpaceType.Cmyk)
					{
						for (int i = 0; i < colorCmyk.Length; i++)
						{
							colorCmyk[i] = colorBuffer[i];
						}
					}
					else if (image.ColorSpace.IncreaseSelection == PdfColorSpaceType.Gray)
					{
						// colorCmyk is reused across pixels here, so C, M and Y must be reset for
						// gray or the previous pixel's values would leak in.
						colorCmyk[0] = colorCmyk[1] = colorCmyk[2] = 0;
						colorCmyk[3] = 1 - colorBuffer[0];
					}

					chunk[0] = (byte)((colorCmyk[0] * 255) + 0.5);
					chunk[1] = (byte)((colorCmyk[1] * 255) + 0.5);
					chunk[2] = (byte)((colorCmyk[2] * 255) + 0.5);
					chunk[3] = (byte)((colorCmyk[3] * 255) + 0.5);
					outputStream.Write(chunk, 0, 4);
				}
			}
			// The stream is rewound so whoever reads it next starts at the first pixel.
			outputStream.Position = 0;

			// The new dictionary holds only Type, Subtype, Width, Height, DeviceCMYK, 8 bits per
			// component and possibly Filter. ConvertImageToCmyk adds SMask and Mask back
			// afterwards.
			PdfCosStream cmykImageStream = new PdfCosStream();
			cmykImageStream[PdfNames.Type] = PdfNames.XObject;
			cmykImageStream[PdfNames.Subtype] = PdfNames.Image;
			cmykImageStream[PdfNames.Width] = new PdfCosNumber(image.Width);
			cmykImageStream[PdfNames.Height] = new PdfCosNumber(image.Height);
			cmykImageStream[PdfNames.ColorSpace] = PdfNames.DeviceCMYK;
			cmykImageStream[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
			// When compress is set, FlateDecode is declared and the data is passed through
			// Filter.FindComponent. Inline images pass false, so their caller can read raw bytes
			// back from DecodedStream.
			if (compress)
			{
				cmykImageStream[PdfNames.Filter] = PdfNames.FlateDecode;
				cmykImageStream.InternalStream = Filter.FindComponent(outputStream);
			}
			else
			{
				cmykImageStream.InternalStream = outputStream;
			}

			return cmykImageStream;
		}

		/// <summary>
		/// The Matte values come from ExtractCommand and are mapped through the image space with
		/// the same branching as sc. The returned four-value array replaces the Matte entry.
		/// </summary>
		PdfCosArray ConvertMatteToCmyk(PdfCosArray matte, PdfColorSpace colorSpace)
		{
			double[] cmyk = new double[4];
			double[] base1 = matte.ExtractCommand();
			colorSpace.ConnectMemory(base1, 0, colorBuffer, 0);
			if (colorSpace.IncreaseSelection == PdfColorSpaceType.Rgb)
			{
				PdfColorUtility.InsertMethod(colorBuffer[0], colorBuffer[1], colorBuffer[2], out cmyk[0], out cmyk[1], out cmyk[2], out cmyk[3]);
			}
			else if (colorSpace.IncreaseSelection == PdfColorSpaceType.Cmyk)
			{
				for (int i = 0; i < cmyk.Length; i++)
				{
					cmyk[i] = colorBuffer[i];
				}
			}
			else if (colorSpace.IncreaseSelection == PdfColorSpaceType.Gray)
			{
				cmyk[0] = cmyk[1] = cmyk[2] = 0;
				cmyk[3] = 1 - colorBuffer[0];
			}
			return new PdfCosArray(cmyk);
		}
	}
}
