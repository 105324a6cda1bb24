/*
 * Rewrites a page content stream while the base class parses it, and sends the result to
 * outputStream. Most operators go to the base handler and are then copied byte for byte from the
 * source, using the span between operatorStartIndex and operatorEndIndex. Text strings are decoded
 * into glyphs with the page's font decoder. Glyphs inside any ExtractDrive rectangle are dropped
 * and replaced by negative positioning numbers, so the remaining text keeps its place. Image
 * XObjects have their covered pixels changed and are re-encoded into the same stream.
 */
using System;
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Imaging;

namespace MivaFen.Win
{
	internal class DialogStreamAddinService : ImageTypeAddinService
	{
		/// <summary>
		/// Destination of the rewritten content; every branch appends to it, and ResolveLine lets a
		/// caller replace it.
		/// </summary>
		private TreeNodeLoaderAddinService outputStream;

		/// <summary>
		/// Reusable 16384-byte buffer for copying unchanged operators in chunks.
		/// </summary>
		private byte[] copyBuffer;

		internal TreeNodeLoaderAddinService ResolveLine
		{
			get
			{
				return outputStream;
			}
			set
			{
				outputStream = value;
			}
		}

		internal DialogStreamAddinService()
		{
			outputStream = new TreeNodeLoaderAddinService();
			copyBuffer = new byte[16384];
		}

		internal DialogStreamAddinService(PdfGraphicsState initialState)
			: base(initialState)
		{
			outputStream = new TreeNodeLoaderAddinService();
			copyBuffer = new byte[16384];
		}

		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
		{
			// Byte length of the current operator and its operands in the source stream, read up
			// front for the verbatim copy below.
			long remaining = operatorEndIndex - operatorStartIndex;
			if (op == PdfContentStreamOperatorType.ShowText || op == PdfContentStreamOperatorType.ShowText3 || op == PdfContentStreamOperatorType.ShowText4)
			{
				base.HandleOperator(op, doubleOperands, objectOperands);
			}
			else if (op == PdfContentStreamOperatorType.ShowText2)
			{
				// The array form of text showing is rebuilt element by element by WriteTextArray
				// instead of being copied.
				WriteTextArray(graphicsState.Peek(), context as PluginOptionsAddinService, objectOperands[0] as PdfCosArray);
			}
			else if (op == PdfContentStreamOperatorType.DisplayXObject)
			{
				PluginOptionsAddinService pageContext = context as PluginOptionsAddinService;
				PdfCosDictionary resources = pageContext.FormatConfig;
				PdfCosName xObjectName = objectOperands[0] as PdfCosName;
				// The operand names an entry in the page resources; when it cannot be resolved,
				// nothing is written for this operator.
				PdfCosStream xObject = FindXObjectInResources(resources, xObjectName);
				if (xObject != null)
				{
					string subtype = xObject.OpenDrive(VectorSiteAddinService.EditPlugin(775), VectorSiteAddinService.EditPlugin(151));
					// Only the subtype that matches the string from EditPlugin(4833) gets its
					// pixels changed; other subtypes go to the base handler.
					if (subtype == VectorSiteAddinService.EditPlugin(4833))
					{
						RedactImage(graphicsState.Peek(), context as BitmapSettingsAddinService, xObject);
					}
					else
					{
						base.HandleOperator(op, doubleOperands, objectOperands);
					}
					// Image XObjects are redacted in place; for every subtype the invocation is
					// then written again under the same name.
					SolutionListAddinService.DisconnectForm(outputStream, xObjectName.Value + VectorSiteAddinService.EditPlugin(1190));
				}
			}
			else
			{
				// The base handler runs first, then the original bytes are copied. Read may return
				// fewer bytes than asked, so remaining drops by the count actually read. Example:
				// a 40000-byte span is copied as 16384, 16384 and 7232 bytes.
				base.HandleOperator(op, doubleOperands, objectOperands);
				timerCount.DisconnectForm.Position = operatorStartIndex;
				while (remaining > 0)
				{
					int bytesRead = (int)Math.Min(remaining, copyBuffer.Length);
					bytesRead = timerCount.DisconnectForm.Read(copyBuffer, 0, bytesRead);
					outputStream.Write(copyBuffer, 0, bytesRead);
					remaining -= bytesRead;
				}
			}
		}

		/// <summary>
		/// Handles one text string. When RedactText finds covered glyphs, it writes an array of
		/// kept segments and gaps, followed by the operator from EditPlugin(267026), the same one
		/// that ends WriteTextArray; otherwise the original operator bytes are copied.
		/// </summary>
		protected internal override void AllocateAddin(PdfGraphicsState state, PluginOptionsAddinService pageContext, PdfCosString text)
		{
			double offset = 0.0;
			PdfCosArray redactedText = RedactText(state, pageContext, text, ref offset);
			if (redactedText != null)
			{
				TreeNodeManagerAddinService writer = new TreeNodeManagerAddinService(0, outputStream, new DatabaseResolverAddinService(), false);
				redactedText.AllocateVector(writer, 0);
				SolutionListAddinService.DisconnectForm(outputStream, VectorSiteAddinService.EditPlugin(267026));
				return;
			}
			timerCount.DisconnectForm.Position = operatorStartIndex;
			long remaining = operatorEndIndex - operatorStartIndex;
			while (remaining > 0)
			{
				int bytesRead = (int)Math.Min(remaining, copyBuffer.Length);
				bytesRead = timerCount.DisconnectForm.Read(copyBuffer, 0, bytesRead);
				outputStream.Write(copyBuffer, 0, bytesRead);
				remaining -= bytesRead;
			}
		}

		/// <summary>
		/// Writes the string from EditPlugin(1925) first. Then it writes one array in which each
		/// string is replaced by its redacted pieces, or kept when RedactText returns null, and
		/// every other element is kept unchanged.
		/// </summary>
		private void WriteTextArray(PdfGraphicsState state, PluginOptionsAddinService pageContext, PdfCosArray textArray)
		{
			SolutionListAddinService.DisconnectForm(outputStream, VectorSiteAddinService.EditPlugin(1925));
			PdfCosArray result = new PdfCosArray();
			double offset = 0.0;
			for (int i = 0; i < textArray.Length; i++)
			{
				if (textArray[i] is PdfCosString text)
				{
					PdfCosArray redactedText = RedactText(state, pageContext, text, ref offset);
					if (redactedText != null)
					{
						for (int j = 0; j < redactedText.Length; j++)
						{
							result.Add(redactedText[j]);
						}
					}
					else
					{
						result.Add(text);
					}
				}
				else
				{
					result.Add(textArray[i]);
					// Numbers in the array shift the text that follows, so they are added to the
					// running offset that RedactText uses to place each string's glyphs.
					if (textArray[i] is PdfCosNumber adjustment)
					{
						offset += adjustment.Value;
					}
				}
			}
			TreeNodeManagerAddinService writer = new TreeNodeManagerAddinService(0, outputStream, new DatabaseResolverAddinService(), false);
			result.AllocateVector(writer, 0);
			SolutionListAddinService.DisconnectForm(outputStream, VectorSiteAddinService.EditPlugin(267026));
		}

		/// <summary>
		/// Returns null, so the caller keeps the original string, when the font has no decoder in
		/// EditNetwork, has no metrics in ChangeIcon, or has no glyph inside a rectangle. Otherwise
		/// it returns kept byte segments alternating with negative numbers that span the removed
		/// glyphs.
		/// </summary>
		private PdfCosArray RedactText(PdfGraphicsState state, PluginOptionsAddinService pageContext, PdfCosString text, ref double offset)
		{
			PdfCosArray result = null;
			byte[] textBytes = text.BinaryValue;
			BitmapSettingsAddinService redactionContext = pageContext as BitmapSettingsAddinService;
			if (!pageContext.EditNetwork.ContainsKey(state.FontDictionary))
			{
				return null;
			}
			ActionFactoryAddinService decoder = pageContext.EditNetwork[state.FontDictionary];
			List<PdfTextGlyph> glyphs = decoder.EditPlugin(textBytes);
			for (int i = 0; i < glyphs.Count; i++)
			{
				// Each glyph's first corner X is seeded with the offset reached so far, before
				// PrintClient receives the fragment and font metrics.
				glyphs[i].GlyphCorners[0].X = offset;
			}
			PdfTextFragment fragment = new PdfTextFragment();
			fragment.FontSize = state.FontSize;
			fragment.Glyphs = new PdfTextGlyphCollection(glyphs);
			if (!pageContext.ChangeIcon.ContainsKey(state.FontDictionary))
			{
				return null;
			}
			PdfFontMetrics fontMetrics = pageContext.ChangeIcon[state.FontDictionary];
			PrintClient(fragment, state, fontMetrics);
			// Moves the running offset past this string so the next string in the array starts
			// after it. Example: Width 6 at FontSize 12 lowers offset by 6 * 1000 / 12 = 500.
			for (int j = 0; j < fragment.Glyphs.Count; j++)
			{
				offset -= fragment.Glyphs[j].Width * 1000.0 / state.FontSize;
			}
			// Flat list of (start, length) pairs of consecutive covered glyphs. Example: if glyphs
			// 2, 3, 4 and 7 are covered, the list grows [2, 1], [2, 2], [2, 3], and because 2 + 3
			// is not 7 it ends as [2, 3, 7, 1].
			List<int> redactedRuns = new List<int>();
			for (int k = 0; k < glyphs.Count; k++)
			{
				for (int l = 0; l < redactionContext.ExtractDrive.Count; l++)
				{
					if (!StoreTreeAddinService.DisconnectForm(redactionContext.ExtractDrive[l], glyphs[k].GlyphCorners))
					{
						continue;
					}
					if (redactedRuns.Count == 0)
					{
						redactedRuns.Add(k);
						redactedRuns.Add(1);
					}
					else
					{
						int count = redactedRuns.Count;
						if (redactedRuns[count - 2] + redactedRuns[count - 1] == k)
						{
							redactedRuns[count - 1]++;
						}
						else
						{
							redactedRuns.Add(k);
							redactedRuns.Add(1);
						}
					}
					// A glyph is counted once, even when several rectangles cover it.
					break;
				}
			}
			if (redactedRuns.Count > 0)
			{
				result = new PdfCosArray();
				PdfCosString segment = null;
				List<byte> segmentBytes = new List<byte>();
				double runWidth = 0.0;
				int nextGlyph = 0;
				for (int m = 0; m < redactedRuns.Count; m += 2)
				{
					int runStart = redactedRuns[m];
					int runLength = redactedRuns[m + 1];
					segmentBytes.Clear();
					// Glyphs between the previous run and this one are turned back into bytes:
					// ConnectPane bytes per glyph, taken from AddAddin with the most significant
					// byte first. Example: ConnectPane 2 and code 0x1234 give 0x12, then 0x34.
					for (int n = nextGlyph; n < runStart; n++)
					{
						int shift = (glyphs[n].ConnectPane - 1) * 8;
						for (int b = 0; b < glyphs[n].ConnectPane; b++)
						{
							segmentBytes.Add((byte)((uint)(glyphs[n].AddAddin >> shift) & 0xFFu));
							shift -= 8;
						}
					}
					// An empty segment adds no string, as when a run starts at glyph 0 or right
					// after the previous run.
					if (segmentBytes.Count > 0)
					{
						segment = new PdfCosString();
						segment.BinaryValue = segmentBytes.ToArray();
						result.Add(segment);
					}
					runWidth = 0.0;
					for (int g = runStart; g < runStart + runLength; g++)
					{
						runWidth += glyphs[g].Width;
					}
					if (runWidth > 0.0)
					{
						// A negative number in a text array moves the following text forward, so
						// the removed run leaves a gap of its own width. Example: runWidth 12 at
						// FontSize 10 gives -1200.
						PdfCosNumber value = new PdfCosNumber(0.0 - runWidth * 1000.0 / state.FontSize);
						result.Add(value);
					}
					nextGlyph = runStart + runLength;
				}
				runWidth = 0.0;
				segmentBytes.Clear();
				// Glyphs after the last run form the trailing segment.
				for (int n = nextGlyph; n < glyphs.Count; n++)
				{
					int shift = (glyphs[n].ConnectPane - 1) * 8;
					for (int b = 0; b < glyphs[n].ConnectPane; b++)
					{
						segmentBytes.Add((byte)((uint)(glyphs[n].AddAddin >> shift) & 0xFFu));
						shift -= 8;
					}
				}
				if (segmentBytes.Count > 0)
				{
					segment = new PdfCosString();
					segment.BinaryValue = segmentBytes.ToArray();
					result.Add(segment);
				}
			}
			return result;
		}

		/// <summary>
		/// Maps the unit square of image space through the CTM and intersects it with each
		/// rectangle via AddAddin. The points are mapped back into unit space to find the pixels to
		/// change. The image is decoded only on the first non-empty result and re-encoded once
		/// after the loop; it is left unchanged when no rectangle yields points or the image is
		/// JPEG 2000.
		/// </summary>
		private void RedactImage(PdfGraphicsState state, BitmapSettingsAddinService redactionContext, PdfCosStream imageStream)
		{
			PdfPoint[] unitSquare = new PdfPoint[4]
			{
				new PdfPoint(0.0, 0.0),
				new PdfPoint(1.0, 0.0),
				new PdfPoint(1.0, 1.0),
				new PdfPoint(0.0, 1.0)
			};
			state.CTM.TransformPoints(unitSquare);
			PdfVisualImage image = null;
			for (int i = 0; i < redactionContext.ExtractDrive.Count; i++)
			{
				PdfPoint[] clipped = redactionContext.ExtractDrive[i].AddAddin(unitSquare);
				if (clipped == null || clipped.Length <= 0)
				{
					continue;
				}
				state.CTM.InverseTransformPoints(clipped);
				if (image == null)
				{
					image = PdfImageDecoder.OpenClient(imageStream, probeImage: true);
					if (image.ImageFormat == PdfVisualImageFormat.Jpeg2000)
					{
						return;
					}
				}
				int minY = image.Height - 1;
				int maxY = 0;
				int minX = image.Width - 1;
				int maxX = 0;
				for (int j = 0; j < clipped.Length; j++)
				{
					// Unit coordinates become pixel indices, rounded and clamped to the image. Y
					// is flipped because unit-space Y grows upward while rows count down from the
					// top. Example: Height 201 and Y 0.25 give (int)(0.75 * 200 + 0.5) = 150.
					clipped[j].X = (int)(clipped[j].X * (double)(image.Width - 1) + 0.5);
					clipped[j].X = ((clipped[j].X < 0.0) ? 0.0 : ((!(clipped[j].X > (double)(image.Width - 1))) ? clipped[j].X : ((double)(image.Width - 1))));
					clipped[j].Y = (int)((1.0 - clipped[j].Y) * (double)(image.Height - 1) + 0.5);
					clipped[j].Y = ((clipped[j].Y < 0.0) ? 0.0 : ((!(clipped[j].Y > (double)(image.Height - 1))) ? clipped[j].Y : ((double)(image.Height - 1))));
					if (clipped[j].X < (double)minX)
					{
						minX = (int)clipped[j].X;
					}
					if (clipped[j].X > (double)maxX)
					{
						maxX = (int)clipped[j].X;
					}
					if (clipped[j].Y < (double)minY)
					{
						minY = (int)clipped[j].Y;
					}
					if (clipped[j].Y > (double)maxY)
					{
						maxY = (int)clipped[j].Y;
					}
				}
				// A four-point result whose two diagonals span equal widths and equal heights is
				// handled by its bounding box: GenerateBookmark when the box is the whole image,
				// otherwise ProcessStream with the box corners.
				if (clipped.Length == 4 && Math.Abs(clipped[0].X - clipped[2].X) == Math.Abs(clipped[1].X - clipped[3].X) && Math.Abs(clipped[0].Y - clipped[2].Y) == Math.Abs(clipped[1].Y - clipped[3].Y))
				{
					if (minX == 0 && maxX == image.Width - 1 && minY == 0 && maxY == image.Height - 1)
					{
						image.GenerateBookmark();
					}
					else
					{
						image.ProcessStream(minX, minY, maxX, maxY);
					}
					continue;
				}
				// Any other polygon is scan-converted into one entry per row from minY to maxY.
				// Every edge is walked, including the closing edge back to the first point, and
				// each filled row goes to ConnectOptions with its two recorded X values.
				int[][] rowSpans = new int[maxY - minY + 1][];
				for (int k = 0; k < clipped.Length - 1; k++)
				{
					ScanEdge((int)clipped[k].X, (int)clipped[k].Y, (int)clipped[k + 1].X, (int)clipped[k + 1].Y, rowSpans, minY);
				}
				ScanEdge((int)clipped[clipped.Length - 1].X, (int)clipped[clipped.Length - 1].Y, (int)clipped[0].X, (int)clipped[0].Y, rowSpans, minY);
				for (int l = 0; l < rowSpans.Length; l++)
				{
					if (rowSpans[l] != null)
					{
						image.ConnectOptions(rowSpans[l][0], rowSpans[l][1], l + minY);
					}
				}
			}
			if (image == null)
			{
				return;
			}
			// One-bit images keep a fax encoding when the filter string contains either name from
			// EditPlugin(267033) or EditPlugin(267044). Everything else is compressed through
			// TextFileStackAddinService.EditNetwork and marked FlateDecode, with DecodeParms
			// cleared.
			if (image.BitsPerComponent * image.ColorSpace.ColorComponentCount == 1)
			{
				string filter = imageStream.OpenDrive(VectorSiteAddinService.EditPlugin(114224), VectorSiteAddinService.EditPlugin(151));
				if (filter.IndexOf(VectorSiteAddinService.EditPlugin(267033)) != -1 || filter.IndexOf(VectorSiteAddinService.EditPlugin(267044)) != -1)
				{
					CcittEncoder encoder = new CcittEncoder(image.Width, image.Height, image.ImageStream);
					imageStream.InternalStream = encoder.Encode();
					imageStream[PdfNames.Filter] = PdfNames.CCITTFaxDecode;
				}
				else
				{
					imageStream.InternalStream = TextFileStackAddinService.EditNetwork(image.ImageStream);
					imageStream[PdfNames.Filter] = PdfNames.FlateDecode;
					imageStream[PdfNames.DecodeParms] = null;
				}
			}
			else
			{
				imageStream.InternalStream = TextFileStackAddinService.EditNetwork(image.ImageStream);
				imageStream[PdfNames.Filter] = PdfNames.FlateDecode;
				imageStream[PdfNames.DecodeParms] = null;
			}
		}

		/// <summary>
		/// Records the X where an edge crosses each pixel row: the first X in a row goes to slot 0
		/// with slot 1 set to -1, and later ones overwrite slot 1. Endpoints are ordered top to
		/// bottom and only rows y1 to y2 - 1 are written, so a shared vertex is recorded by the
		/// edge that starts there.
		/// </summary>
		private void ScanEdge(int x1, int y1, int x2, int y2, int[][] rowSpans, int minY)
		{
			if (y1 > y2)
			{
				int temp = y1;
				y1 = y2;
				y2 = temp;
				temp = x1;
				x1 = x2;
				x2 = temp;
			}
			int dx;
			int stepX = ((dx = x2 - x1) <= 0) ? (-1) : 1;
			int dy;
			// A horizontal edge records only x1, on its own row.
			if ((dy = y2 - y1) <= 0)
			{
				if (rowSpans[y2 - minY] == null)
				{
					rowSpans[y2 - minY] = new int[2];
					rowSpans[y2 - minY][0] = x1;
					rowSpans[y2 - minY][1] = -1;
				}
				else
				{
					rowSpans[y2 - minY][1] = x1;
				}
				return;
			}
			int absDx;
			if ((absDx = Math.Abs(dx)) == 0)
			{
				for (int row = dy; row > 0; row--)
				{
					if (rowSpans[y1 - minY + dy - row] == null)
					{
						rowSpans[y1 - minY + dy - row] = new int[2];
						rowSpans[y1 - minY + dy - row][0] = x1;
						rowSpans[y1 - minY + dy - row][1] = -1;
					}
					else
					{
						rowSpans[y1 - minY + dy - row][1] = x1;
					}
				}
				return;
			}
			if (absDx == dy)
			{
				for (int row = dy; row > 0; row--)
				{
					if (rowSpans[y1 - minY + dy - row] == null)
					{
						rowSpans[y1 - minY + dy - row] = new int[2];
						rowSpans[y1 - minY + dy - row][0] = x1;
						rowSpans[y1 - minY + dy - row][1] = -1;
					}
					else
					{
						rowSpans[y1 - minY + dy - row][1] = x1;
					}
					x1 += stepX;
				}
				return;
			}
			// A steep edge raises the error by absDx each row and steps X once when the error
			// turns positive; the -dy + 1 start for leftward edges moves where the step falls.
			// Example: from (0, 0) to (2, 5) it records X 0, 1, 1, 2, 2.
			if (dy > absDx)
			{
				int error;
				if (dx >= 0)
				{
					error = 0;
				}
				else
				{
					error = -dy + 1;
				}
				for (int row = dy; row > 0; row--)
				{
					if (rowSpans[y1 - minY + dy - row] == null)
					{
						rowSpans[y1 - minY + dy - row] = new int[2];
						rowSpans[y1 - minY + dy - row][0] = x1;
						rowSpans[y1 - minY + dy - row][1] = -1;
					}
					else
					{
						rowSpans[y1 - minY + dy - row][1] = x1;
					}
					if ((error += absDx) > 0)
					{
						x1 += stepX;
						error -= dy;
					}
				}
				return;
			}
			// A shallow edge moves absDx / dy pixels per row, plus one more whenever the remainder
			// sum turns positive. Example: from (0, 0) to (10, 4) gives wholeStep 2 and remainder
			// 2, and records X 0, 3, 5, 8.
			int wholeStep = absDx / dy * stepX;
			int remainder = absDx % dy;
			int accumulated;
			if (dx >= 0)
			{
				accumulated = 0;
			}
			else
			{
				accumulated = -dy + 1;
			}
			for (int row = dy; row > 0; row--)
			{
				if (rowSpans[y1 - minY + dy - row] == null)
				{
					rowSpans[y1 - minY + dy - row] = new int[2];
					rowSpans[y1 - minY + dy - row][0] = x1;
					rowSpans[y1 - minY + dy - row][1] = -1;
				}
				else
				{
					rowSpans[y1 - minY + dy - row][1] = x1;
				}
				x1 += wholeStep;
				if ((accumulated += remainder) > 0)
				{
					x1 += stepX;
					accumulated -= dy;
				}
			}
		}
	}
}
