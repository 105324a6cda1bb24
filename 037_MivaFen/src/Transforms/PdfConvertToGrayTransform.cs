/*
 * Rewrites a page's content stream so that colors come out in gray. Stroke and fill colors are
 * recomputed with the weights 0.21, 0.72 and 0.07 on red, green and blue. Inline and XObject
 * images are re-encoded through ConvertImageToGray. TransformOperator runs once per operator and
 * keeps one stack of current color spaces for stroke and one for fill, pushed on save and popped
 * on restore, so later color operators are read in the right space. Named color spaces that have
 * been resolved are cached per content stream container. Non-gray shadings are passed to
 * ConnectPath.
 */
using System;
using System.Collections.Generic;

using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Content;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Imaging;
using MivaFen.Core.Filters;

namespace MivaFen.Transforms
{
	public class PdfConvertToGrayTransform : PdfPageTransform
	{

		#region PdfConvertToGrayTransform Members

		/// <summary>
		/// Each stack starts with DeviceGray as its bottom entry, so a color operator that comes
		/// before any color space operator is read as gray.
		/// </summary>
		public PdfConvertToGrayTransform()
		{
			m_StrokeColorSpaceStack = new List<PdfColorSpace>();
			m_StrokeColorSpaceStack.Add(PdfGrayColorSpace.Instance);

			m_FillColorSpaceStack = new List<PdfColorSpace>();
			m_FillColorSpaceStack.Add(PdfGrayColorSpace.Instance);

			m_colorSpaces = new Dictionary<PdfContentStreamContainer, Dictionary<PdfCosName, PdfColorSpace>>();

			// Scratch buffer that ToggleAspect writes converted components into; both
			// TransformOperator and GetImageData reuse it, so its contents are overwritten on
			// every conversion.
			m_ColorComponents = new double[8];
		}

		protected override void TransformOperator(PdfContentStreamOperator input, List<PdfContentStreamOperator> output)
		{
			if (input.Type == PdfContentStreamOperatorType.SaveGraphicsState)
			{
				// A save pushes a copy of the current entry, so changes made inside the saved
				// state are discarded by the matching restore.
				m_StrokeColorSpaceStack.Add(m_StrokeColorSpaceStack[m_StrokeColorSpaceStack.Count - 1]);
				m_FillColorSpaceStack.Add(m_FillColorSpaceStack[m_FillColorSpaceStack.Count - 1]);
			}
			else if (input.Type == PdfContentStreamOperatorType.RestoreGraphicsState)
			{
				// The bottom entry is never popped, so an unbalanced restore still leaves a top
				// entry for later indexing at Count - 1.
				if (m_StrokeColorSpaceStack.Count > 1)
				{
					m_StrokeColorSpaceStack.RemoveAt(m_StrokeColorSpaceStack.Count - 1);
				}
				if (m_FillColorSpaceStack.Count > 1)
				{
					m_FillColorSpaceStack.RemoveAt(m_FillColorSpaceStack.Count - 1);
				}
			}
			else if (input.Type == PdfContentStreamOperatorType.SetStrokeColorSpace || input.Type == PdfContentStreamOperatorType.SetFillColorSpace)
			{
				PdfColorSpace colorSpace = null;
				PdfCosName colorSpaceID = null;

				// The branch admits only the stroke and fill color space operators, so an operator
				// that is not the stroke one is cast to the fill one.
				PdfSetStrokeColorSpaceOperator op = input as PdfSetStrokeColorSpaceOperator;
				if (op != null)
				{
					colorSpaceID = op.ColorSpaceID;
				}
				else
				{
					colorSpaceID = (input as PdfSetFillColorSpaceOperator).ColorSpaceID;
				}

				// The cache is keyed by the current container, so the same name can resolve to
				// different spaces in containers with their own resources.
				if (m_colorSpaces.ContainsKey(Context) == false)
				{
					m_colorSpaces[Context] = new Dictionary<PdfCosName, PdfColorSpace>();
				}

				Dictionary<PdfCosName, PdfColorSpace> currentColorSpaceDictionary = m_colorSpaces[Context];

				if (currentColorSpaceDictionary.ContainsKey(colorSpaceID))
				{
					colorSpace = currentColorSpaceDictionary[colorSpaceID];
				}
				else if (colorSpaceID.Value == "DeviceGray" || colorSpaceID.Value == "DeviceRGB" || colorSpaceID.Value == "DeviceCMYK")
				{
					colorSpace = PdfColorSpace.CreateFromCosColorSpace(colorSpaceID);
				}
				else if (colorSpaceID.Value == "Pattern")
				{
					colorSpace = new PdfPatternColorSpace(null);
				}
				else
				{
					// Other names are looked up in the container's Resources ColorSpace
					// dictionary. If any step of the lookup fails, colorSpace stays null, the
					// stack is left as it was and the operator is passed through unchanged.
					PdfCosDictionary resources = Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
					if (resources != null)
					{
						PdfCosDictionary colorSpaces = resources[PdfNames.ColorSpace] as PdfCosDictionary;

						if (colorSpaces != null)
						{
							PdfCosObject cosColorSpace = colorSpaces[colorSpaceID];

							if (cosColorSpace != null)
							{
								colorSpace = PdfColorSpace.CreateFromCosColorSpace(cosColorSpace);
							}
						}

					}
				}

				if (colorSpace != null)
				{
					if (colorSpace.Type == PdfColorSpaceType.Indexed)
					{
						colorSpace.Init();
					}

					// The real space goes on the stack so that later color operators can convert
					// their components. The emitted operator selects DeviceGray, except for
					// Pattern spaces, whose operator is kept as it is.
					if (input.Type == PdfContentStreamOperatorType.SetStrokeColorSpace)
					{
						m_StrokeColorSpaceStack[m_StrokeColorSpaceStack.Count - 1] = colorSpace;
						if (colorSpace.Type != PdfColorSpaceType.Pattern)
						{
							input = new PdfSetStrokeColorSpaceOperator(PdfNames.DeviceGray);
						}
					}
					else
					{
						m_FillColorSpaceStack[m_FillColorSpaceStack.Count - 1] = colorSpace;
						if (colorSpace.Type != PdfColorSpaceType.Pattern)
						{
							input = new PdfSetFillColorSpaceOperator(PdfNames.DeviceGray);
						}
					}
					// Caches the resolved space, so a later use of the same name in this container
					// skips the lookup and creation.
					currentColorSpaceDictionary[colorSpaceID] = colorSpace;
				}
			}
			else if (input.Type == PdfContentStreamOperatorType.SetStrokeColor)
			{
				PdfSetStrokeColorOperator op = input as PdfSetStrokeColorOperator;

				// Components are converted into m_ColorComponents, and SaveQueue picks the
				// formula. For RGB (1, 0, 0) the gray is 0.21. If SaveQueue matches none of the
				// three cases, the gray stays 0.
				PdfColorSpace colorSpace = m_StrokeColorSpaceStack[m_StrokeColorSpaceStack.Count - 1];

				colorSpace.ToggleAspect(op.ColorComponents, 0, m_ColorComponents, 0);

				double[] grayCompononents = new double[] { 0 };

				if (colorSpace.SaveQueue == PdfColorSpaceType.Rgb)
				{
					grayCompononents[0] = 0.21 * m_ColorComponents[0] + 0.72 * m_ColorComponents[1] + 0.07 * m_ColorComponents[2];
				}
				else if (colorSpace.SaveQueue == PdfColorSpaceType.Cmyk)
				{
					double r = 0d;
					double g = 0d;
					double b = 0d;

					PdfColorUtility.ConvertCmykToRgb(m_ColorComponents, 0, ref r, ref g, ref b);

					grayCompononents[0] = 0.21 * r + 0.72 * g + 0.07 * b;
				}
				else if (colorSpace.SaveQueue == PdfColorSpaceType.Gray)
				{
					grayCompononents[0] = m_ColorComponents[0];
				}

				// A single gray component matches the DeviceGray space selected by the rewritten
				// color space operator.
				input = new PdfSetStrokeColorOperator(grayCompononents);
			}
			else if (input.Type == PdfContentStreamOperatorType.SetFillColor)
			{
				PdfSetFillColorOperator op = input as PdfSetFillColorOperator;

				PdfColorSpace colorSpace = m_FillColorSpaceStack[m_FillColorSpaceStack.Count - 1];

				colorSpace.ToggleAspect(op.ColorComponents, 0, m_ColorComponents, 0);

				double[] grayCompononents = new double[] { 0 };

				if (colorSpace.SaveQueue == PdfColorSpaceType.Rgb)
				{
					grayCompononents[0] = 0.21 * m_ColorComponents[0] + 0.72 * m_ColorComponents[1] + 0.07 * m_ColorComponents[2];
				}
				else if (colorSpace.SaveQueue == PdfColorSpaceType.Cmyk)
				{
					double r = 0d;
					double g = 0d;
					double b = 0d;

					PdfColorUtility.ConvertCmykToRgb(m_ColorComponents, 0, ref r, ref g, ref b);

					grayCompononents[0] = 0.21 * r + 0.72 * g + 0.07 * b;
				}
				else if (colorSpace.SaveQueue == PdfColorSpaceType.Gray)
				{
					grayCompononents[0] = m_ColorComponents[0];
				}

				input = new PdfSetFillColorOperator(grayCompononents);
			}
			else if (input.Type == PdfContentStreamOperatorType.SetStrokeColorN)
			{
				PdfSetStrokeColorNOperator op = input as PdfSetStrokeColorNOperator;

				PdfColorSpace colorSpace = m_StrokeColorSpaceStack[m_StrokeColorSpaceStack.Count - 1];

				// Under a Pattern space the operator is passed through unchanged. Otherwise it is
				// replaced by the plain SetStrokeColor operator with one gray component.
				if (colorSpace.Type != PdfColorSpaceType.Pattern)
				{
					colorSpace.ToggleAspect(op.ColorComponents, 0, m_ColorComponents, 0);

					double[] grayCompononents = new double[] { 0 };

					if (colorSpace.SaveQueue == PdfColorSpaceType.Rgb)
					{
						grayCompononents[0] = 0.21 * m_ColorComponents[0] + 0.72 * m_ColorComponents[1] + 0.07 * m_ColorComponents[2];
					}
					else if (colorSpace.SaveQueue == PdfColorSpaceType.Cmyk)
					{
						double r = 0d;
						double g = 0d;
						double b = 0d;

						PdfColorUtility.ConvertCmykToRgb(m_ColorComponents, 0, ref r, ref g, ref b);

						grayCompononents[0] = 0.21 * r + 0.72 * g + 0.07 * b;
					}
					else if (colorSpace.SaveQueue == PdfColorSpaceType.Gray)
					{
						grayCompononents[0] = m_ColorComponents[0];
					}

					input = new PdfSetStrokeColorOperator(grayCompononents);
				}
			}
			else if (input.Type == PdfContentStreamOperatorType.SetFillColorN)
			{
				PdfSetFillColorNOperator op = input as PdfSetFillColorNOperator;

				PdfColorSpace colorSpace = m_FillColorSpaceStack[m_FillColorSpaceStack.Count - 1];

				// Same as the stroke case: Pattern operands pass through unchanged, and any other
				// space gives a single-component SetFillColor operator.
				if (colorSpace.Type != PdfColorSpaceType.Pattern)
				{
					colorSpace.ToggleAspect(op.ColorComponents, 0, m_ColorComponents, 0);

					double[] grayCompononents = new double[] { 0 };

					if (colorSpace.SaveQueue == PdfColorSpaceType.Rgb)
					{
						grayCompononents[0] = 0.21 * m_ColorComponents[0] + 0.72 * m_ColorComponents[1] + 0.07 * m_ColorComponents[2];
					}
					else if (colorSpace.SaveQueue == PdfColorSpaceType.Cmyk)
					{
						double r = 0d;
						double g = 0d;
						double b = 0d;

						PdfColorUtility.ConvertCmykToRgb(m_ColorComponents, 0, ref r, ref g, ref b);

						grayCompononents[0] = 0.21 * r + 0.72 * g + 0.07 * b;
					}
					else if (colorSpace.SaveQueue == PdfColorSpaceType.Gray)
					{
						grayCompononents[0] = m_ColorComponents[0];
					}

					input = new PdfSetFillColorOperator(grayCompononents);
				}
			}
			else if (input.Type == PdfContentStreamOperatorType.SetCmykStroke)
			{
				// CMYK operands go through ConvertCmykToRgb and the same weights, and the operator
				// becomes a gray stroke operator.
				PdfSetCmykStrokeOperator op = input as PdfSetCmykStrokeOperator;

				double[] colorComponents = new double[] { op.C, op.M, op.Y, op.K };

				double r = 0d;
				double g = 0d;
				double b = 0d;

				PdfColorUtility.ConvertCmykToRgb(colorComponents, 0, ref r, ref g, ref b);

				input = new PdfSetGrayStrokeOperator(0.21 * r + 0.72 * g + 0.07 * b);
			}
			else if (input.Type == PdfContentStreamOperatorType.SetCmykFill)
			{
				PdfSetCmykFillOperator op = input as PdfSetCmykFillOperator;

				double[] colorComponents = new double[] { op.C, op.M, op.Y, op.K };

				double r = 0d;
				double g = 0d;
				double b = 0d;

				PdfColorUtility.ConvertCmykToRgb(colorComponents, 0, ref r, ref g, ref b);

				input = new PdfSetGrayFillOperator(0.21 * r + 0.72 * g + 0.07 * b);
			}
			else if (input.Type == PdfContentStreamOperatorType.SetRgbStroke)
			{
				PdfSetRgbStrokeOperator op = input as PdfSetRgbStrokeOperator;
				// For example, RGB (0, 1, 0) gives the gray 0.72 and RGB (1, 1, 1) gives 1.0.
				input = new PdfSetGrayStrokeOperator(0.21 * op.R + 0.72 * op.G + 0.07 * op.B);
			}
			else if (input.Type == PdfContentStreamOperatorType.SetRgbFill)
			{
				PdfSetRgbFillOperator op = input as PdfSetRgbFillOperator;
				input = new PdfSetGrayFillOperator(0.21 * op.R + 0.72 * op.G + 0.07 * op.B);
			}
			else if (input.Type == PdfContentStreamOperatorType.BeginImageData)
			{
				PdfBeginImageDataOperator op = input as PdfBeginImageDataOperator;

				// Inline images already in Gray are left as they are. So are images whose
				// ColorSpace entry gives no color space, and images with no data.
				PdfColorSpace colorSpace = PdfColorSpace.CreateFromCosColorSpace(op.ImageDictionary[PdfNames.ColorSpace]);
				if (colorSpace != null)
				{
					if (colorSpace.Type != PdfColorSpaceType.Gray)
					{

						if (op.ImageData != null)
						{
							// The inline bytes are wrapped in a temporary stream so they can use
							// the same converter as XObjects. Passing false keeps the resulting
							// data unfiltered.
							PdfCosStream imageStream = new PdfCosStream(op.ImageDictionary.CloseFunction);
							imageStream.InternalStream = new PdfBlockStream();
							imageStream.InternalStream.Write(op.ImageData, 0, op.ImageData.Length);
							PdfCosStream newStream = ConvertImageToGray(imageStream, colorSpace, false);

							// The image dictionary is changed in place: it gets the converted
							// bytes and the ColorSpace entry of the returned stream.
							op.ImageData = (newStream.DecodedStream as PdfBlockStream).ToArray();
							op.ImageDictionary[PdfNames.ColorSpace] = newStream[PdfNames.ColorSpace];
						}
					}
				}
			}
			else if (input.Type == PdfContentStreamOperatorType.DisplayXObject)
			{
				PdfDisplayImageXObjectOperator op = input as PdfDisplayImageXObjectOperator;

				if (op != null)
				{
					PdfCosDictionary resources = Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
					if (resources != null)
					{
						PdfCosDictionary xObjects = resources[PdfNames.XObject] as PdfCosDictionary;

						if (xObjects != null)
						{
							PdfCosStream xObject = xObjects[op.ImageID] as PdfCosStream;

							if (xObject != null)
							{
								PdfColorSpace colorSpace = PdfColorSpace.CreateFromCosColorSpace(xObject[PdfNames.ColorSpace]);

								if (colorSpace != null)
								{
									if (colorSpace.Type != PdfColorSpaceType.Gray)
									{
										// The converted stream replaces the entry of the same name
										// in the container's XObject resources, so every later Do
										// of that name finds the new stream.
										PdfCosStream newStream = ConvertImageToGray(xObject, colorSpace, true);

										xObjects[op.ImageID] = newStream;
									}
								}
							}
						}
					}
				}
			}

			// Every operator, whether replaced or original, is appended to the output exactly
			// once.
			output.Add(input);

		}

		protected override void TransformShading(PdfShading shading)
		{
			// Shadings with no color space, or in Gray or CalGray, are left untouched.
			if (shading.ColorSpace != null)
			{
				if (shading.ColorSpace.Type != PdfColorSpaceType.Gray && shading.ColorSpace.Type != PdfColorSpaceType.CalGray)
				{
					shading.ConnectPath();
				}
			}
		}

		protected override void CleanUp()
		{
			PdfCosDictionary resources = Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
		}

		#endregion //PdfConvertToGrayTransform Members

		#region PdfConvertToGrayTransform Private Members

		private PdfCosStream ConvertImageToGray(PdfCosStream stream, PdfColorSpace colorSpace, bool keepMask)
		{
			// SMask and Mask are read first and written back at the end. GetImageData builds a new
			// dictionary without them, so this keeps the image's masks on whichever stream is
			// returned.
			PdfCosObject sMask = stream[PdfNames.SMask];
			PdfCosObject mask = stream[PdfNames.Mask];

			// An indexed image keeps its pixel indices, and only its palette is rewritten. A
			// palette of N RGB entries (3N bytes) becomes N gray bytes. For example, the entry
			// (255, 0, 0) gives 0.21 * 255 + 0.5 = 54.05, which becomes 54. Palettes whose base is
			// already Gray are left unchanged.
			if (colorSpace.Type == PdfColorSpaceType.Indexed)
			{
				PdfIndexedColorSpace indexedColorSpace = colorSpace as PdfIndexedColorSpace;
				if (indexedColorSpace.BaseColorSpace.SaveQueue != PdfColorSpaceType.Gray)
				{
					indexedColorSpace.Init();
					byte[] colorTable = indexedColorSpace.RgbColorTable;
					int count = colorTable.Length / 3;
					byte[] newColorTable = new byte[count];

					for (int index = 0; index < count; index++)
					{
						newColorTable[index] = (byte)(0.21 * colorTable[index * 3] + 0.72 * colorTable[index * 3 + 1] + 0.07 * colorTable[index * 3 + 2] + 0.5);
					}
					// The base is switched to gray together with the new table, so indices now
					// select single gray bytes.
					indexedColorSpace.BaseColorSpace = PdfGrayColorSpace.Instance;
					indexedColorSpace.ColorTable = newColorTable;
				}
			}
			else
			{
				// Non-indexed images are decoded first, and GetImageData replaces the stream with
				// a new one when the depth is 8 bits.
				PdfVisualImage image = PdfImageDecoder.ConnectTemplate(stream);
				// Other depths are not converted; the original image is kept.
				if (image.BitsPerComponent == 8)
				{
					stream = GetImageData(image, keepMask);
				}
			}

			stream[PdfNames.SMask] = sMask;
			stream[PdfNames.Mask] = mask;

			return stream;
		}

		/// <summary>
		/// The output is always 8-bit DeviceGray, one byte per pixel, row by row, with the source
		/// width and height. ConvertImageToGray calls it only for 8-bit sources.
		/// </summary>
		private PdfCosStream GetImageData(PdfVisualImage image, bool useCompression)
		{
			PdfBlockStream newDataStream = new PdfBlockStream();

			int colorComponentsCount = image.ColorSpace.ColorComponentCount;
			int width = image.Width;
			int height = image.Height;
			// RGB pixels take a fast path on raw 0 to 255 bytes. Every other space goes through
			// ToggleAspect on values scaled to 0 to 1.
			bool isRGB = image.ColorSpace.Type == PdfColorSpaceType.Rgb;

			if (image.BitsPerComponent == 8)
			{
				double[] colorComponents = new double[colorComponentsCount];
				double r = 0d, g = 0d, b = 0d;
				double color = 0;

				// One row buffer of width times component count bytes is reused for each row of
				// the source.
				byte[] row = new byte[image.Width * colorComponentsCount];

				for (int y = 0; y < height; y++)
				{
					int count = image.ImageStream.Read(row, 0, row.Length);
					for (int x = 0; x < width; x++)
					{
						if (isRGB == true)
						{
							// For example, the bytes (200, 100, 50) give 42 + 72 + 3.5 = 117.5,
							// and adding 0.5 before truncation writes 118.
							r = row[x * 3];
							g = row[x * 3 + 1];
							b = row[x * 3 + 2];
							color = 0.21 * r + 0.72 * g + 0.07 * b;

							newDataStream.WriteByte((byte)(color + 0.5));
						}
						else
						{
							for (int i = 0; i < colorComponentsCount; i++)
							{
								// Bytes are divided by 255 here and multiplied by 255 at the
								// write. A gray byte of 128 gives 0.50196, then 128.5, which is
								// written as 128.
								colorComponents[i] = row[x * colorComponentsCount + i] / 255.0;
							}

							image.ColorSpace.ToggleAspect(colorComponents, 0, m_ColorComponents, 0);

							// If SaveQueue matches none of the three cases, the gray value of the
							// previous pixel is written again.
							if (image.ColorSpace.SaveQueue == PdfColorSpaceType.Rgb)
							{
								color = 0.21 * m_ColorComponents[0] + 0.72 * m_ColorComponents[1] + 0.07 * m_ColorComponents[2];
							}
							else if (image.ColorSpace.SaveQueue == PdfColorSpaceType.Cmyk)
							{
								PdfColorUtility.ConvertCmykToRgb(m_ColorComponents, 0, ref r, ref g, ref b);

								color = 0.21 * r + 0.72 * g + 0.07 * b;
							}
							else if (image.ColorSpace.SaveQueue == PdfColorSpaceType.Gray)
							{
								color = m_ColorComponents[0];
							}

							newDataStream.WriteByte((byte)(color * 255 + 0.5));
						}
					}
				}
			}

			// The stream is rewound so that the new image stream is read from its first byte.
			newDataStream.Position = 0;

			PdfCosStream newStream = new PdfCosStream();
			newStream[PdfNames.Type] = PdfNames.XObject;
			newStream[PdfNames.Subtype] = PdfNames.Image;
			newStream[PdfNames.Width] = new PdfCosNumber((double)image.Width);
			newStream[PdfNames.Height] = new PdfCosNumber((double)image.Height);
			newStream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
			newStream[PdfNames.BitsPerComponent] = new PdfCosNumber(8d);

			// When the flag is true, the FlateDecode filter name is set and the data is passed
			// through Filter.SelectAssistant. When it is false, the raw gray bytes are stored with
			// no Filter entry.
			if (useCompression)
			{
				newStream[PdfNames.Filter] = PdfNames.FlateDecode;
				newStream.InternalStream = Filter.SelectAssistant(newDataStream);
			}
			else
			{
				newStream.InternalStream = newDataStream;
			}
			return newStream;
		}

		#endregion

		/// <summary>
		/// The last entry is the current stroke color space for the graphics state in effect. The
		/// bottom entry is never removed.
		/// </summary>
		List<PdfColorSpace> m_StrokeColorSpaceStack;

		List<PdfColorSpace> m_FillColorSpaceStack;

		double[] m_ColorComponents;

		/// <summary>
		/// Maps each content stream container to the color spaces already resolved for each name in
		/// it.
		/// </summary>
		Dictionary<PdfContentStreamContainer, Dictionary<PdfCosName, PdfColorSpace>> m_colorSpaces;
	}

}
