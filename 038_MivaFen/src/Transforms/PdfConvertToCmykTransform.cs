/*
 * Rewrites each content-stream operator a page transform passes in so that colours are set in
 * DeviceCMYK, and converts inline and XObject images to CMYK samples or a CMYK palette.
 * TransformOperator keeps one colour-space stack for stroking and one for filling, pushed by q and
 * popped by Q, so that each later colour operator is read in the space in force at that point.
 * Colour spaces named by operators are resolved per content-stream context and cached by name.
 * Image conversion runs through ConvertImageStreamToCmyk, which either rebuilds an indexed palette
 * or builds a new 8-bit CMYK stream, and then adjusts any soft-mask Matte. The tempComponents
 * buffer is shared scratch for all of these steps.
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

namespace MivaFen.Transforms
{
	/// <summary>
	/// PdfConvertToCmykTransform converts all Pdf colors to CMYK color space.
	/// </summary>
	public class PdfConvertToCmykTransform : PdfPageTransform
	{
		/// <summary>
		/// Current stroking colour space is the last entry. The stack is never empty: q duplicates
		/// the top entry, and Q removes it only while more than one entry remains.
		/// </summary>
		private List<PdfColorSpace> strokeColorSpaceStack;
		private List<PdfColorSpace> fillColorSpaceStack;
		/// <summary>
		/// Scratch buffer that AllocateReference fills before each conversion. It is overwritten on
		/// every colour or pixel, so no value survives between calls.
		/// </summary>
		private double[] tempComponents;
		/// <summary>
		/// Colour spaces already resolved, keyed first by content-stream context and then by the
		/// name used in the operator. A name is therefore looked up in the resources only once per
		/// context.
		/// </summary>
		private Dictionary<PdfContentStreamContainer, Dictionary<PdfCosName, PdfColorSpace>> contextColorSpaces;
		/// <summary>
		/// True until the CMYK prefix operators have been emitted. It starts as true, so the first
		/// operator processed gets the prefix.
		/// </summary>
		private bool headerWritten;

		/// <summary>
		/// Initializes PdfConvertToCmykTransform instance.
		/// </summary>
		public PdfConvertToCmykTransform()
		{
			// Each stack starts with a single gray entry, so colour operators that come before any
			// colour-space operator are read as gray.
			strokeColorSpaceStack = new List<PdfColorSpace>();
			strokeColorSpaceStack.Add(PdfGrayColorSpace.Instance);

			fillColorSpaceStack = new List<PdfColorSpace>();
			fillColorSpaceStack.Add(PdfGrayColorSpace.Instance);

			contextColorSpaces = new Dictionary<PdfContentStreamContainer, Dictionary<PdfCosName, PdfColorSpace>>();

			tempComponents = new double[8];

			// Arms the one-time prefix written by the first TransformOperator call.
			headerWritten = true;
		}

		/// <summary>
		/// Invokes when content stream operator processed.
		/// </summary>
		/// <param name="input">Operator that is processed.</param>
		/// <param name="output">List of newly created operators.</param>
		protected override void TransformOperator(PdfContentStreamOperator input, List<PdfContentStreamOperator> output)
		{
			// Before the first operator, both stroke and fill are set to DeviceCMYK with
			// components 0,0,0,1. Later colour operators are rewritten as CMYK, so they land in
			// the space set here.
			if (headerWritten)
			{
				PdfSetStrokeColorSpaceOperator setStrokeCmykColorSpaceOperator = new PdfSetStrokeColorSpaceOperator(PdfNames.DeviceCMYK);
				output.Add(setStrokeCmykColorSpaceOperator);

				PdfSetStrokeColorOperator setStrokeCmykColorOperator = new PdfSetStrokeColorOperator(new double[] { 0, 0, 0, 1 });
				output.Add(setStrokeCmykColorOperator);

				PdfSetFillColorSpaceOperator setFillCmykColorSpaceOperator = new PdfSetFillColorSpaceOperator(PdfNames.DeviceCMYK);
				output.Add(setFillCmykColorSpaceOperator);

				PdfSetFillColorOperator setFillCmykColorOperator = new PdfSetFillColorOperator(new double[] { 0, 0, 0, 1 });
				output.Add(setFillCmykColorOperator);

				headerWritten = false;
			}

			if (input.Type == PdfContentStreamOperatorType.SaveGraphicsState)
			{
				// Duplicating the top entries lets a later colour-space operator inside the q/Q
				// pair replace only the copy, and the outer space comes back on Q.
				strokeColorSpaceStack.Add(strokeColorSpaceStack[strokeColorSpaceStack.Count - 1]);
				fillColorSpaceStack.Add(fillColorSpaceStack[fillColorSpaceStack.Count - 1]);
			}
			else if (input.Type == PdfContentStreamOperatorType.RestoreGraphicsState)
			{
				// Q drops the top entry. An unbalanced Q on a stack holding only its base entry
				// leaves the stacks as they are, so a colour space is always in force.
				if (strokeColorSpaceStack.Count > 1)
				{
					strokeColorSpaceStack.RemoveAt(strokeColorSpaceStack.Count - 1);
				}
				if (fillColorSpaceStack.Count > 1)
				{
					fillColorSpaceStack.RemoveAt(fillColorSpaceStack.Count - 1);
				}
			}
			else if (input.Type == PdfContentStreamOperatorType.SetStrokeColorSpace || input.Type == PdfContentStreamOperatorType.SetFillColorSpace)
			{
				// Resolves the operator's name in three steps: the per-context cache, then the
				// four device and Pattern names built directly, then the ColorSpace dictionary in
				// the container's Resources. If none of these yields a space, the stacks and the
				// operator are left unchanged.
				PdfColorSpace colorSpace = null;
				PdfCosName colorSpaceID = null;
				if (input is PdfSetStrokeColorSpaceOperator)
				{
					colorSpaceID = ((PdfSetStrokeColorSpaceOperator)input).ColorSpaceID;
				}
				else
				{
					colorSpaceID = ((PdfSetFillColorSpaceOperator)input).ColorSpaceID;
				}

				// The inner dictionary for a context is created on first use and then reused by
				// every later colour-space operator in that context.
				if (!contextColorSpaces.ContainsKey(Context))
				{
					contextColorSpaces[Context] = new Dictionary<PdfCosName, PdfColorSpace>();
				}

				Dictionary<PdfCosName, PdfColorSpace> currentContextColorSpaces = contextColorSpaces[Context];

				if (currentContextColorSpaces.ContainsKey(colorSpaceID))
				{
					colorSpace = currentContextColorSpaces[colorSpaceID];
				}
				else if (colorSpaceID.Value == PdfNames.DeviceCMYK.Value || colorSpaceID.Value == PdfNames.DeviceGray.Value || colorSpaceID.Value == PdfNames.DeviceRGB.Value || colorSpaceID.Value == PdfNames.Pattern.Value)
				{
					colorSpace = PdfColorSpace.CreateFromCosColorSpace(colorSpaceID);
				}
				else
				{
					// Named spaces such as ICC-based or indexed entries are taken from the
					// container's resources. A missing Resources or ColorSpace dictionary, or a
					// missing entry, leaves colorSpace null.
					PdfCosDictionary resources = Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
					if (resources != null)
					{
						PdfCosDictionary colorSpaces = resources[PdfNames.ColorSpace] as PdfCosDictionary;
						if (colorSpaces != null)
						{
							PdfCosObject colorSpaceObject = colorSpaces[colorSpaceID];
							if (colorSpaceObject != null)
							{
								colorSpace = PdfColorSpace.CreateFromCosColorSpace(colorSpaceObject);
							}
						}
					}
				}

				if (colorSpace != null)
				{
					// Indexed spaces are initialised here so that their palette is ready when
					// later colour operators read components through them.
					if (colorSpace.Type == PdfColorSpaceType.Indexed)
					{
						colorSpace.Init();
					}

					if (input.Type == PdfContentStreamOperatorType.SetStrokeColorSpace)
					{
						// The resolved space replaces the top of the stack and is not pushed,
						// matching how the graphics state holds a single current space. Pattern
						// spaces keep their original operator so pattern names still resolve, and
						// any other space has its operator replaced by DeviceCMYK.
						strokeColorSpaceStack[strokeColorSpaceStack.Count - 1] = colorSpace;
						if (colorSpace.Type != PdfColorSpaceType.Pattern)
						{
							input = new PdfSetStrokeColorSpaceOperator(PdfNames.DeviceCMYK);
						}
					}
					else
					{
						fillColorSpaceStack[fillColorSpaceStack.Count - 1] = colorSpace;
						if (colorSpace.Type != PdfColorSpaceType.Pattern)
						{
							input = new PdfSetFillColorSpaceOperator(PdfNames.DeviceCMYK);
						}
					}

					// Stored even if it came from the cache, so the entry for this name stays the
					// most recent resolution.
					currentContextColorSpaces[colorSpaceID] = colorSpace;
				}
			}
			else if (input.Type == PdfContentStreamOperatorType.SetStrokeColor)
			{
				// Components are passed through the current stroke space into tempComponents and
				// then mapped by kind. For Rgb, GeneratePlugin gives four outputs; Cmyk is copied
				// as is; Gray becomes K = 1 − gray, so 0.2 gives 0,0,0,0.8. Any other kind leaves
				// all four at zero.
				double[] colors = new double[4];

				PdfSetStrokeColorOperator setStrokeColorOperator = input as PdfSetStrokeColorOperator;
				strokeColorSpaceStack[strokeColorSpaceStack.Count - 1].AllocateReference(setStrokeColorOperator.ColorComponents, 0, tempComponents, 0);

				if (strokeColorSpaceStack[strokeColorSpaceStack.Count - 1].AllocateResource == PdfColorSpaceType.Rgb)
				{
					PdfColorUtility.GeneratePlugin(tempComponents[0], tempComponents[1], tempComponents[2], out colors[0], out colors[1], out colors[2], out colors[3]);
				}
				else if (strokeColorSpaceStack[strokeColorSpaceStack.Count - 1].AllocateResource == PdfColorSpaceType.Cmyk)
				{
					for (int i = 0; i < colors.Length; i++)
					{
						colors[i] = tempComponents[i];
					}
				}
				else if (strokeColorSpaceStack[strokeColorSpaceStack.Count - 1].AllocateResource == PdfColorSpaceType.Gray)
				{
					// Only K is set for gray. C, M and Y stay at the zero the new array starts
					// with.
					colors[3] = 1 - tempComponents[0];
				}

				input = new PdfSetStrokeColorOperator(colors);
			}
			else if (input.Type == PdfContentStreamOperatorType.SetFillColor)
			{
				// Same mapping as the stroke branch, read through the current fill space.
				double[] colors = new double[4];
				PdfSetFillColorOperator setFillColorOperator = input as PdfSetFillColorOperator;
				fillColorSpaceStack[fillColorSpaceStack.Count - 1].AllocateReference(setFillColorOperator.ColorComponents, 0, tempComponents, 0);

				if (fillColorSpaceStack[fillColorSpaceStack.Count - 1].AllocateResource == PdfColorSpaceType.Rgb)
				{
					PdfColorUtility.GeneratePlugin(tempComponents[0], tempComponents[1], tempComponents[2], out colors[0], out colors[1], out colors[2], out colors[3]);
				}
				else if (fillColorSpaceStack[fillColorSpaceStack.Count - 1].AllocateResource == PdfColorSpaceType.Cmyk)
				{
					for (int i = 0; i < colors.Length; i++)
					{
						colors[i] = tempComponents[i];
					}
				}
				else if (fillColorSpaceStack[fillColorSpaceStack.Count - 1].AllocateResource == PdfColorSpaceType.Gray)
				{
					colors[3] = 1 - tempComponents[0];
				}

				input = new PdfSetFillColorOperator(colors);
			}
			else if (input.Type == PdfContentStreamOperatorType.SetStrokeColorN)
			{
				// Under a Pattern space the components name a pattern and are not a colour, so the
				// operator is passed on unchanged.
				double[] colors = new double[4];

				PdfSetStrokeColorNOperator setStrokeColorNOperator = input as PdfSetStrokeColorNOperator;

				if (strokeColorSpaceStack[strokeColorSpaceStack.Count - 1].Type != PdfColorSpaceType.Pattern)
				{
					strokeColorSpaceStack[strokeColorSpaceStack.Count - 1].AllocateReference(setStrokeColorNOperator.ColorComponents, 0, tempComponents, 0);

					if (strokeColorSpaceStack[strokeColorSpaceStack.Count - 1].AllocateResource == PdfColorSpaceType.Rgb)
					{
						PdfColorUtility.GeneratePlugin(tempComponents[0], tempComponents[1], tempComponents[2], out colors[0], out colors[1], out colors[2], out colors[3]);
					}
					else if (strokeColorSpaceStack[strokeColorSpaceStack.Count - 1].AllocateResource == PdfColorSpaceType.Cmyk)
					{
						for (int i = 0; i < colors.Length; i++)
						{
							colors[i] = tempComponents[i];
						}
					}
					else if (strokeColorSpaceStack[strokeColorSpaceStack.Count - 1].AllocateResource == PdfColorSpaceType.Gray)
					{
						colors[3] = 1 - tempComponents[0];
					}

					// The result is always written as a plain CMYK stroke colour operator, which
					// fits the DeviceCMYK space set by the rewritten colour-space operator.
					input = new PdfSetStrokeColorOperator(colors);
				}
			}
			else if (input.Type == PdfContentStreamOperatorType.SetFillColorN)
			{
				// Fill counterpart of the stroke branch above, with the same Pattern pass-through.
				double[] colors = new double[4];
				PdfSetFillColorNOperator setFillColorNOperator = input as PdfSetFillColorNOperator;

				if (fillColorSpaceStack[fillColorSpaceStack.Count - 1].Type != PdfColorSpaceType.Pattern)
				{
					fillColorSpaceStack[fillColorSpaceStack.Count - 1].AllocateReference(setFillColorNOperator.ColorComponents, 0, tempComponents, 0);

					if (fillColorSpaceStack[fillColorSpaceStack.Count - 1].AllocateResource == PdfColorSpaceType.Rgb)
					{
						PdfColorUtility.GeneratePlugin(tempComponents[0], tempComponents[1], tempComponents[2], out colors[0], out colors[1], out colors[2], out colors[3]);
					}
					else if (fillColorSpaceStack[fillColorSpaceStack.Count - 1].AllocateResource == PdfColorSpaceType.Cmyk)
					{
						for (int i = 0; i < colors.Length; i++)
						{
							colors[i] = tempComponents[i];
						}
					}
					else if (fillColorSpaceStack[fillColorSpaceStack.Count - 1].AllocateResource == PdfColorSpaceType.Gray)
					{
						colors[3] = 1 - tempComponents[0];
					}

					input = new PdfSetFillColorOperator(colors);
				}
			}
			else if (input.Type == PdfContentStreamOperatorType.SetGrayStroke)
			{
				PdfSetGrayStrokeOperator setGrayStrokeOperator = input as PdfSetGrayStrokeOperator;
				// The gray shortcut operator becomes a CMYK one with K = 1 − G. For example, G = 1
				// (white) gives 0,0,0,0, and G = 0 gives 0,0,0,1.
				input = new PdfSetCmykStrokeOperator(0, 0, 0, 1 - setGrayStrokeOperator.G);
			}
			else if (input.Type == PdfContentStreamOperatorType.SetGrayFill)
			{
				PdfSetGrayFillOperator setGrayFillOperator = input as PdfSetGrayFillOperator;
				input = new PdfSetCmykFillOperator(0, 0, 0, 1 - setGrayFillOperator.G);
			}
			else if (input.Type == PdfContentStreamOperatorType.SetRgbStroke)
			{
				PdfSetRgbStrokeOperator setRgbStrokeOperator = input as PdfSetRgbStrokeOperator;
				double[] color = new double[] { setRgbStrokeOperator.R, setRgbStrokeOperator.G, setRgbStrokeOperator.B };
				double[] newColor = new double[4];
				// RGB shortcut operators are mapped by GeneratePlugin, whose four outputs become
				// the arguments of the CMYK operator, in order.
				PdfColorUtility.GeneratePlugin(color[0], color[1], color[2], out newColor[0], out newColor[1], out newColor[2], out newColor[3]);
				input = new PdfSetCmykStrokeOperator(newColor[0], newColor[1], newColor[2], newColor[3]);
			}
			else if (input.Type == PdfContentStreamOperatorType.SetRgbFill)
			{
				PdfSetRgbFillOperator setRgbFillOperator = input as PdfSetRgbFillOperator;
				double[] color = new double[] { setRgbFillOperator.R, setRgbFillOperator.G, setRgbFillOperator.B };
				double[] newColor = new double[4];
				PdfColorUtility.GeneratePlugin(color[0], color[1], color[2], out newColor[0], out newColor[1], out newColor[2], out newColor[3]);
				input = new PdfSetCmykFillOperator(newColor[0], newColor[1], newColor[2], newColor[3]);
			}
			else if (input.Type == PdfContentStreamOperatorType.BeginImageData)
			{
				PdfBeginImageDataOperator beginImageDataOperator = input as PdfBeginImageDataOperator;
				PdfColorSpace colorSpace = PdfColorSpace.CreateFromCosColorSpace(beginImageDataOperator.ImageDictionary[PdfNames.ColorSpace]);
				// Inline images in a gray space or with no data are left as they are. The bytes
				// are wrapped in a temporary stream so that the same conversion path used for
				// XObjects can run.
				if (colorSpace != null && colorSpace.Type != PdfColorSpaceType.Gray && beginImageDataOperator.ImageData != null)
				{

					// The temporary stream is built with the DeployConnection of the image
					// dictionary, so that the conversion reads it in the same context.
					PdfCosStream imageStream = new PdfCosStream(beginImageDataOperator.ImageDictionary.DeployConnection);
					imageStream.InternalStream = new PdfBlockStream();
					imageStream.InternalStream.Write(beginImageDataOperator.ImageData, 0, beginImageDataOperator.ImageData.Length);

					PdfCosStream newImageStream = ConvertImageStreamToCmyk(imageStream, colorSpace, false);
					// Inline data is converted with flate off, so the decoded CMYK bytes go
					// straight back into the operator. The dictionary's ColorSpace entry is then
					// updated to match.
					beginImageDataOperator.ImageData = ((PdfBlockStream)newImageStream.DecodedStream).ToArray();
					beginImageDataOperator.ImageDictionary[PdfNames.ColorSpace] = newImageStream[PdfNames.ColorSpace];
				}
			}
			else if (input.Type == PdfContentStreamOperatorType.DisplayXObject)
			{
				PdfDisplayImageXObjectOperator displayImageXObjectOperator = input as PdfDisplayImageXObjectOperator;
				if (displayImageXObjectOperator != null)
				{
					PdfCosDictionary resources = Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
					if (resources != null)
					{
						PdfCosDictionary xObjects = resources[PdfNames.XObject] as PdfCosDictionary;
						if (xObjects != null)
						{
							PdfCosStream imageStream = xObjects[displayImageXObjectOperator.ImageID] as PdfCosStream;
							if (imageStream != null)
							{
								PdfColorSpace colorSpace = PdfColorSpace.CreateFromCosColorSpace(imageStream[PdfNames.ColorSpace]);
								// XObjects already in gray or CMYK are skipped. Others are
								// converted with Flate compression, and the new stream replaces
								// the resource entry under the same name, so every later use of
								// that name sees the CMYK image.
								if (colorSpace != null && colorSpace.Type != PdfColorSpaceType.Gray && colorSpace.Type != PdfColorSpaceType.Cmyk)
								{
									PdfCosStream newImageStream = ConvertImageStreamToCmyk(imageStream, colorSpace, true);
									xObjects[displayImageXObjectOperator.ImageID] = newImageStream;
								}
							}
						}
					}
				}
			}

			// Whether replaced or not, exactly one operator is emitted per input, after the prefix
			// on the first call.
			output.Add(input);
		}

		/// <summary>
		/// Invokes when content stream processed and transform cleanup should be performed.
		/// </summary>
		protected override void CleanUp()
		{

		}

		/// <summary>
		/// Returns the stream that should take the place of imageStream. For indexed images this is
		/// the same stream, with its palette rewritten in the colour-space object; otherwise it is
		/// a newly built CMYK stream.
		/// </summary>
		private PdfCosStream ConvertImageStreamToCmyk(PdfCosStream imageStream, PdfColorSpace colorSpace, bool flate)
		{
			// SMask and Mask are read before conversion, because the new stream is built from
			// scratch and would otherwise lose them.
			PdfCosDictionary smask = imageStream[PdfNames.SMask] as PdfCosDictionary;
			PdfCosObject smaskStream = imageStream[PdfNames.Mask];

			if (colorSpace.Type == PdfColorSpaceType.Indexed)
			{
				PdfIndexedColorSpace indexedColorSpace = colorSpace as PdfIndexedColorSpace;
				// Palettes over gray or CMYK bases are kept. Any other base is rewritten entry by
				// entry, and the index data itself is not touched.
				if (indexedColorSpace.BaseColorSpace.AllocateResource != PdfColorSpaceType.Gray && indexedColorSpace.BaseColorSpace.AllocateResource != PdfColorSpaceType.Cmyk)
				{
					indexedColorSpace.Init();
					double[] palette = indexedColorSpace.CheckDatabase;
					// The loop reads three values per palette entry. For example, a palette of 6
					// values gives 2 entries and an 8-byte CMYK table.
					int colorCount = palette.Length / 3;
					double[] tempColor = new double[4];
					byte[] cmykColorTable = new byte[colorCount * 4];

					//convert palette to CMYK
					for (int i = 0; i < colorCount; i++)
					{
						PdfColorUtility.GeneratePlugin(palette[i * 3], palette[i * 3 + 1], palette[i * 3 + 2], out tempColor[0], out tempColor[1], out tempColor[2], out tempColor[3]);
						// Each CMYK value in 0..1 is scaled to a byte with rounding. For example,
						// 0.5 gives (byte)(128.0), which is 128.
						cmykColorTable[i * 4] = (byte)(tempColor[0] * 255 + 0.5);
						cmykColorTable[i * 4 + 1] = (byte)(tempColor[1] * 255 + 0.5);
						cmykColorTable[i * 4 + 2] = (byte)(tempColor[2] * 255 + 0.5);
						cmykColorTable[i * 4 + 3] = (byte)(tempColor[3] * 255 + 0.5);
					}

					//set new indexed color space
					indexedColorSpace.BaseColorSpace = PdfCmykColorSpace.Instance;
					indexedColorSpace.ColorTable = cmykColorTable;
				}
			}
			else
			{
				// Non-indexed images are decoded by PdfImageDecoder and re-encoded as 8-bit
				// DeviceCMYK. The masks read earlier are then put back on the new stream.
				PdfVisualImage pdfImage = PdfImageDecoder.GeneratePlugin(imageStream);
				imageStream = ConvertImageToCmykImageStream(pdfImage, flate);
				imageStream[PdfNames.SMask] = smask;
				imageStream[PdfNames.Mask] = smaskStream;
			}

			// A Matte array is given in the image's original colour space, so it is converted with
			// that same space to match the new CMYK samples.
			if (smask != null)
			{
				PdfCosArray matte = smask[PdfNames.Matte] as PdfCosArray;
				if (matte != null)
				{
					smask[PdfNames.Matte] = ConvertMatte(matte, colorSpace);
				}
			}

			return imageStream;
		}

		/// <summary>
		/// Builds a fresh image XObject from decoded samples: one pixel of componentCount bytes is
		/// read at a time and written as four CMYK bytes. For example, a 2×1 RGB image gives 6
		/// bytes in and 8 bytes out. Width and Height come from the decoded image.
		/// </summary>
		private PdfCosStream ConvertImageToCmykImageStream(PdfVisualImage image, bool flate)
		{
			byte[] tempBuffer = workBuffer;
			PdfBlockStream resultStream = new PdfBlockStream();

			int componentCount = image.ColorSpace.ColorComponentCount;
			if (image.BitsPerComponent == 8)
			{
				double[] colors = new double[componentCount];
				double[] tempColor = new double[4];
				// The loop ends at the first short read, so a trailing partial pixel is dropped.
				// tempBuffer refers to the same array as workBuffer, so the bytes just read are
				// the ones scaled below.
				while (image.ImageStream.Read(workBuffer, 0, componentCount) == componentCount)
				{
					for (int i = 0; i < componentCount; i++)
					{
						// Bytes are scaled to 0..1 before going through the image's colour space.
						// For example, 255 becomes 1.0.
						colors[i] = (double)tempBuffer[i] / 255.0;
					}

					image.ColorSpace.AllocateReference(colors, 0, tempComponents, 0);
					if (image.ColorSpace.AllocateResource == PdfColorSpaceType.Rgb)
					{
						PdfColorUtility.GeneratePlugin(tempComponents[0], tempComponents[1], tempComponents[2], out tempColor[0], out tempColor[1], out tempColor[2], out tempColor[3]);
					}
					else if (image.ColorSpace.AllocateResource == PdfColorSpaceType.Cmyk)
					{
						for (int i = 0; i < tempColor.Length; i++)
						{
							tempColor[i] = tempComponents[i];
						}
					}
					else if (image.ColorSpace.AllocateResource == PdfColorSpaceType.Gray)
					{
						// Gray pixels become pure K, as for gray colour operators. Here C, M and Y
						// are cleared explicitly, because tempColor is reused across pixels.
						tempColor[0] = tempColor[1] = tempColor[2] = 0;
						tempColor[3] = 1 - tempComponents[0];
					}

					tempBuffer[0] = (byte)(tempColor[0] * 255 + 0.5);
					tempBuffer[1] = (byte)(tempColor[1] * 255 + 0.5);
					tempBuffer[2] = (byte)(tempColor[2] * 255 + 0.5);
					tempBuffer[3] = (byte)(tempColor[3] * 255 + 0.5);
					resultStream.Write(tempBuffer, 0, 4);
				}
			}

			// Rewound so that the Flate filter or later readers start from the first CMYK byte.
			resultStream.Position = 0;

			PdfCosStream imageStream = new PdfCosStream();
			imageStream[PdfNames.Type] = PdfNames.XObject;
			imageStream[PdfNames.Subtype] = PdfNames.Image;
			imageStream[PdfNames.Width] = new PdfCosNumber((double)image.Width);
			imageStream[PdfNames.Height] = new PdfCosNumber((double)image.Height);
			imageStream[PdfNames.ColorSpace] = PdfNames.DeviceCMYK;
			imageStream[PdfNames.BitsPerComponent] = new PdfCosNumber(8.0);

			// With flate on, the data is wrapped by Filter.BuildActivity and FlateDecode is
			// declared. Without it the raw bytes are stored and no Filter entry is set.
			if (flate)
			{
				imageStream[PdfNames.Filter] = PdfNames.FlateDecode;
				imageStream.InternalStream = Filter.BuildActivity(resultStream);
			}
			else
			{
				imageStream.InternalStream = resultStream;
			}


			return imageStream;
		}

		/// <summary>
		/// Converts a soft-mask Matte colour with the same per-kind mapping used for colour
		/// operators, and returns a four-element array.
		/// </summary>
		private PdfCosArray ConvertMatte(PdfCosArray oldMatte, PdfColorSpace colorSpace)
		{
			double[] resultMatte = new double[4];
			double[] components = oldMatte.SelectDialog();
			colorSpace.AllocateReference(components, 0, tempComponents, 0);
			// Values are read through the original colour space into tempComponents. Any kind
			// other than Rgb, Cmyk or Gray yields 0,0,0,0.
			if (colorSpace.AllocateResource == PdfColorSpaceType.Rgb)
			{
				PdfColorUtility.GeneratePlugin(tempComponents[0], tempComponents[1], tempComponents[2], out resultMatte[0], out resultMatte[1], out resultMatte[2], out resultMatte[3]);
			}
			else if (colorSpace.AllocateResource == PdfColorSpaceType.Cmyk)
			{
				for (int i = 0; i < resultMatte.Length; i++)
				{
					resultMatte[i] = tempComponents[i];
				}
			}
			else if (colorSpace.AllocateResource == PdfColorSpaceType.Gray)
			{
				resultMatte[0] = resultMatte[1] = resultMatte[2] = 0;
				resultMatte[3] = 1 - tempComponents[0];
			}

			return new PdfCosArray(resultMatte);
		}
	}
}
