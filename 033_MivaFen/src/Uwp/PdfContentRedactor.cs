/*
 * Rewrites a PDF content stream while it is parsed. Bytes for ordinary operators are copied
 * unchanged into an output block stream, and operators that draw redaction targets are rebuilt. In
 * text-show operators, glyphs inside redaction rectangles are dropped from the strings and
 * replaced by negative TJ adjustments, so the remaining text keeps its position. Image XObjects
 * that overlap a rectangle are decoded, painted over, re-encoded and, when redaction is enabled,
 * inserted under a new resource name. Form XObjects are processed recursively by a nested redactor
 * that shares the ancestors set. HandleEndParsing runs after all operators and removes the
 * resource entries of images that were replaced.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;
using MivaFen.Imaging;
using MivaFen.Redaction;

namespace MivaFen.Uwp
{
	internal class PdfContentRedactor : ContentStreamProcessor
	{
		/// <summary>
		/// Chunk buffer of 16384 bytes that is used only to copy raw operator bytes from the input
		/// stream to the output stream.
		/// </summary>
		private byte[] m_Buffer;
		/// <summary>
		/// Maps an image's original XObject name to the name of the redacted copy inserted in its
		/// place. HandleEndParsing reads it to decide which original entries to remove.
		/// </summary>
		private Dictionary<PdfCosName, PdfCosName> m_XObjectResourcesMap;
		/// <summary>
		/// Image names drawn at least once without change. HandleEndParsing keeps their resource
		/// entries even when the same name was also replaced at another drawing.
		/// </summary>
		private HashSet<PdfCosName> m_ProcessedXObjectResourcesMap;
		private PdfBlockStream m_OutputContentStream;

		internal PdfContentRedactor(PdfContentStreamContainer contentStreamContainer, byte[] buffer) : base(buffer)
		{
			// The container is set here because this constructor passes only the buffer to the
			// base class.
			SetContentStreamContainer(contentStreamContainer);
			
			m_OutputContentStream = new PdfBlockStream();

			m_Buffer = new byte[4096*4];

			m_XObjectResourcesMap = new Dictionary<PdfCosName, PdfCosName>();
			m_ProcessedXObjectResourcesMap = new HashSet<PdfCosName>();
		}

		/// <summary>
		/// Used by RedactForm for nested form streams. It starts from a graphics state that already
		/// carries the form's transformation.
		/// </summary>
		internal PdfContentRedactor(PdfContentStreamContainer contentStreamContainer, PdfGraphicsState initialGraphicsState, byte[] buffer) 
			: base (contentStreamContainer, initialGraphicsState, -1, buffer)
		{
			m_OutputContentStream = new PdfBlockStream();

			m_Buffer = new byte[4096*4];

			m_XObjectResourcesMap = new Dictionary<PdfCosName, PdfCosName>();
			m_ProcessedXObjectResourcesMap = new HashSet<PdfCosName>();
		}

		internal PdfBlockStream OutputContentStream { get { return m_OutputContentStream; } set { m_OutputContentStream = value; } }

		public override void HandleOperator(PdfContentStreamOperatorType @operator, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{
			// operatorStartIndex and operatorEndIndex are the byte range of the current operator
			// and its operands in the input stream. Every raw-copy branch below copies exactly
			// this range.
			var operatorDataLength = operatorEndIndex - operatorStartIndex;

			if (@operator == PdfContentStreamOperatorType.ShowText ||
				 	@operator == PdfContentStreamOperatorType.ShowText3 ||
					@operator == PdfContentStreamOperatorType.ShowText4)
			{
				// No raw copy is made here, unlike the default branch. ProcessText writes either a
				// rebuilt TJ or the original bytes for these operators.
				base.HandleOperator(@operator, doubleOperands, objectOperands, ancestors);
			}
			else if (@operator == PdfContentStreamOperatorType.ShowText2)
			{
				// The single operand is the TJ array of strings and numeric adjustments. It is
				// always written back out, rebuilt or unchanged.
				PdfCosArray array = objectOperands[0] as PdfCosArray;

				RedactText(graphicsState.Peek(), context as ParsingSettings, array);
			}
			else if (@operator == PdfContentStreamOperatorType.DisplayXObject)
			{
				PdfCosName xobjName = objectOperands[0] as PdfCosName;
				PdfCosDictionary resources = (context as ParsingSettings).Resources;

				var xobject = PdfContentStreamContainer.FindObject(resources, PdfNames.XObject, xobjName) as PdfCosStream;
				if (xobject != null)
				{
					var subtype = xobject.GetNameValue("/Subtype", "");

					if (subtype == "/Image")
					{
						// Returns the original name when no rectangle overlaps the image or
						// redaction is disabled. Otherwise it returns the name of a newly
						// inserted, redacted copy.
						var newName = RedactImage(graphicsState.Peek(), context as RedactSettings, xobjName, xobject);

						PdfStreamHelper.WriteString(m_OutputContentStream, newName.Value + " Do\n");

						if ((context as RedactSettings).IsRedactEnabled)
						{
							// The same name means this drawing left the image untouched, so its
							// resource entry must survive. A different name marks the old entry
							// for removal in HandleEndParsing.
							if (newName.Equals(xobjName))
							{
								m_ProcessedXObjectResourcesMap.Add(xobjName);
							}
							else
							{
								m_XObjectResourcesMap[xobjName] = newName;
							}
						}
					}
					else if (subtype == "/Form")
					{
						// The form stream is rewritten in place, so the Do that follows keeps the
						// original name.
						RedactForm(graphicsState.Peek(), context as RedactSettings, xobject, ancestors);
						PdfStreamHelper.WriteString(m_OutputContentStream, xobjName.Value + " Do\n");

						return;
					}
				}
			}
			else if (@operator == PdfContentStreamOperatorType.BeginImage)
			{
				// The base handler reads the inline image data through its end marker. The end
				// index is therefore taken again from the stream position, and the whole inline
				// image is then copied unchanged.
				base.HandleOperator(@operator, doubleOperands, objectOperands, ancestors);

				operatorEndIndex = contentReader.BaseStream.Position;
				contentReader.BaseStream.Position = operatorStartIndex;
				operatorDataLength = operatorEndIndex - operatorStartIndex;

				while (operatorDataLength > 0)
				{
					int count = (int) Math.Min(operatorDataLength, m_Buffer.Length);
					count = contentReader.BaseStream.Read(m_Buffer, 0, count);
					m_OutputContentStream.Write(m_Buffer, 0, count);
					operatorDataLength -= count;
				}
			}
			else
			{
				base.HandleOperator(@operator, doubleOperands, objectOperands, ancestors);

				// The stream is rewound after the base handler has parsed the operator. The copy
				// loop reads exactly operatorDataLength bytes, so the position ends at
				// operatorEndIndex again and parsing continues from there. For example, with a
				// start of 100 and an end of 130, 30 bytes are copied and the position returns to
				// 130.
				contentReader.BaseStream.Position = operatorStartIndex;

				while (operatorDataLength > 0)
				{
					int count = (int) Math.Min(operatorDataLength, m_Buffer.Length);
					count = contentReader.BaseStream.Read(m_Buffer, 0, count);
					m_OutputContentStream.Write(m_Buffer, 0, count);
					operatorDataLength -= count;
				}
			}
		}

		protected internal override void ProcessText(PdfGraphicsState graphicsState, ParsingSettings parsingSettings, PdfCosString textString, PdfContentStreamOperatorType textShowOperator, int textShowBracketNesting)
		{
			// A single string is wrapped as a one-element TJ array so that every text-show form
			// goes through the same redaction path.
			var textAsOperand = new PdfCosArray(new PdfCosObject[] { textString });
			var textShowArray = RedactTextArray(graphicsState, parsingSettings, textAsOperand);

			if (textShowArray != null)
			{
				// The output always ends in TJ, so the spacing variant's effects are written out
				// explicitly: word spacing, character spacing and a move to the next line, with
				// the values taken from graphicsState.
				if (textShowOperator == PdfContentStreamOperatorType.ShowText4)
				{
					PdfStreamHelper.WriteNumbers(m_OutputContentStream, new double[] { graphicsState.WordSpacing });
					PdfStreamHelper.WriteString(m_OutputContentStream, " Tw\n");
					PdfStreamHelper.WriteNumbers(m_OutputContentStream, new double[] { graphicsState.CharacterSpacing });
					PdfStreamHelper.WriteString(m_OutputContentStream, " Tc\n");
					PdfStreamHelper.WriteString(m_OutputContentStream, " T*\n");
				}
				else if (textShowOperator == PdfContentStreamOperatorType.ShowText3)
				{
					// This operator moves to the next line before showing text. T* reproduces that
					// move ahead of the TJ.
					PdfStreamHelper.WriteString(m_OutputContentStream, " T*\n");
				}

				var showTextWriter = new PdfCosWriter(0, m_OutputContentStream, new PdfCosWriterOptions(), false);
				textShowArray.WriteTo(showTextWriter, 0);

				PdfStreamHelper.WriteString(m_OutputContentStream, "TJ\n");
			}
			else
			{
				// Copies the original operator bytes unchanged, the same way as the default branch
				// of HandleOperator.
				contentReader.BaseStream.Position = operatorStartIndex;
				var operatorDataLength = operatorEndIndex - operatorStartIndex;

				while (operatorDataLength > 0)
				{
					int count = (int) Math.Min(operatorDataLength, m_Buffer.Length);
					count = contentReader.BaseStream.Read(m_Buffer, 0, count);
					m_OutputContentStream.Write(m_Buffer, 0, count);
					operatorDataLength -= count;
				}
			}
		}

		private void RedactText(PdfGraphicsState graphicsState, ParsingSettings parsingSettings, PdfCosArray pdfTJArray)
		{
			// The leading newline separates the rebuilt array from whatever was written before it.
			PdfStreamHelper.WriteString(m_OutputContentStream, "\n");
			var textShowArray = RedactTextArray(graphicsState, parsingSettings, pdfTJArray);

			var contentWriter = new PdfCosWriter(0, m_OutputContentStream, new PdfCosWriterOptions(), false);
			textShowArray.WriteTo(contentWriter, 0);

			PdfStreamHelper.WriteString(m_OutputContentStream, "TJ\n");
		}

		/// <summary>
		/// Returns the original array when the current font has no entry in both metrics
		/// dictionaries. Otherwise it returns a new TJ array with the covered glyphs removed, and
		/// with kerning numbers where they were.
		/// </summary>
		private PdfCosArray RedactTextArray(PdfGraphicsState graphicsState, ParsingSettings parsingSettings, PdfCosArray textAsOperand)
		{
			PdfCosArray redactedTextAsOperand = textAsOperand;

			// Holds one (glyph count, running total) pair per string operand, seeded with (0, 0).
			// Index 2*(k+1) is then the glyph count of the k-th string. Strings of 3 and 2 glyphs
			// give [0,0,3,3,2,5].
			var stringLengths = new List<int>();
			var addRedactOptions = parsingSettings as RedactSettings;

			if (graphicsState.FontDictionary != null && parsingSettings.FontMetricsInfoDictionary.ContainsKey(graphicsState.FontDictionary))
			{
				PdfTextFontMetrics fontMetrics = parsingSettings.FontMetricsInfoDictionary[graphicsState.FontDictionary];

				var glyphs = new List<PdfTextGlyph>();
				var textPosX = 0d;
				var deferedAdvanceWidth = 0d;
				var totalStringLength = 0;
				stringLengths.Add(0);
				stringLengths.Add(0);
				// Each string's glyphs get, as their starting X, the sum of the numeric
				// adjustments seen before them. ComputeGlyphCorners builds the glyph corners from
				// this.
				for (var operandInd = 0; operandInd < textAsOperand.Length; operandInd++)
				{
					var stringOperand = textAsOperand[operandInd] as PdfCosString;
					if (stringOperand != null)
					{
						var stringGlyphs = fontMetrics.GetGlyphs(stringOperand.BinaryValue);

						for (var glyphInd = 0; glyphInd < stringGlyphs.Count; glyphInd++)
							stringGlyphs[glyphInd].GlyphCorners[0].X = textPosX;

						deferedAdvanceWidth = 0;
						glyphs.AddRange(stringGlyphs);
						totalStringLength += stringGlyphs.Count;
						stringLengths.Add(stringGlyphs.Count);
						stringLengths.Add(totalStringLength);
					}
					else
					{
						var advanceWidth = textAsOperand[operandInd] as PdfCosNumber;
						if (advanceWidth != null)
						{
							textPosX += advanceWidth.Value;
							deferedAdvanceWidth += advanceWidth.Value;
						}
					}
				}

				PdfMatrix matrix = new PdfMatrix(graphicsState.CTM);
				matrix.Multiply(graphicsState.Tm);
				// Only yScale is used. It turns the font size into the glyph height in device
				// space for the corner computation.
				matrix.GetScaleFactor(out var xScale, out var yScale);

				var textFragment = new PdfTextFragment(contentStreamContainer);
				textFragment.FontSize = graphicsState.FontSize;
				textFragment.Glyphs = new PdfTextGlyphCollection(glyphs);

				if (parsingSettings.FontMetricsDictionary.ContainsKey(graphicsState.FontDictionary))
				{
					PdfFontMetrics fontInfo = parsingSettings.FontMetricsDictionary[graphicsState.FontDictionary];

					var spaceWidth = fontInfo.SpaceWidth;
					// Falls back to a space width of 128 when the font reports none, or when the
					// text is invisible.
					if (spaceWidth == 0 || graphicsState.TextRenderingMode == PdfTextRenderingMode.NoFillNoStrokeText)
						spaceWidth = 128;

					textFragment.ComputeGlyphCorners(graphicsState.FontSize * yScale, spaceWidth);

					ProcessTextFragment(textFragment, graphicsState, fontInfo, spaceWidth, null);

					// Glyphs flagged with ShowCommand are removed from the fragment's collection,
					// walking backward so that removals do not shift indexes not yet visited.
					for (var removeInd = textFragment.Glyphs.Count - 1; removeInd >= 0; removeInd--)
					{
						if (textFragment.Glyphs[removeInd].ShowCommand)
							textFragment.Glyphs.RemoveAt(removeInd);
					}

					var stringPos = 0;
					var xStringLengths = new List<List<int>>();
					// Builds, for each string, a list of (offset in string, run length) pairs for
					// consecutive glyphs to redact.
					for (var ind = 2; ind < stringLengths.Count; ind = ind + 2)
					{
						var sLengths = new List<int>();
						xStringLengths.Add(sLengths);
						for (var i = stringPos; i < stringLengths[ind] + stringPos; i++)
						{
							for(var indRedactArea = 0; indRedactArea < addRedactOptions.RectsToRedact.Count; indRedactArea++)
                            {
								bool processText;

								// A rectangle counts only when its type includes Text. With
								// cross-section enabled, touching the glyph is enough. Otherwise
								// the rectangle must contain the glyph.
								if ((addRedactOptions.RedactionTypes[indRedactArea] & PdfContentRedactType.Text) == 0)
									processText = false;
								else if (addRedactOptions.UseCrossSection[indRedactArea] &&
									RedactionGeometry.Intersects(addRedactOptions.RectsToRedact[indRedactArea], glyphs[i].GlyphCorners))
                                {
									processText = true;
								}
								else if (!addRedactOptions.UseCrossSection[indRedactArea])
									processText = RedactionGeometry.Contains(addRedactOptions.RectsToRedact[indRedactArea], glyphs[i].GlyphCorners);
								else
									processText = false;

								if (processText)
								{
									if (sLengths.Count > 0)
									{
										// A glyph right after the last run extends that run, and
										// any other glyph starts a new one. Flagged glyphs 1, 2
										// and 4 give [1,2,4,1].
										if (sLengths[sLengths.Count - 2] + sLengths[sLengths.Count - 1] == i - stringPos)
										{
											sLengths[sLengths.Count - 1]++;
										}
										else
										{
											sLengths.Add(i - stringPos);
											sLengths.Add(1);
										}
									}
									else
									{
										sLengths.Add(i - stringPos);
										sLengths.Add(1);
									}

									// The first matching rectangle is enough, so the remaining
									// rectangles are skipped for this glyph.
									break;
								}
							}
						}

						stringPos = stringPos + stringLengths[ind];
					}

					redactedTextAsOperand = new PdfCosArray();
					stringPos = 0;
					var glyphInd = 0;
					for (var operandInd = 0; operandInd < textAsOperand.Length; operandInd++)
					{
						// Numbers are copied unchanged, and strings with no redacted glyphs are
						// copied as they are.
						if (textAsOperand[operandInd].Type == PdfCosObjectType.Number)
							redactedTextAsOperand.Add(textAsOperand[operandInd]);
						else if (textAsOperand[operandInd].Type == PdfCosObjectType.String)
						{
							var lg = xStringLengths[stringPos];
							if (lg.Count > 0)
							{
								PdfCosString stringOperand = null;
								var tempBuffer = new List<byte>();
								var tempWidth = 0d;

								var ind = 0;
								var sum = 0;
								
								// For each run, the kept glyphs before it become a string, and the
								// run itself becomes one negative number. For a 5-glyph string
								// with run (1,2), this emits glyph 0, then a number for glyphs
								// 1–2; the tail step after the loop then emits glyphs 3–4.
								while (ind < lg.Count)
								{
									var ii = lg[ind];
									var lgg = lg[ind + 1];

									tempBuffer.Clear();
									for (var g = sum + glyphInd; g < ii + glyphInd; g++)
									{
										// Writes each glyph code as ByteFragmentLength bytes, high
										// byte first. A GlyphId of 0x0102 with length 2 gives
										// bytes 0x01, 0x02.
										var offset = (glyphs[g].ByteFragmentLength - 1) * 8;
										var count = 0;
										while (count < glyphs[g].ByteFragmentLength)
										{
											tempBuffer.Add((byte) ((glyphs[g].GlyphId >> offset) & 0xFF));
											offset -= 8;
											count ++;
										}
									}

									if (tempBuffer.Count > 0)
									{
										stringOperand = new PdfCosString();
										stringOperand.BinaryValue = tempBuffer.ToArray();
										redactedTextAsOperand.Add(stringOperand);
									}

									tempWidth = 0;
									for (var g = (ii + glyphInd); g < ii + lgg + glyphInd; g++)
									{
										tempWidth = tempWidth + glyphs[g].Width;
									}

									if (tempWidth > 0)
									{
										// Converts the removed width into thousandths of the
										// transformed font size. A negative TJ number moves the
										// following text right by that amount, so it stays where
										// it was.
										var advanceWidthOperand = new PdfCosNumber(-tempWidth * 1000 / Math.Abs(textFragment.TransformedFontSize));
										redactedTextAsOperand.Add(advanceWidthOperand);
									}

									sum = ii + lgg;
									ind = ind + 2;
									
								}

								tempWidth = 0;
								tempBuffer.Clear();
								// Emits the glyphs after the last run up to the string's end. The
								// string's glyph count comes from stringLengths.
								for (var g = (sum + glyphInd); g < stringLengths[2 * (stringPos + 1)] + glyphInd; g++)
								{
									var offset = (glyphs[g].ByteFragmentLength - 1) * 8;
									var count = 0;
									while (count < glyphs[g].ByteFragmentLength)
									{
										tempBuffer.Add((byte) ((glyphs[g].GlyphId >> offset) & 0xFF));
										offset -= 8;
										count ++;
									}
								}

								if (tempBuffer.Count > 0)
								{
									stringOperand = new PdfCosString();
									stringOperand.BinaryValue = tempBuffer.ToArray();
									redactedTextAsOperand.Add(stringOperand);
								}
							}
							else
							{
								redactedTextAsOperand.Add(textAsOperand[operandInd]);
							}
							// Moves the global glyph index past this string so that the next
							// string's runs index the shared glyphs list correctly.
							glyphInd = glyphInd + stringLengths[2 * (stringPos + 1)];
							stringPos++;
						}
					}
				}
			}

			return redactedTextAsOperand;
		}

		private PdfCosName RedactImage(PdfGraphicsState graphicsState, RedactSettings addRedactOptions, PdfCosName imageName, PdfCosStream imageObject)
		{
			// Images are drawn in the unit square. Transforming its corners by the CTM gives the
			// image's outline on the page.
			PdfPoint[] imgBBox = new PdfPoint[]
			{
				new PdfPoint(0, 0), new PdfPoint(1, 0),
				new PdfPoint(1, 1), new PdfPoint(0, 1)
			};

			graphicsState.CTM.TransformPoints(imgBBox);


			PdfVisualImage image = null;
			for (var indRedactArea = 0; indRedactArea < addRedactOptions.RectsToRedact.Count; indRedactArea++)
			{
				if ((addRedactOptions.RedactionTypes[indRedactArea] & PdfContentRedactType.Image) != 0)
				{
					// The overlap polygon is mapped back to unit image space by the inverse CTM,
					// so it can be scaled to pixel coordinates.
					PdfPoint[] curRectCorners = addRedactOptions.RectsToRedact[indRedactArea].IntersectPolygon(imgBBox);
					if (curRectCorners != null && curRectCorners.Length > 0)
					{
						graphicsState.CTM.InverseTransformPoints(curRectCorners);

						// The image is decoded at most once and shared by every overlapping
						// rectangle, so each fill adds to the earlier ones.
						if (image == null)
							image = PdfImageDecoder.DecodeImage(imageObject);

						image.SetRedactColor(addRedactOptions.RedactColors[indRedactArea]);

						// lft and rt track the smallest and largest pixel row, and left and rght
						// the smallest and largest column. They start inverted so the first corner
						// sets them.
						var lft = image.Height - 1;
						var rt = 0;
						var left = image.Width - 1;
						var rght = 0;
						for (var j = 0; j < curRectCorners.Length; j++)
						{
							// X is scaled to columns. Y is flipped because unit-space y=1 is the
							// top row. With a width of 101, x=0.25 gives 25. With a height of 101,
							// y=0.25 gives row 75.
							curRectCorners[j].X = (int)(curRectCorners[j].X * (image.Width - 1) + 0.5);
							curRectCorners[j].X = (curRectCorners[j].X < 0) ? 0 : (curRectCorners[j].X > (image.Width - 1)) ? image.Width - 1 : curRectCorners[j].X;
							curRectCorners[j].Y = (int)((1 - curRectCorners[j].Y) * (image.Height - 1) + 0.5);
							curRectCorners[j].Y = (curRectCorners[j].Y < 0) ? 0 : (curRectCorners[j].Y > (image.Height - 1)) ? image.Height - 1 : curRectCorners[j].Y;

							if (curRectCorners[j].X < left) left = (int)curRectCorners[j].X;
							if (curRectCorners[j].X > rght) rght = (int)curRectCorners[j].X;
							if (curRectCorners[j].Y < lft) lft = (int)curRectCorners[j].Y;
							if (curRectCorners[j].Y > rt) rt = (int)curRectCorners[j].Y;
						}

						// Four corners whose two diagonals have equal horizontal and vertical
						// extents are treated as a rectangle and filled by their bounding box.
						if (curRectCorners.Length == 4 &&
							Math.Abs(curRectCorners[0].X - curRectCorners[2].X) == Math.Abs(curRectCorners[1].X - curRectCorners[3].X) 
							&& Math.Abs(curRectCorners[0].Y - curRectCorners[2].Y) == Math.Abs(curRectCorners[1].Y - curRectCorners[3].Y))
						{
							if (left == 0 && rght == image.Width - 1 && lft == 0 && rt == image.Height - 1)
								//intersection coincides with image
								image.ClearBitmap();
							else //intersection is within image bounds
								image.FillRectangle(left, lft, rght, rt);
						}
						else
						{
							// Otherwise the polygon is filled row by row. Each row from lft to rt
							// collects two x values from the rasterized edges.
							var intersections = new int[rt - lft + 1][];

							for (var k = 0; k < curRectCorners.Length - 1; k++)
							{
								CalculateIntersections((int)curRectCorners[k].X, (int)curRectCorners[k].Y, (int)curRectCorners[k + 1].X, (int)curRectCorners[k + 1].Y, intersections, lft);
							}

							// Closes the polygon with the edge from the last corner back to the
							// first.
							CalculateIntersections((int)curRectCorners[curRectCorners.Length - 1].X, (int)curRectCorners[curRectCorners.Length - 1].Y, (int)curRectCorners[0].X, (int)curRectCorners[0].Y, intersections, lft);

							for (var j = 0; j < intersections.Length; j++)
							{
								if (intersections[j] != null)
								{
									image.FillScanline(intersections[j][0], intersections[j][1], j + lft);
								}
							}
						}
					}
				}
			}

			if (image != null)
			{
				if (addRedactOptions.IsRedactEnabled)
				{
					// With redaction enabled, the redacted data goes into a new stream with a copy
					// of the original dictionary, inserted under a fresh XObject name. Without it,
					// the original stream object receives the new data.
					PdfContentStreamContainer streamContainer = new PdfContentStreamContainer(addRedactOptions.Resources as PdfCosDictionaryContainer);
					imageObject = new PdfCosStream(new Dictionary<PdfCosName, PdfCosObject>(imageObject.InitialDictionary));
					imageName = new PdfCosName(streamContainer.InsertXObject(imageObject));
				}

				// Bilevel images are kept bilevel. Image-mask bytes are inverted before
				// re-encoding, and CCITT-filtered data is re-encoded as CCITT.
				if (image.IsImageMask || image.BitsPerComponent * image.ColorSpace.ColorComponentCount == 1)
				{
					if (image.IsImageMask)
					{
						//revert decoding
						byte[] newData = ((PdfImageStream) image.ImageStream).Strips[0];
						for (var i = 0; i < newData.Length; i++)
						{
							newData[i] = (byte)~newData[i];
						}
					}
					string imageFilters = imageObject.GetNameValue("/Filter", "");
					if (imageFilters.IndexOf("CCITT") != -1 || imageFilters.IndexOf("CCF") != -1)
					{
						var encoder = new CcittEncoder(image.Width, image.Height, image.ImageStream, true);
						imageObject.InternalStream = encoder.Encode();
						// A K of -1 selects pure two-dimensional (Group 4) coding. BlackIs1
						// matches the bit sense of the data given to the encoder.
						imageObject[PdfNames.Filter] = PdfNames.CCITTFaxDecode;

						var decodeParms = imageObject[PdfNames.DecodeParms] as PdfCosDictionary;
						if (decodeParms == null)
						{
							decodeParms = new PdfCosDictionary();

							// An array of decode parameters is collapsed into one dictionary,
							// keeping the first Columns and Height found in its entries.
							var decodeParmsArray = imageObject[PdfNames.DecodeParms] as PdfCosArray;
							if (decodeParmsArray != null)
							{
								var columns = -1;
								var lines = -1;
								for (var i = 0; i < decodeParmsArray.Length; i++)
								{
									var innerDecParms = decodeParmsArray[i] as PdfCosDictionary;
									if (innerDecParms != null)
									{
										if (columns == -1)
											columns = innerDecParms.GetInteger(PdfNames.Columns, -1);
										if (lines == -1)
											lines = innerDecParms.GetInteger(PdfNames.Height, -1);
									}
								}

								if (columns != -1)
									decodeParms[PdfNames.Columns] = new PdfCosNumber(columns);
								if (lines != -1)
									decodeParms[PdfNames.Height] = new PdfCosNumber(lines);
							}
							imageObject[PdfNames.DecodeParms] = decodeParms;
						}

						decodeParms[PdfNames.BlackIs1] = PdfCosBoolean.True;
						decodeParms[PdfNames.K] = new PdfCosNumber(-1);
						// Setting the entry to null clears any Predictor, which does not apply to
						// the new CCITT data.
						decodeParms[PdfNames.Predictor] = null;
					}
					else
					{
						// Every other image is re-encoded with Flate, and its old decode
						// parameters are dropped.
						imageObject.InternalStream = Filter.ApplyEncode(image.ImageStream);
						imageObject[PdfNames.Filter] = PdfNames.FlateDecode;
						imageObject[PdfNames.DecodeParms] = null;
					}
				}
				else
				{
					imageObject.InternalStream = Filter.ApplyEncode(image.ImageStream);
					imageObject[PdfNames.Filter] = PdfNames.FlateDecode;
					imageObject[PdfNames.DecodeParms] = null;
				}
			}

			return imageName;
		}

		/// <summary>
		/// Rasterizes one polygon edge between pixel points into per-row x values. cy is the first
		/// row of intersections. The first x written to a row creates [x, -1], and later edges
		/// overwrite index 1, so each filled row spans two edges.
		/// </summary>
		private void CalculateIntersections(int x0, int y0, int x1, int y1, int[][] intersections, int cy)
		{
			// The endpoints are swapped so the edge always runs downward in row order.
			if (y0 > y1)
			{
				var t = y0;
				y0 = y1;
				y1 = t;

				t = x0;
				x0 = x1;
				x1 = t;
			}

			int dx, dy, de, dex;

			dy = y1 - y0;
			dx = x1 - x0;
			int step = dx > 0 ? 1 : -1;

			// A horizontal edge records only its starting x on its own row.
			if (dy <= 0)
			{
				if (intersections[y0 - cy] == null)
				{
					intersections[y0 - cy] = new int[2];
					intersections[y0 - cy][0] = x0;
					intersections[y0 - cy][1] = -1;
				}
				else
				{
					intersections[y0 - cy][1] = x0;
				}
			}
			//vertical line
			else if ((dex = Math.Abs(dx)) == 0)
			{
				// The loops below write rows y0 through y1-1. Row y1 is left to the adjoining
				// edge.
				for (var i = dy; i > 0; i--)
				{
					if (intersections[y0 - cy + dy - i] == null)
					{
						intersections[y0 - cy + dy - i] = new int[2];
						intersections[y0 - cy + dy - i][0] = x0;
						intersections[y0 - cy + dy - i][1] = -1;
					}
					else
					{
						intersections[y0 - cy + dy - i][1] = x0;
					}
				}
			}
			//diagonal at 45 degree
			else if (dex == dy)
			{
				for (var i = dy; i > 0; i--)
				{
					if (intersections[y0 - cy + dy - i] == null)
					{
						intersections[y0 - cy + dy - i] = new int[2];
						intersections[y0 - cy + dy - i][0] = x0;
						intersections[y0 - cy + dy - i][1] = -1;
					}
					else
					{
						intersections[y0 - cy + dy - i][1] = x0;
					}

					x0 = x0 + step;
				}
			}
			//Y dominant
			else if (dy > dex)
			{
				// This is an integer error term as in Bresenham: it adds dex per row and steps x
				// when the term turns positive. With dx=2 and dy=4, the rows get x0, x0+1, x0+1,
				// x0+2.
				if (dx >= 0)
				{
					de = 0;
				}
				else
				{
					de = -dy + 1;
				}

				for (var i = dy; i > 0; i--)
				{
					if (intersections[y0 - cy + dy - i] == null)
					{
						intersections[y0 - cy + dy - i] = new int[2];
						intersections[y0 - cy + dy - i][0] = x0;
						intersections[y0 - cy + dy - i][1] = -1;
					}
					else
					{
						intersections[y0 - cy + dy - i][1] = x0;
					}

					if ((de += dex) > 0)
					{
						x0 = x0 + step;
						de -= dy;
					}
				}
			}
			//X dominant
			else
			{
				// Each row advances by the whole quotient, and the remainder accumulates in the
				// error term. With dx=7 and dy=2, the rows get x0 and x0+4.
				var xStep = dex / dy * step;
				int xRem;

				xRem = dex % dy;

				if (dx >= 0)
				{
					de = 0;
				}
				else
				{
					de = -dy + 1;
				}

				for (var i = dy; i > 0; i--)
				{
					if (intersections[y0 - cy + dy - i] == null)
					{
						intersections[y0 - cy + dy - i] = new int[2];
						intersections[y0 - cy + dy - i][0] = x0;
						intersections[y0 - cy + dy - i][1] = -1;
					}
					else
					{
						intersections[y0 - cy + dy - i][1] = x0;
					}

					x0 = x0 + xStep;

					if ((de += xRem) > 0)
					{
						x0 = x0 + step;
						de -= dy;
					}
				}
			}
		}


		private void RedactForm(PdfGraphicsState graphicsState, RedactSettings parsingSettings, PdfCosStream formObject, HashSet<PdfCosDictionary> ancestors)
		{
			// A form already on the ancestors chain is skipped, which stops a form that draws
			// itself from recursing without end.
			if (ancestors.Contains(formObject))
				return;

			ancestors.Add(formObject);

			PdfCosArray matrix = formObject[PdfNames.Matrix] as PdfCosArray;
			if (matrix != null)
			{
				PdfMatrix formMat = new PdfMatrix(matrix.AsDoubleArray());
				// The graphics state is copied before the form Matrix is applied, so the caller's
				// CTM stays unchanged.
				graphicsState = PdfGraphicsState.Create(graphicsState);
				graphicsState.CTM.Multiply(formMat);
			}

			var redactor = new PdfContentRedactor(new PdfFormXObject(formObject), graphicsState, workBuffer);
			var newParsingSettings = new RedactSettings(formObject);
			// The nested settings take every rectangle, color, type and cross-section flag from
			// the caller, so a form is redacted by the same areas as the page.
			newParsingSettings.RectsToRedact.AddRange(parsingSettings.RectsToRedact);
			newParsingSettings.RedactColors.AddRange(parsingSettings.RedactColors);
			newParsingSettings.RedactionTypes.AddRange(parsingSettings.RedactionTypes);
			newParsingSettings.UseCrossSection.AddRange(parsingSettings.UseCrossSection);
			newParsingSettings.IsRedactEnabled = parsingSettings.IsRedactEnabled;
			redactor.Context = newParsingSettings;

			redactor.OutputContentStream = new PdfBlockStream();

			redactor.ParseContent(formObject.DecodedStream, true, true, ancestors);
			redactor.OutputContentStream.Position = 0;
			// The rebuilt content replaces the form's stream in place, encoded with Flate and
			// without its old decode parameters.
			formObject[PdfNames.Filter] = PdfNames.FlateDecode;
			formObject[PdfNames.DecodeParms] = null;
			formObject.InternalStream = Filter.ApplyEncode(redactor.OutputContentStream);

			// The form is removed from ancestors afterward, so it is processed again when it is
			// drawn from another place.
			ancestors.Remove(formObject);
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public override void HandleEndParsing()
		{
			// Only runs when redaction is enabled, matching the points at which the two maps are
			// filled.
			if ((context as RedactSettings).IsRedactEnabled)
			{
				PdfCosDictionary contentStreamResources = contentStreamContainer.GetResources();

				if (contentStreamResources != null)
				{
					var xObjectResourcesDictionary = contentStreamResources[PdfNames.XObject] as PdfCosDictionary;
					if (xObjectResourcesDictionary != null)
					{
						foreach (KeyValuePair<PdfCosName, PdfCosName> kvp in m_XObjectResourcesMap)
						{
							// An old entry is removed only when no drawing kept it unchanged. If
							// /Im1 is drawn twice and only one drawing overlaps a rectangle, its
							// entry remains.
							if (!m_ProcessedXObjectResourcesMap.Contains(kvp.Key))
							{
								xObjectResourcesDictionary.RemoveItem(kvp.Key);
							}
						}
					}
				}
			}
		}
	}
}
