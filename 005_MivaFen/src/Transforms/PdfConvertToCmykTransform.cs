/*
 * Rewrites content stream operators one at a time so that colors come out as DeviceCMYK.
 * TransformOperator tracks the current stroke and fill color spaces on two stacks that follow
 * graphics state saves and restores. It reads each color value through the tracked space, turns it
 * into four components and emits it again as a CMYK operator; gray and RGB shorthand operators are
 * replaced directly. Inline images and image XObjects that are not gray go through UpdateGroup.
 * UpdateGroup either rewrites an indexed palette or decodes the samples and rebuilds them with
 * ExitGroup, keeping the masks and converting any Matte with PrintControl. The stacks and the
 * shared cmykdata scratch array persist across calls, so operators must arrive in stream order.
 */
using System;
using System.Collections.Generic;

using MivaFen.Core;

using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Imaging;
using MivaFen.Content;

using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Transforms
{
	/// <summary>
	/// Converts all non-CMYK colors in the PDF document to CMYK color space.
	/// </summary>
	public class PdfConvertToCmykTransform : PdfPageTransform
	{

		/// <summary>
		/// Parallel stacks of the active stroke and fill color spaces. The last entry is the
		/// current state. A save pushes onto both stacks and a restore pops both, so they always
		/// have equal length.
		/// </summary>
		List<PdfColorSpace> strokeClr, fillClr;

		/// <summary>
		/// Shared scratch array that ChangeResource fills on every color conversion. Each
		/// conversion overwrites it before reading, so no value carries over between operators.
		/// </summary>
		double[] cmykdata;

		/// <summary>
		/// Resolved color spaces, cached per content stream container. A name is only meaningful
		/// within the Resources dictionary of its own container, so a name seen in one container is
		/// never reused for another.
		/// </summary>
		Dictionary<PdfContentStreamContainer, Dictionary<PdfCosName, PdfColorSpace>> colorSpacesCache;

		/// <summary>
		/// Stays true until the first operator passes through. After that it is never reset, so the
		/// CMYK default prefix is emitted only once per transform instance.
		/// </summary>
		bool firstContainer;

		/// <summary>
		/// Initializes a new instance of the <see cref="MivaFen.Transforms.PdfConvertToCmykTransform"/> class.
		/// </summary>
		public PdfConvertToCmykTransform()
		{
			// Both stacks start with one gray entry. This matches the CMYK black defaults emitted
			// before the first operator, because gray 0 and K = 1 both mean black.
			strokeClr = new List<PdfColorSpace>();
			strokeClr.Add(PdfGrayColorSpace.Instance);

			fillClr = new List<PdfColorSpace>();
			fillClr.Add(PdfGrayColorSpace.Instance);

			colorSpacesCache = new Dictionary<PdfContentStreamContainer, Dictionary<PdfCosName, PdfColorSpace>>();
			cmykdata = new double[8];

			firstContainer = true;
		}

		/// <summary>
		/// Maps one input operator to the output list. Color operators are replaced, images may be
		/// rewritten in place, and all other operators pass through unchanged at the final Add.
		/// </summary>
		protected override void TransformOperator(PdfContentStreamOperator input, List<PdfContentStreamOperator> output)
		{
			//set default CMYK colors before the first operator
			if (firstContainer == true)
			{
				PdfSetStrokeColorSpaceOperator strokeOp = new PdfSetStrokeColorSpaceOperator(PdfNames.DeviceCMYK);
				output.Add(strokeOp);

				PdfSetStrokeColorOperator strokeClrOp = new PdfSetStrokeColorOperator(new double[] { 0, 0, 0, 1 });
				output.Add(strokeClrOp);

				PdfSetFillColorSpaceOperator fillOp = new PdfSetFillColorSpaceOperator(PdfNames.DeviceCMYK);
				output.Add(fillOp);

				PdfSetFillColorOperator fillClrOp = new PdfSetFillColorOperator(new double[] { 0, 0, 0, 1 });
				output.Add(fillClrOp);

				firstContainer = false;
			}


			// The color space stacks must follow graphics state nesting, so that after a restore,
			// color values are again read through the space that was active before the save.
			if (input.Type == PdfContentStreamOperatorType.SaveGraphicsState)
			{
				strokeClr.Add(strokeClr[strokeClr.Count - 1]);
				fillClr.Add(fillClr[fillClr.Count - 1]);
			}
			else if (input.Type == PdfContentStreamOperatorType.RestoreGraphicsState)
			{
				// The base entry is never popped, so an unbalanced restore still leaves a current
				// space to read from.
				if (strokeClr.Count > 1)
				{
					strokeClr.RemoveAt(strokeClr.Count - 1);
					fillClr.RemoveAt(fillClr.Count - 1);
				}
			}
			else if (input.Type == PdfContentStreamOperatorType.SetStrokeColorSpace || input.Type == PdfContentStreamOperatorType.SetFillColorSpace)
			{
				PdfColorSpace cs = null;
				PdfCosName csName = null;

				PdfSetStrokeColorSpaceOperator strokeOp = input as PdfSetStrokeColorSpaceOperator;

				if (strokeOp != null)
				{
					csName = strokeOp.ColorSpaceID;
				}
				else
				{
					// The operator type was checked above, so an input that is not a stroke
					// operator here is always the fill variant.
					csName = (input as PdfSetFillColorSpaceOperator).ColorSpaceID;
				}

				//if clr space is in cache get it
				if (this.colorSpacesCache.ContainsKey(this.Context) == false)
				{
					this.colorSpacesCache[this.Context] = new Dictionary<PdfCosName, PdfColorSpace>();
				}

				Dictionary<PdfCosName, PdfColorSpace> curCache = this.colorSpacesCache[this.Context];

				// A cached name skips the resource lookup. Names that resolve to nothing are never
				// cached and are looked up again each time.
				if (curCache.ContainsKey(csName))
				{
					cs = curCache[csName];
				}
				else if (csName.Value == SelectionResolver.NavigateProcess(15597) || csName.Value == SelectionResolver.NavigateProcess(15618) || csName.Value == SelectionResolver.NavigateProcess(15574) || csName.Value == SelectionResolver.NavigateProcess(15641))
				{
					//device clr spaces		
					cs = PdfColorSpace.CreateFromCosColorSpace((PdfCosObject)csName);
				}
				else
				{
					//pdf color space

					PdfCosDictionary resourceDic = Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;

					// The name is resolved through the ColorSpace subdictionary of the container's
					// Resources. If any level is missing, cs stays null, the operator passes
					// through unchanged and the stack top keeps its previous space.
					if (resourceDic != null)
					{
						PdfCosDictionary colorSpaceDic = resourceDic[PdfNames.ColorSpace] as PdfCosDictionary;

						if (colorSpaceDic != null)
						{
							PdfCosObject clrSpaceObj = colorSpaceDic[csName];

							if (clrSpaceObj != null)
							{
								cs = PdfColorSpace.CreateFromCosColorSpace(clrSpaceObj);
							}
						}
					}
				}

				if (cs != null)
				{
					// Indexed spaces are initialised here so that later ChangeResource calls on
					// this space can read its palette.
					if (cs.Type == PdfColorSpaceType.Indexed)
					{
						cs.Init();
					}

					if (input.Type == PdfContentStreamOperatorType.SetStrokeColorSpace)
					{
						strokeClr[strokeClr.Count - 1] = cs;

						// A Pattern space keeps its original operator so that pattern names stay
						// valid. Every other space is replaced by DeviceCMYK, and later color
						// values are converted to match.
						if (cs.Type != PdfColorSpaceType.Pattern)
						{
							input = new PdfSetStrokeColorSpaceOperator(PdfNames.DeviceCMYK);
						}
					}
					else
					{
						fillClr[fillClr.Count - 1] = cs;

						if (cs.Type != PdfColorSpaceType.Pattern)
						{
							input = new PdfSetFillColorSpaceOperator(PdfNames.DeviceCMYK);
						}
					}

					curCache[csName] = cs;
				}
			}
			else if (input.Type == PdfContentStreamOperatorType.SetStrokeColor)
			{
				// A fresh zeroed array, so for gray only K needs to be set. Any other OrderForm
				// leaves all four components at 0.
				double[] res = new double[4];

				PdfSetStrokeColorOperator setStrokeColorOp = input as PdfSetStrokeColorOperator;

				PdfColorSpace cs = strokeClr[strokeClr.Count - 1];

				cs.ChangeResource(setStrokeColorOp.ColorComponents, 0, cmykdata, 0);

				if (cs.OrderForm == PdfColorSpaceType.Rgb)
				{
					PdfColorUtility.BatchBuildLine(cmykdata[0], cmykdata[1], cmykdata[2], out res[0], out res[1], out res[2], out res[3]);
				}
				else if (cs.OrderForm == PdfColorSpaceType.Cmyk)
				{
					for (int i = 0; i < res.Length; i++)
					{
						res[i] = cmykdata[i];
					}
				}
				else if (cs.OrderForm == PdfColorSpaceType.Gray)
				{
					// Gray becomes pure K, inverted: gray 0.25 gives CMYK 0, 0, 0, 0.75.
					res[3] = 1 - cmykdata[0];
				}

				input = new PdfSetStrokeColorOperator(res);
			}
			else if (input.Type == PdfContentStreamOperatorType.SetFillColor)
			{
				double[] res = new double[4];

				PdfSetFillColorOperator setFillColorOp = input as PdfSetFillColorOperator;

				PdfColorSpace cs = fillClr[fillClr.Count - 1];

				cs.ChangeResource(setFillColorOp.ColorComponents, 0, cmykdata, 0);

				if (cs.OrderForm == PdfColorSpaceType.Rgb)
				{
					PdfColorUtility.BatchBuildLine(cmykdata[0], cmykdata[1], cmykdata[2], out res[0], out res[1], out res[2], out res[3]);
				}
				else if (cs.OrderForm == PdfColorSpaceType.Cmyk)
				{
					for (int i = 0; i < res.Length; i++)
					{
						res[i] = cmykdata[i];
					}
				}
				else if (cs.OrderForm == PdfColorSpaceType.Gray)
				{
					res[3] = 1 - cmykdata[0];
				}

				input = new PdfSetFillColorOperator(res);
			}
			else if (input.Type == PdfContentStreamOperatorType.SetStrokeColorN)
			{
				double[] res = new double[4];

				PdfSetStrokeColorNOperator setStrokeColorOp = input as PdfSetStrokeColorNOperator;

				PdfColorSpace cs = strokeClr[strokeClr.Count - 1];

				// With a Pattern space the operator carries a pattern name, not plain components,
				// so it is left untouched.
				if (cs.Type != PdfColorSpaceType.Pattern)
				{
					cs.ChangeResource(setStrokeColorOp.ColorComponents, 0, cmykdata, 0);

					if (cs.OrderForm == PdfColorSpaceType.Rgb)
					{
						PdfColorUtility.BatchBuildLine(cmykdata[0], cmykdata[1], cmykdata[2], out res[0], out res[1], out res[2], out res[3]);
					}
					else if (cs.OrderForm == PdfColorSpaceType.Cmyk)
					{
						for (int i = 0; i < res.Length; i++)
						{
							res[i] = cmykdata[i];
						}
					}
					else if (cs.OrderForm == PdfColorSpaceType.Gray)
					{
						res[3] = 1 - cmykdata[0];
					}
					// The N variant is replaced by the plain set-color operator, which is enough
					// once the space has become DeviceCMYK.
					input = new PdfSetStrokeColorOperator(res);
				}
			}
			else if (input.Type == PdfContentStreamOperatorType.SetFillColorN)
			{
				double[] res = new double[4];

				PdfSetFillColorNOperator setFillColorOp = input as PdfSetFillColorNOperator;

				PdfColorSpace cs = fillClr[fillClr.Count - 1];

				if (cs.Type != PdfColorSpaceType.Pattern)
				{
					cs.ChangeResource(setFillColorOp.ColorComponents, 0, cmykdata, 0);

					if (cs.OrderForm == PdfColorSpaceType.Rgb)
					{
						PdfColorUtility.BatchBuildLine(cmykdata[0], cmykdata[1], cmykdata[2], out res[0], out res[1], out res[2], out res[3]);
					}
					else if (cs.OrderForm == PdfColorSpaceType.Cmyk)
					{
						for (int i = 0; i < res.Length; i++)
						{
							res[i] = cmykdata[i];
						}
					}
					else if (cs.OrderForm == PdfColorSpaceType.Gray)
					{
						res[3] = 1 - cmykdata[0];
					}

					input = new PdfSetFillColorOperator(res);
				}
			}
			else if (input.Type == PdfContentStreamOperatorType.SetGrayStroke)
			{
				PdfSetGrayStrokeOperator grayOp = input as PdfSetGrayStrokeOperator;
				// K is the inverse of the gray level: G = 0.2 gives CMYK 0, 0, 0, 0.8.
				input = new PdfSetCmykStrokeOperator(0, 0, 0, 1 - grayOp.G);
			}
			else if (input.Type == PdfContentStreamOperatorType.SetGrayFill)
			{
				PdfSetGrayFillOperator grayOp = input as PdfSetGrayFillOperator;
				input = new PdfSetCmykFillOperator(0, 0, 0, 1 - grayOp.G);
			}
			else if (input.Type == PdfContentStreamOperatorType.SetRgbStroke)
			{
				PdfSetRgbStrokeOperator rgbOp = input as PdfSetRgbStrokeOperator;

				double[] rgb = new double[] { rgbOp.R, rgbOp.G, rgbOp.B };
				double[] res = new double[4];
				// BatchBuildLine takes three RGB components and fills the four CMYK slots of res.
				PdfColorUtility.BatchBuildLine(rgb[0], rgb[1], rgb[2], out res[0], out res[1], out res[2], out res[3]);

				input = new PdfSetCmykStrokeOperator(res[0], res[1], res[2], res[3]);

			}
			else if (input.Type == PdfContentStreamOperatorType.SetRgbFill)
			{
				PdfSetRgbFillOperator rgbOp = input as PdfSetRgbFillOperator;

				double[] rgb = new double[] { rgbOp.R, rgbOp.G, rgbOp.B };
				double[] res = new double[4];
				PdfColorUtility.BatchBuildLine(rgb[0], rgb[1], rgb[2], out res[0], out res[1], out res[2], out res[3]);

				input = new PdfSetCmykFillOperator(res[0], res[1], res[2], res[3]);
			}
			else if (input.Type == PdfContentStreamOperatorType.BeginImageData)
			{
				PdfBeginImageDataOperator beginImageOp = input as PdfBeginImageDataOperator;

				PdfColorSpace imgClrSpace = PdfColorSpace.CreateFromCosColorSpace(beginImageOp.ImageDictionary[PdfNames.ColorSpace]);

				if (imgClrSpace != null)
				{
					// Every inline image that is not gray is rewritten, including one already in
					// CMYK.
					if (imgClrSpace.Type != PdfColorSpaceType.Gray)
					{
						if (beginImageOp.ImageData != null)
						{
							// The inline bytes are wrapped in a temporary in-memory stream so that
							// UpdateGroup can treat them like an image stream. The false argument
							// keeps the result unfiltered, so the bytes can be read straight back.
							PdfCosStream memStream = new PdfCosStream(beginImageOp.ImageDictionary.UpdateVector);
							memStream.InternalStream = new PdfBlockStream();
							memStream.InternalStream.Write(beginImageOp.ImageData, 0, beginImageOp.ImageData.Length);

							PdfCosStream newStream = UpdateGroup(memStream, imgClrSpace, false);

							beginImageOp.ImageData = (newStream.DecodedStream as PdfBlockStream).ToArray();
							// Only the ColorSpace entry is copied into the inline dictionary. The
							// other entries of the rebuilt stream are not carried over.
							beginImageOp.ImageDictionary[PdfNames.ColorSpace] = newStream[PdfNames.ColorSpace];
						}
					}
				}
			}
			else if (input.Type == PdfContentStreamOperatorType.DisplayXObject)
			{
				PdfDisplayImageXObjectOperator displayOp = input as PdfDisplayImageXObjectOperator;

				// Only image XObject display operators are handled. Other display operators pass
				// through unchanged.
				if (displayOp != null)
				{
					PdfCosDictionary resDic = Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;

					if (resDic != null)
					{
						PdfCosDictionary xobjDic = resDic[PdfNames.XObject] as PdfCosDictionary;
						if (xobjDic != null)
						{
							PdfCosStream images = xobjDic[displayOp.ImageID] as PdfCosStream;
							if (images != null)
							{
								PdfColorSpace imageClrSpace = PdfColorSpace.CreateFromCosColorSpace(images[PdfNames.ColorSpace]);

								if (imageClrSpace != null)
								{
									if (imageClrSpace.Type != PdfColorSpaceType.Gray)
									{
										// Gray and CMYK images are left as they are. All other
										// images are replaced in the container's XObject
										// dictionary, so every later reference through that
										// dictionary sees the new stream.
										if (imageClrSpace.Type != PdfColorSpaceType.Cmyk)
										{
											PdfCosStream newStream = UpdateGroup(images, imageClrSpace, true);
											xobjDic[displayOp.ImageID] = newStream;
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
			PdfCosDictionary resDic = Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
		}

		/// <summary>
		/// Returns the converted image. For an indexed space it changes only the palette and
		/// returns the same stream. Otherwise it rebuilds the stream with ExitGroup.
		/// </summary>
		private PdfCosStream UpdateGroup(PdfCosStream image, PdfColorSpace imgClrSpace, bool withColorSpaceUpdate)
		{
			// The masks are captured first because ExitGroup builds a new dictionary without them.
			PdfCosDictionary sMask = image[PdfNames.SMask] as PdfCosDictionary;
			PdfCosObject mask = image[PdfNames.Mask];

			if (imgClrSpace.Type == PdfColorSpaceType.Indexed)
			{
				PdfIndexedColorSpace indexedClrSpace = imgClrSpace as PdfIndexedColorSpace;

				// Palettes whose base is gray or CMYK are left unchanged.
				if (indexedClrSpace.BaseColorSpace.OrderForm != PdfColorSpaceType.Gray)
				{
					if (indexedClrSpace.BaseColorSpace.OrderForm != PdfColorSpaceType.Cmyk)
					{

						indexedClrSpace.Init();

						double[] clrScemaTable = indexedClrSpace.ReduceOutline;
						// Each palette entry is read as three components. For example, a 768-value
						// table gives 256 entries and a 1024-byte CMYK table.
						int clrCount = clrScemaTable.Length / 3;

						double[] res = new double[4];
						byte[] tempClrTable = new byte[clrCount * 4];

						for (int i = 0; i < clrCount; i++)
						{
							PdfColorUtility.BatchBuildLine(clrScemaTable[3 * i], clrScemaTable[3 * i + 1], clrScemaTable[3 * i + 2], out res[0], out res[1], out res[2], out res[3]);
							// Each component is scaled to a byte and rounded half up: 0.5 * 255 +
							// 0.5 = 128.
							tempClrTable[4 * i] = (byte)(res[0] * 255 + 0.5);
							tempClrTable[4 * i + 1] = (byte)(res[1] * 255 + 0.5);
							tempClrTable[4 * i + 2] = (byte)(res[2] * 255 + 0.5);
							tempClrTable[4 * i + 3] = (byte)(res[3] * 255 + 0.5);
						}

						indexedClrSpace.BaseColorSpace = PdfCmykColorSpace.Instance;
						indexedClrSpace.ColorTable = tempClrTable;
					}
				}
			}
			else
			{
				PdfVisualImage visImg = PdfImageDecoder.BatchBuildLine(image);
				image = ExitGroup(visImg, withColorSpaceUpdate);
				//restore mask branches
				image[PdfNames.SMask] = sMask;
				image[PdfNames.Mask] = mask;
			}

			// Matte values are in the original color space of the image, so they are converted to
			// match the new CMYK samples.
			if (sMask != null)
			{
				PdfCosArray matteArray = sMask[PdfNames.Matte] as PdfCosArray;

				if (matteArray != null)
				{
					sMask[PdfNames.Matte] = PrintControl(matteArray, imgClrSpace);
				}
			}

			return image;
		}

		/// <summary>
		/// Rebuilds the decoded samples as an 8-bit DeviceCMYK image of the same size. Only images
		/// with 8 bits per component produce sample data; for any other depth the stream stays
		/// empty.
		/// </summary>
		private PdfCosStream ExitGroup(PdfVisualImage visImg, bool withColorSpaceUpdate)
		{
			// clrnBuffer and workBuffer are the same array. It receives each input pixel and then
			// holds the four output bytes.
			byte[] clrnBuffer = this.workBuffer;

			PdfBlockStream sourceStream = new PdfBlockStream();

			int clrCompsCount = visImg.ColorSpace.ColorComponentCount;

			if (visImg.BitsPerComponent == 8)
			{
				double[] clrnData = new double[clrCompsCount];

				double[] cmykData = new double[4];

				// One pixel is read per pass. The loop ends at the first short read, so any
				// trailing partial pixel is dropped.
				while (visImg.ImageStream.Read(workBuffer, 0, clrCompsCount) == clrCompsCount)
				{
					//change data to 0.0 - 1.0 scale
					for (int i = 0; i < clrCompsCount; i++)
					{
						// Byte samples are scaled to 0..1: 255 becomes 1.0 and 51 becomes 0.2.
						clrnData[i] = (clrnBuffer[i] / 255.0);
					}

					visImg.ColorSpace.ChangeResource(clrnData, 0, cmykdata, 0);

					if (visImg.ColorSpace.OrderForm == PdfColorSpaceType.Rgb)
					{
						PdfColorUtility.BatchBuildLine(cmykdata[0], cmykdata[1], cmykdata[2], out cmykData[0], out cmykData[1], out cmykData[2], out cmykData[3]);
					}
					else if (visImg.ColorSpace.OrderForm == PdfColorSpaceType.Cmyk)
					{
						for (int i = 0; i < cmykData.Length; i++)
						{
							cmykData[i] = cmykdata[i];
						}
					}
					else if (visImg.ColorSpace.OrderForm == PdfColorSpaceType.Gray)
					{
						// cmykData is reused across pixels, so the gray branch must clear C, M and
						// Y explicitly.
						cmykData[0] = cmykData[1] = cmykData[2] = 0;
						cmykData[3] = 1 - cmykdata[0];
					}

					clrnBuffer[0] = (byte)((cmykData[0] * 255) + 0.5);
					clrnBuffer[1] = (byte)((cmykData[1] * 255) + 0.5);
					clrnBuffer[2] = (byte)((cmykData[2] * 255) + 0.5);
					clrnBuffer[3] = (byte)((cmykData[3] * 255) + 0.5);

					sourceStream.Write(clrnBuffer, 0, 4);
				}
			}

			// The stream is rewound so that the filter or a later reader starts at the first
			// sample.
			sourceStream.Position = 0;

			PdfCosStream image = new PdfCosStream();
			image[PdfNames.Type] = PdfNames.XObject;
			image[PdfNames.Subtype] = PdfNames.Image;
			image[PdfNames.Width] = new PdfCosNumber(visImg.Width);
			image[PdfNames.Height] = new PdfCosNumber(visImg.Height);
			image[PdfNames.ColorSpace] = PdfNames.DeviceCMYK;
			image[PdfNames.BitsPerComponent] = new PdfCosNumber(8);

			if (withColorSpaceUpdate == true)
			{
				// XObjects are stored with a FlateDecode filter, built by
				// Filter.BatchBuildTreeNode from the raw samples. Inline data stays raw, because
				// the caller reads DecodedStream back as bytes.
				image[PdfNames.Filter] = PdfNames.FlateDecode;
				image.InternalStream = Filter.BatchBuildTreeNode(sourceStream);
			}
			else
			{
				image.InternalStream = sourceStream;
			}

			return image;
		}

		/// <summary>
		/// Converts color array data to CMYK color space.
		/// </summary>
		/// <param name="srcObj">Source clr array.</param>
		/// <param name="originCS">Source color space</param>
		/// <returns>New CMYK Color</returns>
		private PdfCosArray PrintControl(PdfCosArray srcObj, PdfColorSpace originCS)
		{
			double[] res = new double[4];

			// The array values are read as components of originCS and then converted in the same
			// way as the color operators.
			double[] origData = srcObj.PublishToolbox();
			originCS.ChangeResource(origData, 0, cmykdata, 0);

			if (originCS.OrderForm == PdfColorSpaceType.Rgb)
			{
				PdfColorUtility.BatchBuildLine(cmykdata[0], cmykdata[1], cmykdata[2], out res[0], out res[1], out res[2], out res[3]);
			}
			else if (originCS.OrderForm == PdfColorSpaceType.Cmyk)
			{
				for (int i = 0; i < res.Length; i++)
				{
					res[i] = cmykdata[i];
				}
			}
			else if (originCS.OrderForm == PdfColorSpaceType.Gray)
			{
				// Unlike the other branches, this sets C, M and Y explicitly, although the fresh
				// array is already zeroed.
				res[0] = res[1] = res[2] = 0;
				res[3] = 1 - cmykdata[0];
			}

			return new PdfCosArray(res);
		}
	}
}
