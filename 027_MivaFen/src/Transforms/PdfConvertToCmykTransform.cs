/*
 * Rewrites a page's content stream operator by operator so that device colours end up in
 * DeviceCMYK, and converts the images that are drawn to CMYK samples. TransformOperator keeps two
 * stacks of current colour spaces, one for stroke and one for fill, that follow save and restore
 * of the graphics state. Each colour operand is passed through the tracked space's DisableDevice
 * into the shared colorComponents scratch array, then mapped to four CMYK values by type. Images
 * go through ConvertImageToCmyk. That method either rewrites an Indexed palette or decodes the
 * samples and rebuilds them with ToCmykPdfImage, and it reattaches the masks afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Content;
using MivaFen.Imaging;
using MivaFen.Core.Filters;

namespace MivaFen.Transforms
{
	#region PdfConvertToCmyk

	/// <summary>
	/// Represents page transformation to convert device dependent colors to cmyk and remove other color spaces references.
	/// </summary>
	public class PdfConvertToCmykTransform : PdfPageTransform
	{
		#region Constructors

		/// <summary>
		/// Initializes new instance of the PdfConvertToCmykTransform.
		/// </summary>
		public PdfConvertToCmykTransform()
		{
			// Stroke stack: the last entry is the current stroke colour space, and each saved
			// graphics state level adds one entry. It starts at gray, matching the content
			// stream's initial state.
			strokeColorSpaces = new List<PdfColorSpace>();
			strokeColorSpaces.Add(PdfGrayColorSpace.Instance); //Initial stroke device color space.

			// Fill stack with the same layout and the same gray starting entry as the stroke
			// stack.
			fillColorSpaces = new List<PdfColorSpace>();
			fillColorSpaces.Add(PdfGrayColorSpace.Instance); //Initial fill device color space.

			// Cache of resolved colour spaces, keyed first by content stream container and then by
			// resource name. Resource names are only unique within one container's resources, so
			// each container gets its own map.
			resolvedColorSpaces = new Dictionary<PdfContentStreamContainer, Dictionary<PdfCosName, PdfColorSpace>>();
			// Scratch array that receives DisableDevice output for every conversion in this class.
			// Eight slots leave room for spaces with more than four components.
			colorComponents = new double[8]; //Initial color components.

			// Makes the first TransformOperator call emit an explicit CMYK black prologue before
			// any input operator.
			isInitialized = true;
		}

		#endregion

		#region Variables

		/// <summary>
		/// Current stroke colour space per graphics state level; the top entry is at Count - 1.
		/// </summary>
		private List<PdfColorSpace> strokeColorSpaces;
		private List<PdfColorSpace> fillColorSpaces;
		/// <summary>
		/// Shared across TransformOperator, ToCmykPdfImage and ConvertToCmyk. Each reads only the
		/// slots written by the DisableDevice call just before it.
		/// </summary>
		private double[] colorComponents;
		private Dictionary<PdfContentStreamContainer, Dictionary<PdfCosName, PdfColorSpace>> resolvedColorSpaces;
		private bool isInitialized;

		#endregion

		#region Methods

		/// <summary>
		/// Transforms specified operator.
		/// </summary>
		/// <param name="input">The input operator.</param>
		/// <param name="output">The list of output operators.</param>
		protected override void TransformOperator(
			PdfContentStreamOperator input,
			List<PdfContentStreamOperator> output)
		{
			// Runs once per instance. It sets both stroke and fill to DeviceCMYK with components
			// 0,0,0,1, so drawing that relies on the default colour still comes out black in CMYK.
			if (isInitialized == true)
			{
				PdfSetStrokeColorSpaceOperator setStrokeColorSpaceOperator = new PdfSetStrokeColorSpaceOperator(PdfNames.DeviceCMYK);
				output.Add(setStrokeColorSpaceOperator);

				PdfSetStrokeColorOperator setStrokeColorOperator = new PdfSetStrokeColorOperator(new double[] { 0, 0, 0, 1 });
				output.Add(setStrokeColorOperator);

				PdfSetFillColorSpaceOperator setFillColorSpaceOperator = new PdfSetFillColorSpaceOperator(PdfNames.DeviceCMYK);
				output.Add(setFillColorSpaceOperator);

				PdfSetFillColorOperator setFillColorOperator = new PdfSetFillColorOperator(new double[] { 0, 0, 0, 1 });
				output.Add(setFillColorOperator);
				isInitialized = false;				
			}
			// On save, the current top is duplicated so a later colour space change can overwrite
			// the top without losing the saved value.
			if (input.Type == PdfContentStreamOperatorType.SaveGraphicsState)
			{
				strokeColorSpaces.Add(strokeColorSpaces[strokeColorSpaces.Count - 1]);
				fillColorSpaces.Add(fillColorSpaces[fillColorSpaces.Count - 1]);
			}
			else if (input.Type == PdfContentStreamOperatorType.RestoreGraphicsState)
			{
				// On restore, the top is dropped and the previously saved colour space becomes
				// current again.
				strokeColorSpaces.RemoveAt(strokeColorSpaces.Count - 1);
				fillColorSpaces.RemoveAt(fillColorSpaces.Count - 1);
			}
			#region Set color space handling.
			else if (input.Type == PdfContentStreamOperatorType.SetStrokeColorSpace || input.Type == PdfContentStreamOperatorType.SetFillColorSpace)
			{
				PdfColorSpace colorSpace = null;
				PdfCosName colorSpaceResourceID = null;
				// The operator is either the stroke or the fill variant. The cast picks which one
				// carries the resource name.
				PdfSetStrokeColorSpaceOperator setStrokeColorSpaceOperator = input as PdfSetStrokeColorSpaceOperator;
				if (setStrokeColorSpaceOperator != null)
				{
					colorSpaceResourceID = setStrokeColorSpaceOperator.ColorSpaceID;
				}
				else
				{
					colorSpaceResourceID = (input as PdfSetFillColorSpaceOperator).ColorSpaceID;
				}

				//Create dictionary for resolved color spaces for page if it dos not exist.
				if (resolvedColorSpaces.ContainsKey(Context) == false)
				{
					resolvedColorSpaces[Context] = new Dictionary<PdfCosName, PdfColorSpace>();
				}

				Dictionary<PdfCosName, PdfColorSpace> pageResolvedColorSpaces = resolvedColorSpaces[Context];

				//Get color space.
				if (pageResolvedColorSpaces.ContainsKey(colorSpaceResourceID) == true)
				{
					colorSpace = pageResolvedColorSpaces[colorSpaceResourceID];
				}
				#region Base color spaces.
				else if (colorSpaceResourceID.Value == PdfNames.DeviceRGB.Value ||
					colorSpaceResourceID.Value == PdfNames.DeviceCMYK.Value ||
					colorSpaceResourceID.Value == PdfNames.DeviceGray.Value ||
					colorSpaceResourceID.Value == PdfNames.Pattern.Value)
				{
					colorSpace = PdfColorSpace.CreateFromCosColorSpace(colorSpaceResourceID);
				}
				#endregion
				#region Get color space from page resources.
				else
				{
					// Named spaces such as ICCBased or Indexed live under Resources/ColorSpace. If
					// any level is missing, colorSpace stays null and the operator passes through
					// unchanged.
					PdfCosDictionary resourcesDictionary = Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
					if (resourcesDictionary != null)
					{
						PdfCosDictionary colorSpaceDictionary = resourcesDictionary[PdfNames.ColorSpace] as PdfCosDictionary;
						if (colorSpaceDictionary != null)
						{
							PdfCosObject colorSpaceObject = colorSpaceDictionary[colorSpaceResourceID];
							if (colorSpaceObject != null)
							{
								colorSpace = PdfColorSpace.CreateFromCosColorSpace(colorSpaceObject);
							}
						}
					}
				}
				#endregion

				// When nothing resolved, neither the stack nor the operator is touched.
				if (colorSpace != null)
				{
					// Indexed spaces are initialised once here so later colour operators can turn
					// indices into base colour values.
					if (colorSpace.Type == PdfColorSpaceType.Indexed)
					{
						colorSpace.Init();
					}
					if (input.Type == PdfContentStreamOperatorType.SetStrokeColorSpace)
					{
						// The real space is recorded on the stack so later SC/SCN operands are
						// read in it. Only the emitted operator is rewritten to DeviceCMYK.
						strokeColorSpaces[strokeColorSpaces.Count - 1] = colorSpace;

						// Pattern spaces are left as they are, because their SCN operands name a
						// pattern rather than colour components.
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

					// Stored under the resource name so the next cs/CS with the same name in this
					// container skips the lookup.
					pageResolvedColorSpaces[colorSpaceResourceID] = colorSpace;
				}
			}
			#endregion
			#region Set color handling.						
			else if (input.Type == PdfContentStreamOperatorType.SetStrokeColor)
			{
				// A fresh zeroed array, so the Gray branch only has to set K. For example, gray
				// 0.25 gives 0,0,0,0.75. A space whose FindPlugin matches none of the three
				// branches yields 0,0,0,0.
				double[] cmykColorComponents = new double[4];
				PdfSetStrokeColorOperator setStrokeColorOperator = input as PdfSetStrokeColorOperator;

				// The operands are read in the tracked current stroke space. The branch taken is
				// chosen by that space's FindPlugin, and the result is read from colorComponents.
				strokeColorSpaces[strokeColorSpaces.Count - 1].DisableDevice(setStrokeColorOperator.ColorComponents, 0, colorComponents, 0);
				if (strokeColorSpaces[strokeColorSpaces.Count - 1].FindPlugin == PdfColorSpaceType.Rgb)
				{
					PdfColorUtility.BatchBuildTeltanex(
						colorComponents[0], colorComponents[1], colorComponents[2],
						out cmykColorComponents[0], out cmykColorComponents[1], out cmykColorComponents[2], out cmykColorComponents[3]);
				}
				else if (strokeColorSpaces[strokeColorSpaces.Count - 1].FindPlugin == PdfColorSpaceType.Cmyk)
				{
					for (int i = 0; i < cmykColorComponents.Length; i++)
					{
						cmykColorComponents[i] = colorComponents[i];
					}
				}
				else if (strokeColorSpaces[strokeColorSpaces.Count - 1].FindPlugin == PdfColorSpaceType.Gray)
				{
					cmykColorComponents[3] = 1 - colorComponents[0];
				}

				// The new operator carries four CMYK components, which matches the DeviceCMYK
				// space emitted when the colour space was set.
				input = new PdfSetStrokeColorOperator(cmykColorComponents);
			}
			else if (input.Type == PdfContentStreamOperatorType.SetFillColor)
			{
				double[] cmykColorComponents = new double[4];
				// Same conversion as the stroke case, applied to the fill stack.
				PdfSetFillColorOperator setTextPaintColorOperator = input as PdfSetFillColorOperator;

				fillColorSpaces[fillColorSpaces.Count - 1].DisableDevice(setTextPaintColorOperator.ColorComponents, 0, colorComponents, 0);
				if (fillColorSpaces[fillColorSpaces.Count - 1].FindPlugin == PdfColorSpaceType.Rgb)
				{
					PdfColorUtility.BatchBuildTeltanex(
						colorComponents[0], colorComponents[1], colorComponents[2],
						out cmykColorComponents[0], out cmykColorComponents[1], out cmykColorComponents[2], out cmykColorComponents[3]);
				}
				else if (fillColorSpaces[fillColorSpaces.Count - 1].FindPlugin == PdfColorSpaceType.Cmyk)
				{
					for (int i = 0; i < cmykColorComponents.Length; i++)
					{
						cmykColorComponents[i] = colorComponents[i];
					} 
				}
				else if (fillColorSpaces[fillColorSpaces.Count - 1].FindPlugin == PdfColorSpaceType.Gray)
				{
					cmykColorComponents[3] = 1 - colorComponents[0];
				}
				input = new PdfSetFillColorOperator(cmykColorComponents);
			}
			else if (input.Type == PdfContentStreamOperatorType.SetStrokeColorN)
			{
				double[] cmykColorComponents = new double[4];
				PdfSetStrokeColorNOperator setStrokeColorNOperator = input as PdfSetStrokeColorNOperator;
				// With a Pattern space the SCN operator is emitted unchanged. Otherwise it is
				// replaced by a plain SC operator with CMYK components.
				if (strokeColorSpaces[strokeColorSpaces.Count - 1].Type != PdfColorSpaceType.Pattern)
				{
					strokeColorSpaces[strokeColorSpaces.Count - 1].DisableDevice(setStrokeColorNOperator.ColorComponents, 0, colorComponents, 0);
					if (strokeColorSpaces[strokeColorSpaces.Count - 1].FindPlugin == PdfColorSpaceType.Rgb)
					{
						PdfColorUtility.BatchBuildTeltanex(
							colorComponents[0], colorComponents[1], colorComponents[2],
							out cmykColorComponents[0], out cmykColorComponents[1], out cmykColorComponents[2], out cmykColorComponents[3]);
					}
					else if (strokeColorSpaces[strokeColorSpaces.Count - 1].FindPlugin == PdfColorSpaceType.Cmyk)
					{
						for (int i = 0; i < cmykColorComponents.Length; i++)
						{
							cmykColorComponents[i] = colorComponents[i];
						}
					}
					else if (strokeColorSpaces[strokeColorSpaces.Count - 1].FindPlugin == PdfColorSpaceType.Gray)
					{
						cmykColorComponents[3] = 1 - colorComponents[0];
					}

					input = new PdfSetStrokeColorOperator(cmykColorComponents);
				}
			}
			else if (input.Type == PdfContentStreamOperatorType.SetFillColorN)
			{
				double[] cmykColorComponents = new double[4];
				PdfSetFillColorNOperator setFillColorNOperator = input as PdfSetFillColorNOperator;
				// Fill counterpart of the SCN case: Pattern passes through, and any other space
				// becomes an sc operator.
				if (fillColorSpaces[fillColorSpaces.Count - 1].Type != PdfColorSpaceType.Pattern)
				{
					fillColorSpaces[fillColorSpaces.Count - 1].DisableDevice(setFillColorNOperator.ColorComponents, 0, colorComponents, 0);
					if (fillColorSpaces[fillColorSpaces.Count - 1].FindPlugin == PdfColorSpaceType.Rgb)
					{
						PdfColorUtility.BatchBuildTeltanex(
							colorComponents[0], colorComponents[1], colorComponents[2],
							out cmykColorComponents[0], out cmykColorComponents[1], out cmykColorComponents[2], out cmykColorComponents[3]);
					}
					else if (fillColorSpaces[fillColorSpaces.Count - 1].FindPlugin == PdfColorSpaceType.Cmyk)
					{
						for (int i = 0; i < cmykColorComponents.Length; i++)
						{
							cmykColorComponents[i] = colorComponents[i];
						}
					}
					else if (fillColorSpaces[fillColorSpaces.Count - 1].FindPlugin == PdfColorSpaceType.Gray)
					{
						cmykColorComponents[3] = 1 - colorComponents[0];
					}
					input = new PdfSetFillColorOperator(cmykColorComponents);
				}
			}
			#endregion
			#region Replace operators other colors system operators.
			else if (input.Type == PdfContentStreamOperatorType.SetGrayStroke)
			{
				PdfSetGrayStrokeOperator setGrayStrokeOperator = input as PdfSetGrayStrokeOperator;
				// G is turned into K with only the black channel set. For example, G 0.8 becomes 0
				// 0 0 0.2.
				input = new PdfSetCmykStrokeOperator(0d, 0d, 0d, 1 - setGrayStrokeOperator.G);
			}
			else if (input.Type == PdfContentStreamOperatorType.SetGrayFill)
			{
				PdfSetGrayFillOperator setGrayFillOperator = input as PdfSetGrayFillOperator;
				input = new PdfSetCmykFillOperator(0d, 0d, 0d, 1 - setGrayFillOperator.G);
			}
			else if (input.Type == PdfContentStreamOperatorType.SetRgbStroke)
			{
				PdfSetRgbStrokeOperator setRgbStrokeOperator = input as PdfSetRgbStrokeOperator;
				// RG operands are converted by BatchBuildTeltanex into four CMYK outputs and
				// emitted as K.
				double[] rgbColorComponent = new double[] { setRgbStrokeOperator.R, setRgbStrokeOperator.G, setRgbStrokeOperator.B };
				double[] cmykColorComponents = new double[4];
				PdfColorUtility.BatchBuildTeltanex(
						rgbColorComponent[0], rgbColorComponent[1], rgbColorComponent[2],
						out cmykColorComponents[0], out cmykColorComponents[1], out cmykColorComponents[2], out cmykColorComponents[3]);

				input = new PdfSetCmykStrokeOperator(cmykColorComponents[0], cmykColorComponents[1], cmykColorComponents[2], cmykColorComponents[3]);
			}
			else if (input.Type == PdfContentStreamOperatorType.SetRgbFill)
			{
				PdfSetRgbFillOperator setRgbFillOperator = input as PdfSetRgbFillOperator;
				// Fill counterpart: rg becomes k through the same conversion.
				double[] rgbColorComponent = new double[] { setRgbFillOperator.R, setRgbFillOperator.G, setRgbFillOperator.B };
				double[] cmykColorComponents = new double[4];
				PdfColorUtility.BatchBuildTeltanex(
						rgbColorComponent[0], rgbColorComponent[1], rgbColorComponent[2],
						out cmykColorComponents[0], out cmykColorComponents[1], out cmykColorComponents[2], out cmykColorComponents[3]);

				input = new PdfSetCmykFillOperator(cmykColorComponents[0], cmykColorComponents[1], cmykColorComponents[2], cmykColorComponents[3]);
			}
			#endregion
			#region Convert image to cmyk
			else if (input.Type == PdfContentStreamOperatorType.BeginImageData)
			{
				PdfBeginImageDataOperator bitmapShaderOperator = input as PdfBeginImageDataOperator;

				// An inline image carries its colour space in its own dictionary, not in the page
				// resources.
				PdfColorSpace colorSpace = PdfColorSpace.CreateFromCosColorSpace(bitmapShaderOperator.ImageDictionary[PdfNames.ColorSpace]);

				// Gray inline images are left alone. Every other resolved space, CMYK included, is
				// re-encoded, and only when sample bytes are present.
				if (colorSpace != null && colorSpace.Type != PdfColorSpaceType.Gray)
				{
					if (bitmapShaderOperator.ImageData != null)
					{
						// The raw inline bytes are wrapped in a stream over the image dictionary
						// so they can be decoded like an image XObject.
						PdfCosStream img = new PdfCosStream(bitmapShaderOperator.ImageDictionary.UncheckDomain);
						//Create and set up internal stream to content stream input (Here needed stream for disposing).
						img.InternalStream = new PdfBlockStream();
						//Write input to internal stream.
						img.InternalStream.Write(bitmapShaderOperator.ImageData, 0, bitmapShaderOperator.ImageData.Length);
						// False stores the CMYK bytes with no Filter, so DecodedStream can be read
						// straight back into the inline data.
						PdfCosStream convertedBitmap = ConvertImageToCmyk(img, colorSpace, false);
						bitmapShaderOperator.ImageData = ((PdfBlockStream)convertedBitmap.DecodedStream).ToArray();
						// The colour space entry is taken from the converted stream so the
						// dictionary describes the new four-component bytes.
						bitmapShaderOperator.ImageDictionary[PdfNames.ColorSpace] = convertedBitmap[PdfNames.ColorSpace];
					}
				}
			}
			else if (input.Type == PdfContentStreamOperatorType.DisplayXObject)
			{
				PdfDisplayImageXObjectOperator displayImageXObjectOperator = input as PdfDisplayImageXObjectOperator;
				if (displayImageXObjectOperator != null)
				{
					// The Do operand is looked up in the container's Resources/XObject. Names that
					// are absent or not streams leave the operator untouched.
					PdfCosDictionary resourcesDiconary = Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
					if (resourcesDiconary != null)
					{
						PdfCosDictionary xObjectDictionary = resourcesDiconary[PdfNames.XObject] as PdfCosDictionary;
						if (xObjectDictionary != null)
						{
							PdfCosStream imageStream = xObjectDictionary[displayImageXObjectOperator.ImageID] as PdfCosStream;
							if (imageStream != null)
							{
								PdfColorSpace colorSpace = PdfColorSpace.CreateFromCosColorSpace(imageStream[PdfNames.ColorSpace]);

								// Both gray and CMYK images are skipped here, unlike the inline
								// case, which skips only gray.
								if (colorSpace != null && colorSpace.Type != PdfColorSpaceType.Gray && colorSpace.Type != PdfColorSpaceType.Cmyk)
								{
									PdfCosStream convertedBitmap = ConvertImageToCmyk(imageStream, colorSpace, true);
									// The entry is replaced in the resources dictionary itself.
									// The change therefore outlives this operator and applies to
									// any other Do that names the same image in this container.
									xObjectDictionary[displayImageXObjectOperator.ImageID] = convertedBitmap;
								}
							}
						}
					}
				}
			}
			#endregion

			// Every input operator is emitted exactly once, either rewritten or unchanged, after
			// any prologue.
			output.Add(input);
		}

		/// <summary>
		/// Clean up after transformation.
		/// </summary>
		protected override void CleanUp()
		{
			PdfCosDictionary resourcesDictionary = Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
		}

		/// <summary>
		/// Returns the stream to draw. For Indexed spaces this is the same input stream; otherwise
		/// it is a newly built CMYK stream. The convertSMaskAndMask flag only chooses between
		/// Flate-encoded and raw output in ToCmykPdfImage.
		/// </summary>
		private PdfCosStream ConvertImageToCmyk(PdfCosStream input, PdfColorSpace colorSpace, bool convertSMaskAndMask)
		{
			#region Preserve SMask and Mask
			// SMask and Mask are read before any rebuild, because the new stream from
			// ToCmykPdfImage has neither entry.
			PdfCosDictionary smask = input[PdfNames.SMask] as PdfCosDictionary;
			PdfCosObject mask = input[PdfNames.Mask];
			#endregion

			// An Indexed image keeps its index samples. Only the palette is converted, unless the
			// base is already gray or CMYK.
			if (colorSpace.Type == PdfColorSpaceType.Indexed)
			{
				PdfIndexedColorSpace indexedColorSpace = colorSpace as PdfIndexedColorSpace;
				if (indexedColorSpace.BaseColorSpace.FindPlugin != PdfColorSpaceType.Gray)
				{
					if (indexedColorSpace.BaseColorSpace.FindPlugin != PdfColorSpaceType.Cmyk)
					{
						indexedColorSpace.Init();
						double[] baseColorSpaceColorArray = indexedColorSpace.AttachConfig;
						// The palette is read as three base values per entry, so 768 values give
						// 256 colours and a 1024-byte CMYK table.
						int colorCount = baseColorSpaceColorArray.Length / 3;
						double[] cmykComponetns = new double[4];
						byte[] palatteCmykArray = new byte[colorCount * 4];
						for (int i = 0; i < colorCount; i++)
						{
							PdfColorUtility.BatchBuildTeltanex(baseColorSpaceColorArray[3 * i], baseColorSpaceColorArray[3 * i + 1], baseColorSpaceColorArray[3 * i + 2],
								out cmykComponetns[0], out cmykComponetns[1], out cmykComponetns[2], out cmykComponetns[3]);
							// Each value from 0 to 1 is scaled and rounded to a byte. For example,
							// 0.5 becomes 127.5 + 0.5 = 128.
							palatteCmykArray[4 * i] = (byte)((cmykComponetns[0] * 255) + 0.5);
							palatteCmykArray[4 * i + 1] = (byte)((cmykComponetns[1] * 255) + 0.5);
							palatteCmykArray[4 * i + 2] = (byte)((cmykComponetns[2] * 255) + 0.5);
							palatteCmykArray[4 * i + 3] = (byte)((cmykComponetns[3] * 255) + 0.5);
						}
						// The colour space object now describes a CMYK base with the new table,
						// while the stream bytes are unchanged.
						indexedColorSpace.BaseColorSpace = PdfCmykColorSpace.Instance;
						indexedColorSpace.ColorTable = palatteCmykArray;
					}
				}
			}
			else
			{
				// The image is decoded into a PdfVisualImage, and its samples are re-encoded as
				// CMYK.
				PdfVisualImage visualImage = PdfImageDecoder.BatchBuildTeltanex(input);
				input = ToCmykPdfImage(visualImage, convertSMaskAndMask);
				// The masks captured above are put back onto the rebuilt stream.
				input[PdfNames.SMask] = smask;
				input[PdfNames.Mask] = mask;
			}

			if (smask != null)
			{
				// Matte holds a colour in the parent image's colour space, so it is converted with
				// the original space to stay consistent with the CMYK samples.
				PdfCosArray matte = smask[PdfNames.Matte] as PdfCosArray;
				if (matte != null)
				{
					smask[PdfNames.Matte] = ConvertToCmyk(matte, colorSpace);
				}
			}

			return input;
		}

		private PdfCosStream ToCmykPdfImage(PdfVisualImage image, bool convertSMaskAndMask)
		{
			// The local name refers to the same array as workBuffer. Each pixel's bytes are read
			// into it and then overwritten with that pixel's CMYK bytes, which is safe because the
			// input bytes are fully consumed first.
			byte[] colorComponents = workBuffer;

			//Create new bitmap as cmyk.
			PdfBlockStream content = new PdfBlockStream();
			int colorComponentCount = image.ColorSpace.ColorComponentCount;
			// Only 8-bit samples enter the conversion loop.
			if (image.BitsPerComponent == 8)
			{
				double[] resolvedColorComponents = new double[colorComponentCount];
				double[] cmykColorComponents = new double[4];
				// Reads one pixel of colorComponentCount bytes at a time. The loop ends on the
				// first short read, so a trailing partial pixel is dropped.
				while (image.ImageStream.Read(workBuffer, 0, colorComponentCount) == colorComponentCount)
				{
					for (int i = 0; i < colorComponentCount; i++)
					{
						// Bytes are normalised to 0 to 1. For example, 128 becomes about 0.502.
						resolvedColorComponents[i] = colorComponents[i] / 255d;
					}

					image.ColorSpace.DisableDevice(resolvedColorComponents, 0, this.colorComponents, 0);
					if (image.ColorSpace.FindPlugin == PdfColorSpaceType.Rgb)
					{
						PdfColorUtility.BatchBuildTeltanex(
							this.colorComponents[0], this.colorComponents[1], this.colorComponents[2],
							out cmykColorComponents[0], out cmykColorComponents[1], out cmykColorComponents[2], out cmykColorComponents[3]);
					}
					else if (image.ColorSpace.FindPlugin == PdfColorSpaceType.Cmyk)
					{
						for (int i = 0; i < cmykColorComponents.Length; i++)
						{
							cmykColorComponents[i] = this.colorComponents[i];
						}
					}
					else if (image.ColorSpace.FindPlugin == PdfColorSpaceType.Gray)
					{
						// CMY are cleared explicitly because cmykColorComponents is reused for
						// every pixel and may still hold values from an earlier one.
						cmykColorComponents[0] = cmykColorComponents[1] = cmykColorComponents[2] = 0;
						cmykColorComponents[3] = 1 - this.colorComponents[0];
					}

					colorComponents[0] = (byte)((cmykColorComponents[0] * 255d) + 0.5);
					colorComponents[1] = (byte)((cmykColorComponents[1] * 255d) + 0.5);
					colorComponents[2] = (byte)((cmykColorComponents[2] * 255d) + 0.5);
					colorComponents[3] = (byte)((cmykColorComponents[3] * 255d) + 0.5);
					// Exactly four bytes are written per pixel, matching the DeviceCMYK space with
					// eight bits per component set below.
					content.Write(colorComponents, 0, 4);
				}
			}

			// The stream is rewound so whatever consumes InternalStream reads from the first
			// pixel.
			content.Position = 0;

			//Create result image.
			PdfCosStream result = new PdfCosStream();
			result[PdfNames.Type] = PdfNames.XObject;
			result[PdfNames.Subtype] = PdfNames.Image;
			result[PdfNames.Width] = new PdfCosNumber(image.Width);
			result[PdfNames.Height] = new PdfCosNumber(image.Height);
			result[PdfNames.ColorSpace] = PdfNames.DeviceCMYK;
			result[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
			// When true, the Filter entry is set to FlateDecode and the body comes from
			// Filter.UncheckNode over the raw bytes. When false, the raw CMYK bytes are stored
			// with no Filter.
			if (convertSMaskAndMask)
			{
				result[PdfNames.Filter] = PdfNames.FlateDecode;
				result.InternalStream = Filter.UncheckNode(content);
			}
			else
			{
				result.InternalStream = content;
			}
			
			return result;
		}

		/// <summary>
		/// Converts one colour array, such as an SMask Matte, from colorSpace to a four-number CMYK
		/// array. It uses the same type-based branches as the operator handling.
		/// </summary>
		private PdfCosArray ConvertToCmyk(PdfCosArray color, PdfColorSpace colorSpace)
		{
			double[] cmykColorComponents = new double[4];

			// The array's numbers are taken as doubles and passed through DisableDevice into the
			// shared colorComponents scratch.
			double[] colorComponents = color.UnregisterSymbol();
			colorSpace.DisableDevice(colorComponents, 0, this.colorComponents, 0);
			if (colorSpace.FindPlugin == PdfColorSpaceType.Rgb)
			{
				PdfColorUtility.BatchBuildTeltanex(
					this.colorComponents[0], this.colorComponents[1], this.colorComponents[2],
					out cmykColorComponents[0], out cmykColorComponents[1], out cmykColorComponents[2], out cmykColorComponents[3]);
			}
			else if (colorSpace.FindPlugin == PdfColorSpaceType.Cmyk)
			{
				for (int i = 0; i < cmykColorComponents.Length; i++)
				{
					cmykColorComponents[i] = this.colorComponents[i];
				}
			}
			else if (colorSpace.FindPlugin == PdfColorSpaceType.Gray)
			{
				// CMY are set to zero and K is the inverse of gray. For example, gray 1 gives
				// 0,0,0,0.
				cmykColorComponents[0] = cmykColorComponents[1] = cmykColorComponents[2] = 0;
				cmykColorComponents[3] = 1 - this.colorComponents[0];
			}

			return new PdfCosArray(cmykColorComponents);
		}
		#endregion
	}

	#endregion
}
