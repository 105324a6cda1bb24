/*
 * Rewrites a PDF content stream into outputStream while applying the redaction areas held by the
 * context. Most operators are copied byte for byte from the parsed source stream. Text-array
 * operators are rebuilt so that glyph runs inside text areas are replaced by position numbers.
 * Image XObjects are decoded, have pixels cleared and are re-encoded, and form XObjects are
 * redacted recursively by a nested LineContext. When the context's OpenStream flag is set, the
 * image branch records which names were replaced or kept, so HandleEndParsing can drop originals
 * that no placement still uses. The area lists ConnectVector, CleanServer, ResolveProject and
 * HideSolution are read by one shared index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
	/// <summary>
	/// Each instance writes to its own output stream and keeps its own image-name bookkeeping, so a
	/// nested form gets a fresh instance rather than sharing these fields.
	/// </summary>
	internal class LineContext : PackageContext
	{
		/// <summary>
		/// Scratch buffer for the chunked raw-copy loops; each Read moves at most 16384 bytes.
		/// </summary>
		private byte[] copyBuffer;
		/// <summary>
		/// Maps an image's original XObject name to the name of its redacted copy; filled only when
		/// the context's OpenStream flag is set.
		/// </summary>
		private Dictionary<PdfCosName, PdfCosName> replacedImageNames;
		/// <summary>
		/// Names of images drawn at least once with no area hitting them; HandleEndParsing keeps
		/// such originals even if another placement of the same image was replaced.
		/// </summary>
		private HashSet<PdfCosName> keptImageNames;
		/// <summary>
		/// Destination of the rewritten content; callers can swap it through NavigateTreeNode
		/// before parsing.
		/// </summary>
		private PdfBlockStream outputStream;


		/// <summary>
		/// Used for a top-level content stream; the other constructor takes a starting graphics
		/// state, which RedactForm uses so that a form inherits the caller's transform.
		/// </summary>
		internal LineContext(PdfContentStreamContainer container, byte[] buffer)
			: base(buffer)
		{
			SelectDomain(container);
			outputStream = new PdfBlockStream();
			copyBuffer = new byte[16384];
			replacedImageNames = new Dictionary<PdfCosName, PdfCosName>();
			keptImageNames = new HashSet<PdfCosName>();
		}

		internal LineContext(PdfContentStreamContainer container, PdfGraphicsState state, byte[] buffer)
			: base(container, state, -1, buffer)
		{
            outputStream = new PdfBlockStream();
			copyBuffer = new byte[16384];
			replacedImageNames = new Dictionary<PdfCosName, PdfCosName>();
			keptImageNames = new HashSet<PdfCosName>();

		}


        /// <summary>
        /// Exposes the output stream; RedactForm replaces it with a fresh stream, parses, then
        /// rewinds and compresses it.
        /// </summary>
        internal PdfBlockStream NavigateTreeNode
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
		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{


			// Computed before any base call; the BeginImage branch recomputes it from the stream
			// position reached after base handling.
			Int64 operatorLength = operatorEndIndex - operatorStartIndex;


            // Single-string text operators are left to the base handler and are not copied here.
            if (op == PdfContentStreamOperatorType.ShowText
                || op == PdfContentStreamOperatorType.ShowText3
                || op == PdfContentStreamOperatorType.ShowText4)
            {
                base.HandleOperator(op, doubleOperands, objectOperands, ancestors);
            }
            else if (op == PdfContentStreamOperatorType.ShowText2)
            {
                // The array operand is rebuilt with redacted runs removed and written in place of
                // the original bytes.
                WriteRedactedTextArray(graphicsState.Peek(), context as StreamConverter, objectOperands[0] as PdfCosArray);
            }
            else if (op == PdfContentStreamOperatorType.DisplayXObject)
            {
                var resourceDictionary = (context as StreamConverter).ConnectFile;
                var xobjectName = objectOperands[0] as PdfCosName;
                var xobject = PdfContentStreamContainer.NavigateTeltanex(resourceDictionary, PdfNames.XObject, xobjectName) as PdfCosStream;
                if (xobject != null)
                {
                    // Reads a string entry keyed by ShowStub(510), empty when absent, and compares
                    // it with two stub values to choose image or form handling.
                    string subtype = xobject.Change(ReferenceConverter.ShowStub(510), "");
                    if (subtype == ReferenceConverter.ShowStub(13389))
                    {
                        // RedactImage returns the original name when the image stays as it is or
                        // is edited in place, and otherwise the name of a new copy; the placement
                        // is re-emitted with whichever name comes back.
                        var redactedName = RedactImage(graphicsState.Peek(), context as PathTree, xobjectName, xobject);
                        NodeService.ShowStub(outputStream, redactedName.Value + ReferenceConverter.ShowStub(24312));
                        // Name bookkeeping is only needed when redacted images become new
                        // resources; HandleEndParsing uses it to drop originals.
                        if ((context as PathTree).OpenStream)
                        {
                            if (redactedName.Equals(xobjectName))
                            {
                                // Recorded so that an image redacted at one placement but drawn
                                // unchanged elsewhere keeps its original resource.
                                bool added = keptImageNames.Add(xobjectName);
                            }
                            else
                            {
                                // A later replacement of the same name overwrites the earlier
                                // entry; only the key is used at the end.
                                replacedImageNames[xobjectName] = redactedName;
                            }
                        }
                    }
                    else if (subtype == ReferenceConverter.ShowStub(14802))
                    {
                        // The form's stream is rewritten in place, so the operator is re-emitted
                        // with the original name.
                        RedactForm(graphicsState.Peek(), context as PathTree, xobject, ancestors);
                        NodeService.ShowStub(outputStream, xobjectName.Value + ReferenceConverter.ShowStub(24312));
                        return;
                    }

                }
            }
            else if (op == PdfContentStreamOperatorType.BeginImage)
            {

                // The base handler consumes the inline image, so the stream position afterwards
                // marks its end; the whole operator, image data included, is then copied
                // unchanged.
                base.HandleOperator(op, doubleOperands, objectOperands, ancestors);

                operatorEndIndex = previousLog.SortImage.Position;

                previousLog.SortImage.Position = operatorStartIndex;
                operatorLength = operatorEndIndex - operatorStartIndex;
                while (operatorLength > 0)
                {
                    int read = (int)Math.Min(operatorLength, copyBuffer.Length);
                    read = previousLog.SortImage.Read(copyBuffer, 0, read);

                    outputStream.Write(copyBuffer, 0, read);

                    operatorLength -= read;
                }
            }
            else
            {
                // All other operators pass through the base handler, then their original bytes
                // from operatorStartIndex are copied unchanged in chunks of up to
                // copyBuffer.Length.
                base.HandleOperator(op, doubleOperands, objectOperands, ancestors);

                previousLog.SortImage.Position = operatorStartIndex;
                while (operatorLength > 0)
                {
                    int read = (int)Math.Min(operatorLength, copyBuffer.Length);
                    read = previousLog.SortImage.Read(copyBuffer, 0, read);

                    outputStream.Write(copyBuffer, 0, read);

                    operatorLength -= read;
                }
            }


		}




		/// <summary>
		/// Takes one text string, redacts it as a one-element array, and writes it with the same
		/// array writer and trailing stub as WriteRedactedTextArray.
		/// </summary>
		protected internal override void RebuildCommand(PdfGraphicsState state, StreamConverter redactionContext, PdfCosString text, PdfContentStreamOperatorType operatorType, int index)
		{

			var listObjectOperands = new PdfCosArray(new PdfCosObject[] { text });
			var data = RedactTextOperands(state, redactionContext, listObjectOperands);

			if (data != null)
			{
				// ShowText4 also carries spacing, so the state's word and character spacing are
				// written as numbers, each followed by a stub string, and then the stub that
				// ShowText3 also writes.
				if (operatorType == PdfContentStreamOperatorType.ShowText4)
				{
					NodeService.ConnectPath(outputStream, new double[] { state.WordSpacing });
					NodeService.ShowStub(outputStream, ReferenceConverter.ShowStub(25074));
					NodeService.ConnectPath(outputStream, new double[] { state.CharacterSpacing });
					NodeService.ShowStub(outputStream, ReferenceConverter.ShowStub(25083));
					NodeService.ShowStub(outputStream, ReferenceConverter.ShowStub(25065));
				}
				else if (operatorType == PdfContentStreamOperatorType.ShowText3)
				{
					NodeService.ShowStub(outputStream, ReferenceConverter.ShowStub(25065));
				}

				// Serialises the array through ActivatorAttribute; the trailing stub string
				// follows it.
				var writer = new ActivatorAttribute(0, outputStream, new DialogOptions(), false);
				data.ExitDevice(writer, 0);

				NodeService.ShowStub(outputStream, ReferenceConverter.ShowStub(25092));
			}
			else
			{
				//不需要脱敏，把原始的Tj操作符输出
				previousLog.SortImage.Position = operatorStartIndex;
				long operatorLength = operatorEndIndex - operatorStartIndex;
				while (operatorLength > 0)
				{
					int read = (int)Math.Min(operatorLength, copyBuffer.Length);
					read = previousLog.SortImage.Read(copyBuffer, 0, read);

					outputStream.Write(copyBuffer, 0, read);

					operatorLength -= read;
				}
			}

		}

		/// <summary>
		/// Writes a leading stub, the array from RedactTextOperands and the trailing stub shared
		/// with RebuildCommand; the array is not null because RedactTextOperands returns either its
		/// input or a new array.
		/// </summary>
		private void WriteRedactedTextArray(PdfGraphicsState state, StreamConverter redactionContext, PdfCosArray operands)
		{
            NodeService.ShowStub(outputStream, ReferenceConverter.ShowStub(24582));
			var data = RedactTextOperands(state, redactionContext, operands);
			var writer = new ActivatorAttribute(0, outputStream, new DialogOptions(), false);
			data.ExitDevice(writer, 0);

            NodeService.ShowStub(outputStream, ReferenceConverter.ShowStub(25092));
		}



		/// <summary>
		/// Returns the operands unchanged unless the current font appears in both HideWindow and
		/// NavigateBuilder. Otherwise it builds a new array in which every glyph run inside a text
		/// redaction area is replaced by a number worth its width; numbers pass through and each
		/// string is split around its redacted runs.
		/// </summary>
		private PdfCosArray RedactTextOperands(
			PdfGraphicsState state, StreamConverter redactionContext, PdfCosArray operands)
		{
			var listObjectOperands = operands;
			var segmentsList = new List<int>();
			var searchContext = redactionContext as PathTree;
			if (state.FontDictionary != null)
			{
				if (redactionContext.HideWindow.ContainsKey(state.FontDictionary))
				{
					var font = redactionContext.HideWindow[state.FontDictionary];
                    List<PdfTextGlyph> list = new List<PdfTextGlyph>();
					double offset = 0;
					double spaceWidth = 0;
					int count = 0;

					// segmentsList holds pairs of (glyph count of a string, running total), and
					// the leading 0,0 pair puts the pair for the n-th string at index 2n+2.
					// Example: strings of 3 and 5 glyphs give 0,0,3,3,5,8.
					segmentsList.Add(0);
                    segmentsList.Add(0);
					for (int i = 0; i < operands.Length; i++)
					{
						var textOperand = operands[i] as PdfCosString;
						if (textOperand != null)
						{
							//调整下x位置
                            var glyphsInOperand = font.ConnectPath(textOperand.BinaryValue);
							for (int j = 0; j < glyphsInOperand.Count; j++)
							{
                                // Each glyph's first corner X is set to the sum of the array
                                // numbers seen before this string.
                                glyphsInOperand[j].GlyphCorners[0].X = offset;
							}
							spaceWidth = 0;

							list.AddRange(glyphsInOperand);
							count += (int)glyphsInOperand.Count;

                            segmentsList.Add((int)glyphsInOperand.Count);
                            segmentsList.Add(count);
						}
						else
						{
							var numberOperand = operands[i] as PdfCosNumber;
							if (numberOperand != null)
							{
								offset += numberOperand.Value;
								spaceWidth += numberOperand.Value;
							}
						}
					}

					// The text matrix is combined with the CTM, and its Y scale turns the font
					// size into the size passed to OpenStream.
					var textMatrix = new PdfMatrix(state.CTM);
					textMatrix.Multiply(state.Tm);

					double fontSizeX;
					double fontSizeY;
					textMatrix.GetScaleFactor(out fontSizeX, out fontSizeY);

					var textFragment = new PdfTextFragment(contentStreamContainer);

					textFragment.FontSize = state.FontSize;
                    textFragment.Glyphs = new PdfTextGlyphCollection(list);

					if (redactionContext.NavigateBuilder.ContainsKey(state.FontDictionary))
					{
						var fontMetrics = redactionContext.NavigateBuilder[state.FontDictionary];
						var wordSpacing = fontMetrics.SpaceWidth;
						// A zero space width, or the invisible rendering mode, falls back to 128.
						if (wordSpacing == 0 || state.TextRenderingMode == PdfTextRenderingMode.NoFillNoStrokeText)
						{
							wordSpacing = 128;
						}


						textFragment.OpenStream(state.FontSize * fontSizeY, wordSpacing);

						EditTextFile(textFragment, state, fontMetrics, wordSpacing, null);


						// Walks backwards so that removing a glyph does not shift the indices
						// still to be checked.
						for (int i = textFragment.Glyphs.Count - 1; i >= 0; i--)
						{
							if (textFragment.Glyphs[i].RemoveStream)
							{
								textFragment.Glyphs.ShowStub(i);
							}
						}

						int glyphIndexOffset = 0;
						var segmentsReductOperations = new List<List<int>>();
                        // For each string, collects runs of glyph indices (relative to that
                        // string) hit by any area flagged for text; HideSolution decides whether
                        // FindVector or SortImage is the test. The break stops at the first
                        // hitting area, so a glyph counts once. Example: hits at glyphs 1, 2 and 4
                        // give runs 1,2,4,1.
                        for (int i = 2; i < segmentsList.Count; i += 2)
						{
							var segments = new List<int>();
							segmentsReductOperations.Add(segments);

                            for (int j = glyphIndexOffset; j < segmentsList[i] + glyphIndexOffset; j++)
							{
                                for (int k = 0; k < searchContext.ConnectVector.Count; k++)
                                {
                                    if ((searchContext.ResolveProject[k] & PdfContentRedactType.Text) != 0)
                                    {
                                        if ((searchContext.HideSolution[k] && DomainScope.FindVector(searchContext.ConnectVector[k], list[j].GlyphCorners)) ||
                                            (!searchContext.HideSolution[k] && DomainScope.SortImage(searchContext.ConnectVector[k], list[j].GlyphCorners)))
                                        {
                                            if (segments.Count == 0)
                                            {
                                                segments.Add(j - glyphIndexOffset);
                                                segments.Add(1);
                                                break;
                                            }
                                            else
                                            {
                                                int index = segments.Count;
                                                // Extends the last run when this glyph directly
                                                // follows it; otherwise a new run starts.
                                                if (segments[index - 2] + segments[index - 1] == j - glyphIndexOffset)
                                                {
                                                    segments[index - 1]++;
                                                    break;
                                                }
                                                else
                                                {
                                                    segments.Add(j - glyphIndexOffset);
                                                    segments.Add(1);
                                                    break;
                                                }
                                            }
                                        }
                                    }
								}
							}
                            // glyphIndexOffset becomes the global index in list of the next
                            // string's first glyph.
                            glyphIndexOffset += segmentsList[i];
						}

						listObjectOperands = new PdfCosArray();

                        // Reused below as the string-operand counter, while stringOperandIndex
                        // tracks the current string's first glyph in list.
                        glyphIndexOffset = 0;
						int stringOperandIndex = 0;
						for (int i = 0; i < operands.Length; i++)
						{
							if (operands[i].Type == PdfCosObjectType.Number)
							{
								listObjectOperands.Add(operands[i]);
							}
							else if (operands[i].Type == PdfCosObjectType.String)
							{
								//处理脱敏
								var segments = segmentsReductOperations[glyphIndexOffset];

								// Strings with no hits are kept as the original object.
								if (segments.Count > 0)
								{
									PdfCosString cosString = null;

									var array = new List<byte>();
                                    double width = 0;

                                    int startRedact = 0;
									for (int j = 0; j < segments.Count; j += 2)
									{
										int index = segments[j];
										int length = segments[j + 1];

										array.Clear();
                                        // Bytes of the unredacted glyphs before this run: each
                                        // glyph's RegisterSymbol is written big-endian over
                                        // SearchGroup bytes, so SearchGroup 2 and value 0x0102
                                        // give bytes 0x01, 0x02.
                                        for (int k = startRedact + stringOperandIndex; k < index + stringOperandIndex; k++)
										{
											int shift = (list[k].SearchGroup - 1) * 8;
											for (int l = 0; l < list[k].SearchGroup; l++)
											{
												array.Add((byte)((list[k].RegisterSymbol >> shift) & 0xFF));
												shift -= 8;
											}
										}

										if (array.Count > 0)
										{
											cosString = new PdfCosString();
											cosString.BinaryValue = array.ToArray();
											listObjectOperands.Add(cosString);
										}

                                        width = 0;
                                        // Sums the hidden glyphs' widths so that one number stands
                                        // in their place.
                                        for (int k = index + stringOperandIndex; k < index + length + stringOperandIndex; k++)
										{
											width += list[k].Width;
										}
										if (width > 0)
										{
											// In a PDF text array a number moves the next glyph
											// back by that many thousandths of the font size, so a
											// negative value advances by the hidden width.
											// Example: width 6 with TransformedFontSize 12 gives
											// -500.
											var numberOperand = new PdfCosNumber(width * -1000 / Math.Abs(textFragment.TransformedFontSize));
											listObjectOperands.Add(numberOperand);
										}

                                        // The next kept stretch starts after this run.
                                        startRedact = index + length;
									}

                                    width = 0;
									array.Clear();
                                    // Emits the kept glyphs after the last run, up to the string's
                                    // glyph count read from segmentsList.
                                    for (int k = startRedact + stringOperandIndex; k < segmentsList[2 * (glyphIndexOffset + 1)] + stringOperandIndex; k++)
									{
										int shift = (list[k].SearchGroup - 1) * 8;
										for (int l = 0; l < list[k].SearchGroup; l++)
										{
											array.Add((byte)((list[k].RegisterSymbol >> shift) & 0xFF));
											shift -= 8;
										}
									}
									if (array.Count > 0)
									{
										cosString = new PdfCosString();
										cosString.BinaryValue = array.ToArray();
										listObjectOperands.Add(cosString);
									}
								}
								else
								{
									listObjectOperands.Add(operands[i]);
								}
                                // Advances past this string's glyphs in list.
                                stringOperandIndex += (int)segmentsList[2 * (glyphIndexOffset + 1)];
								glyphIndexOffset++;
							}
						}
					}
				}
			}
			return listObjectOperands;
		}

		/// <summary>
		/// Finds which image-flagged areas cover this image placement and clears those pixels. It
		/// returns the original name, or, when OpenStream is set and a change was made, the name of
		/// a new resource holding the edited copy.
		/// </summary>
		private PdfCosName RedactImage(
			PdfGraphicsState state, PathTree redactionContext,
			PdfCosName xobjectName, PdfCosStream xobject)
		{
			// PDF images fill the unit square of user space, so this square mapped by the CTM is
			// the image's placed quadrilateral.
			var points = new PdfPoint[]
			{
				new PdfPoint(0, 0),
				new PdfPoint(1, 0),
				new PdfPoint(1, 1),
				new PdfPoint(0, 1)
			}
				;

			state.CTM.TransformPoints(points);

			PdfVisualImage imageRenderer = null;

			for (int i = 0; i < redactionContext.ConnectVector.Count; i++)
			{
				if ((redactionContext.ResolveProject[i] & PdfContentRedactType.Image) != 0)
				{
					// When FindVector returns points for this area, they are mapped back to image
					// unit space by the inverse CTM.
					var pointsInside = redactionContext.ConnectVector[i].FindVector(points);
					if (pointsInside != null && pointsInside.Length > 0)
					{
						state.CTM.InverseTransformPoints(pointsInside);
						if (imageRenderer == null)
						{
                            // Decoded once and reused, so later areas add to the pixels that
                            // earlier ones already changed.
                            imageRenderer = PdfImageDecoder.PrintForm(xobject);
						}
                        imageRenderer.RebuildActivity(redactionContext.CleanServer[i]);
						int lineTop = imageRenderer.Height - 1;
						int lineBottom = 0;
                        int columnLeft = imageRenderer.Width - 1;
						int columnRight = 0;
						for (int j = 0; j < pointsInside.Length; j++)
						{
							// Unit coordinates become pixel indices, rounded and clamped, with Y
							// flipped because row 0 is the top. Example: width 101 and X 0.5 give
							// column 50; height 201 and Y 0.25 give row 150.
							pointsInside[j].X = (int)(pointsInside[j].X * (imageRenderer.Width - 1) + 0.5);
							pointsInside[j].X = pointsInside[j].X < 0 ? 0 : (pointsInside[j].X > imageRenderer.Width - 1 ? imageRenderer.Width - 1 : pointsInside[j].X);
							pointsInside[j].Y = (int)((1 - pointsInside[j].Y) * (imageRenderer.Height - 1) + 0.5);
							pointsInside[j].Y = pointsInside[j].Y < 0 ? 0 : (pointsInside[j].Y > imageRenderer.Height - 1 ? imageRenderer.Height - 1 : pointsInside[j].Y);

							// Tracks the pixel bounding box of the points; the start values are
							// inverted so that the first point sets them.
							if (pointsInside[j].X < columnLeft)
							{
								columnLeft = (int)pointsInside[j].X;
							}
							if (pointsInside[j].X > columnRight)
							{
								columnRight = (int)pointsInside[j].X;
							}
							if (pointsInside[j].Y < lineTop)
							{
								lineTop = (int)pointsInside[j].Y;
							}
							if (pointsInside[j].Y > lineBottom)
							{
								lineBottom = (int)pointsInside[j].Y;
							}
						}
						// Four points whose diagonals have equal X and Y spans take a short path:
						// a box covering every pixel goes to SelectImage, and anything smaller
						// goes to SelectVector with the bounding box.
						if (pointsInside.Length == 4)
						{
							if (Math.Abs(pointsInside[0].X - pointsInside[2].X) == Math.Abs(pointsInside[1].X - pointsInside[3].X))
							{
								if (Math.Abs(pointsInside[0].Y - pointsInside[2].Y) == Math.Abs(pointsInside[1].Y - pointsInside[3].Y))
								{
									if (columnLeft == 0 && columnRight == imageRenderer.Width - 1 && lineTop == 0 && lineBottom == imageRenderer.Height - 1)
									{
										//全图
										imageRenderer.SelectImage();
										continue;
									}
									else
									{
                                        imageRenderer.SelectVector(columnLeft, lineTop, columnRight, lineBottom);
										continue;
									}
								}
							}
						}
                        // Other shapes are filled row by row: one slot per row from lineTop to
                        // lineBottom, filled by walking each edge, including the closing one from
                        // the last point back to the first.
                        var lineScopeContext = new int[lineBottom - lineTop + 1][];
						for (int j = 0; j < pointsInside.Length - 1; j++)
						{
							DrawLineExtrem((int)pointsInside[j].X, (int)pointsInside[j].Y,
								(int)pointsInside[j + 1].X, (int)pointsInside[j + 1].Y, lineScopeContext, lineTop);
						}
						DrawLineExtrem((int)pointsInside[pointsInside.Length - 1].X, (int)pointsInside[pointsInside.Length - 1].Y,
							(int)pointsInside[0].X, (int)pointsInside[0].Y, lineScopeContext, lineTop);

						for (int j = 0; j < lineScopeContext.Length; j++)
						{
							// Rows that no edge crossed stay null; slot 1 can still be -1 when
							// only one edge reached the row.
							if (lineScopeContext[j] != null)
							{
								// j is line index
								imageRenderer.ClearPane(lineScopeContext[j][0], lineScopeContext[j][1], (int)(j + lineTop));
							}
						}

					}
				}
			}

			if (imageRenderer != null)
			{
				if (redactionContext.OpenStream)
				{
					// With OpenStream set, the edit goes into a new stream built from a copy of
					// the dictionary and registered in the parent resources by FreeToolbox, so the
					// original image object's data is not changed.
					var parentContentStreamContainer = new PdfContentStreamContainer(redactionContext.ConnectFile as PdfCosDictionaryContainer);
					xobject = new PdfCosStream(new Dictionary<PdfCosName, PdfCosObject>(xobject.FormatFunction));
					// The new image gets its own decode parameters so the original keeps its own.
					var sharedParms = xobject[PdfNames.DecodeParms] as PdfCosDictionary;
					if (sharedParms != null)
					{
						xobject[PdfNames.DecodeParms] = new PdfCosDictionary(new Dictionary<PdfCosName, PdfCosObject>(sharedParms.FormatFunction));
					}
					xobjectName = new PdfCosName(parentContentStreamContainer.FreeToolbox(xobject));
				}

				// Image masks and images with one bit per pixel are re-encoded as one-bit data.
				if (imageRenderer.IsImageMask || ((imageRenderer.BitsPerComponent * imageRenderer.ColorSpace.ColorComponentCount) == 1))
				{
					if (imageRenderer.IsImageMask)
					{
						//需要反转一下bit
						var buffer = (imageRenderer.ImageStream as PdfImageStream).Strips[0];
						for (int i = 0; i < buffer.Length; i++)
						{
							buffer[i] = (byte)~buffer[i];
						}
					}

					// When the Filter entry's text contains either stub value, the image is
					// re-encoded with CcittEncoder; other one-bit images go to Flate.
					string filters = xobject.Change(ReferenceConverter.ShowStub(25099), "");
					if (filters.IndexOf(ReferenceConverter.ShowStub(25114)) != -1 || filters.IndexOf(ReferenceConverter.ShowStub(25125)) != -1)
					{

						var ccittEncoder = new CcittEncoder(imageRenderer.Width, imageRenderer.Height, imageRenderer.ImageStream, true);
						xobject.InternalStream = ccittEncoder.Encode();

						xobject[PdfNames.Filter] = PdfNames.CCITTFaxDecode;

						var decodeParms = xobject[PdfNames.DecodeParms] as PdfCosDictionary;

						// If DecodeParms is not a dictionary, a new one is made; from an array of
						// dictionaries, the first Columns and Height values found are carried
						// over.
						if (decodeParms == null)
						{
							decodeParms = new PdfCosDictionary();

							var decodeParmsArray = xobject[PdfNames.DecodeParms] as PdfCosArray;
							if (decodeParmsArray != null)
							{
								int Columns = -1;
								int Rows = -1;
								for (int i = 0; i < decodeParmsArray.Length; i++)
								{
									var decodeParmsTemp = decodeParmsArray[i] as PdfCosDictionary;
									if (decodeParmsTemp != null)
									{
										if (Columns == -1)
										{
											Columns = decodeParmsTemp.PrintAddin(PdfNames.Columns, -1);
										}
										if (Rows == -1)
										{
											Rows = decodeParmsTemp.PrintAddin(PdfNames.Height, -1);
										}
									}
								}
								if (Columns != -1)
								{
									decodeParms[PdfNames.Columns] = new PdfCosNumber(Columns);
								}
								if (Rows != -1)
								{
									decodeParms[PdfNames.Height] = new PdfCosNumber(Rows);
								}
							}
							xobject[PdfNames.DecodeParms] = decodeParms;

						}

						// BlackIs1 is set and K becomes -1, which in CCITTFaxDecode means pure
						// two-dimensional coding; any Predictor entry is cleared.
						decodeParms[PdfNames.BlackIs1] = PdfCosBoolean.True;
						decodeParms[PdfNames.K] = new PdfCosNumber(-1);

						decodeParms[PdfNames.Predictor] = null;
					}
					else
					{

						// Flate-compresses the decoded pixels and drops the old decode parameters.
						xobject.InternalStream = Filter.HideCommand(imageRenderer.ImageStream);
						xobject[PdfNames.Filter] = PdfNames.FlateDecode;
						xobject[PdfNames.DecodeParms] = null;
					}
				}
				else
				{
					// Images with more than one bit per pixel are stored the same way,
					// Flate-compressed with no parameters.
					xobject.InternalStream = Filter.HideCommand(imageRenderer.ImageStream);
					xobject[PdfNames.Filter] = PdfNames.FlateDecode;
					xobject[PdfNames.DecodeParms] = null;
				}


			}

			// The original name, unless a new resource was created above.
			return xobjectName;
		}

		/// <summary>
		/// Rasterises the edge from (x0,y0) to (x1,y1) into per-row slots offset by firstLineIndex:
		/// the first visit to a row stores [x, -1], and a later visit overwrites slot 1 with x.
		/// Non-horizontal edges cover the rows from the lower Y up to but not including the higher
		/// Y; a horizontal edge records only its start point.
		/// </summary>
		private void DrawLineExtrem(int x0, int y0, int x1, int y1, int[][] arrayToFill, int firstLineIndex)
		{
			//Bresenham

			if (y0 > y1)
			{
				// Endpoints are swapped so that Y increases along the walk.
				int temp = y0;
				y0 = y1;
				y1 = temp;
				temp = x0;
				x0 = x1;
				x1 = temp;
			}

			// Determine drawing direction and length
			int dX, dX1;

			if ((dX = x1 - x0) > 0)
			{
				dX1 = 1;
			}
			else
			{
				dX1 = -1;
			}

			int dY;

			// After the swap dY is never negative, so this branch handles the horizontal edge.
			if ((dY = y1 - y0) <= 0)
			{

				if (arrayToFill[y1 - firstLineIndex] == null)
				{
					arrayToFill[y1 - firstLineIndex] = new int[2];
					arrayToFill[y1 - firstLineIndex][0] = x0;
					arrayToFill[y1 - firstLineIndex][1] = -1;
				}
				else
				{
					arrayToFill[y1 - firstLineIndex][1] = x0;
				}
				return; //one point
			}

			//Draw trough out lines
			int dXa;

			if ((dXa = Math.Abs(dX)) == 0)
			{
				//vertical line
				for (int i = dY; i > 0; i--)
				{
					if (arrayToFill[y0 - firstLineIndex + dY - i] == null)
					{
						arrayToFill[y0 - firstLineIndex + dY - i] = new int[2];
						arrayToFill[y0 - firstLineIndex + dY - i][0] = x0;
						arrayToFill[y0 - firstLineIndex + dY - i][1] = -1;
					}
					else
					{
						arrayToFill[y0 - firstLineIndex + dY - i][1] = x0;
					}
				}
				return;
			}
			if (dXa == dY)
			{
				//diagonal line.
				for (int i = dY; i > 0; i--)
				{
					if (arrayToFill[y0 - firstLineIndex + dY - i] == null)
					{
						arrayToFill[y0 - firstLineIndex + dY - i] = new int[2];
						arrayToFill[y0 - firstLineIndex + dY - i][0] = x0;
						arrayToFill[y0 - firstLineIndex + dY - i][1] = -1;
					}
					else
					{
						arrayToFill[y0 - firstLineIndex + dY - i][1] = x0;
					}
					x0 += dX1;
				}
				return;
			}

			int error;
			// Steep edge: X moves at most one pixel per row, stepping when the accumulated error
			// turns positive; a leftward edge starts the error at -dY+1.
			if (dY > dXa)
			{

				if (dX >= 0)
				{
					error = 0;
				}
				else
				{
					error = -dY + 1;
				}
				for (int i = dY; i > 0; i--)
				{
					if (arrayToFill[y0 - firstLineIndex + dY - i] == null)
					{
						arrayToFill[y0 - firstLineIndex + dY - i] = new int[2];
						arrayToFill[y0 - firstLineIndex + dY - i][0] = x0;
						arrayToFill[y0 - firstLineIndex + dY - i][1] = -1;
					}
					else
					{
						arrayToFill[y0 - firstLineIndex + dY - i][1] = x0;
					}

					if ((error = error + dXa) > 0)
					{
						x0 += dX1;
						error -= dY;
					}
				}
			}
			else
			{
				// Shallow edge: X moves dXa/dY whole pixels per row, plus one more whenever the
				// remainder accumulates past zero. Example: (0,0) to (7,2) gives dx 3 and dy 1,
				// recording X 0 on row 0 and X 4 on row 1.
				int dx = dXa / dY * dX1; // whole pixel to move on x axis
				int dy = dXa % dY; // fractional part to move on x axis

				if (dX >= 0)
				{
					error = 0;
				}
				else
				{
					error = -dY + 1;
				}
				for (int i = dY; i > 0; i--)
				{
					if (arrayToFill[y0 - firstLineIndex + dY - i] == null)
					{
						arrayToFill[y0 - firstLineIndex + dY - i] = new int[2];
						arrayToFill[y0 - firstLineIndex + dY - i][0] = x0;
						arrayToFill[y0 - firstLineIndex + dY - i][1] = -1;
					}
					else
					{
						arrayToFill[y0 - firstLineIndex + dY - i][1] = x0;
					}

					//skip whole pixel
					x0 += dx;

					//skip fractional pixel
					if ((error += dy) > 0)
					{
						x0 += dX1;
						error -= dY;
					}
				}
			}
		}

		/// <summary>
		/// Redacts a form XObject by parsing its content with a nested LineContext and storing the
		/// compressed result back into the same stream object. The visited set stops a form already
		/// on the current path from being entered again, and the form is removed on exit so other
		/// branches can still process it.
		/// </summary>
		private void RedactForm(PdfGraphicsState state, PathTree redactionContext, PdfCosStream xobject, HashSet<PdfCosDictionary> visited)
		{
            if (visited.Contains(xobject))
            {
                return;
            }

            bool added = visited.Add(xobject);

            // A form Matrix is concatenated onto the CTM of a state created from the current one,
            // so the nested content is tested in the same coordinates as the caller's areas.
            var matrix = xobject[PdfNames.Matrix] as PdfCosArray;
            PdfMatrix matrixOfForm;
            if (matrix != null)
            {
                matrixOfForm = new PdfMatrix(matrix.SelectNetwork());

                state = PdfGraphicsState.Create(state);
                state.CTM.Multiply(matrixOfForm);
            }

            var formRedactor = new LineContext(new PdfFormXObject(xobject), state, this.workBuffer);
            
            // The nested context gets the same four area lists, kept index-aligned, and the same
            // OpenStream flag.
            var formContext = new PathTree(xobject);
			formContext.ConnectVector.AddRange(redactionContext.ConnectVector);
			formContext.CleanServer.AddRange(redactionContext.CleanServer);
            formContext.ResolveProject.AddRange(redactionContext.ResolveProject);
			formContext.HideSolution.AddRange(redactionContext.HideSolution);
			formContext.OpenStream = redactionContext.OpenStream;
			
			formRedactor.Context = formContext;
			formRedactor.NavigateTreeNode = new PdfBlockStream();

			// visited is passed on so that forms nested inside this one see the same cycle guard.
			formRedactor.ParseContent(xobject.DecodedStream, true, true, visited);

            formRedactor.NavigateTreeNode.Position = 0;

			// The rewritten content is stored Flate-compressed with no parameters, whatever filter
			// it had before.
			xobject[PdfNames.Filter] = PdfNames.FlateDecode;
			xobject[PdfNames.DecodeParms] = null;

            xobject.InternalStream = Filter.HideCommand(formRedactor.NavigateTreeNode);
            bool removed = visited.Remove(xobject);
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override void HandleEndParsing()
		{
			// Runs only when redacted images became new resources: each replaced original that was
			// not drawn unchanged anywhere on this content is removed from the XObject dictionary
			// through ProcessMenuItem. Example: an image hit at one placement and untouched at
			// another stays.
			if ((context as PathTree).OpenStream)
			{
				var pageResources = contentStreamContainer.ReplaceComponent();
				if (pageResources != null)
				{
					var xobjectDictionary = pageResources[PdfNames.XObject] as PdfCosDictionary;
					if (xobjectDictionary != null)
					{
						foreach (var kvp in replacedImageNames)
						{
							if (!keptImageNames.Contains(kvp.Key))
							{
								xobjectDictionary.ProcessMenuItem(kvp.Key);
							}
						}
					}
				}
			}
		}

	}
}
