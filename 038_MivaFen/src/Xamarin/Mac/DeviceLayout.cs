/*
 * Rewrites a PDF content stream operator by operator into a new block stream, dropping content
 * that falls inside the redaction areas held by the ReferenceInvoker context. Operators that need
 * no change are copied byte for byte from the source stream, between operatorStartIndex and
 * operatorEndIndex. Text-showing operators are re-emitted as TJ arrays in which redacted glyphs
 * become spacing. Image XObjects have their redacted pixels cleared and are re-encoded, and form
 * XObjects are redacted recursively by a nested DeviceLayout. HandleEndParsing reads the image
 * names collected while operators were handled, so it must run after parsing.
 */
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;
using MivaFen.Imaging;
using MivaFen.Redaction;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace MivaFen.Xamarin.Mac
{
	/// <summary>
	/// Context is cast to ReferenceInvoker in several places, so a context of any other type fails
	/// with an invalid cast as soon as an image, form or end of parsing is handled.
	/// </summary>
	internal class DeviceLayout : EditorSet
	{
		PdfBlockStream _contentStream;
		/// <summary>
		/// Holds 16 KiB; every verbatim copy of operator bytes is done in chunks of at most this
		/// size.
		/// </summary>
		byte[] buffer = new byte[1024 * 16];
		/// <summary>
		/// Maps an original image resource name to the new name its redacted copy was saved under;
		/// it is only filled when OpenDisk is set.
		/// </summary>
		Dictionary<PdfCosName, PdfCosName> modifiedImages = new Dictionary<PdfCosName, PdfCosName>();
		/// <summary>
		/// Names that were drawn under their own, unchanged name; HandleEndParsing never passes
		/// these to ExtractTeltanex, because the content still refers to them.
		/// </summary>
		HashSet<PdfCosName> removeImages = new HashSet<PdfCosName>();

		internal DeviceLayout(PdfContentStreamContainer contentStreamContainer, byte[] workBuffer)
			: base(workBuffer)
		{
			ResolveEditor(contentStreamContainer);
			// The output starts empty; RedactForm replaces it through ContentStream before parsing
			// a form.
			_contentStream = new PdfBlockStream();
		}

		internal DeviceLayout(PdfContentStreamContainer contentStreamContainer, PdfGraphicsState initialGraphicsState, byte[] workBuffer)
			: base(contentStreamContainer, initialGraphicsState, -1, workBuffer)
		{
			_contentStream = new PdfBlockStream();
		}

		internal PdfBlockStream ContentStream
		{
			get
			{
				return _contentStream;
			}
			set
			{
				_contentStream = value;
			}
		}

		/// <summary>
		/// length is taken before the base call because BeginImage moves the end index and has to
		/// recompute it, while all other pass-through operators rely on the original range.
		/// </summary>
		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{
			long length = operatorEndIndex - operatorStartIndex;

			// The base handler is trusted to route these single-string operators to EnableImage,
			// which does the writing, so nothing is copied here.
			if (op == PdfContentStreamOperatorType.ShowText || op == PdfContentStreamOperatorType.ShowText3 || op == PdfContentStreamOperatorType.ShowText4)
			{
				base.HandleOperator(op, doubleOperands, objectOperands, ancestors);
				return;
			}
			else if (op == PdfContentStreamOperatorType.ShowText2)
			{
				// TJ arrays are rebuilt directly, with the glyphs inside redaction areas taken
				// out.
				HandleText(graphicsState.Peek(), (EditorScope)context, (PdfCosArray)objectOperands[0]);
				return;
			}
			else if (op == PdfContentStreamOperatorType.DisplayXObject)
			{
				// The XObject is looked up in the resources held by the context rather than in the
				// container, so nested forms see their own resources.
				PdfCosDictionary resources = ((EditorScope)context).DisableNetwork;
				PdfCosName imageName = (PdfCosName)objectOperands[0];
				PdfCosStream imageStream = PdfContentStreamContainer.IncreasePane(resources, PdfNames.XObject, imageName) as PdfCosStream;

				// When the name resolves to no stream, or to a subtype other than Image or Form,
				// nothing is written, so that Do is left out of the output.
				if (imageStream != null)
				{
					string subtype = imageStream.ExitReference(PdfNames.Subtype, "");

					if (subtype == PdfNames.Image)
					{
						PdfCosName modifiedImageName = RedactImage(graphicsState.Peek(), (ReferenceInvoker)context, imageName, imageStream);
						// RedactImage returns the original name when the image was left alone or
						// was changed in place, and a new name only when a copy was stored.
						OutlineSettings.ReplaceView(_contentStream, modifiedImageName.Value + " Do");

						if (((ReferenceInvoker)context).OpenDisk)
						{
							// Equal names mean the original XObject is still referenced and must
							// stay; a different name means the original may be cleared at the end
							// unless it is also drawn elsewhere.
							if (modifiedImageName.Equals(imageName))
							{
								removeImages.Add(imageName);
							}
							else
							{
								modifiedImages[imageName] = modifiedImageName;
							}
						}
					}
					else if (subtype == PdfNames.Form)
					{
						// The form stream is rewritten in place, so the same resource name is
						// emitted again.
						RedactForm(graphicsState.Peek(), (ReferenceInvoker)context, imageStream, ancestors);
						OutlineSettings.ReplaceView(_contentStream, imageName.Value + " Do");
					}
				}

				return;
			}
			else if (op == PdfContentStreamOperatorType.BeginImage)
			{
				base.HandleOperator(op, doubleOperands, objectOperands, ancestors);
				// The base handler reads past the inline image data, so the real end of the
				// operator is wherever the source stream stands afterwards.
				operatorEndIndex = nextUrl.DisposeAssistant.Position;

				// The source is rewound so the whole BI ... ID ... EI block, data included, is
				// copied unchanged.
				nextUrl.DisposeAssistant.Position = operatorStartIndex;
				length = operatorEndIndex - operatorStartIndex;

				while (length > 0)
				{
					int toCopy = (int)Math.Min(length, buffer.Length);
					// Read may return fewer bytes than asked for; only the count actually read is
					// written and subtracted.
					toCopy = nextUrl.DisposeAssistant.Read(buffer, 0, toCopy);
					_contentStream.Write(buffer, 0, toCopy);
					length -= toCopy;
				}

				return;
			}

			base.HandleOperator(op, doubleOperands, objectOperands, ancestors);

			// Every other operator is reproduced exactly: the stream is rewound to the operator
			// start and its original bytes are copied, after the base handler has updated the
			// graphics state.
			nextUrl.DisposeAssistant.Position = operatorStartIndex;

			while (length > 0)
			{
				int toCopy = (int)Math.Min(length, buffer.Length);
				toCopy = nextUrl.DisposeAssistant.Read(buffer, 0, toCopy);
				_contentStream.Write(buffer, 0, toCopy);
				length -= toCopy;
			}
		}

		/// <summary>
		/// Handles a single string shown by ShowText, ShowText3 or ShowText4 by wrapping it in a
		/// one-element array, so the same TJ rebuilding used for arrays applies.
		/// </summary>
		protected internal override void EnableImage(PdfGraphicsState graphicsState, EditorScope context, PdfCosString image, PdfContentStreamOperatorType operatorType, int maskWidth)
		{
			PdfCosArray imageOperands = new PdfCosArray(new PdfCosObject[] { image });
			PdfCosArray filteredOperands = RedactArgs(graphicsState, context, imageOperands);

			if (filteredOperands != null)
			{
				// A TJ cannot move to the next line by itself, so the line move that ShowText3
				// implies is written explicitly as T* first.
				if (operatorType == PdfContentStreamOperatorType.ShowText3)
				{
					OutlineSettings.ReplaceView(_contentStream, "\r\nT*\r\n");
				}
				else if (operatorType == PdfContentStreamOperatorType.ShowText4)
				{
					// For ShowText4, the word and character spacing already held in the graphics
					// state are written back with Tw and Tc, then T*, so the TJ that follows draws
					// as the original operator did.
					OutlineSettings.SplitAddin(_contentStream, new double[] { graphicsState.WordSpacing });
					OutlineSettings.ReplaceView(_contentStream, " Tw ");

					OutlineSettings.SplitAddin(_contentStream, new double[] { graphicsState.CharacterSpacing });
					OutlineSettings.ReplaceView(_contentStream, " Tc ");

					OutlineSettings.ReplaceView(_contentStream, "T*\r\n");
				}

				OutlineSettings.ReplaceView(_contentStream, "[");
				ActivatorTable filteringContentStreamVisitor = new ActivatorTable(0, _contentStream, new ReferenceDesigner(), false);
				filteredOperands.RegisterGroup(filteringContentStreamVisitor, 0);
				OutlineSettings.ReplaceView(_contentStream, "] TJ ");
				return;
			}
			// This fallback copies the original operator bytes; it is reached only if RedactArgs
			// returns null.
			nextUrl.DisposeAssistant.Position = operatorStartIndex;

			long length = operatorEndIndex - operatorStartIndex;

			while (length > 0)
			{
				int toCopy = (int)Math.Min(length, buffer.Length);
				toCopy = nextUrl.DisposeAssistant.Read(buffer, 0, toCopy);
				_contentStream.Write(buffer, 0, toCopy);
				length -= toCopy;
			}
		}

		/// <summary>
		/// Unlike EnableImage, this writes the opening bracket before filtering, and it always
		/// emits a TJ.
		/// </summary>
		void HandleText(PdfGraphicsState graphicsState, EditorScope context, PdfCosArray operands)
		{
			OutlineSettings.ReplaceView(_contentStream, "[");

			PdfCosArray filteredOperands = RedactArgs(graphicsState, context, operands);

			ActivatorTable filteringContentStreamVisitor = new ActivatorTable(0, _contentStream, new ReferenceDesigner(), false);
			filteredOperands.RegisterGroup(filteringContentStreamVisitor, 0);
			OutlineSettings.ReplaceView(_contentStream, "] TJ ");
		}

		/// <summary>
		/// Returns the operands unchanged when there is no current font, or when the font is
		/// missing from CleanOptions or CleanEditor. Otherwise it returns a new array in which each
		/// run of redacted glyphs is replaced by a negative TJ adjustment equal to the run's width.
		/// </summary>
		PdfCosArray RedactArgs(PdfGraphicsState graphicsState, EditorScope context, PdfCosArray operands)
		{
			PdfCosArray _operands = operands;
			List<int> filterInfos = new List<int>();
			ReferenceInvoker redactionContext = context as ReferenceInvoker;

			if (graphicsState.FontDictionary != null)
			{
				if (context.CleanOptions.ContainsKey(graphicsState.FontDictionary))
				{
					ConfigFactory fontMapping = context.CleanOptions[graphicsState.FontDictionary];

					List<PdfTextGlyph> glyphs = new List<PdfTextGlyph>();
					double currentXPosition = 0;
					double spaceWidth = 0;
					int redactOperandIndex = 0;

					// filterInfos holds pairs of (glyph count, running total), one pair per string
					// operand after this leading (0,0) pair. The glyph count of the k-th string is
					// therefore filterInfos[2*(k+1)].
					filterInfos.Add(0);
					filterInfos.Add(0);

					for (int i = 0; i < operands.Length; i++)
					{
						PdfCosString stringArg = operands[i] as PdfCosString;

						if (stringArg != null)
						{
							List<PdfTextGlyph> glyphsArg = fontMapping.SplitAddin(stringArg.BinaryValue);

							for (int j = 0; j < glyphsArg.Count; j++)
							{
								// Each glyph starts from the x offset built up from the earlier
								// numeric adjustments; BatchBuildMenuItem is relied on to turn
								// this into page positions.
								glyphsArg[j].GlyphCorners[0].X = currentXPosition;
							}

							// spaceWidth is reset at every string and never read afterwards.
							spaceWidth = 0;
							glyphs.AddRange(glyphsArg);
							redactOperandIndex += glyphsArg.Count;
							filterInfos.Add(glyphsArg.Count);
							filterInfos.Add(redactOperandIndex);
						}
						else
						{
							PdfCosNumber numArg = operands[i] as PdfCosNumber;

							if (numArg != null)
							{
								currentXPosition += numArg.Value;
								spaceWidth += numArg.Value;
							}
						}
					}

					PdfMatrix CTM = new PdfMatrix(graphicsState.CTM);
					CTM.Multiply(graphicsState.Tm);

					double sx;
					double sy;
					CTM.GetScaleFactor(out sx, out sy);

					PdfTextFragment text = new PdfTextFragment(contentStreamContainer);
					text.FontSize = graphicsState.FontSize;
					text.Glyphs = new PdfTextGlyphCollection(glyphs);

					if (context.CleanEditor.ContainsKey(graphicsState.FontDictionary))
					{
						PdfFontMetrics glyphMetrics = context.CleanEditor[graphicsState.FontDictionary];
						double space = glyphMetrics.SpaceWidth;

						// A font with no space width, or text drawn in invisible rendering mode,
						// falls back to a space width of 128.
						if (space == 0 || graphicsState.TextRenderingMode == PdfTextRenderingMode.NoFillNoStrokeText)
						{
							space = 128;
						}

						// The font size is scaled by the vertical scale of CTM times Tm, so glyph
						// boxes are sized in device space.
						text.OpenDisk(graphicsState.FontSize * sy, space);
						BatchBuildMenuItem(text, graphicsState, glyphMetrics, space, null);

						for (int i = text.Glyphs.Count - 1; i >= 0; i--)
						{
							if (text.Glyphs[i].DeleteView)
							{
								text.Glyphs.ReplaceView(i);
							}
						}

						int begin = 0;
						List<List<int>> textBlocks = new List<List<int>>();
						// For each string operand, textRec collects (start, length) pairs of
						// glyphs hit by any text redaction area, with start relative to that
						// string. For example, hits on glyphs 3, 4 and 6 give [3, 2, 6, 1].
						for (int i = 2; i < filterInfos.Count; i += 2)
						{
							List<int> textRec = new List<int>();
							textBlocks.Add(textRec);

							for (int j = begin; j < filterInfos[i] + begin; j++)
							{
								for (int l = 0; l < redactionContext.SelectComponent.Count; l++)
								{
									if ((redactionContext.ExitDomain[l] & PdfContentRedactType.Text) != 0)
									{
										bool intersects;

										// ViewTreeNode selects which of the two DomainDictionary
										// tests is used for area l.
										if (!redactionContext.ViewTreeNode[l])
										{
											intersects = DomainDictionary.DisposeAssistant(redactionContext.SelectComponent[l], glyphs[j].GlyphCorners);
										}
										else
										{
											intersects = DomainDictionary.ToggleServer(redactionContext.SelectComponent[l], glyphs[j].GlyphCorners);
										}

										if (intersects)
										{
											if (textRec.Count == 0)
											{
												textRec.Add(j - begin);
												textRec.Add(1);
											}
											else
											{
												int end = textRec.Count;

												// When the last run ends exactly at this glyph, the
												// run grows by one instead of a new pair being
												// started.
												if (textRec[end - 2] + textRec[end - 1] == j - begin)
												{
													textRec[end - 1] = textRec[end - 1] + 1;
												}
												else
												{
													textRec.Add(j - begin);
													textRec.Add(1);
												}
											}

											// One hit is enough, so the remaining areas are
											// skipped for this glyph.
											break;
										}
									}
								}
							}

							begin += filterInfos[i];
						}

						_operands = new PdfCosArray();

						begin = 0;
						int handledGlyphs = 0;

						// Rebuilds the operand list. Numbers are kept as they are, strings without
						// hits are kept as they are, and strings with hits are split into the kept
						// bytes around each run plus one number per run.
						for (int i = 0; i < operands.Length; i++)
						{
							if (operands[i].Type == PdfCosObjectType.Number)
							{
								_operands.Add(operands[i]);
							}
							else if (operands[i].Type == PdfCosObjectType.String)
							{
								// begin now counts string operands, indexing textBlocks and
								// filterInfos, while handledGlyphs is the index in glyphs of this
								// string's first glyph.
								List<int> textBlock = textBlocks[begin];

								if (textBlock.Count > 0)
								{
									PdfCosString arg = null;
									List<byte> bytes = new List<byte>();

									double offset = 0;
									int inBegin = 0;

									for (int j = 0; j < textBlock.Count; j += 2)
									{
										int savedInBegin = textBlock[j];
										int inLength = textBlock[j + 1];

										bytes.Clear();
										for (int k = inBegin + handledGlyphs; k < savedInBegin + handledGlyphs; k++)
										{
											// Each glyph code is written big-endian over
											// UncheckPartition bytes; a 2-byte code 0x0102 gives
											// 0x01 then 0x02.
											int byteCount = (glyphs[k].UncheckPartition - 1) * 8;
											for (int l = 0; l < glyphs[k].UncheckPartition; l++)
											{
												bytes.Add((byte)((glyphs[k].ShowDisk >> byteCount) & 0xFF));
												byteCount -= 8;
											}
										}

										if (bytes.Count > 0)
										{
											arg = new PdfCosString();
											arg.BinaryValue = bytes.ToArray();
											_operands.Add(arg);
										}

										offset = 0;
										for (int k = savedInBegin + handledGlyphs; k < savedInBegin + inLength + handledGlyphs; k++)
										{
											offset += glyphs[k].Width;
										}

										if (offset > 0)
										{
											// TJ numbers are in thousandths of text space and a
											// negative value moves right. Dividing the summed
											// width by the transformed font size keeps later
											// glyphs where they were; a width of 6 at size 12
											// gives -500.
											PdfCosNumber offsetArg = new PdfCosNumber(-offset * 1000 / Math.Abs(text.TransformedFontSize));
											_operands.Add(offsetArg);
										}

										// The next kept range starts just after this redacted run.
										inBegin = savedInBegin + inLength;
									}

									offset = 0;

									bytes.Clear();
									// Copies the glyphs after the last redacted run, up to this
									// string's glyph count, as a final string.
									for (int j = inBegin + handledGlyphs; j < filterInfos[2 * (begin + 1)] + handledGlyphs; j++)
									{
										int byteCount = (glyphs[j].UncheckPartition - 1) * 8;
										for (int k = 0; k < glyphs[j].UncheckPartition; k++)
										{
											bytes.Add((byte)((glyphs[j].ShowDisk >> byteCount) & 0xFF));
											byteCount -= 8;
										}
									}

									if (bytes.Count > 0)
									{
										arg = new PdfCosString();
										arg.BinaryValue = bytes.ToArray();
										_operands.Add(arg);
									}
								}
								else
								{
									_operands.Add(operands[i]);
								}

								handledGlyphs += filterInfos[2 * (begin + 1)];
								begin++;
							}
						}
					}
				}
			}

			return _operands;
		}

		/// <summary>
		/// Redacts one image XObject by mapping each image-type redaction area into the image's
		/// pixel grid and clearing the covered pixels. The image is decoded only on the first hit
		/// and re-encoded once at the end; the name to draw is returned.
		/// </summary>
		PdfCosName RedactImage(PdfGraphicsState graphicsState, ReferenceInvoker redactionContext, PdfCosName imageName, PdfCosStream imageStream)
		{
			// The unit square is the image's own space, so its corners under the CTM give the
			// image outline on the page.
			PdfPoint[] imagePoints = new PdfPoint[4] { new PdfPoint(0, 0), new PdfPoint(1, 0), new PdfPoint(1, 1), new PdfPoint(0, 1) };
			graphicsState.CTM.TransformPoints(imagePoints);

			PdfVisualImage image = null;

			for (int j = 0; j < redactionContext.SelectComponent.Count; j++)
			{
				if ((redactionContext.ExitDomain[j] & PdfContentRedactType.Image) != 0)
				{
					PdfPoint[] points = redactionContext.SelectComponent[j].ToggleServer(imagePoints);

					if (points != null && points.Length > 0)
					{
						// The overlap is mapped back to unit image space before it is scaled to
						// pixels.
						graphicsState.CTM.InverseTransformPoints(points);

						if (image == null)
						{
							image = PdfImageDecoder.BatchBuildMenu(imageStream);
						}

						// Each area's PublishBookmark value is passed to the image before its
						// pixels are changed.
						image.LoadAssembly(redactionContext.PublishBookmark[j]);

						int maxY = image.Height - 1;
						int minY = 0;
						int maxX = image.Width - 1;
						int minX = 0;

						for (int k = 0; k < points.Length; k++)
						{
							// Unit x is scaled to 0..Width-1 and y is flipped, because row 0 is
							// the top. With Width and Height of 101, the point (0.25, 0.25)
							// becomes pixel (25, 75).
							points[k].X = (int)(points[k].X * (image.Width - 1) + 0.5);
							points[k].X = points[k].X < 0 ? 0 : points[k].X > image.Width - 1 ? image.Width - 1 : points[k].X;
							points[k].Y = (int)((1 - points[k].Y) * (image.Height - 1) + 0.5);
							points[k].Y = points[k].Y < 0 ? 0 : points[k].Y > image.Height - 1 ? image.Height - 1 : points[k].Y;

							// Despite their names, maxX and maxY end up holding the smallest x and
							// y, and minX and minY the largest.
							if (points[k].X < maxX)
							{
								maxX = (int)points[k].X;
							}

							if (points[k].X > minX)
							{
								minX = (int)points[k].X;
							}

							if (points[k].Y < maxY)
							{
								maxY = (int)points[k].Y;
							}

							if (points[k].Y > minY)
							{
								minY = (int)points[k].Y;
							}
						}

						if (points.Length == 4)
						{
							// When both diagonals of a four-point overlap span the same extents,
							// the bounding box is used directly; if it covers every pixel the
							// whole image is cleared.
							if (Math.Abs(points[0].X - points[2].X) == Math.Abs(points[1].X - points[3].X)
									&& Math.Abs(points[0].Y - points[2].Y) == Math.Abs(points[1].Y - points[3].Y))
							{
								if (maxX == 0 && minX == image.Width - 1 && maxY == 0 && minY == image.Height - 1)
								{
									image.ClearDatabase();
									continue;
								}
								else
								{
									image.ClonePage(maxX, maxY, minX, minY);
									continue;
								}
							}
						}

						// Otherwise the polygon is scan-filled. mask holds one row per y from the
						// smallest to the largest, each row taking up to two x values from the
						// edges drawn below.
						int[][] mask = new int[minY - maxY + 1][];

						for (int k = 0; k < points.Length - 1; k++)
						{
							DrawLine((int)points[k].X, (int)points[k].Y, (int)points[k + 1].X, (int)points[k + 1].Y, mask, maxY);
						}

						// This closing edge joins the last point back to the first.
						DrawLine((int)points[points.Length - 1].X, (int)points[points.Length - 1].Y, (int)points[0].X, (int)points[0].Y, mask, maxY);

						for (int k = 0; k < mask.Length; k++)
						{
							if (mask[k] != null)
							{
								image.SplitOptions(mask[k][0], mask[k][1], k + maxY);
							}
						}
					}
				}
			}

			if (image != null)
			{
				if (redactionContext.OpenDisk)
				{
					// With OpenDisk the original stream is left untouched: a copy of its
					// dictionary is stored through BuildDialog and the re-encoded data goes into
					// that copy.
					PdfContentStreamContainer csc = new PdfContentStreamContainer(redactionContext.DisableNetwork as PdfCosDictionaryContainer);
					imageStream = new PdfCosStream(new Dictionary<PdfCosName, PdfCosObject>(imageStream.SaveClient));
					imageName = new PdfCosName(csc.BuildDialog(imageStream));
				}

				// Bilevel images, meaning image masks or a single bit per pixel, can keep CCITT
				// encoding; everything else is stored with Flate.
				if (image.IsImageMask || image.BitsPerComponent * image.ColorSpace.ColorComponentCount == 1)
				{
					if (image.IsImageMask)
					{
						byte[] row = (image.ImageStream as PdfImageStream).Strips[0];

						for (int i = 0; i < row.Length; i++)
						{
							// The bits of an image mask's first strip are inverted before
							// encoding.
							row[i] = (byte)~row[i];
						}
					}

					string filter = imageStream.ExitReference(PdfNames.Filter, "");

					if (filter.IndexOf(PdfNames.CCITTFaxDecode) != -1 || filter.IndexOf(PdfNames.CCF) != -1)
					{
						CcittEncoder encoder = new CcittEncoder(image.Width, image.Height, image.ImageStream, true);
						imageStream.InternalStream = encoder.Encode();
						imageStream[PdfNames.Filter] = PdfNames.CCITTFaxDecode;

						PdfCosDictionary _decodeParams = imageStream[PdfNames.DecodeParms] as PdfCosDictionary;

						if (_decodeParams == null)
						{
							_decodeParams = new PdfCosDictionary();

							// When DecodeParms is an array, the first Columns and Height found in
							// its dictionaries are carried into a single new dictionary.
							PdfCosArray _decodeParamsArray = imageStream[PdfNames.DecodeParms] as PdfCosArray;
							if (_decodeParamsArray != null)
							{
								int columns = -1;
								int rows = -1;

								for (int i = 0; i < _decodeParamsArray.Length; i++)
								{
									PdfCosDictionary params1 = _decodeParamsArray[i] as PdfCosDictionary;
									if (params1 != null)
									{
										if (columns == -1)
										{
											columns = params1.ExitView(PdfNames.Columns, -1);
										}

										if (rows == -1)
										{
											rows = params1.ExitView(PdfNames.Height, -1);
										}
									}
								}

								if (columns != -1)
								{
									_decodeParams[PdfNames.Columns] = new PdfCosNumber(columns);
								}

								if (rows != -1)
								{
									_decodeParams[PdfNames.Height] = new PdfCosNumber(rows);
								}
							}

							imageStream[PdfNames.DecodeParms] = _decodeParams;
						}
						// BlackIs1 and K = -1 describe the new CCITT Group 4 data, and any
						// Predictor left from the old parameters is cleared.
						_decodeParams[PdfNames.BlackIs1] = PdfCosBoolean.True;
						_decodeParams[PdfNames.K] = new PdfCosNumber(-1);
						_decodeParams[PdfNames.Predictor] = null;
					}
					else
					{
						imageStream.InternalStream = Filter.UnregisterView(image.ImageStream);
						imageStream[PdfNames.Filter] = PdfNames.FlateDecode;
						imageStream[PdfNames.DecodeParms] = null;
					}
				}
				else
				{
					imageStream.InternalStream = Filter.UnregisterView(image.ImageStream);
					imageStream[PdfNames.Filter] = PdfNames.FlateDecode;
					imageStream[PdfNames.DecodeParms] = null;
				}
			}

			return imageName;
		}

		/// <summary>
		/// Records, for each scan row an edge crosses, the x where it crosses. The first edge to
		/// reach a row sets slot 0 and marks slot 1 with -1, and a later edge overwrites slot 1.
		/// minY is the smallest row, the row stored at index 0.
		/// </summary>
		void DrawLine(int x1, int y1, int x2, int y2, int[][] mask, int minY)
		{
			// Endpoints are ordered so that y only increases while stepping.
			if (y1 > y2)
			{
				int tempV = y1;
				y1 = y2;
				y2 = tempV;

				int tempH = x1;
				x1 = x2;
				x2 = tempH;
			}

			int dy;
			int dx = x2 - x1;
			int stepX = dx > 0 ? 1 : -1;
			int stepY;

			// A horizontal edge fills only its row's x slot, with x1.
			if ((dy = y2 - y1) == 0)
			{
				if (mask[y2 - minY] == null)
				{
					mask[y2 - minY] = new int[2];
					mask[y2 - minY][0] = x1;
					mask[y2 - minY][1] = -1;
				}
				else
				{
					mask[y2 - minY][1] = x1;
				}
				return;
			}

			int dx_abs;
			if ((dx_abs = Math.Abs(dx)) == 0)
			{
				// Rows y1 to y2-1 are filled and the end row is left out, so a vertex shared by
				// two edges is not counted twice.
				for (int i = dy; i > 0; i--)
				{
					if (mask[y1 - minY + dy - i] == null)
					{
						mask[y1 - minY + dy - i] = new int[2];
						mask[y1 - minY + dy - i][0] = x1;
						mask[y1 - minY + dy - i][1] = -1;
					}
					else
					{
						mask[y1 - minY + dy - i][1] = x1;
					}
				}
				return;
			}

			if (dy == dx_abs)
			{
				for (int i = dy; i > 0; i--)
				{
					if (mask[y1 - minY + dy - i] == null)
					{
						mask[y1 - minY + dy - i] = new int[2];
						mask[y1 - minY + dy - i][0] = x1;
						mask[y1 - minY + dy - i][1] = -1;
					}
					else
					{
						mask[y1 - minY + dy - i][1] = x1;
					}
					x1 += stepX;
				}
				return;
			}

			if (dy > dx_abs)
			{
				if (dx >= 0)
				{
					stepY = 0;
				}
				else
				{
					// Leftward edges start the error term at -dy+1, which delays the first x step;
					// rightward edges step on the first row.
					stepY = -dy + 1;
				}

				for (int i = dy; i > 0; i--)
				{
					if (mask[y1 - minY + dy - i] == null)
					{
						mask[y1 - minY + dy - i] = new int[2];
						mask[y1 - minY + dy - i][0] = x1;
						mask[y1 - minY + dy - i][1] = -1;
					}
					else
					{
						mask[y1 - minY + dy - i][1] = x1;
					}

					if ((stepY = stepY + dx_abs) > 0)
					{
						x1 += stepX;
						stepY -= dy;
					}
				}
				return;

			}

			// For shallow edges x moves by the whole quotient each row, plus one more step
			// whenever the remainder builds up past zero. From (0,0) to (7,2), quotient 3 and
			// remainder 1, row 0 gets x 0 and row 1 gets x 4.
			int dxQuot = dx_abs / dy * stepX;
			int dxRem = dx_abs % dy;

			if (dx >= 0)
			{
				stepY = 0;
			}
			else
			{
				stepY = -dy + 1;
			}

			for (int i = dy; i > 0; i--)
			{
				if (mask[y1 - minY + dy - i] == null)
				{
					mask[y1 - minY + dy - i] = new int[2];
					mask[y1 - minY + dy - i][0] = x1;
					mask[y1 - minY + dy - i][1] = -1;
				}
				else
				{
					mask[y1 - minY + dy - i][1] = x1;
				}

				x1 += dxQuot;
				if ((stepY = stepY + dxRem) > 0)
				{
					x1 += stepX;
					stepY -= dy;
				}
			}
		}

		/// <summary>
		/// Redacts a form XObject by parsing it with a nested DeviceLayout and replacing the form's
		/// data with the rewritten, Flate-encoded result.
		/// </summary>
		void RedactForm(PdfGraphicsState graphicsState, ReferenceInvoker redactionContext, PdfCosStream formStream, HashSet<PdfCosDictionary> ancestors)
		{
			// A form already in the ancestor set is being parsed further up the chain, so it is
			// skipped to avoid endless recursion.
			if (ancestors.Contains(formStream))
			{
				return;
			}
			bool ok = ancestors.Add(formStream);

			PdfCosArray _matrix = formStream[PdfNames.Matrix] as PdfCosArray;

			if (_matrix != null)
			{
				PdfMatrix matrix = new PdfMatrix(_matrix.ResolveAssistant());
				// The state is copied before the form Matrix is applied, so the caller's CTM is
				// not changed.
				graphicsState = PdfGraphicsState.Create(graphicsState);
				graphicsState.CTM.Multiply(matrix);
			}

			DeviceLayout redactor = new DeviceLayout(new PdfFormXObject(formStream), graphicsState, workBuffer);

			// The nested context is bound to the form stream but shares the caller's areas, their
			// values, types, test choices and OpenDisk flag.
			ReferenceInvoker redactionContext1 = new ReferenceInvoker(formStream);
			redactionContext1.SelectComponent.AddRange(redactionContext.SelectComponent);
			redactionContext1.PublishBookmark.AddRange(redactionContext.PublishBookmark);
			redactionContext1.ExitDomain.AddRange(redactionContext.ExitDomain);
			redactionContext1.ViewTreeNode.AddRange(redactionContext.ViewTreeNode);
			redactionContext1.OpenDisk = redactionContext.OpenDisk;

			redactor.Context = redactionContext1;

			redactor.ContentStream = new PdfBlockStream();

			redactor.ParseContent(formStream.DecodedStream, true, true, ancestors);
			// The output is rewound so that compression reads it from the start.
			redactor.ContentStream.Position = 0;

			formStream[PdfNames.Filter] = PdfNames.FlateDecode;
			formStream.InternalStream = Filter.UnregisterView(redactor.ContentStream);

			// The form leaves the ancestor set afterwards, so a later Do of the same form
			// elsewhere is not treated as a cycle.
			bool ok1 = ancestors.Remove(formStream);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void HandleEndParsing()
		{
			ReferenceInvoker redactionContext = (ReferenceInvoker)context;

			// Only with OpenDisk were images renamed. Each original name that was replaced and
			// never drawn under its own name is passed to ExtractTeltanex on the container's
			// XObject dictionary.
			if (redactionContext.OpenDisk)
			{
				PdfCosDictionary resource = contentStreamContainer.ChangeFunction();
				if (resource != null)
				{
					PdfCosDictionary xObjects = resource[PdfNames.XObject] as PdfCosDictionary;
					if (xObjects != null)
					{
						foreach (KeyValuePair<PdfCosName, PdfCosName> image in modifiedImages)
						{
							if (!removeImages.Contains(image.Key))
							{
								xObjects.ExtractTeltanex(image.Key);
							}
						}
					}
				}
			}
		}
	}
}
