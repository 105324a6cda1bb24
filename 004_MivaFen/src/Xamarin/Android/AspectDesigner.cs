/*
 * Rewrites a PDF content stream while parsing it, appending each operator to an output block
 * stream either as a byte copy of its source or as a redacted replacement. For text-show
 * operators, the strings are decoded to glyphs. Glyphs inside a text redaction area are cut out
 * and replaced by negative adjustments in an array show. Image XObjects have the pixels under
 * image redaction areas cleared and are re-encoded, and form XObjects are rewritten recursively by
 * a nested instance. When the configuration's BatchBuildPane flag is set, redacted images get new
 * resource names, and HandleEndParsing removes the old names from the XObject resources unless
 * they were also drawn unchanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using MivaFen.Core;
using MivaFen.Content;
using MivaFen.Core.Filters;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Imaging;
using MivaFen.Redaction;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;

namespace MivaFen.Xamarin.Android
{
	class AspectDesigner : ViewProvider
	{
		/// <summary>
		/// Scratch buffer of 16384 bytes used to copy source operator bytes to the output in
		/// chunks.
		/// </summary>
		byte[] generatorToken;
		/// <summary>
		/// Maps an image XObject name to the name of its redacted copy; filled only when
		/// BatchBuildPane is set, and read by HandleEndParsing.
		/// </summary>
		private Dictionary<PdfCosName, PdfCosName> firstNode;
		/// <summary>
		/// Image names drawn without being renamed; HandleEndParsing keeps their resource entries
		/// even if the same name was renamed at another use.
		/// </summary>
		private HashSet<PdfCosName> previousKeywords;  

		/// <summary>
		/// Output content stream; every copied or rewritten operator is appended here in parse
		/// order.
		/// </summary>
		private PdfBlockStream nameSet; 
		/// <summary>
		/// Lets CleanDevice give a nested instance its own output stream and read the rewritten
		/// form content back from it.
		/// </summary>
		internal PdfBlockStream OpenReference
		{
			get { return nameSet; }
			set { nameSet = value; }
		}

		/// <summary>
		/// Top-level constructor: OpenDeployment runs on the container before the output stream,
		/// buffer and name tables are allocated.
		/// </summary>
		internal AspectDesigner(PdfContentStreamContainer handlerID, byte[] wrapperHandle)
		: base(wrapperHandle)
		{
			OpenDeployment(handlerID);
			nameSet = new PdfBlockStream();
			generatorToken = new byte[16384];
			this.firstNode = new Dictionary<PdfCosName, PdfCosName>();
			this.previousKeywords = new HashSet<PdfCosName>();
		}

		/// <summary>
		/// Used by CleanDevice for form XObjects; it gets a graphics state that may already carry
		/// the form matrix, and passes -1 to the base constructor.
		/// </summary>
		internal AspectDesigner(PdfContentStreamContainer handlerID, PdfGraphicsState wrapperHandle, byte[] previousReason) : base(handlerID, wrapperHandle, - 1, previousReason)
		{
			nameSet = new PdfBlockStream();
			generatorToken = new byte[16384];
			this.firstNode = new Dictionary<PdfCosName, PdfCosName>();
			this.previousKeywords = new HashSet<PdfCosName>();
		}

		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{
			// Taken before any base call; the plain-copy branch below relies on these source
			// offsets of the current operator.
			long length = (operatorEndIndex - operatorStartIndex);

			// Single-string show operators go only to the base handler and are not byte-copied
			// here.
			if ((op == PdfContentStreamOperatorType.ShowText) || (op == PdfContentStreamOperatorType.ShowText3) || (op == PdfContentStreamOperatorType.ShowText4))
			{
				base.HandleOperator(op, doubleOperands, objectOperands, ancestors);
			}
			else if (op == PdfContentStreamOperatorType.ShowText2)
			{
				// Array shows are rebuilt by InsertSymbol, so their source bytes are never copied.
				InsertSymbol(graphicsState.Peek(), context as OutlineEditor, objectOperands[0] as PdfCosArray);
			}
			else if (op == PdfContentStreamOperatorType.DisplayXObject)
			{
				OutlineEditor deployment = context as OutlineEditor;
				PdfCosDictionary resources = deployment.RemoveDrive;
				PdfCosName name = objectOperands[0] as PdfCosName;

				// If the name does not resolve to a stream, or its subtype is neither Image nor
				// Form, nothing is written for this operator.
				PdfCosStream s = PdfContentStreamContainer.ShowFunction(resources, PdfNames.XObject, name) as PdfCosStream;
				if (s != null)
				{
					string subType = s.SearchSymbol(PdfNames.Subtype, string.Empty);

					if (subType == PdfNames.Image.Value)
					{
						// ConnectNode returns either the original name or the name of a redacted
						// copy, and the draw operator is written with whichever it returns.
						PdfCosName newName = ConnectNode(graphicsState.Peek(), context as PartitionResolver, name, s);
						BuilderService.EditDockingPane(nameSet, newName.Value + PdfKeywords.XObject);
						if ((context as PartitionResolver).BatchBuildPane)
						{
							// A renamed image is recorded for removal at the end; an unchanged one
							// is recorded as still in use, which blocks that removal.
							if (!newName.Equals(name))
							{
								firstNode[name] = newName;
							}
							else
							{
								previousKeywords.Add(name);
							}
						}
					}
					else if (subType == PdfNames.Form.Value)
					{
						// Forms are redacted in their own stream and keep their name.
						CleanDevice(graphicsState.Peek(), context as PartitionResolver, s, ancestors);
						BuilderService.EditDockingPane(nameSet, name.Value + PdfKeywords.XObject);
					}
				}
			}
			else
			{
				if (op == PdfContentStreamOperatorType.BeginImage)
				{
					// The base call consumes the inline image data, so the stream position
					// afterwards marks its end. operatorEndIndex is moved there before rewinding,
					// so the whole inline image is copied with the operator.
					base.HandleOperator(op, doubleOperands, objectOperands, ancestors);
					operatorEndIndex = variableToken.ExitTreeNode.Position;
					variableToken.ExitTreeNode.Position = operatorStartIndex; 
					length = (operatorEndIndex - operatorStartIndex);
					while (length > 0)
					{
						int n = (int)Math.Min(length, generatorToken.Length);
						n = variableToken.ExitTreeNode.Read(generatorToken, 0, n);
						nameSet.Write(generatorToken, 0, n);
						length -= n;
					}
				}
				else
				{
					base.HandleOperator(op, doubleOperands, objectOperands, ancestors);
					// Rewinds to the operator start and copies its source bytes, operands
					// included, in chunks of at most 16384 bytes; Read may return fewer bytes than
					// requested, and only what was read is subtracted.
					variableToken.ExitTreeNode.Position = operatorStartIndex; 
					while (length > 0)
					{
						int n = (int)Math.Min(length, generatorToken.Length);
						n = variableToken.ExitTreeNode.Read(generatorToken, 0, n);
						nameSet.Write(generatorToken, 0, n);
						length -= n;
					}
				}
			}
		}

		/// <summary>
		/// Rewrites a single-string show as an array show built from the redacted glyphs.
		/// </summary>
		protected internal override void ResolveGroup(PdfGraphicsState handlerID, OutlineEditor wrapperHandle, PdfCosString previousReason, PdfContentStreamOperatorType fontHeader, int pathCount)
		{
			// Wrapping the one string in an array lets the array-show path in FreeStore handle it.
			PdfCosArray array = new PdfCosArray(new PdfCosObject[] { previousReason });
			PdfCosArray redacted = this.FreeStore(handlerID, wrapperHandle, array);

			if (redacted != null)
			{
				// Writes the state's word and character spacing with the Tw and Tc operators
				// before the ShowText keyword, so the output carries the spacing held in the state
				// at this point.
				if (fontHeader == PdfContentStreamOperatorType.ShowText4)
				{
					BuilderService.ReplaceVector(nameSet, new double[] { handlerID.WordSpacing });
					BuilderService.EditDockingPane(nameSet, "Tw\n");
					BuilderService.ReplaceVector(nameSet, new double[] { handlerID.CharacterSpacing });
					BuilderService.EditDockingPane(nameSet, "Tc\n");
					BuilderService.EditDockingPane(nameSet, PdfKeywords.ShowText);
				}
				else if (fontHeader == PdfContentStreamOperatorType.ShowText3)
				{
					BuilderService.EditDockingPane(nameSet, PdfKeywords.ShowText);
				}
				// Serializes the redacted array and then writes the array-show keyword, so the
				// incoming operator always leaves as an array show.
				ActivatorManager serializer = new ActivatorManager(0, nameSet, new VectorManager(), false);
				redacted.DeployTeltanex(serializer, 0);
				BuilderService.EditDockingPane(nameSet, PdfKeywords.ShowTextArray);
			}
			else
			{
				// Fallback that copies the operator's source bytes unchanged, using the same
				// chunked loop as HandleOperator.
				variableToken.ExitTreeNode.Position = operatorStartIndex;
				long length = operatorEndIndex - operatorStartIndex;
				while(length > 0)
				{
					int read = (int)Math.Min(length, generatorToken.Length);
					read = variableToken.ExitTreeNode.Read(generatorToken, 0, read);
					nameSet.Write(generatorToken, 0, read);
					length -= read;
				}
			}
		}

		/// <summary>
		/// Redacts an array-show operand and writes it as a new array show.
		/// </summary>
		private void InsertSymbol(PdfGraphicsState handlerID, OutlineEditor wrapperHandle, PdfCosArray previousReason)
		{
			PdfCosArray array = this.FreeStore(handlerID, wrapperHandle, previousReason);
			ActivatorManager serializer = new ActivatorManager(0, nameSet, new VectorManager(), false);
			array.DeployTeltanex(serializer, 0);

			BuilderService.EditDockingPane(nameSet, PdfKeywords.ShowTextArray);
		}

		/// <summary>
		/// Returns the input array unchanged when there is no font dictionary, no glyph decoder for
		/// the font, or no metrics for it. Otherwise it returns a new array in which the redacted
		/// glyph runs are replaced by spacing numbers.
		/// </summary>
		private PdfCosArray FreeStore(PdfGraphicsState handlerID, OutlineEditor wrapperHandle, PdfCosArray previousReason)
		{
			PdfCosArray array = previousReason;
			// Holds pairs (glyph count, running total): an initial [0,0] pair, then one pair per
			// string. For strings of 3 and 2 glyphs it holds [0,0,3,3,2,5], so string k's count
			// sits at index 2*(k+1).
			List<int> segmentCounts = new List<int>();   
			PartitionResolver config = wrapperHandle as PartitionResolver;
			if (handlerID.FontDictionary != null)
			{
				if (wrapperHandle.GenerateDevice.ContainsKey(handlerID.FontDictionary))
				{
					ControlCollection descriptor = wrapperHandle.GenerateDevice[handlerID.FontDictionary];
					List<PdfTextGlyph> glyphs = new List<PdfTextGlyph>();
					double offset = 0;
					int glyphCount = 0;
					segmentCounts.Add(0);
					segmentCounts.Add(0);
					for (int i = 0; i < previousReason.Length; i++)
					{
						PdfCosString item = previousReason[i] as PdfCosString;
						if (item != null)
						{
							// Decodes the string's bytes into glyphs with the descriptor
							// registered for the current font.
							List<PdfTextGlyph> stringGlyphs = descriptor.ReplaceVector(item.BinaryValue);
							for (int j = 0; j < stringGlyphs.Count; j++)
							{
								stringGlyphs[j].GlyphCorners[0].X = offset;
							}

							glyphs.AddRange(stringGlyphs);

							glyphCount += stringGlyphs.Count;
							segmentCounts.Add(stringGlyphs.Count);
							segmentCounts.Add(glyphCount);
						}
						else
						{
							// Number elements advance the running offset; elements that are
							// neither strings nor numbers are ignored here.
							PdfCosNumber number = previousReason[i] as PdfCosNumber;
							if (number != null)
							{
								offset += number.Value;
							}
						}
					}

					// The vertical scale of CTM times the text matrix, multiplied by the font
					// size, gives the rendered text size passed to the fragment.
					PdfMatrix matrix = new PdfMatrix(handlerID.CTM);
					matrix.Multiply(handlerID.Tm);
					double sizeX;
					double sizeY;
					matrix.GetScaleFactor(out sizeX, out sizeY);

					PdfTextFragment fragment = new PdfTextFragment(contentStreamContainer);
					fragment.FontSize = handlerID.FontSize;
					fragment.Glyphs = new PdfTextGlyphCollection(glyphs);
					if (wrapperHandle.InsertStub.ContainsKey(handlerID.FontDictionary))
					{
						PdfFontMetrics metrics = wrapperHandle.InsertStub[handlerID.FontDictionary];
						double spaceWidth = metrics.SpaceWidth;
						// A zero space width, or invisible text, falls back to 128.
						if ((spaceWidth == 0) || (handlerID.TextRenderingMode == PdfTextRenderingMode.NoFillNoStrokeText))
						{
							spaceWidth = 128.0;
						}
						fragment.BatchBuildPane(handlerID.FontSize * sizeY, spaceWidth);
						DeployPackage(fragment, handlerID, metrics, spaceWidth, null);

						// Walks backwards so that removing entry k leaves the indices still to be
						// visited unchanged.
						for (int k = fragment.Glyphs.Count - 1; k >= 0; k--)
						{
							if (fragment.Glyphs[k].SearchImage)
							{
								fragment.Glyphs.EditDockingPane(k);
							}
						}

						// index is the position in glyphs where the current string's glyphs start.
						int index = 0;
						List<List<int>> redactedRanges = new List<List<int>>();
						for (int n = 2; n < segmentCounts.Count; n += 2)
						{
							List<int> ranges = new List<int>();
							redactedRanges.Add(ranges);
							for (int p = index; p < segmentCounts[n] + index; p++)
							{
								// Each glyph is tested against every area flagged for text;
								// ToggleDisk picks which test applies, and the first matching area
								// ends the loop so a glyph is counted once.
								for (int q = 0; q < config.SortCommand.Count; q++)
								{
									if ((config.SelectCondition[q] & PdfContentRedactType.Text) != PdfContentRedactType.None)
									{
										if ((config.ToggleDisk[q] && DriveSet.ProcessVector(config.SortCommand[q], glyphs[p].GlyphCorners)) || ((!config.ToggleDisk[q] && DriveSet.ExitTreeNode(config.SortCommand[q], glyphs[p].GlyphCorners))))
										{
											// Runs are stored as (start, length) pairs relative to
											// the string's first glyph and are merged when
											// adjacent. Hits at local glyphs 1, 2 and 4 give
											// [1,2,4,1].
											if (ranges.Count == 0)
											{
												ranges.Add(p - index);
												ranges.Add(1);
												break;
											}
											int rangeCount = ranges.Count;
											if (((ranges[rangeCount - 2] + ranges[rangeCount - 1]) == (p - index)))
											{
												ranges[rangeCount - 1] = ranges[rangeCount - 1] + 1;
												break;
											}
											else
											{
												ranges.Add(p - index);
												ranges.Add(1);
												break;
											}
										}
									}
								}
							}
							index += segmentCounts[n];
						}

						// Rebuilds the operand: numbers are copied, strings are copied whole or
						// split around their runs, and elements of other types are not carried
						// over.
						array = new PdfCosArray();		
						index = 0;
						int glyphBase = 0;
						for (int i = 0; i < previousReason.Length; i++)
						{
							if (previousReason[i].Type == PdfCosObjectType.Number)
							{
								array.Add(previousReason[i]);
							}
							else if (previousReason[i].Type == PdfCosObjectType.String)
							{
								// Strings are matched to their run lists by order of appearance,
								// which is the order used to build redactedRanges.
								List<int> stringRanges = redactedRanges[index];
								if (stringRanges.Count > 0)
								{
									PdfCosString str = null;
									List<byte> bytes = new List<byte>();
									double width = 0;
									int next = 0;
									for (int j = 0; j < stringRanges.Count; j += 2)
									{
										int rangeStart = stringRanges[j];
										int rangeLength = stringRanges[j + 1];
										bytes.Clear();
										// Re-encodes the kept glyphs before the run, writing
										// OpenImage bytes of each glyph's ViewServer code, high
										// byte first. A two-byte code 0x0141 gives bytes 0x01 and
										// 0x41.
										for (int p = next + glyphBase; p < rangeStart + glyphBase; p++)
										{
											int shift = (glyphs[p].OpenImage - 1) * 8;
											for (int q = 0; q < glyphs[p].OpenImage; q++)
											{
												bytes.Add((byte)((glyphs[p].ViewServer >> shift) & 0xff));
												shift -= 8;
											}
										}
										if (bytes.Count > 0)
										{
											str = new PdfCosString();
											str.BinaryValue = bytes.ToArray();
											array.Add(str); 
										}
										width = 0;
										// Sums the widths of the glyphs being removed.
										for (int p = rangeStart + glyphBase; p < (rangeStart + rangeLength) + glyphBase; p++)
										{
											width += glyphs[p].Width;
										}

										if (width > 0)
										{
											// A negative number in an array show moves the text
											// position forward, so later glyphs stay where they
											// were. For a width of 6 and a TransformedFontSize of
											// 12, the number is -500.
											PdfCosNumber adjustment = new PdfCosNumber((-width * 1000) / Math.Abs(fragment.TransformedFontSize));
											array.Add(adjustment);
										}

										next = rangeStart + rangeLength;
									}

									width = 0;
									bytes.Clear();
									// Re-encodes the glyphs after the last run up to the end of
									// this string.
									for (int p = next + glyphBase; p < segmentCounts[2 * (index + 1)] + glyphBase; p++)
									{
										int shift = (glyphs[p].OpenImage - 1) * 8;
										for (int q = 0; q < glyphs[p].OpenImage; q++)
										{
											bytes.Add((byte)((glyphs[p].ViewServer >> shift) & 0xff));
											shift -= 8;
										}
									}
									if (bytes.Count > 0)
									{
										str = new PdfCosString();
										str.BinaryValue = bytes.ToArray();
										array.Add(str);
									}
								}
								else
								{
									array.Add(previousReason[i]);
								}
								// Moves glyphBase past this string's glyphs, so the next string's
								// local run offsets map into the shared glyphs list.
								glyphBase += segmentCounts[2 * (index + 1)];
								index++;
							}
						}
					}
				}
			}
			return array;
		}

		/// <summary>
		/// Clears the parts of an image that lie inside image redaction areas and re-encodes the
		/// stream. It returns the name the draw operator should use: a new name when BatchBuildPane
		/// causes a copy, otherwise the original.
		/// </summary>
		private PdfCosName ConnectNode(PdfGraphicsState handlerID, PartitionResolver wrapperHandle, PdfCosName previousReason, PdfCosStream fontHeader)
		{
			// Image space is the unit square, so the CTM maps these corners to the image's outline
			// on the page.
			PdfPoint[] corners = new PdfPoint[] { new PdfPoint(0, 0), new PdfPoint(1, 0), new PdfPoint(1, 1), new PdfPoint(0, 1) };
			handlerID.CTM.TransformPoints(corners);
			PdfVisualImage view = null;

			for (int i = 0; i < wrapperHandle.SortCommand.Count; i++)
			{				
				if ((wrapperHandle.SelectCondition[i] & PdfContentRedactType.Image) != PdfContentRedactType.None)
				{
					// The outline is clipped to the area and mapped back into the unit square; an
					// empty clip leaves the image untouched for this area.
					PdfPoint[] clipped = wrapperHandle.SortCommand[i].ProcessVector(corners);
					if ((clipped != null) && (clipped.Length != 0))
					{
						handlerID.CTM.InverseTransformPoints(clipped);
						if (view == null)
						{
							// The image is decoded once, at the first area that overlaps it, and
							// later areas edit the same pixels.
							view = PdfImageDecoder.ExtractActivator(fontHeader);
						}
						view.SplitActivator(wrapperHandle.RegisterComponent[i]);
						int minY = view.Height - 1;
						int maxY = 0;
						int minX = view.Width - 1;
						int maxX = 0;
						for (int j = 0; j < clipped.Length; j++)
						{
							// Maps unit coordinates to pixel indices with rounding and clamps
							// them. For a 100×50 image, the point (0.25, 0.8) becomes X 25 and Y
							// 10.
							clipped[j].X = (int)((clipped[j].X * (view.Width - 1)) + 0.5);
							clipped[j].X = (clipped[j].X < 0) ? 0 : ((clipped[j].X > (view.Width - 1)) ? (view.Width - 1) : clipped[j].X);

							// Y is flipped because unit-square y grows upward while pixel row 0 is
							// the top of the image.
							clipped[j].Y = (int)(((1 - clipped[j].Y) * (view.Height - 1)) + 0.5);
							clipped[j].Y = (clipped[j].Y < 0) ? 0 : ((clipped[j].Y > (view.Height - 1)) ? (view.Height - 1) : clipped[j].Y);

							if (clipped[j].X < minX)
							{
								minX = (int)clipped[j].X;
							}
							if (clipped[j].X > maxX)
							{
								maxX = (int)clipped[j].X;
							}

							if (clipped[j].Y < minY)
							{
								minY = (int)clipped[j].Y;
							}
							if (clipped[j].Y > maxY)
							{
								maxY = (int)clipped[j].Y;
							}
						}

						// Four points whose opposite corners span equal distances are handled as a
						// rectangle: the whole image is cleared when the box covers it, otherwise
						// only the bounding box.
						if ((clipped.Length == 4) && (Math.Abs(clipped[0].X - clipped[2].X) == Math.Abs(clipped[1].X - clipped[3].X)) && (Math.Abs(clipped[0].Y - clipped[2].Y) == Math.Abs(clipped[1].Y - clipped[3].Y)))
						{
							if ((minX == 0) && (maxX == (view.Width - 1)) && (minY == 0) && (maxY == (view.Height - 1)))
							{
								view.HideTextFile();
							}
							else
							{
								view.ClearSolution(minX, minY, maxX, maxY);
							}
						}
						else
						{
							// Any other polygon is scan-converted, with one edges entry per pixel
							// row from minY to maxY holding a left and right x.
							int[][] edges = new int[(maxY - minY) + 1][];
							for (int j = 0; j < (clipped.Length - 1); j++)
							{
								InsertMenu((int)clipped[j].X, (int)clipped[j].Y, (int)clipped[j + 1].X, (int)clipped[j + 1].Y, edges, minY);
							}
							// Closes the polygon with the edge from the last point back to the
							// first.
							InsertMenu((int)clipped[clipped.Length - 1].X, (int)clipped[clipped.Length - 1].Y, (int)clipped[0].X, (int)clipped[0].Y, edges, minY);
							for (int j = 0; j < edges.Length; j++)
							{
								if (edges[j] != null)
								{
									view.BatchBuildProject(edges[j][0], edges[j][1], j + minY);
								}
							}
						}
					}
				}
			}

			if (view != null)
			{
				// Redacts into a new stream registered in the container under a fresh name, built
				// from a copy of the original dictionary, so the original stream object is not
				// modified.
				if (wrapperHandle.BatchBuildPane)
				{
					PdfContentStreamContainer container = new PdfContentStreamContainer(wrapperHandle.RemoveDrive as PdfCosDictionaryContainer);
					Dictionary<PdfCosName, PdfCosObject> innerDict = new Dictionary<PdfCosName, PdfCosObject>(fontHeader.LoadSelection);
					fontHeader = new PdfCosStream(innerDict);
					string name = container.DisconnectTreeNode(fontHeader);
					previousReason = new PdfCosName(name);
				}

				// One-bit images, including masks, may be re-encoded with CCITT; all others are
				// stored with Flate.
				if (view.IsImageMask || ((view.BitsPerComponent * view.ColorSpace.ColorComponentCount) == 1))
				{
					if (view.IsImageMask == true)
					{
						byte[] bytes = ((view.ImageStream as PdfImageStream).Strips[0]);
						for (int j = 0; j < bytes.Length; j++)
						{
							bytes[j] = (byte)~bytes[j];
						}
					}

					string filter = fontHeader.SearchSymbol(PdfNames.Filter, string.Empty);
					// CCITT is used again only when the original Filter mentions one of the CCITT
					// tokens.
					if ((filter.IndexOf(AbbreviationToken.CcittEncode.Value) != -1) || (filter.IndexOf(AbbreviationToken.CcittDecode.Value) != -1))
					{
						CcittEncoder encoder = new CcittEncoder(view.Width, view.Height, view.ImageStream, true);
						fontHeader.InternalStream = encoder.Encode();
						fontHeader[PdfNames.Filter] = PdfNames.CCITTFaxDecode;
						PdfCosDictionary dictionary = fontHeader[PdfNames.DecodeParms] as PdfCosDictionary;

						// When DecodeParms is an array rather than a dictionary, a dictionary is
						// built from the first Columns and Height values found in it.
						if (dictionary == null)
						{
							dictionary = new PdfCosDictionary();
							PdfCosArray array = fontHeader[PdfNames.DecodeParms] as PdfCosArray;
							if (array != null)
							{
								int columns = -1;
								int rows = -1;
								for (int j = 0; j < array.Length; j++)
								{
									PdfCosDictionary parms = array[j] as PdfCosDictionary;
									if (parms != null)
									{
										if (columns == -1)
										{
											columns = parms.OrderResource(PdfNames.Columns, -1);
										}
										if (rows == -1)
										{
											rows = parms.OrderResource(PdfNames.Height, -1);
										}
									}
								}

								if (columns != -1)
								{
									dictionary[PdfNames.Columns] = new PdfCosNumber(columns);
								}
								if (rows != -1)
								{
									dictionary[PdfNames.Height] = new PdfCosNumber(rows);
								}
							}
							fontHeader[PdfNames.DecodeParms] = dictionary;
						}

						// BlackIs1 is set to true and K to -1, which the PDF standard defines as
						// pure two-dimensional (Group 4) coding, and Predictor is set to null.
						dictionary[PdfNames.BlackIs1] = PdfCosBoolean.True;
						dictionary[PdfNames.K] = new PdfCosNumber(-1);   
						dictionary[PdfNames.Predictor] = null;
					}
					else
					{
						// Non-CCITT output is stored as Flate data with DecodeParms set to null.
						fontHeader.InternalStream = Filter.CheckBookmark(view.ImageStream);
						fontHeader[PdfNames.Filter] = PdfNames.FlateDecode;
						fontHeader[PdfNames.DecodeParms] = null;
					}
				}
				else
				{
					fontHeader.InternalStream = Filter.CheckBookmark(view.ImageStream);
					fontHeader[PdfNames.Filter] = PdfNames.FlateDecode;
					fontHeader[PdfNames.DecodeParms] = null;
				}
			}

			return previousReason;
		}

		/// <summary>
		/// Scan-converts the edge from (handlerID, wrapperHandle) to (previousReason, fontHeader)
		/// into pathCount, one row per y, offset by idPosition. Each row stores the first x reached
		/// and then the latest later x, with -1 meaning not yet set. Rows run from the lower y up
		/// to, but not including, the upper y.
		/// </summary>
		private void InsertMenu(int handlerID, int wrapperHandle, int previousReason, int fontHeader, int[][] pathCount, int idPosition)
		{
			int width;
			int dx;
			int absWidth;
			int direction;
			int error;
			int remainder;
			int step;
			int col;
			// Orders the endpoints so wrapperHandle is the smaller y, which makes dx non-negative.
			if (wrapperHandle > fontHeader)
			{
				int swap = wrapperHandle;
				wrapperHandle = fontHeader;
				fontHeader = swap;
				swap = handlerID;
				handlerID = previousReason;
				previousReason = swap;
			}

			direction = ((width = (previousReason - handlerID)) > 0) ? 1 : -1;
			// A horizontal edge marks only its own row, with its starting x.
			if ((dx = fontHeader - wrapperHandle) <= 0)
			{
				if (pathCount[fontHeader - idPosition] == null)
				{
					pathCount[fontHeader - idPosition] = new int[2];
					pathCount[fontHeader - idPosition][0] = handlerID;
					pathCount[fontHeader - idPosition][1] = -1;
				}
				else
				{
					pathCount[fontHeader - idPosition][1] = handlerID;
				}
			}
			else if ((absWidth = Math.Abs(width)) == 0)
			{
				for (col = dx; col > 0; col--)
				{
					if (pathCount[(wrapperHandle - idPosition) + (dx - col)] == null)
					{
						pathCount[(wrapperHandle - idPosition) + (dx - col)] = new int[2];
						pathCount[(wrapperHandle - idPosition) + (dx - col)][0] = handlerID;
						pathCount[(wrapperHandle - idPosition) + (dx - col)][1] = -1;
					}
					else
					{
						pathCount[(wrapperHandle - idPosition) + (dx - col)][1] = handlerID;
					}
				}
			}
			else if (absWidth == dx)
			{
				for (col = dx; col > 0; col--)
				{
					if (pathCount[(wrapperHandle - idPosition) + (dx - col)] == null)
					{
						pathCount[(wrapperHandle - idPosition) + (dx - col)] = new int[2];
						pathCount[(wrapperHandle - idPosition) + (dx - col)][0] = handlerID;
						pathCount[(wrapperHandle - idPosition) + (dx - col)][1] = -1;
					}
					else
					{
						pathCount[(wrapperHandle - idPosition) + (dx - col)][1] = handlerID;
					}
					handlerID += direction;
				}
			}
			else if (dx > absWidth)
			{
				if (width >= 0)
				{
					error = 0;
				}
				else
				{
					error = -dx + 1;
				}
				for (col = dx; col > 0; col--)
				{
					if (pathCount[(wrapperHandle - idPosition) + (dx - col)] == null)
					{
						pathCount[(wrapperHandle - idPosition) + (dx - col)] = new int[2];
						pathCount[(wrapperHandle - idPosition) + (dx - col)][0] = handlerID;
						pathCount[(wrapperHandle - idPosition) + (dx - col)][1] = -1;
					}
					else
					{
						pathCount[(wrapperHandle - idPosition) + (dx - col)][1] = handlerID;
					}
					if ((error = error + absWidth) > 0)
					{
						handlerID += direction;
						error -= dx;
					}
				}
			}
			else
			{
				step = (absWidth / dx) * direction;
				remainder = absWidth % dx;
				if (width >= 0)
				{
					error = 0;
				}
				else
				{
					error = -dx + 1;
				}
				for (col = dx; col > 0; col--)
				{
					if (pathCount[(wrapperHandle - idPosition) + (dx - col)] == null)
					{
						pathCount[(wrapperHandle - idPosition) + (dx - col)] = new int[2];
						pathCount[(wrapperHandle - idPosition) + (dx - col)][0] = handlerID;
						pathCount[(wrapperHandle - idPosition) + (dx - col)][1] = -1;
					}
					else
					{
						pathCount[(wrapperHandle - idPosition) + (dx - col)][1] = handlerID;
					}
					handlerID += step;
					if ((error = error + remainder) > 0)
					{
						handlerID += direction;
						error -= dx;
					}
				}
			}
		}

		/// <summary>
		/// Redacts a form XObject by parsing its content with a nested instance and storing the
		/// rewritten content back in the same stream.
		/// </summary>
		private void CleanDevice(PdfGraphicsState handlerID, PartitionResolver wrapperHandle, PdfCosStream previousReason, HashSet<PdfCosDictionary> fontHeader)
		{
			// A form that is already in the set of ancestors being parsed is skipped, which stops
			// self-referencing forms from recursing forever.
			if (!fontHeader.Contains(previousReason))
			{
				fontHeader.Add(previousReason);
				PdfCosArray array = previousReason[PdfNames.Matrix] as PdfCosArray;

				AspectDesigner designer;
				PartitionResolver config;

				// The form's Matrix is multiplied into the CTM of the state returned by
				// PdfGraphicsState.Create, so the nested instance tests the form's content in page
				// coordinates.
				if (array != null)
				{
					PdfMatrix matrix = new PdfMatrix(array.DeleteMenu());
					handlerID = PdfGraphicsState.Create(handlerID);
					handlerID.CTM.Multiply(matrix);
				}

				// The nested instance shares workBuffer and gets its own configuration with copies
				// of the area lists and flag.
				designer = new AspectDesigner(new PdfFormXObject(previousReason), handlerID, this.workBuffer);
				config = new PartitionResolver(previousReason);
				config.SortCommand.AddRange(wrapperHandle.SortCommand);
				config.RegisterComponent.AddRange(wrapperHandle.RegisterComponent);
				config.SelectCondition.AddRange(wrapperHandle.SelectCondition);
				config.ToggleDisk.AddRange(wrapperHandle.ToggleDisk);
				config.BatchBuildPane = wrapperHandle.BatchBuildPane;
				designer.Context = config;
				designer.OpenReference = new PdfBlockStream();

				// The same ancestors set is passed on, so forms nested inside this one are checked
				// against the whole chain.
				designer.ParseContent(previousReason.DecodedStream, true, true, fontHeader);

				// Rewinds the nested output and stores it as the form's stream under FlateDecode.
				designer.OpenReference.Position = 0;
				previousReason[PdfNames.Filter] = PdfNames.FlateDecode;
				previousReason.InternalStream = Filter.CheckBookmark(designer.OpenReference);
				// Removing the form afterwards blocks only the current chain, so the same form
				// drawn again later is processed again.
				fontHeader.Remove(previousReason);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void HandleEndParsing()
		{
			// Only when BatchBuildPane is set: removes renamed images from the XObject resources
			// unless the old name was also drawn unchanged.
			if ((context as PartitionResolver).BatchBuildPane)
			{
				PdfCosDictionary array = this.contentStreamContainer.BatchBuildDeployment();
				if (array != null)
				{
					PdfCosDictionary dictionary = array[PdfNames.XObject] as PdfCosDictionary;
					if (dictionary != null)
						foreach (KeyValuePair<PdfCosName, PdfCosName> pair in firstNode)
						{
							if (!previousKeywords.Contains(pair.Key)) 
							{
								dictionary.SplitQueue(pair.Key);
							}
						}
				}
			}
		}
	}
}
