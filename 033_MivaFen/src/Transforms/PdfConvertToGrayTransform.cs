/*
 * Rewrites a page's content stream so that colors are drawn in gray. Each operator passes through
 * TransformOperator, which keeps a stack of stroke and fill color spaces per graphics-state level
 * and rewrites color operators as single gray values. When a named color space resolves and is not
 * a pattern, its selection is redirected to DeviceGray. Inline images and image XObjects found in
 * the page resources are rebuilt as gray through ConvertImageToGray and CreateGrayImage, and
 * non-gray shadings are passed to RebuildActivity. Every conversion uses gray = 0.21 R + 0.72 G +
 * 0.07 B, and CMYK is first converted to RGB.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics;
using MivaFen.Content;
using MivaFen.Core.Filters;
using MivaFen.Imaging;

namespace MivaFen.Transforms
{
	public class PdfConvertToGrayTransform : PdfPageTransform
	{
		public PdfConvertToGrayTransform()
			: base()
		{
			// Both stacks start with one gray entry, matching the PDF default color space, so the
			// top element always exists.
			last2 = new List<PdfColorSpace>();
			last2.Add(PdfGrayColorSpace.Instance);

			next = new List<PdfColorSpace>();
			next.Add(PdfGrayColorSpace.Instance);
			dict=new Dictionary< PdfContentStreamContainer, Dictionary<PdfCosName,PdfColorSpace>>();
			// Scratch buffer that UncheckAssembly writes converted components into, reused by
			// every operator and by CreateGrayImage; eight slots leave room for spaces with many
			// components.
			values = new double[8];
		}

		/// <summary>
		/// Stroke color-space stack; the last element is the current stroke space.
		/// </summary>
		List<PdfColorSpace> last2;
		/// <summary>
		/// Fill color-space stack; the last element is the current fill space.
		/// </summary>
		List<PdfColorSpace> next;

		double[] values;

		/// <summary>
		/// Per content-stream container cache from a color-space name to its resolved space, since
		/// the same name can mean different resources in different containers.
		/// </summary>
		Dictionary<PdfContentStreamContainer, Dictionary<PdfCosName, PdfColorSpace>> dict;

		/// <summary>
		/// Transforms the operator. May replace the operator.
		/// </summary>
		/// <param name="input">Input.</param>
		/// <param name="output">Output.</param>
		protected override void TransformOperator(PdfContentStreamOperator input, System.Collections.Generic.List<PdfContentStreamOperator> output)
		{
			//Q, q
			if (input.Type == PdfContentStreamOperatorType.SaveGraphicsState)
			{
				// q pushes a copy of the current top, so a CS or cs change inside the saved state
				// is undone by the matching Q.
				next.Add(next[next.Count - 1]);
				last2.Add(last2[last2.Count - 1]);
			}
			else if (input.Type == PdfContentStreamOperatorType.RestoreGraphicsState)
			{
				// Q pops but never below one entry, so an unbalanced Q still leaves a top for
				// later color operators to read.
				if (next.Count > 1)
				{
					next.RemoveAt(next.Count - 1);
				}
				if (last2.Count > 1)
				{
					last2.RemoveAt(last2.Count - 1);
				}
			}
			else if (input.Type == PdfContentStreamOperatorType.SetStrokeColorSpace ||
					input.Type == PdfContentStreamOperatorType.SetFillColorSpace)
			{
				PdfColorSpace newColorSpace=null;
				PdfCosName colorSpaceID=null;
				// The type check above guarantees the operator is either the stroke or the fill
				// variant, so a null stroke cast means fill.
				PdfSetStrokeColorSpaceOperator strokeOp = input as PdfSetStrokeColorSpaceOperator;
				if (strokeOp != null)
				{
					colorSpaceID = strokeOp.ColorSpaceID;
				}
				else
				{
					PdfSetFillColorSpaceOperator fillOp = input as PdfSetFillColorSpaceOperator;
					colorSpaceID = fillOp.ColorSpaceID;
				}

				if (!dict.ContainsKey(Context))
				{
					dict[Context] = new Dictionary<PdfCosName, PdfColorSpace>();
				}

				Dictionary<PdfCosName, PdfColorSpace> o = dict[Context];

				// Resolution order is the cache, then the device names, then Pattern, then
				// /Resources /ColorSpace of the current container; if nothing resolves,
				// newColorSpace stays null and the operator passes through with the stacks
				// unchanged.
				if (o.ContainsKey(colorSpaceID))
				{
					newColorSpace = o[colorSpaceID];
				}
				else if (colorSpaceID.Value == "/DeviceRGB" ||
					colorSpaceID.Value == "/DeviceCMYK" ||
					colorSpaceID.Value == "/DeviceGray")
				{
					newColorSpace = PdfColorSpace.CreateFromCosColorSpace(colorSpaceID);
				}
				else if (colorSpaceID.Value == "/Pattern")
				{
					newColorSpace = new PdfPatternColorSpace((PdfCosArray)null);
				}
				else
				{
					PdfCosDictionary resDict=Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
					if (resDict != null)
					{
						PdfCosDictionary colorSpaceDict = resDict[PdfNames.ColorSpace] as PdfCosDictionary;
						if (colorSpaceDict != null)
						{
							PdfCosObject colorSpace = colorSpaceDict[colorSpaceID];
							if (colorSpace != null)
							{
								newColorSpace = PdfColorSpace.CreateFromCosColorSpace(colorSpace);
							}
						}
					}
				}

				if (newColorSpace != null)
				{
					// Indexed spaces are initialized once here, before they are stored on the
					// stack and later used by UncheckAssembly.
					if (newColorSpace.Type == PdfColorSpaceType.Indexed)
					{
						newColorSpace.Init();
					}

					// The original space is kept on the stack so that later SC and scn operands
					// can still be read in it, while the emitted operator selects DeviceGray;
					// pattern spaces are emitted unchanged because their operands are pattern
					// names, not color values.
					if (input.Type == PdfContentStreamOperatorType.SetStrokeColorSpace)
					{
						last2[last2.Count - 1] = newColorSpace;
						if (newColorSpace.Type != PdfColorSpaceType.Pattern)
							input = new PdfSetStrokeColorSpaceOperator(PdfNames.DeviceGray);
					}
					else
					{
						next[next.Count - 1] = newColorSpace;
						if (newColorSpace.Type != PdfColorSpaceType.Pattern)
							input = new PdfSetFillColorSpaceOperator(PdfNames.DeviceGray);
					}
					o[colorSpaceID] = newColorSpace;
				}

			}
			else if (input.Type == PdfContentStreamOperatorType.SetStrokeColor)
			{
				PdfSetStrokeColorOperator op = input as PdfSetStrokeColorOperator;
				// The current stroke space turns the operands into values. For RGB (1, 0, 0) the
				// gray is 0.21. If SortImage is none of the three cases, the component stays 0.0,
				// which is black.
				PdfColorSpace currentColorSpace = last2[last2.Count - 1];
				currentColorSpace.UncheckAssembly(op.ColorComponents, 0, values, 0);

				double[] components = new double[1];

				if (currentColorSpace.SortImage == PdfColorSpaceType.Rgb)
				{
					components[0] = 0.21 * values[0] + 0.72 * values[1] + 0.07 * values[2];
				}
				else if (currentColorSpace.SortImage == PdfColorSpaceType.Cmyk)
				{
					double red = 0.0, green = 0.0, blue = 0.0;
					PdfColorUtility.ConvertCmykToRgb(values, 0, ref red, ref green, ref blue);
					components[0] = 0.21 * red + 0.72 * green + 0.07 * blue;
				}
				else if (currentColorSpace.SortImage == PdfColorSpaceType.Gray)
				{
					components[0] = values[0];
				}

				// A one-operand SC is valid here because the stroke space was switched to
				// DeviceGray when it was selected.
				input = new PdfSetStrokeColorOperator(components);
			}
			else if (input.Type == PdfContentStreamOperatorType.SetFillColor)
			{
				PdfSetFillColorOperator op = input as PdfSetFillColorOperator;
				// Same steps as the stroke case, using the fill stack.
				PdfColorSpace currentColorSpace = next[next.Count - 1];
				currentColorSpace.UncheckAssembly(op.ColorComponents, 0, values, 0);

				double[] components = new double[1];

				if (currentColorSpace.SortImage == PdfColorSpaceType.Rgb)
				{
					components[0] = 0.21 * values[0] + 0.72 * values[1] + 0.07 * values[2];
				}
				else if (currentColorSpace.SortImage == PdfColorSpaceType.Cmyk)
				{
					double red = 0.0, green = 0.0, blue = 0.0;
					PdfColorUtility.ConvertCmykToRgb(values, 0, ref red, ref green, ref blue);
					components[0] = 0.21 * red + 0.72 * green + 0.07 * blue;
				}
				else if (currentColorSpace.SortImage == PdfColorSpaceType.Gray)
				{
					components[0] = values[0];
				}

				input = new PdfSetFillColorOperator(components);
			}
			else if (input.Type == PdfContentStreamOperatorType.SetStrokeColorN)
			{
				PdfSetStrokeColorNOperator colorOperator = input as PdfSetStrokeColorNOperator;
				PdfColorSpace currentStrokeColorSpace = last2[last2.Count - 1];
				// Under a pattern space, SCN names a pattern, so the operator is left as it is.
				if (currentStrokeColorSpace.Type != PdfColorSpaceType.Pattern)
				{
					currentStrokeColorSpace.UncheckAssembly(colorOperator.ColorComponents, 0, values, 0);
					double[] components = new double[1];

					if (currentStrokeColorSpace.SortImage == PdfColorSpaceType.Rgb)
					{
						components[0] = 0.21 * values[0] + 0.72 * values[1] + 0.07 * values[2];
					}
					else if (currentStrokeColorSpace.SortImage == PdfColorSpaceType.Cmyk)
					{
						double red = 0.0, green = 0.0, blue = 0.0;
						PdfColorUtility.ConvertCmykToRgb(values, 0, ref red, ref green, ref blue);
						components[0] = 0.21 * red + 0.72 * green + 0.07 * blue;
					}
					else if (currentStrokeColorSpace.SortImage == PdfColorSpaceType.Gray)
					{
						components[0] = values[0];
					}

					// SCN is rewritten as plain SC with one gray operand.
					input = new PdfSetStrokeColorOperator(components);
				}
			}
			else if (input.Type == PdfContentStreamOperatorType.SetFillColorN)
			{
				PdfSetFillColorNOperator colorOperator = input as PdfSetFillColorNOperator;
				PdfColorSpace currentFillColorSpace = next[next.Count - 1];
				if (currentFillColorSpace.Type != PdfColorSpaceType.Pattern)
				{
					currentFillColorSpace.UncheckAssembly(colorOperator.ColorComponents, 0, values, 0);
					double[] components = new double[1];

					if (currentFillColorSpace.SortImage == PdfColorSpaceType.Rgb)
					{
						components[0] = 0.21 * values[0] + 0.72 * values[1] + 0.07 * values[2];
					}
					else if (currentFillColorSpace.SortImage == PdfColorSpaceType.Cmyk)
					{
						double red = 0.0, green = 0.0, blue = 0.0;
						PdfColorUtility.ConvertCmykToRgb(values, 0, ref red, ref green, ref blue);
						components[0] = 0.21 * red + 0.72 * green + 0.07 * blue;
					}
					else if (currentFillColorSpace.SortImage == PdfColorSpaceType.Gray)
					{
						components[0] = values[0];
					}

					input = new PdfSetFillColorOperator(components);
				}
			}
			else if (input.Type == PdfContentStreamOperatorType.SetCmykStroke)
			{
				PdfSetCmykStrokeOperator op = input as PdfSetCmykStrokeOperator;
				// The K operands are converted to RGB and then weighted; the result is emitted as
				// G, which needs no color-space change.
				double[] cmykValues = new double[] { op.C, op.M, op.Y, op.K };
				double rValue = 0.0, gValue = 0.0, bValue = 0.0;
				PdfColorUtility.ConvertCmykToRgb(cmykValues,0,ref rValue, ref gValue, ref bValue);
				input = new PdfSetGrayStrokeOperator(0.21 * rValue + 0.72 * gValue + 0.07 * bValue);
			}
			else if (input.Type == PdfContentStreamOperatorType.SetCmykFill)
			{
				PdfSetCmykFillOperator op = input as PdfSetCmykFillOperator;
				double[] cmykValues = new double[] { op.C, op.M, op.Y, op.K };
				double rValue = 0.0, gValue = 0.0, bValue = 0.0;
				PdfColorUtility.ConvertCmykToRgb(cmykValues, 0, ref rValue, ref gValue, ref bValue);
				input = new PdfSetGrayFillOperator(0.21 * rValue + 0.72 * gValue + 0.07 * bValue);
			}
			else if (input.Type == PdfContentStreamOperatorType.SetRgbStroke)
			{
				PdfSetRgbStrokeOperator pdfop = input as PdfSetRgbStrokeOperator;
				// RG becomes G with the weighted sum; for example, RG 0 0 1 becomes G 0.07.
				input = new PdfSetGrayStrokeOperator(0.21 * pdfop.R + 0.72 * pdfop.G + 0.07 * pdfop.B);
			}
			else if (input.Type == PdfContentStreamOperatorType.SetRgbFill)
			{
				PdfSetRgbFillOperator pdfop = input as PdfSetRgbFillOperator;
				input = new PdfSetGrayFillOperator(0.21 * pdfop.R + 0.72 * pdfop.G + 0.07 * pdfop.B);
			}
			else if (input.Type == PdfContentStreamOperatorType.BeginImageData)
			{
				PdfBeginImageDataOperator imageOperator = input as PdfBeginImageDataOperator;
				// Inline image: its color space comes from the image dictionary held in the BI
				// operator.
				PdfColorSpace cs =
					PdfColorSpace.CreateFromCosColorSpace(imageOperator.ImageDictionary[PdfNames.ColorSpace]);

				if (cs != null && cs.Type != PdfColorSpaceType.Gray)
				{
					if (imageOperator.ImageData != null)
					{
						// The inline bytes are copied into a temporary stream that uses the image
						// dictionary, then converted with includeMask false. The result is
						// uncompressed, so its decoded bytes can replace ImageData directly, and
						// the dictionary's color space is updated to match.
						PdfCosStream stream = new PdfCosStream(imageOperator.ImageDictionary.JoinResource);
						stream.InternalStream = new PdfBlockStream();
						stream.InternalStream.Write(imageOperator.ImageData, 0, imageOperator.ImageData.Length);
						PdfCosStream newStream = ConvertImageToGray(stream, cs, false);
						imageOperator.ImageData = (newStream.DecodedStream as PdfBlockStream).ToArray();
						imageOperator.ImageDictionary[PdfNames.ColorSpace] = newStream[PdfNames.ColorSpace];
					}
				}
			}
			else if (input.Type == PdfContentStreamOperatorType.DisplayXObject)
			{
				PdfDisplayImageXObjectOperator op = input as PdfDisplayImageXObjectOperator;

				if (op != null)
				{
					// Do with an image: the converted stream replaces the entry in the container's
					// XObject dictionary. Later Do operators with the same name find a gray space
					// and skip conversion.
					PdfCosDictionary resDict = Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;

					if (resDict != null)
					{
						PdfCosDictionary dict2 = resDict[PdfNames.XObject] as PdfCosDictionary;

						if (dict2 != null)
						{
							PdfCosStream cs = dict2[op.ImageID] as PdfCosStream;

							if (cs != null)
							{
								PdfColorSpace ccss = PdfColorSpace.CreateFromCosColorSpace(cs[PdfNames.ColorSpace]);

								if (ccss != null && ccss.Type != PdfColorSpaceType.Gray)
								{
									PdfCosStream pcs = ConvertImageToGray(cs, ccss, true);
									dict2[op.ImageID] = pcs;
								}
							}
						}
					}
				}
			}

			output.Add(input);
		}

		/// <summary>
		/// Transforms the shading. May replace the shading.
		/// </summary>
		/// <param name="shading">Shading.</param>
		protected override void TransformShading(PdfShading shading)
		{
			// Shadings with no color space, or in Gray or CalGray, are left alone.
			if (shading.ColorSpace != null)
			{
				if (shading.ColorSpace.Type != PdfColorSpaceType.Gray && shading.ColorSpace.Type != PdfColorSpaceType.CalGray)
				{
					shading.RebuildActivity();
				}
			}
		}

		protected override void CleanUp()
		{
			PdfCosDictionary resDict=Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
		}

		private PdfCosStream ConvertImageToGray(PdfCosStream currentImage, PdfColorSpace currentColorSpace, bool includeMask)
		{
			// The masks are read first and put back on whichever stream is returned, because
			// CreateGrayImage builds a new dictionary without them.
			PdfCosObject sMask = currentImage[PdfNames.SMask];
			PdfCosObject mask = currentImage[PdfNames.Mask];

			if (currentColorSpace.Type == PdfColorSpaceType.Indexed)
			{
				PdfIndexedColorSpace ics = currentColorSpace as PdfIndexedColorSpace;

				// For an indexed image, the palette is converted and the index data is left as is.
				// Each RGB triple becomes one gray byte, rounded by adding 0.5; for example, (255,
				// 0, 0) gives 53.55 + 0.5, which truncates to 54.
				if (ics.BaseColorSpace.SortImage != PdfColorSpaceType.Gray)
				{
					ics.Init();
					byte[] table = ics.RgbColorTable;
					int i0;
					int m = table.Length / 3;
					byte[] newTable = new byte[m];

					for (i0 = 0; i0 < m; i0++)
					{
						newTable[i0] =(byte) 
							(0.21 * table[3 * i0] + 0.72 * table[3 * i0 + 1] + 0.07 * table[3 * i0 + 2]+0.5);
					}

					ics.BaseColorSpace = PdfGrayColorSpace.Instance;
					ics.ColorTable = newTable;
				}
			}
			else
			{
				// Other images are decoded to reach their samples, and the new gray stream
				// replaces currentImage.
				PdfVisualImage img = PdfImageDecoder.ConnectDatabase(currentImage);
				// Only 8-bit images are rebuilt as gray; other depths keep the original image.
				if (img.BitsPerComponent == 8)
				{
					currentImage = CreateGrayImage(img, includeMask);
					// A color-key array holds one range per source component, which no longer fits
					// the single gray component.
					if (mask is PdfCosArray && currentColorSpace.ColorComponentCount != 1)
						mask = null;
				}
			}

			currentImage[PdfNames.SMask] = sMask;
			currentImage[PdfNames.Mask] = mask;

			return currentImage;
		}

		private PdfCosStream CreateGrayImage(PdfVisualImage img, bool includeMask)
		{
			PdfBlockStream stream = new PdfBlockStream();

			int i, j, k;

			// Rows are read one at a time into buf, which holds NC bytes for each pixel of a row.
			// The returned length is not checked, so each read is expected to fill a whole row.
			int NC = img.ColorSpace.ColorComponentCount;
			int width = img.Width;
			int height = img.Height;

			bool isRGB = img.ColorSpace.Type == PdfColorSpaceType.Rgb;

			// Only 8-bit samples are converted; the caller passes no other depth.
			if (img.BitsPerComponent == 8)
			{
				double[] comps = new double[NC];
				double otherR = 0.0;
				double otherG = 0.0;
				double otherB = 0.0;
				double gray=0.0;

				byte[] buf = new byte[img.Width * NC];

				for (i = 0; i < height; i++)
				{
					int length=img.ImageStream.Read(buf, 0, buf.Length);

					for (j = 0; j < width; j++)
					{
						if (isRGB)
						{
							// The RGB path weights the raw 0..255 bytes directly. For example,
							// (200, 100, 50) gives 42 + 72 + 3.5 = 117.5, which rounds to 118.
							gray = 0.21 * buf[j * 3] + 0.72 * buf[j * 3 + 1] + 0.07 * buf[j * 3 + 2];
							stream.WriteByte((byte)(gray + 0.5));
						}
						else
						{
							for (k = 0; k < NC; k++)
							{
								// Other spaces are scaled to 0..1 for UncheckAssembly, and the
								// gray result is scaled back by 255 and rounded.
								comps[k] = buf[j * NC + k] / 255.0;
							}

							img.ColorSpace.UncheckAssembly(comps, 0, values, 0);

							if (img.ColorSpace.SortImage == PdfColorSpaceType.Rgb)
							{
								gray = 0.21 * values[0] + 0.72 * values[1] + 0.07 * values[2];
							}
							else if (img.ColorSpace.SortImage == PdfColorSpaceType.Cmyk)
							{
								PdfColorUtility.ConvertCmykToRgb(values, 
									0, ref otherR, ref otherG, ref otherB);
								gray = 0.21 * otherR + 0.72 * otherG + 0.07 * otherB;
							}
							else if (img.ColorSpace.SortImage == PdfColorSpaceType.Gray)
							{
								gray = values[0];
							}

							stream.WriteByte((byte)(gray*255 + 0.5));
						}
					}
				}
			}

			// The stream is rewound so that whoever reads it next, the Flate filter or the caller,
			// starts at the first sample.
			stream.Position = 0;

			PdfCosStream pcs = new PdfCosStream();
			// The new dictionary describes an 8-bit DeviceGray image of the same size, and the
			// source's filters and other entries are not carried over.
			pcs[PdfNames.Type] = PdfNames.XObject;
			pcs[PdfNames.Subtype] = PdfNames.Image;
			pcs[PdfNames.Width] = new PdfCosNumber((double)img.Width);
			pcs[PdfNames.Height] = new PdfCosNumber((double)img.Height);
			pcs[PdfNames.ColorSpace] = PdfNames.DeviceGray;
			pcs[PdfNames.BitsPerComponent] = new PdfCosNumber((double)8);

			// Only the XObject path compresses with FlateDecode; the inline path gets the raw
			// samples, which the caller copies back into ImageData.
			if (includeMask)
			{
				pcs[PdfNames.Filter] = PdfNames.FlateDecode;
				pcs.InternalStream = Filter.Allocate(stream);
			}
			else
			{
				pcs.InternalStream = stream;
			}
			return pcs;
		}
	}
}
