/*
 * Redacts one content stream by writing it again into outputStream. HandleOperator copies the raw
 * source bytes of most operators unchanged, while text-showing operators, images and forms are
 * sent through RedactString, RedactImage and RedactForm. RedactString decodes a string's glyphs
 * with the context's font decoders and metrics and tests each glyph against the context's
 * redaction areas. It returns a TJ array in which removed runs become negative offsets.
 * RedactImage decodes an image XObject, paints over the covered pixels and re-encodes the stream
 * in place, and RedactForm runs a nested redactor over a form with its matrix applied. The text,
 * image and form paths need the context to be a RedactionParserContext.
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
using MivaFen.Imaging.Tiff;
using MivaFen.Redaction;

namespace MivaFen.NetCore
{
	/// <summary>
	/// Rewrites a content stream operator by operator into OutputStream, so redacted text, images
	/// and forms are replaced while every other operator is copied through byte for byte.
	/// </summary>
	internal class ContentStreamRedactor : StyledTextExtractionParser
	{
		private PdfContentStreamOperatorType lastOperator;
		/// <summary>
		/// Scratch buffer of 16384 bytes that every raw copy loop reuses, so copying an operator
		/// allocates nothing.
		/// </summary>
		private byte[] copyBuffer;
		/// <summary>
		/// Destination for the rewritten stream; RedactForm gives each nested redactor a fresh one
		/// through the setter.
		/// </summary>
		private PdfBlockStream outputStream;

		internal ContentStreamRedactor()
		{
			outputStream = new PdfBlockStream();
			copyBuffer = new byte[8 * 2048];
		}

		internal ContentStreamRedactor(PdfGraphicsState graphicsState)
			: base(graphicsState)
		{
			outputStream = new PdfBlockStream();
			copyBuffer = new byte[8 * 2048];
		}

		internal PdfBlockStream OutputStream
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
			// Byte length of the operator in the source, operands included; it is taken first
			// because the copy loop below counts it down.
			long remaining = operatorEndIndex - operatorStartIndex;
			// Tj, ' and " go to the base parser, which calls back into the HandleShowText override
			// below to write their replacement.
			if (op == PdfContentStreamOperatorType.ShowText || op == PdfContentStreamOperatorType.ShowText3 || op == PdfContentStreamOperatorType.ShowText4)
			{
				base.HandleOperator(op, doubleOperands, objectOperands);
			}
			else if (op == PdfContentStreamOperatorType.ShowText2)
			{
				// TJ is rebuilt instead of copied, because the offsets between its strings have to
				// be carried into RedactString.
				WriteShowTextArray(graphicsState.Peek(), context as TextExtractionContext, objectOperands[0] as PdfCosArray);
			}
			else if (op == PdfContentStreamOperatorType.DisplayXObject)
			{
				PdfCosDictionary resources = (context as TextExtractionContext).Resources;
				PdfCosName xobjectName = objectOperands[0] as PdfCosName;
				PdfCosStream xobject = FindXObjectInResources(resources, xobjectName);
				if (xobject != null)
				{
					string subtype = xobject.GetKeyValueAsString("/Subtype", "");
					if (subtype == "/Image")
					{
						// The image stream is rewritten in place before the Do is emitted, so the
						// same name now draws the redacted pixels.
						RedactImage(graphicsState.Peek(), context as RedactionParserContext, xobject);
						ContentStreamWriter.WriteText(outputStream, xobjectName.Value + " Do\n");
					}
					else if (subtype == "/Form")
					{
						RedactForm(graphicsState.Peek(), context as RedactionParserContext, xobject);
						ContentStreamWriter.WriteText(outputStream, xobjectName.Value + " Do\n");
					}
				}
			}
			else
			{
				// Other operators update the graphics state through the base parser, then their
				// original bytes are copied verbatim from operatorStartIndex; Read may return
				// fewer bytes than asked, so the loop runs until remaining reaches zero.
				base.HandleOperator(op, doubleOperands, objectOperands);
				tokenReader.Stream.Position = operatorStartIndex;
				while (remaining > 0L)
				{
					int count = (int)Math.Min(remaining, copyBuffer.Length);
					count = tokenReader.Stream.Read(copyBuffer, 0, count);
					outputStream.Write(copyBuffer, 0, count);
					remaining -= count;
				}
			}
			lastOperator = op;
		}

		protected internal override void HandleShowText(PdfGraphicsState graphicsState, TextExtractionContext context, PdfCosString operand, PdfContentStreamOperatorType op)
		{
			// A lone string has no preceding TJ offset, so startX is 0.
			PdfCosArray redactedArray = RedactString(graphicsState, context, operand, 0.0);
			// Null means no glyph was hit or the font could not be decoded, and the else branch
			// copies the operator unchanged.
			if (redactedArray != null)
			{
				// ' and " move to the next line first, and " sets the spacings, which the base
				// handler has already put in the state.
				if (op != PdfContentStreamOperatorType.ShowText)
				{
					ContentStreamWriter.WriteText(outputStream, "\n");
					if (op == PdfContentStreamOperatorType.ShowText4)
					{
						ContentStreamWriter.WriteNumbers(outputStream, graphicsState.WordSpacing);
						ContentStreamWriter.WriteText(outputStream, "Tw ");
						ContentStreamWriter.WriteNumbers(outputStream, graphicsState.CharacterSpacing);
						ContentStreamWriter.WriteText(outputStream, "Tc ");
					}
					ContentStreamWriter.WriteText(outputStream, "T*\n");
				}
				// Every redacted string is written as a TJ array, whatever operator it came from,
				// and the negative offsets inside it keep the remaining glyphs at their original
				// positions.
				SaveContext writer = new SaveContext(0, outputStream, new PassThroughSecurityHandler(), false);
				redactedArray.Save(writer, 0L);
				ContentStreamWriter.WriteText(outputStream, "TJ\n");
			}
			else
			{
				// Nothing to redact: rewind to the operator's source span and copy it verbatim, as
				// HandleOperator does for other operators.
				tokenReader.Stream.Position = operatorStartIndex;
				long remaining = operatorEndIndex - operatorStartIndex;
				while (remaining > 0L)
				{
					int count = (int)Math.Min(remaining, copyBuffer.Length);
					count = tokenReader.Stream.Read(copyBuffer, 0, count);
					outputStream.Write(copyBuffer, 0, count);
					remaining -= count;
				}
			}
		}

		private void WriteShowTextArray(PdfGraphicsState state, TextExtractionContext redactionContext, PdfCosArray operands)
		{
			// Starts the replacement on a new line so it cannot run into the previous token.
			ContentStreamWriter.WriteText(outputStream, "\n");

			// Redacted strings are spliced in as their returned pieces, while untouched strings
			// and numbers are kept, so an array is written even when nothing was removed.
			PdfCosArray resultArray = new PdfCosArray();
			double lastOffset = 0.0;
			for (int i = 0; i < operands.Length; i++)
			{
				PdfCosString textString = operands[i] as PdfCosString;
				if (textString != null)
				{
					PdfCosArray redactedArray = RedactString(state, redactionContext, textString, lastOffset);
					if (redactedArray != null)
					{
						for (int j = 0; j < redactedArray.Length; j++)
						{
							resultArray.Add(redactedArray[j]);
						}
					}
					else
					{
						resultArray.Add(textString);
					}
				}
				else
				{
					resultArray.Add(operands[i]);
					PdfCosNumber offsetNumber = operands[i] as PdfCosNumber;
					if (offsetNumber != null)
					{
						// The latest number is handed to the next string as its startX.
						lastOffset = offsetNumber.Value;
					}
				}
			}
			SaveContext writer = new SaveContext(0, outputStream, new PassThroughSecurityHandler(), false);
			resultArray.Save(writer, 0L);
			ContentStreamWriter.WriteText(outputStream, "TJ\n");
		}

		private PdfCosArray RedactString(PdfGraphicsState state, TextExtractionContext redactionContext, PdfCosString text, double startX)
		{
			PdfCosArray resultArray = null;
			byte[] binaryValue = text.BinaryValue;

			RedactionParserContext options = redactionContext as RedactionParserContext;
			// Without a current font, or without a decoder or metrics for it, resultArray stays
			// null and the caller keeps the original bytes.
			if (state.FontDictionary != null)
			{
				if (redactionContext.FontDecoders.ContainsKey(state.FontDictionary))
				{
					List<PdfTextGlyph> glyphs = redactionContext.FontDecoders[state.FontDictionary].GetChars(binaryValue);
					for (int i = 0; i < glyphs.Count; i++)
					{
						glyphs[i].GlyphCorners[0].X = startX;
					}
					PdfMatrix textMatrix = new PdfMatrix(state.CTM);
					textMatrix.Multiply(state.Tm);
					// Font size in device space is FontSize times the vertical scale of CTM × Tm;
					// 12 pt text under a 2× scale gives 24, which later turns removed widths into
					// TJ units.
					PdfPoint scale = textMatrix.GetTransformedLineWidth();
					PdfTextFragment fragment = new PdfTextFragment();
					fragment.FontSize = state.FontSize;
					fragment.TransformedFontSize = state.FontSize * scale.Y;
					fragment.Glyphs = new PdfTextGlyphCollection(glyphs);
					if (redactionContext.FontMetrics.ContainsKey(state.FontDictionary))
					{
						PdfFontMetrics fontMetrics = redactionContext.FontMetrics[state.FontDictionary];
						LayoutFragment(fragment, state, fontMetrics, null);
						for (int i = fragment.Glyphs.Count - 1; i >= 0; i--)
						{
							if (fragment.Glyphs[i].FontIndex == 0)
							{
								if (fragment.Glyphs[i].Text == " ")
								{
									fragment.Glyphs.RemoveGlyphAt(i);
								}
							}
						}
						// ranges holds flat (start, length) pairs of redacted glyph indices in
						// ascending order; hits on glyphs 2, 3 and 5 give [2, 2, 5, 1].
						List<int> ranges = new List<int>();
						for (int k = 0; k < glyphs.Count; k++)
						{
							for (int l = 0; l < options.RedactionAreas.Count; l++)
							{
								// Only areas whose type includes Text are tested, and the three
								// option lists are read in parallel by index l.
								if ((options.ContentRedactTypes[l] & PdfContentRedactType.Text) != 0)
								{
									bool redacted;
									// With IncludePartialCharacters set, any overlap with the area
									// redacts the glyph; without it, every corner must lie inside
									// the area.
									if (options.IncludePartialCharacters[l] && ContentOperatorWriter.IntersectsRectangle(options.RedactionAreas[l], glyphs[k].GlyphCorners))
									{
										redacted = true;
									}
									else
									{
										redacted = !options.IncludePartialCharacters[l] && ContentOperatorWriter.AllPointsInRectangle(options.RedactionAreas[l], glyphs[k].GlyphCorners);
									}
									if (redacted)
									{
										// The break after each hit stops at the first matching
										// area, so a glyph is counted once even when several areas
										// cover it.
										if (ranges.Count == 0)
										{
											ranges.Add(k);
											ranges.Add(1);
											break;
										}
										int rangeCount = ranges.Count;
										// A hit right after the last range extends it; otherwise a
										// new pair starts.
										if (ranges[rangeCount - 2] + ranges[rangeCount - 1] == k)
										{
											ranges[rangeCount - 1]++;
											break;
										}
										ranges.Add(k);
										ranges.Add(1);
										break;
									}
								}
							}
						}
						if (ranges.Count > 0)
						{
							resultArray = new PdfCosArray();
							PdfCosString keptString = null;
							List<byte> keptBytes = new List<byte>();
							double removedWidth = 0.0;
							int keptStart = 0;
							// For each range, the kept glyphs before it become one string and the
							// removed glyphs become one negative offset, so later glyphs stay
							// where they were.
							for (int m = 0; m < ranges.Count; m += 2)
							{
								int rangeStart = ranges[m];
								int rangeLength = ranges[m + 1];
								keptBytes.Clear();
								for (int n = keptStart; n < rangeStart; n++)
								{
									// Each kept glyph's code is rebuilt from FontIndex as
									// WidthIndex bytes, most significant first: WidthIndex 2 and
									// FontIndex 0x0102 give bytes 0x01, 0x02.
									int shift = (glyphs[n].WidthIndex - 1) * 8;
									for (int b = 0; b < glyphs[n].WidthIndex; b++)
									{
										keptBytes.Add((byte)((glyphs[n].FontIndex >> shift) & 0xFF));
										shift -= 8;
									}
								}
								if (keptBytes.Count > 0)
								{
									keptString = new PdfCosString();
									keptString.BinaryValue = keptBytes.ToArray();
									resultArray.Add(keptString);
								}
								removedWidth = 0.0;
								for (int g = rangeStart; g < rangeStart + rangeLength; g++)
								{
									removedWidth += glyphs[g].Width;
								}
								if (removedWidth > 0.0)
								{
									// TJ numbers are thousandths of text space and are subtracted
									// from the position, so a negative value moves right: 6 units
									// removed at TransformedFontSize 12 give -500.
									PdfCosNumber offsetNumber = new PdfCosNumber((0.0 - removedWidth) * 1000.0 / fragment.TransformedFontSize);
									resultArray.Add(offsetNumber);
								}
								keptStart = rangeStart + rangeLength;
							}
							removedWidth = 0.0;
							keptBytes.Clear();
							// Glyphs after the last range form the trailing kept string.
							for (int n = keptStart; n < glyphs.Count; n++)
							{
								int shift = (glyphs[n].WidthIndex - 1) * 8;
								for (int b = 0; b < glyphs[n].WidthIndex; b++)
								{
									keptBytes.Add((byte)((glyphs[n].FontIndex >> shift) & 0xFF));
									shift -= 8;
								}
							}
							if (keptBytes.Count > 0)
							{
								keptString = new PdfCosString();
								keptString.BinaryValue = keptBytes.ToArray();
								resultArray.Add(keptString);
							}
						}
					}
				}
			}
			return resultArray;
		}

		private void RedactImage(PdfGraphicsState state, RedactionParserContext options, PdfCosStream imageStream)
		{
			// Image space is the unit square, so mapping its corners through the CTM gives the
			// image's outline on the page.
			PdfPoint[] imageCorners = new PdfPoint[4]
			{
				new PdfPoint(0.0, 0.0),
				new PdfPoint(1.0, 0.0),
				new PdfPoint(1.0, 1.0),
				new PdfPoint(0.0, 1.0)
			};
			state.CTM.TransformPoints(imageCorners);
			PdfVisualImage image = null;
			for (int i = 0; i < options.RedactionAreas.Count; i++)
			{
				if ((options.ContentRedactTypes[i] & PdfContentRedactType.Image) != 0)
				{
					// ToPointArray gives the part of the area inside the image outline; an empty
					// or null result means the area misses this image.
					PdfPoint[] area = options.RedactionAreas[i].ToPointArray(imageCorners);
					if (area != null && area.Length != 0)
					{
						// Back in unit-square coordinates, the polygon is then scaled to pixels.
						state.CTM.InverseTransformPoints(area);
						if (image == null)
						{
							// The image is decoded only once, when the first area hits it, and
							// every later area paints into the same pixels.
							image = PdfImageDecoder.DecodeWithoutMask(imageStream);
						}
						int minY = image.Height - 1;
						int maxY = 0;
						int minX = image.Width - 1;
						int maxX = 0;
						for (int j = 0; j < area.Length; j++)
						{
							// x scales by Width-1 with rounding, and y is flipped because
							// unit-square y grows upward while pixel rows grow downward: with
							// Width and Height 101, the point (0.5, 0.25) becomes column 50, row
							// 75.
							area[j].X = (int)(area[j].X * (image.Width - 1) + 0.5);
							area[j].X = ((area[j].X < 0.0) ? 0.0 : ((area[j].X > image.Width - 1) ? (image.Width - 1) : area[j].X));
							area[j].Y = (int)((1.0 - area[j].Y) * (image.Height - 1) + 0.5);
							area[j].Y = ((area[j].Y < 0.0) ? 0.0 : ((area[j].Y > image.Height - 1) ? (image.Height - 1) : area[j].Y));
							if (area[j].X < minX)
							{
								minX = (int)area[j].X;
							}
							if (area[j].X > maxX)
							{
								maxX = (int)area[j].X;
							}
							if (area[j].Y < minY)
							{
								minY = (int)area[j].Y;
							}
							if (area[j].Y > maxY)
							{
								maxY = (int)area[j].Y;
							}
						}
						if (area.Length == 4)
						{
							// When the diagonals have equal extents the area is taken as an
							// axis-aligned rectangle and filled directly; a full-image cover goes
							// through RedactUsingWhite.
							if (Math.Abs(area[0].X - area[2].X) == Math.Abs(area[1].X - area[3].X) && Math.Abs(area[0].Y - area[2].Y) == Math.Abs(area[1].Y - area[3].Y))
							{
								if (minX == 0 && maxX == image.Width - 1 && minY == 0 && maxY == image.Height - 1)
								{
									image.RedactUsingWhite();
								}
								else
								{
									image.RedactUsingBlackOrChromaKey(minX, minY, maxX, maxY);
								}
								continue;
							}
						}
						// Any other polygon is filled by scanline: TraceEdge records up to two x
						// crossings per row, indexed from minY, and each recorded row is painted
						// between them.
						int[][] scanLines = new int[maxY - minY + 1][];
						for (int k = 0; k < area.Length - 1; k++)
						{
							TraceEdge((int)area[k].X, (int)area[k].Y, (int)area[k + 1].X, (int)area[k + 1].Y, scanLines, minY);
						}
						// This call closes the polygon from the last point back to the first.
						TraceEdge((int)area[area.Length - 1].X, (int)area[area.Length - 1].Y, (int)area[0].X, (int)area[0].Y, scanLines, minY);
						for (int row = 0; row < scanLines.Length; row++)
						{
							if (scanLines[row] != null)
							{
								image.RedactByColumn(scanLines[row][0], scanLines[row][1], row + minY);
							}
						}
					}
				}
			}
			// No area touched the image, so the stream is left as it was.
			if (image == null)
			{
				return;
			}
			// Images with one bit per pixel that already use a CCITT filter are re-encoded with
			// CCITT; all other images are Flate-encoded.
			if (image.IsImageMask || image.BitsPerComponent * image.ColorSpace.ColorComponentCount == 1)
			{
				string filter = imageStream.GetKeyValueAsString("/Filter", "");
				if (filter.IndexOf("CCITT") != -1 || filter.IndexOf("CCF") != -1)
				{
					// Decoding inverted a mask's samples (PdfImageDecoder), so for a mask the
					// clear bits are coded black, which BlackIs1 below reads back as the stored 1.
					CcittEncoder ccittEncoder = new CcittEncoder(image.Width, image.Height, image.ImageStream, !image.IsImageMask);
					imageStream.InternalStream = ccittEncoder.Encode();
					imageStream[PdfNames.Filter] = PdfNames.CCITTFaxDecode;
					PdfCosDictionary decodeParms = imageStream[PdfNames.DecodeParms] as PdfCosDictionary;
					if (decodeParms == null)
					{
						decodeParms = new PdfCosDictionary();
						imageStream[PdfNames.DecodeParms] = decodeParms;
					}
					decodeParms[PdfNames.BlackIs1] = PdfCosBoolean.True;
					// The old predictor entry is set to null here, and DecodeParms in the Flate
					// branches, because the re-encoded data carries none of the old parameters.
					decodeParms[PdfNames.Predictor] = null;
				}
				else
				{
					if (image.IsImageMask)
					{
						byte[] strip = (image.ImageStream as PdfImageStream).Strips[0];
						for (int l = 0; l < strip.Length; l++)
						{
							// Image mask bits are inverted back before Flate encoding; the CCITT
							// branch encodes a mask's clear bits as black instead.
							strip[l] = (byte)(~strip[l]);
						}
					}
					imageStream.InternalStream = StreamFilters.FlateEncode(image.ImageStream);
					imageStream[PdfNames.Filter] = PdfNames.FlateDecode;
					imageStream[PdfNames.DecodeParms] = null;
				}
			}
			else
			{
				imageStream.InternalStream = StreamFilters.FlateEncode(image.ImageStream);
				imageStream[PdfNames.Filter] = PdfNames.FlateDecode;
				imageStream[PdfNames.DecodeParms] = null;
			}
		}

		/// <summary>
		/// Rasterizes one polygon edge in integer pixel steps. The endpoints are swapped so the
		/// walk goes downward from y1, and rows y1 to y2-1 each receive the x where the edge
		/// crosses them, while a horizontal edge only marks row y2. The first crossing stored in a
		/// row fills slot 0 and sets slot 1 to -1, and a later crossing overwrites slot 1.
		/// </summary>
		private void TraceEdge(int x1, int y1, int x2, int y2, int[][] scanLines, int firstRow)
		{
			if (y1 > y2)
			{
				int tempY = y1;
				y1 = y2;
				y2 = tempY;
				int tempX = x1;
				x1 = x2;
				x2 = tempX;
			}
			int deltaX;
			int stepX = (((deltaX = x2 - x1) > 0) ? 1 : (-1));
			int deltaY;
			if ((deltaY = y2 - y1) <= 0)
			{
				if (scanLines[y2 - firstRow] == null)
				{
					scanLines[y2 - firstRow] = new int[2];
					scanLines[y2 - firstRow][0] = x1;
					scanLines[y2 - firstRow][1] = -1;
				}
				else
				{
					scanLines[y2 - firstRow][1] = x1;
				}
				return;
			}
			int absDeltaX;
			int rowsLeft;
			// There are four cases by slope: vertical, exactly 45 degrees, steep with at most one
			// column step per row, and shallow.
			if ((absDeltaX = Math.Abs(deltaX)) == 0)
			{
				rowsLeft = deltaY;
				for (; rowsLeft > 0; rowsLeft--)
				{
					if (scanLines[y1 - firstRow + deltaY - rowsLeft] == null)
					{
						scanLines[y1 - firstRow + deltaY - rowsLeft] = new int[2];
						scanLines[y1 - firstRow + deltaY - rowsLeft][0] = x1;
						scanLines[y1 - firstRow + deltaY - rowsLeft][1] = -1;
					}
					else
					{
						scanLines[y1 - firstRow + deltaY - rowsLeft][1] = x1;
					}
				}
			}
			else if (absDeltaX == deltaY)
			{
				rowsLeft = deltaY;
				for (; rowsLeft > 0; rowsLeft--)
				{
					if (scanLines[y1 - firstRow + deltaY - rowsLeft] == null)
					{
						scanLines[y1 - firstRow + deltaY - rowsLeft] = new int[2];
						scanLines[y1 - firstRow + deltaY - rowsLeft][0] = x1;
						scanLines[y1 - firstRow + deltaY - rowsLeft][1] = -1;
					}
					else
					{
						scanLines[y1 - firstRow + deltaY - rowsLeft][1] = x1;
					}
					x1 += stepX;
				}
			}
			else if (deltaY > absDeltaX)
			{
				int error;
				if (deltaX >= 0)
				{
					error = 0;
				}
				else
				{
					// Leftward edges start the error at 1-deltaY, so their column change is
					// delayed, while rightward edges step on the first row.
					error = -deltaY + 1;
				}
				rowsLeft = deltaY;
				for (; rowsLeft > 0; rowsLeft--)
				{
					if (scanLines[y1 - firstRow + deltaY - rowsLeft] == null)
					{
						scanLines[y1 - firstRow + deltaY - rowsLeft] = new int[2];
						scanLines[y1 - firstRow + deltaY - rowsLeft][0] = x1;
						scanLines[y1 - firstRow + deltaY - rowsLeft][1] = -1;
					}
					else
					{
						scanLines[y1 - firstRow + deltaY - rowsLeft][1] = x1;
					}
					if ((error += absDeltaX) > 0)
					{
						x1 += stepX;
						error -= deltaY;
					}
				}
			}
			else
			{
				// Shallow edges move wholeStep columns per row, plus one more when the remainder
				// error turns positive: from (0,0) to (7,2), wholeStep is 3 and the remainder 1,
				// so rows 0 and 1 record x 0 and 4.
				int wholeStep = absDeltaX / deltaY * stepX;
				int remainderStep = absDeltaX % deltaY;
				int error;
				if (deltaX >= 0)
				{
					error = 0;
				}
				else
				{
					error = -deltaY + 1;
				}
				rowsLeft = deltaY;
				for (; rowsLeft > 0; rowsLeft--)
				{
					if (scanLines[y1 - firstRow + deltaY - rowsLeft] == null)
					{
						scanLines[y1 - firstRow + deltaY - rowsLeft] = new int[2];
						scanLines[y1 - firstRow + deltaY - rowsLeft][0] = x1;
						scanLines[y1 - firstRow + deltaY - rowsLeft][1] = -1;
					}
					else
					{
						scanLines[y1 - firstRow + deltaY - rowsLeft][1] = x1;
					}
					x1 += wholeStep;
					if ((error += remainderStep) > 0)
					{
						x1 += stepX;
						error -= deltaY;
					}
				}
			}
		}

		/// <summary>
		/// Redacts a form XObject in place. The form Matrix is applied to a copy of the state, so
		/// the caller's CTM is left unchanged. A nested redactor parses the decoded content; its
		/// context takes the form stream as resources and copies the three option lists. The result
		/// replaces the form's data, Flate-encoded.
		/// </summary>
		private void RedactForm(PdfGraphicsState state, RedactionParserContext options, PdfCosStream formStream)
		{
			PdfCosArray matrixArray = formStream[PdfNames.Matrix] as PdfCosArray;
			if (matrixArray != null)
			{
				PdfMatrix matrix = new PdfMatrix(matrixArray.ToDoubleArray());
				state = new PdfGraphicsState(state);
				state.CTM.Multiply(matrix);
			}
			ContentStreamRedactor formRedactor = new ContentStreamRedactor(state);
			RedactionParserContext formContext = new RedactionParserContext(formStream);
			formContext.RedactionAreas.AddRange(options.RedactionAreas);
			formContext.ContentRedactTypes.AddRange(options.ContentRedactTypes);
			formContext.IncludePartialCharacters.AddRange(options.IncludePartialCharacters);
			formRedactor.Context = formContext;
			formRedactor.OutputStream = new PdfBlockStream();
			formRedactor.ParseContent(formStream.DecodedStream, true, true);
			// Rewound so FlateEncode reads the rewritten content from its start.
			formRedactor.OutputStream.Position = 0L;
			formStream[PdfNames.Filter] = PdfNames.FlateDecode;
			formStream[PdfNames.DecodeParms] = null;
			formStream.InternalStream = StreamFilters.FlateEncode(formRedactor.OutputStream);
		}
	}
}
