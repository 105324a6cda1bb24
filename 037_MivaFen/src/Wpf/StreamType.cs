/*
 * Rewrites a PDF content stream into outputStream, copying each operator's source bytes unchanged
 * unless the operator shows text or draws an XObject. Text strings are decoded into glyphs with
 * the current font's decoder. Glyphs that fall inside a region flagged for text are dropped, and a
 * negative spacing number of the same width takes their place. Image XObjects hit by a region are
 * decoded, filled and re-encoded in place, and form XObjects are rewritten by a nested instance.
 * The regions come from the context's FormSettings as four parallel lists (SplitView, ListPath,
 * GenerateView, InsertMenuItem) that share one index.
 */
using System;
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;
using MivaFen.Imaging;
using MivaFen.Redaction;

namespace MivaFen.Wpf
{
	internal class StreamType : CommandTree
	{
		/// <summary>
		/// Scratch buffer of 16384 bytes that limits how much source text each copy loop moves per
		/// read.
		/// </summary>
		private byte[] copyBuffer;
		private PdfBlockStream outputStream;
		/// <summary>
		/// Form streams currently being rewritten by outer instances. RedactForm checks it so that
		/// a form which draws itself, directly or through other forms, is not entered again.
		/// </summary>
		private List<PdfCosStream> enclosingForms = new List<PdfCosStream>();

		/// <summary>
		/// Top-level constructor. It calls GenerateFunction on the container itself, while the
		/// other constructor hands the container and state to the base class.
		/// </summary>
		internal StreamType(PdfContentStreamContainer container, byte[] buffer)
			: base(buffer)
		{
			GenerateFunction(container);
			outputStream = new PdfBlockStream();
			copyBuffer = new byte[16384];
		}

		/// <summary>
		/// Used by RedactForm for a form XObject, starting from the caller's graphics state and
		/// passing -1 to the base constructor.
		/// </summary>
		internal StreamType(PdfContentStreamContainer container, PdfGraphicsState state, byte[] buffer)
			: base(container, state, -1, buffer)
		{
			outputStream = new PdfBlockStream();
			copyBuffer = new byte[16384];
		}

		/// <summary>
		/// Lets RedactForm give a nested instance a fresh output stream and read the rewritten form
		/// content back from it.
		/// </summary>
		internal PdfBlockStream ReduceControl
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

		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
		{
			// Length in bytes of the current operator's source text, as recorded by the parser's
			// start and end indexes.
			long remaining = operatorEndIndex - operatorStartIndex;
			if (op == PdfContentStreamOperatorType.ShowText || op == PdfContentStreamOperatorType.ShowText3 || op == PdfContentStreamOperatorType.ShowText4)
			{
				// No source bytes are copied for these operators in this method.
				base.HandleOperator(op, doubleOperands, objectOperands);
			}
			else if (op == PdfContentStreamOperatorType.ShowText2)
			{
				// The array operand is rewritten with its redacted glyphs removed, not copied
				// verbatim.
				WriteRedactedTextArray(graphicsState.Peek(), context as EmulatorInvoker, objectOperands[0] as PdfCosArray);
			}
			else if (op == PdfContentStreamOperatorType.DisplayXObject)
			{
				PdfCosDictionary resources = (context as EmulatorInvoker).ConnectFile;
				PdfCosName xObjectName = objectOperands[0] as PdfCosName;
				// The XObject is looked up by name in the resources of the current context. When
				// it is not a stream, or its subtype matches neither branch, nothing is written
				// for this operator.
				PdfCosStream xObject = PdfContentStreamContainer.RebuildBitmap(resources, PdfNames.XObject, xObjectName) as PdfCosStream;
				if (xObject != null)
				{
					string subtype = xObject.FreeOutline(ActivityToken.DeleteMenu(510), "");
					if (subtype == ActivityToken.DeleteMenu(13389))
					{
						// The image stream is changed in place before its name is written back, so
						// the unchanged operator now draws the redacted image.
						RedactImage(graphicsState.Peek(), context as FormSettings, xObject);
						BitmapSite.DeleteMenu(outputStream, xObjectName.Value + ActivityToken.DeleteMenu(23903));
					}
					else if (subtype == ActivityToken.DeleteMenu(14486))
					{
						RedactForm(graphicsState.Peek(), context as FormSettings, xObject);
						BitmapSite.DeleteMenu(outputStream, xObjectName.Value + ActivityToken.DeleteMenu(23903));
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginImage)
			{
				base.HandleOperator(op, doubleOperands, objectOperands);
				// The base handler reads past the inline image data, so the end index is taken
				// from the stream position afterwards. The copied span then covers the data as
				// well as the operator keyword.
				operatorEndIndex = keywordsInstance.SaveQueue.Position;
				keywordsInstance.SaveQueue.Position = operatorStartIndex;
				remaining = operatorEndIndex - operatorStartIndex;
				while (remaining > 0L)
				{
					int count = (int)Math.Min(remaining, copyBuffer.Length);
					count = keywordsInstance.SaveQueue.Read(copyBuffer, 0, count);
					outputStream.Write(copyBuffer, 0, count);
					remaining -= count;
				}
			}
			else
			{
				base.HandleOperator(op, doubleOperands, objectOperands);
				// Rewinds to the operator's start and copies its original bytes in chunks, after
				// the base handler has updated the parser state. Read may return fewer bytes than
				// asked, so the loop subtracts the actual count.
				keywordsInstance.SaveQueue.Position = operatorStartIndex;
				while (remaining > 0L)
				{
					int count = (int)Math.Min(remaining, copyBuffer.Length);
					count = keywordsInstance.SaveQueue.Read(copyBuffer, 0, count);
					outputStream.Write(copyBuffer, 0, count);
					remaining -= count;
				}
			}
		}

		protected internal override void RebuildBuilder(PdfGraphicsState state, EmulatorInvoker emulator, PdfCosString text, PdfContentStreamOperatorType textOperator, int operandCount)
		{
			// Wraps the single string in an array so that the same redaction path as the array
			// form can be used.
			PdfCosArray textArray = new PdfCosArray(new PdfCosObject[] { text });
			PdfCosArray redactedArray = RedactTextArray(state, emulator, textArray);
			EmulatorSerializer serializer;

			if (redactedArray != null)
			{
				if (textOperator == PdfContentStreamOperatorType.ShowText4)
				{
					// For this operator the word and character spacing from the graphics state are
					// written first, each followed by its own token, and then the shared token.
					BitmapSite.FindCondition(outputStream, new double[] { state.WordSpacing });
					BitmapSite.DeleteMenu(outputStream, ActivityToken.DeleteMenu(24665));
					BitmapSite.FindCondition(outputStream, new double[] { state.CharacterSpacing });
					BitmapSite.DeleteMenu(outputStream, ActivityToken.DeleteMenu(24674));
					BitmapSite.DeleteMenu(outputStream, ActivityToken.DeleteMenu(24656));
				}
				else if (textOperator == PdfContentStreamOperatorType.ShowText3)
				{
					BitmapSite.DeleteMenu(outputStream, ActivityToken.DeleteMenu(24656));
				}
				// The redacted array is serialized as one array operand, followed by the closing
				// token.
				serializer = new EmulatorSerializer(0, outputStream, new AddinCollection(), false);
				redactedArray.ProcessPlugin(serializer, 0L);
				BitmapSite.DeleteMenu(outputStream, ActivityToken.DeleteMenu(24683));
			}
			else
			{
				keywordsInstance.SaveQueue.Position = operatorStartIndex;
				long numBytes = operatorEndIndex - operatorStartIndex;
				while (numBytes > 0L)
				{
					int count = (int)Math.Min(numBytes, copyBuffer.Length);
					count = keywordsInstance.SaveQueue.Read(copyBuffer, 0, count);
					outputStream.Write(copyBuffer, 0, count);
					numBytes -= count;
				}
			}
		}

		private void WriteRedactedTextArray(PdfGraphicsState state, EmulatorInvoker emulator, PdfCosArray textArray)
		{
			BitmapSite.DeleteMenu(outputStream, ActivityToken.DeleteMenu(24173));
			PdfCosArray redactedArray = RedactTextArray(state, emulator, textArray);
			EmulatorSerializer serializer = new EmulatorSerializer(0, outputStream, new AddinCollection(), false);
			redactedArray.ProcessPlugin(serializer, 0L);
			BitmapSite.DeleteMenu(outputStream, ActivityToken.DeleteMenu(24683));
		}

		private PdfCosArray RedactTextArray(PdfGraphicsState state, EmulatorInvoker emulator, PdfCosArray textArray)
		{
			// The input array is returned unchanged when the font has no decoder in
			// DisconnectAspect or no metrics in AttachQueue.
			PdfCosArray result = textArray;
			List<int> segmentCounts = new List<int>();
			FormSettings formSettings = emulator as FormSettings;
			if (state.FontDictionary != null && emulator.DisconnectAspect.ContainsKey(state.FontDictionary))
			{
				ViewTable fontDecoder = emulator.DisconnectAspect[state.FontDictionary];
				List<PdfTextGlyph> glyphs = new List<PdfTextGlyph>();
				double offset = 0.0;
				int totalGlyphs = 0;
				// segmentCounts holds (glyph count, running total) pairs, starting with a (0,0)
				// pair, so string i has its count at index 2*(i+1). For example, strings of 3 and
				// 2 glyphs give [0,0,3,3,2,5].
				segmentCounts.Add(0);
				segmentCounts.Add(0);
				int i = 0;
				while (i < textArray.Length)
				{
					PdfCosString segment = textArray[i] as PdfCosString;
					if (segment != null)
					{
						List<PdfTextGlyph> segmentGlyphs = fontDecoder.FindCondition(segment.BinaryValue);
						for (int j = 0; j < segmentGlyphs.Count; j++)
						{
							// Each glyph's first corner X starts out as the running sum of the
							// numeric entries seen so far in the array.
							segmentGlyphs[j].GlyphCorners[0].X = offset;
						}

						glyphs.AddRange(segmentGlyphs);
						totalGlyphs += segmentGlyphs.Count;
						segmentCounts.Add(segmentGlyphs.Count);
						segmentCounts.Add(totalGlyphs);
					}
					else
					{
						PdfCosNumber number = textArray[i] as PdfCosNumber;
						if (number != null)
						{
							offset += number.Value;
						}
					}
					i++;
				}
				PdfMatrix matrix = new PdfMatrix(state.CTM);
				matrix.Multiply(state.Tm);
				PdfPoint scaleFactor = matrix.GetScaleFactor();
				PdfTextFragment fragment = new PdfTextFragment(contentStreamContainer);
				fragment.FontSize = state.FontSize;
				fragment.Glyphs = new PdfTextGlyphCollection(glyphs);
				if (emulator.AttachQueue.ContainsKey(state.FontDictionary))
				{
					PdfFontMetrics fontMetrics = emulator.AttachQueue[state.FontDictionary];
					double spaceWidth = fontMetrics.SpaceWidth;
					if (spaceWidth == 0.0 || state.TextRenderingMode == PdfTextRenderingMode.NoFillNoStrokeText)
					{
						// When the metrics report a space width of zero, or the text is rendered
						// with neither fill nor stroke, a width of 128 is used.
						spaceWidth = 128.0;
					}
					fragment.DisconnectAspect(state.FontSize * scaleFactor.Y, spaceWidth);
					FormatPath(fragment, state, fontMetrics, spaceWidth, null);
					int g;
					// Glyphs are removed from the back so that removing one does not shift the
					// indexes still to be checked.
					for (g = fragment.Glyphs.Count - 1; g >= 0; g--)
					{
						if (fragment.Glyphs[g].DetachTeltanex)
						{
							fragment.Glyphs.DeleteMenu(g);
						}
					}
					int cursor = 0;
					List<List<int>> redactedRanges = new List<List<int>>();
					int countIndex = 2;
					while (countIndex < segmentCounts.Count)
					{
						// For each string, ranges is a flat list of (start, length) pairs relative
						// to that string's first glyph. A hit that directly follows the last range
						// extends it, so hits on glyphs 1, 2 and 4 give [1,2,4,1].
						List<int> ranges = new List<int>();
						redactedRanges.Add(ranges);
						int k = cursor;
						while (k < segmentCounts[countIndex] + cursor)
						{
							int l = 0;
							while (l < formSettings.SplitView.Count)
							{
								if ((formSettings.GenerateView[l] & PdfContentRedactType.Text) != 0)
								{
									bool redacted;
									if (!formSettings.InsertMenuItem[l])
									{
										// InsertMenuItem selects which Database test is applied
										// between the region and the glyph's corners.
										redacted = Database.SaveQueue(formSettings.SplitView[l], glyphs[k].GlyphCorners);
									}
									else
									{
										redacted = Database.InsertAspect(formSettings.SplitView[l], glyphs[k].GlyphCorners);
									}
									if (redacted)
									{
										if (ranges.Count == 0)
										{
											ranges.Add(k - cursor);
											ranges.Add(1);
											// The first region that hits a glyph ends the region
											// loop, so each glyph is added to a range at most
											// once.
											break;
										}
										int count = ranges.Count;
										if (ranges[count - 2] + ranges[count - 1] == k - cursor)
										{
											ranges[count - 1]++;
											break;
										}
										ranges.Add(k - cursor);
										ranges.Add(1);
										break;
									}
								}
								l++;
							}
							k++;
						}
						cursor += segmentCounts[countIndex];
						countIndex += 2;
					}
					// The array is rebuilt with numbers and untouched strings copied as they were.
					// Entries of any other type are not carried over.
					result = new PdfCosArray();
					cursor = 0;
					int glyphOffset = 0;
					int arrayIndex = 0;
					while (arrayIndex < textArray.Length)
					{
						if (textArray[arrayIndex].Type == PdfCosObjectType.Number)
						{
							result.Add(textArray[arrayIndex]);
						}
						else if (textArray[arrayIndex].Type == PdfCosObjectType.String)
						{
							List<int> segmentRanges = redactedRanges[cursor];
							if (segmentRanges.Count > 0)
							{
								PdfCosString newString = null;
								List<byte> bytes = new List<byte>();
								double gapWidth = 0.0;
								int lastEnd = 0;

								for (int r = 0; r < segmentRanges.Count; r += 2)
								{
									int rangeStart = segmentRanges[r];
									int rangeLength = segmentRanges[r + 1];
									bytes.Clear();

									for (int glyphIndex = lastEnd + glyphOffset; glyphIndex < rangeStart + glyphOffset; glyphIndex++)
									{
										// Each glyph's code is written back as DeployCommand
										// bytes, most significant first. A 2-byte code 0x1234
										// becomes 0x12 followed by 0x34.
										int shift = (glyphs[glyphIndex].DeployCommand - 1) * 8;
										int b = 0;
										while (b < glyphs[glyphIndex].DeployCommand)
										{
											bytes.Add((byte)(glyphs[glyphIndex].ListVector >> shift & 255));
											shift -= 8;
											b++;
										}
									}
									if (bytes.Count > 0)
									{
										newString = new PdfCosString();
										newString.BinaryValue = bytes.ToArray();
										result.Add(newString);
									}
									gapWidth = 0.0;
									for (int glyphIndex = rangeStart + glyphOffset; glyphIndex < rangeStart + rangeLength + glyphOffset; glyphIndex++)
									{
										gapWidth += glyphs[glyphIndex].Width;
									}
									if (gapWidth > 0.0)
									{
										// The removed glyphs' total width is turned into a
										// negative array number, scaled by 1000 over the absolute
										// transformed font size. Under the PDF text-array
										// convention a negative number moves the following text
										// forward, so a blank of the same width is left behind.
										PdfCosNumber gapNumber = new PdfCosNumber(-gapWidth * 1000.0 / Math.Abs(fragment.TransformedFontSize));
										result.Add(gapNumber);
									}
									lastEnd = rangeStart + rangeLength;
								}
								bytes.Clear();
								int n = lastEnd + glyphOffset;
								// Copies the glyphs after the last redacted range up to the end of
								// this string, whose glyph count is stored at 2*(cursor+1).
								while (n < segmentCounts[2 * (cursor + 1)] + glyphOffset)
								{
									int shift = (glyphs[n].DeployCommand - 1) * 8;
									int b = 0;
									while (b < glyphs[n].DeployCommand)
									{
										bytes.Add((byte)(glyphs[n].ListVector >> shift & 255));
										shift -= 8;
										b++;
									}
									n++;
								}
								if (bytes.Count > 0)
								{
									newString = new PdfCosString();
									newString.BinaryValue = bytes.ToArray();
									result.Add(newString);
								}
							}
							else
							{
								result.Add(textArray[arrayIndex]);
							}
							// glyphOffset is the index of the next string's first glyph in the
							// combined glyph list, and cursor selects that string's ranges and
							// count pair.
							glyphOffset += segmentCounts[2 * (cursor + 1)];
							cursor++;
						}
						arrayIndex++;
					}
				}
			}
			return result;
		}

		private void RedactImage(PdfGraphicsState state, FormSettings settings, PdfCosStream imageStream)
		{
			// These are the corners of the unit square, which the CTM maps onto the image's area
			// on the page.
			PdfPoint[] corners = new PdfPoint[]
			{
				new PdfPoint(0.0, 0.0),
				new PdfPoint(1.0, 0.0),
				new PdfPoint(1.0, 1.0),
				new PdfPoint(0.0, 1.0)
			};
			state.CTM.TransformPoints(corners);
			PdfVisualImage image = null;
			for (int i = 0; i < settings.SplitView.Count; i++)
			{
				if ((settings.GenerateView[i] & PdfContentRedactType.Image) != 0)
				{
					// InsertAspect returns the part of the image outline that lies inside the
					// region. It is mapped back through the inverse CTM so that the points are
					// again in unit-square coordinates.
					PdfPoint[] clipped = settings.SplitView[i].InsertAspect(corners);
					if (clipped != null && clipped.Length != 0)
					{
						state.CTM.InverseTransformPoints(clipped);
						if (image == null)
						{
							// The image is decoded only once, on the first overlapping region, and
							// later regions are drawn onto the same decoded image.
							image = PdfImageDecoder.EnableTextFile(imageStream);
						}
						image.OpenDockingPane(settings.ListPath[i]);
						// The bounds start inverted (top and left at their maximum, bottom and
						// right at 0), so the first clipped point sets all four.
						int top = image.Height - 1;
						int bottom = 0;
						int left = image.Width - 1;
						int right = 0;

						for (int j = 0; j < clipped.Length; j++)
						{
							// Unit coordinates are rounded to pixels, and Y is flipped because row
							// 0 is the top of the image. With a width of 100, X=0.5 gives
							// (int)(49.5+0.5)=50.
							clipped[j].X = (int)(clipped[j].X * (image.Width - 1) + 0.5);
							clipped[j].X = ((clipped[j].X < 0.0) ? 0.0 : ((clipped[j].X > image.Width - 1) ? (image.Width - 1) : clipped[j].X));
							clipped[j].Y = (int)((1.0 - clipped[j].Y) * (image.Height - 1) + 0.5);
							clipped[j].Y = ((clipped[j].Y < 0.0) ? 0.0 : ((clipped[j].Y > image.Height - 1) ? (image.Height - 1) : clipped[j].Y));
							if (clipped[j].X < left)
							{
								left = (int)clipped[j].X;
							}
							if (clipped[j].X > right)
							{
								right = (int)clipped[j].X;
							}
							if (clipped[j].Y < top)
							{
								top = (int)clipped[j].Y;
							}
							if (clipped[j].Y > bottom)
							{
								bottom = (int)clipped[j].Y;
							}
						}
						// Four points whose opposite corners are equally far apart in X and in Y
						// are treated as the bounding rectangle: the whole image when the bounds
						// cover it, otherwise the rectangle from left, top, right and bottom.
						if (clipped.Length == 4 && Math.Abs(clipped[0].X - clipped[2].X) == Math.Abs(clipped[1].X - clipped[3].X) && Math.Abs(clipped[0].Y - clipped[2].Y) == Math.Abs(clipped[1].Y - clipped[3].Y))
						{
							if (left == 0 && right == image.Width - 1 && top == 0 && bottom == image.Height - 1)
							{
								image.ReduceMenuItem();
							}
							else
							{
								image.DisposeServer(left, top, right, bottom);
							}
						}
						else
						{
							// Any other outline is scan-converted. Each polygon edge, including
							// the closing edge from the last point back to the first, records
							// per-row X values in spans, indexed by row minus top.
							int[][] spans = new int[bottom - top + 1][];
							for (int k = 0; k < clipped.Length - 1; k++)
							{
								ScanEdge((int)clipped[k].X, (int)clipped[k].Y, (int)clipped[k + 1].X, (int)clipped[k + 1].Y, spans, top);
							}
							ScanEdge((int)clipped[clipped.Length - 1].X, (int)clipped[clipped.Length - 1].Y, (int)clipped[0].X, (int)clipped[0].Y, spans, top);
							for (int l = 0; l < spans.Length; l++)
							{
								if (spans[l] != null)
								{
									image.TestFunction(spans[l][0], spans[l][1], l + top);
								}
							}
						}
					}
				}
			}
			// One-bit images are re-encoded here. Image masks have their first strip's bytes
			// inverted first.
			if (image != null && (image.IsImageMask || image.BitsPerComponent * image.ColorSpace.ColorComponentCount == 1))
			{
				if (image.IsImageMask)
				{
					byte[] maskBytes = (image.ImageStream as PdfImageStream).Strips[0];
					for (int m = 0; m < maskBytes.Length; m++)
					{
						maskBytes[m] = (byte)(~maskBytes[m]);
					}
				}
				string filter = imageStream.FreeOutline(ActivityToken.DeleteMenu(24690), "");
				// If the existing filter name contains either token, the image is re-encoded with
				// CCITT, BlackIs1 is set and Predictor is removed. All other images fall through
				// to Flate.
				if (filter.IndexOf(ActivityToken.DeleteMenu(24705)) != -1 || filter.IndexOf(ActivityToken.DeleteMenu(24716)) != -1)
				{
					CcittEncoder ccittEncoder = new CcittEncoder(image.Width, image.Height, image.ImageStream, true);
					imageStream.InternalStream = ccittEncoder.Encode();
					imageStream[PdfNames.Filter] = PdfNames.CCITTFaxDecode;
					PdfCosDictionary decodeParms = imageStream[PdfNames.DecodeParms] as PdfCosDictionary;
					if (decodeParms == null)
					{
						decodeParms = new PdfCosDictionary();
						imageStream[PdfNames.DecodeParms] = decodeParms;
					}
					decodeParms[PdfNames.BlackIs1] = PdfCosBoolean.True;
					decodeParms[PdfNames.Predictor] = null;
					return;
				}
				imageStream.InternalStream = Filter.InsertAction(image.ImageStream);
				imageStream[PdfNames.Filter] = PdfNames.FlateDecode;
				// DecodeParms is removed because its old values described the filter that was
				// replaced.
				imageStream[PdfNames.DecodeParms] = null;
				return;
			}
			else
			{
				// When no region overlapped the image, image stays null and the stream is left
				// untouched.
				if (image != null)
				{
					imageStream.InternalStream = Filter.InsertAction(image.ImageStream);
					imageStream[PdfNames.Filter] = PdfNames.FlateDecode;
					imageStream[PdfNames.DecodeParms] = null;
				}
				return;
			}
		}

		private void ScanEdge(int x1, int y1, int x2, int y2, int[][] spans, int top)
		{
			// The endpoints are swapped so that y1 <= y2. The first edge to reach a row stores [x,
			// -1] there, and the second edge fills in the other end.
			if (y1 > y2)
			{
				int swap = y1;
				y1 = y2;
				y2 = swap;
				swap = x1;
				x1 = x2;
				x2 = swap;
			}
			int dx;
			int step = (dx = x2 - x1) > 0 ? 1 : -1;
			int dy;
			// A horizontal edge records only its X at row y2.
			if ((dy = y2 - y1) <= 0)
			{
				if (spans[y2 - top] == null)
				{
					spans[y2 - top] = new int[2];
					spans[y2 - top][0] = x1;
					spans[y2 - top][1] = -1;
					return;
				}
				spans[y2 - top][1] = x1;
				return;
			}
			else
			{
				int absDx;
				int l;
				if ((absDx = Math.Abs(dx)) == 0)
				{
					// Rows y1 to y2-1 are filled, but row y2 is not, so a vertex shared by two
					// edges is not recorded twice.
					for (l = dy; l > 0; l--)
					{
						if (spans[y1 - top + dy - l] == null)
						{
							spans[y1 - top + dy - l] = new int[2];
							spans[y1 - top + dy - l][0] = x1;
							spans[y1 - top + dy - l][1] = -1;
						}
						else
						{
							spans[y1 - top + dy - l][1] = x1;
						}
					}
				}
				else if (absDx == dy)
				{
					for (l = dy; l > 0; l--)
					{
						if (spans[y1 - top + dy - l] == null)
						{
							spans[y1 - top + dy - l] = new int[2];
							spans[y1 - top + dy - l][0] = x1;
							spans[y1 - top + dy - l][1] = -1;
						}
						else
						{
							spans[y1 - top + dy - l][1] = x1;
						}
						x1 += step;
					}
				}
				else
				{
					int error;
					if (dy > absDx)
					{
						if (dx >= 0)
						{
							error = 0;
						}
						else
						{
							// Starting the error at -dy+1 for leftward edges keeps the X rounding
							// the same as for rightward edges.
							error = -dy + 1;
						}

						for (l = dy; l > 0; l--)
						{
							if (spans[y1 - top + dy - l] == null)
							{
								spans[y1 - top + dy - l] = new int[2];
								spans[y1 - top + dy - l][0] = x1;
								spans[y1 - top + dy - l][1] = -1;
							}
							else
							{
								spans[y1 - top + dy - l][1] = x1;
							}
							if ((error += absDx) > 0)
							{
								x1 += step;
								error -= dy;
							}
						}
					}
					else
					{
						// For shallow edges, X moves by the whole quotient each row, and the
						// remainder builds up an extra step. With dx=7 and dy=2 (step 3, remainder
						// 1), row 0 gets x1 and row 1 gets x1+4.
						int wholeStep = absDx / dy * step;
						int remainder = absDx % dy;
						if (dx >= 0)
						{
							error = 0;
						}
						else
						{
							error = -dy + 1;
						}
						for (l = dy; l > 0; l--)
						{
							if (spans[y1 - top + dy - l] == null)
							{
								spans[y1 - top + dy - l] = new int[2];
								spans[y1 - top + dy - l][0] = x1;
								spans[y1 - top + dy - l][1] = -1;
							}
							else
							{
								spans[y1 - top + dy - l][1] = x1;
							}
							x1 += wholeStep;
							if ((error += remainder) > 0)
							{
								x1 += step;
								error -= dy;
							}
						}
					}
				}
			}
		}

		private void RedactForm(PdfGraphicsState state, FormSettings settings, PdfCosStream formStream)
		{
			// A form that is already being rewritten further up the chain is skipped, which stops
			// recursion through forms that draw themselves.
			if (enclosingForms.Contains(formStream))
			{
				return;
			}
			PdfCosArray matrixArray = formStream[PdfNames.Matrix] as PdfCosArray;
			if (matrixArray != null)
			{
				PdfMatrix matrix = new PdfMatrix(matrixArray.CloseXmlFile());
				// The form's Matrix is multiplied into a state returned by
				// PdfGraphicsState.Create, not into the state it was given.
				state = PdfGraphicsState.Create(state);
				state.CTM.Multiply(matrix);
			}
			StreamType formRedactor = new StreamType(new PdfFormXObject(formStream), state, workBuffer);
			// The nested instance gets its own copy of the chain plus this form, so entries added
			// for one form are not seen by sibling forms.
			formRedactor.enclosingForms = new List<PdfCosStream>(enclosingForms);
			formRedactor.enclosingForms.Add(formStream);
			FormSettings formSettings = new FormSettings(formStream);
			// The four region lists are appended in the same order so that their shared index
			// still lines up in the nested settings.
			formSettings.SplitView.AddRange(settings.SplitView);
			formSettings.ListPath.AddRange(settings.ListPath);
			formSettings.GenerateView.AddRange(settings.GenerateView);
			formSettings.InsertMenuItem.AddRange(settings.InsertMenuItem);
			formRedactor.Context = formSettings;
			formRedactor.ReduceControl = new PdfBlockStream();
			formRedactor.ParseContent(formStream.DecodedStream, true, true);
			// The output is rewound before it is encoded, so the Flate filter reads it from the
			// beginning. The encoded result replaces the form's stream and drops its old
			// DecodeParms.
			formRedactor.ReduceControl.Position = 0L;
			formStream[PdfNames.Filter] = PdfNames.FlateDecode;
			formStream[PdfNames.DecodeParms] = null;
			formStream.InternalStream = Filter.InsertAction(formRedactor.ReduceControl);
		}
	}
}
