/*
 * Rewrites a page or form content stream while redacting it, writing the result into
 * currentContent. The base parser reads each operator, and its original bytes are copied through
 * unchanged, except for text-showing operators and XObject Do calls. Text strings are written back
 * as TJ arrays in which glyphs inside a text redaction region become negative spacing of the same
 * width. Images drawn with Do are decoded, have the covered pixels processed and are re-encoded,
 * optionally under a new resource name. Form XObjects are rewritten by a nested PageSerializer.
 * replacedImages and unchangedImages are filled during parsing and read in HandleEndParsing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;
using MivaFen.Imaging;
using MivaFen.Content;
using MivaFen.Redaction;
namespace MivaFen.Uwp
{
	internal class PageSerializer : XmlFileService
	{
		/// <summary>
		/// Scratch buffer for copying unchanged operator bytes from the source stream to
		/// currentContent in chunks of at most its length.
		/// </summary>
		byte[] copyBuffer;
		/// <summary>
		/// Maps an image's original resource name to the name RedactImage registered for its
		/// redacted copy. It is filled only when the editor's SortImage flag is set.
		/// </summary>
		Dictionary<PdfCosName, PdfCosName> replacedImages;
		/// <summary>
		/// Names of images drawn at least once with no redaction hit. HandleEndParsing uses this
		/// set to keep those resource entries.
		/// </summary>
		HashSet<PdfCosName> unchangedImages;
		/// <summary>
		/// Output stream that receives the rewritten content. It is exposed as ClearDialog so
		/// RedactForm can give each nested serializer its own stream.
		/// </summary>
		PdfBlockStream currentContent;

		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{
			// The operator's byte span is measured before the base call, so the default branch
			// copies exactly the original operator text.
			long bytesLeft = base.operatorEndIndex - base.operatorStartIndex;
			if (op == PdfContentStreamOperatorType.ShowText || op == PdfContentStreamOperatorType.ShowText3 || op == PdfContentStreamOperatorType.ShowText4)
			{
				base.HandleOperator(op, doubleOperands, objectOperands, ancestors);
				return;
			}
			// The TJ form carries its strings and spacing numbers as a single array operand.
			if (op == PdfContentStreamOperatorType.ShowText2)
			{
				WriteRedactedTextArray(graphicsState.Peek(), (context as ConnectionSet), (objectOperands[0] as PdfCosArray));
				return;
			}
			if (op == PdfContentStreamOperatorType.DisplayXObject)
			{
				PdfCosDictionary resources = (context as ConnectionSet).UncheckAssembly;
				PdfCosName componentName = (objectOperands[0] as PdfCosName);
				PdfCosStream cosObject = (PdfContentStreamContainer.UncheckOptions(resources, PdfNames.XObject, componentName) as PdfCosStream);
				if (cosObject != null)
				{
					string subtype = cosObject.JoinForm("/Subtype", "");
					// Only image and form XObjects are handled here; other subtypes and unresolved
					// names go to neither branch.
					if (subtype == "/Image")
					{
						PdfCosName name = RedactImage(graphicsState.Peek(), (context as ComponentEditor), componentName, cosObject);
						// The Do is written with the name RedactImage returns, which is a newly
						// registered copy when SortImage is set and the image was changed.
						ControlFactory.UnregisterClient(currentContent, name.Value + " Do\n");
						if ((context as ComponentEditor).SortImage)
						{
							// A returned name equal to the original means no region touched this
							// image here.
							if (name.Equals(componentName))
							{
								unchangedImages.Add(componentName);
							}
							else
							{
								replacedImages[componentName] = name;
							}
							return;
						}
					}
					else if (subtype == "/Form")
					{
						RedactForm(graphicsState.Peek(), (context as ComponentEditor), cosObject, ancestors);
						ControlFactory.UnregisterClient(currentContent, componentName.Value + " Do\n");
						return;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginImage)
			{
				base.HandleOperator(op, doubleOperands, objectOperands, ancestors);
				// After the base call the stream sits past the inline image data, so the end index
				// is moved there and the whole BI…EI span, data included, is copied.
				base.operatorEndIndex = rootLock.CloseConnection.Position;
				rootLock.CloseConnection.Position = base.operatorStartIndex;
				bytesLeft = base.operatorEndIndex - base.operatorStartIndex;
				while (bytesLeft > 0)
				{
					int count = (int)Math.Min(bytesLeft, copyBuffer.Length);
					count = rootLock.CloseConnection.Read(copyBuffer, 0, count);
					currentContent.Write(copyBuffer, 0, count);
					bytesLeft -= count;
				}
			}
			else
			{
				base.HandleOperator(op, doubleOperands, objectOperands, ancestors);
				// Rewinds to the operator's first byte and copies its bytes verbatim.
				rootLock.CloseConnection.Position = base.operatorStartIndex;
				while (bytesLeft > 0)
				{
					int count2 = (int)Math.Min(bytesLeft, copyBuffer.Length);
					count2 = rootLock.CloseConnection.Read(copyBuffer, 0, count2);
					currentContent.Write(copyBuffer, 0, count2);
					bytesLeft -= count2;
				}
			}
		}

		/// <summary>
		/// Constructor for a top-level content stream; it attaches the container through HideView
		/// and relies on the base constructor taking only the work buffer.
		/// </summary>
		internal PageSerializer(PdfContentStreamContainer contentStreamContainer, byte[] workBuffer) : base(workBuffer)
		{
			HideView(contentStreamContainer);
			currentContent = new PdfBlockStream();
			copyBuffer = new byte[16384];
			replacedImages = new Dictionary<PdfCosName, PdfCosName>();
			unchangedImages = new HashSet<PdfCosName>();
		}

		/// <summary>
		/// Constructor used by RedactForm for nested forms. It passes the inherited graphics state
		/// to the base, so the form is parsed in the calling page's coordinates.
		/// </summary>
		internal PageSerializer(PdfContentStreamContainer contentStreamContainer, PdfGraphicsState state, byte[] workBuffer) : base(contentStreamContainer, state, -1, workBuffer)
		{
			currentContent = new PdfBlockStream();
			copyBuffer = new byte[16384];
			replacedImages = new Dictionary<PdfCosName, PdfCosName>();
			unchangedImages = new HashSet<PdfCosName>();
		}

		internal PdfBlockStream ClearDialog
		{
			get
			{
				return currentContent;
			}
			set
			{
				currentContent = value;
			}
		}

		/// <summary>
		/// Maps the image's unit square to page space with the CTM and clips it against each region
		/// flagged for images. Each clipped polygon is mapped back to image space and converted to
		/// pixel coordinates, and then applied to the decoded image. The image is decoded lazily,
		/// at most once, and re-encoded only if at least one region touched it. Returns the name
		/// that the Do operator should use.
		/// </summary>
		PdfCosName RedactImage(PdfGraphicsState state, ComponentEditor editor, PdfCosName name, PdfCosStream image)
		{
			// Unit square in image space; the CTM maps it onto the area the image occupies on the
			// page.
			PdfPoint[] corners = new PdfPoint[4]
			{
				new PdfPoint(0.0, 0.0),
				new PdfPoint(1.0, 0.0),
				new PdfPoint(1.0, 1.0),
				new PdfPoint(0.0, 1.0)
			};
			state.CTM.TransformPoints(corners);
			PdfVisualImage pdfVisualImage = null;
			for (int index = 0; index < editor.SelectLine.Count; index++)
			{
				if ((editor.BatchBuildDrive[index] & PdfContentRedactType.Image) != 0)
				{
					// A null or empty result means the region does not overlap this image.
					PdfPoint[] clipped = editor.SelectLine[index].CloseConnection(corners);
					if (clipped != null)
					{
						if (clipped.Length != 0)
						{
							state.CTM.InverseTransformPoints(clipped);
							if (pdfVisualImage == null)
							{
								pdfVisualImage = PdfImageDecoder.ConnectDatabase(image);
							}
							pdfVisualImage.EnableXmlFile(editor.UnregisterStub[index]);
							int minY = pdfVisualImage.Height - 1;
							int maxY = 0;
							int minX = pdfVisualImage.Width - 1;
							int maxX = 0;
							for (int i = 0; i < clipped.Length; i++)
							{
								// Scales unit X to a pixel column and rounds it; e.g. X = 0.5 with
								// width 201 gives (int)(0.5 * 200 + 0.5) = 100.
								clipped[i].X = (int)(clipped[i].X * (double)(pdfVisualImage.Width - 1) + 0.5);
								clipped[i].X = ((clipped[i].X < 0.0) ? 0.0 : ((clipped[i].X > (double)(pdfVisualImage.Width - 1)) ? (pdfVisualImage.Width - 1) : clipped[i].X));
								// Image space has Y pointing up while pixel rows count down, so Y
								// is flipped; e.g. Y = 0.25 with height 101 gives (int)(0.75 * 100
								// + 0.5) = 75.
								clipped[i].Y = (int)((1.0 - clipped[i].Y) * (double)(pdfVisualImage.Height - 1) + 0.5);
								clipped[i].Y = ((clipped[i].Y < 0.0) ? 0.0 : ((clipped[i].Y > (double)(pdfVisualImage.Height - 1)) ? (pdfVisualImage.Height - 1) : clipped[i].Y));
								if ((double)minX > clipped[i].X)
								{
									minX = (int)clipped[i].X;
								}
								if ((double)maxX < clipped[i].X)
								{
									maxX = (int)clipped[i].X;
								}
								if ((double)minY > clipped[i].Y)
								{
									minY = (int)clipped[i].Y;
								}
								if ((double)maxY < clipped[i].Y)
								{
									maxY = (int)clipped[i].Y;
								}
							}
							// Four vertices whose diagonals span equal horizontal and vertical
							// distances, as an axis-aligned rectangle's do, are handled through
							// the bounding box instead of scan conversion.
							if (clipped.Length == 4 && Math.Abs(clipped[0].X - clipped[2].X) == Math.Abs(clipped[1].X - clipped[3].X) && Math.Abs(clipped[0].Y - clipped[2].Y) == Math.Abs(clipped[1].Y - clipped[3].Y))
							{
								// A box reaching all four pixel edges takes the whole-image
								// branch.
								if (minX == 0 && maxX == pdfVisualImage.Width - 1 && minY == 0 && maxY == pdfVisualImage.Height - 1)
								{
									pdfVisualImage.EditToolbar();
								}
								else
								{
									pdfVisualImage.DisconnectBookmark(minX, minY, maxX, maxY);
								}
							}
							else
							{
								// One slot per pixel row from minY to maxY. ScanEdge fills each
								// slot with the X values where polygon edges cross that row.
								int[][] rows = new int[maxY - minY + 1][];
								for (int j = 0; j < clipped.Length - 1; j++)
								{
									ScanEdge((int)clipped[j].X, (int)clipped[j].Y, (int)clipped[j + 1].X, (int)clipped[j + 1].Y, rows, minY);
								}
								// Closing edge from the last vertex back to the first.
								ScanEdge((int)clipped[clipped.Length - 1].X, (int)clipped[clipped.Length - 1].Y, (int)clipped[0].X, (int)clipped[0].Y, rows, minY);
								for (int k = 0; k < rows.Length; k++)
								{
									if (rows[k] != null)
									{
										// Rows that no edge reached stay null and are skipped.
										pdfVisualImage.PublishReference(rows[k][0], rows[k][1], k + minY);
									}
								}
							}
						}
					}
				}
			}
			if (pdfVisualImage != null)
			{
				if (editor.SortImage)
				{
					// With SortImage set, the changed pixels go into a new stream built from a
					// copy of the image dictionary entries, registered under a new resource name.
					// Other uses of the original image keep their data.
					PdfContentStreamContainer pdfContentStreamContainer = new PdfContentStreamContainer(editor.UncheckAssembly as PdfCosDictionaryContainer);
					image = new PdfCosStream(new Dictionary<PdfCosName, PdfCosObject>(image.JoinResource));
					name = new PdfCosName(pdfContentStreamContainer.ViewDialog(image));
				}
				// Bilevel data is either an image mask or a single bit per pixel in total, such as
				// 1 bit per component with one component.
				if (pdfVisualImage.IsImageMask || pdfVisualImage.BitsPerComponent * pdfVisualImage.ColorSpace.ColorComponentCount == 1)
				{
					if (pdfVisualImage.IsImageMask)
					{
						// Every byte of the mask's first strip is complemented before encoding.
						byte[] maskBytes = (pdfVisualImage.ImageStream as PdfImageStream).Strips[0];
						for (int l = 0; l < maskBytes.Length; l++)
						{
							maskBytes[l] = (byte)(~maskBytes[l]);
						}
					}
					string filter = image.JoinForm("/Filter", "");
					// Bilevel images that were CCITT-coded are re-encoded with CCITT. All other
					// images fall through to Flate with no decode parameters.
					if (filter.IndexOf("CCITT") != -1 || filter.IndexOf("CCF") != -1)
					{
						CcittEncoder ccittEncoder = new CcittEncoder(pdfVisualImage.Width, pdfVisualImage.Height, pdfVisualImage.ImageStream, true);
						image.InternalStream = ccittEncoder.Encode();
						image[PdfNames.Filter] = PdfNames.CCITTFaxDecode;
						PdfCosDictionary pdfCosDictionary = image[PdfNames.DecodeParms] as PdfCosDictionary;
						if (pdfCosDictionary == null)
						{
							pdfCosDictionary = new PdfCosDictionary();
							// When DecodeParms is an array, the first Columns and the first Height
							// found in its dictionary entries are merged into one new dictionary.
							if (image[PdfNames.DecodeParms] is PdfCosArray pdfCosArray)
							{
								int columns = -1;
								int height = -1;
								for (int m = 0; m < pdfCosArray.Length; m++)
								{
									if (!(pdfCosArray[m] is PdfCosDictionary pdfCosDictionary2))
									{
										continue;
									}
									if (columns == -1)
									{
										columns = pdfCosDictionary2.HideIcon(PdfNames.Columns, -1);
									}
									if (height == -1)
									{
										height = pdfCosDictionary2.HideIcon(PdfNames.Height, -1);
									}
								}
								if (columns != -1)
								{
									pdfCosDictionary[PdfNames.Columns] = new PdfCosNumber(columns);
								}
								if (height != -1)
								{
									pdfCosDictionary[PdfNames.Height] = new PdfCosNumber(height);
								}
							}
							image[PdfNames.DecodeParms] = pdfCosDictionary;
						}
						// These parameters describe the new data: BlackIs1 true, K = -1 for pure
						// two-dimensional coding, and no predictor.
						pdfCosDictionary[PdfNames.BlackIs1] = PdfCosBoolean.True;
						pdfCosDictionary[PdfNames.K] = new PdfCosNumber(-1.0);
						pdfCosDictionary[PdfNames.Predictor] = null;
					}
					else
					{
						image.InternalStream = Filter.Allocate(pdfVisualImage.ImageStream);
						image[PdfNames.Filter] = PdfNames.FlateDecode;
						image[PdfNames.DecodeParms] = null;
					}
				}
				else
				{
					image.InternalStream = Filter.Allocate(pdfVisualImage.ImageStream);
					image[PdfNames.Filter] = PdfNames.FlateDecode;
					image[PdfNames.DecodeParms] = null;
				}
			}
			return name;
		}

		/// <summary>
		/// Redacts a single-string text operator by wrapping the string in a one-element array and
		/// writing it out as TJ. For the ' and " forms it first writes the line move, and for "
		/// also the word and character spacing taken from the graphics state.
		/// </summary>
		protected internal override void FreeCondition(PdfGraphicsState state, ConnectionSet context, PdfCosString text, PdfContentStreamOperatorType operatorType, int index)
		{
			PdfCosArray operands = new PdfCosArray(new PdfCosObject[1] { text });
			PdfCosArray pdfCosArray = RedactTextArray(state, context, operands);
			if (pdfCosArray != null)
			{
				switch (operatorType)
				{
				case PdfContentStreamOperatorType.ShowText3:
					ControlFactory.UnregisterClient(currentContent, " T*\n");
					break;
				case PdfContentStreamOperatorType.ShowText4:
					// The " operator equals setting Tw and Tc and then performing ', so both
					// spacings are written before T*.
					ControlFactory.EnableClient(currentContent, new double[] { state.WordSpacing });
					ControlFactory.UnregisterClient(currentContent, " Tw\n");
					ControlFactory.EnableClient(currentContent, new double[] { state.CharacterSpacing });
					ControlFactory.UnregisterClient(currentContent, " Tc\n");
					ControlFactory.UnregisterClient(currentContent, " T*\n");
					break;
				}
				GroupSet callback = new GroupSet(0, currentContent, new FileInfo(), false);
				// Serialises the array, brackets included, into currentContent before the TJ
				// keyword.
				pdfCosArray.SelectView(callback, 0L);
				ControlFactory.UnregisterClient(currentContent, "TJ\n");
				return;
			}
			rootLock.CloseConnection.Position = base.operatorStartIndex;
			long num = base.operatorEndIndex - base.operatorStartIndex;
			while (num > 0)
			{
				int count = (int)Math.Min(num, copyBuffer.Length);
				count = rootLock.CloseConnection.Read(copyBuffer, 0, count);
				currentContent.Write(copyBuffer, 0, count);
				num -= count;
			}
		}

		void WriteRedactedTextArray(PdfGraphicsState state, ConnectionSet context, PdfCosArray operands)
		{
			// The leading newline separates the array from the previous output, since the TJ
			// array's operand bytes are not copied from the source.
			ControlFactory.UnregisterClient(currentContent, "\n");
			PdfCosArray pdfCosArray = RedactTextArray(state, context, operands);
			GroupSet callback = new GroupSet(0, currentContent, new FileInfo(), false);
			pdfCosArray.SelectView(callback, 0L);
			ControlFactory.UnregisterClient(currentContent, "TJ\n");
		}

		/// <summary>
		/// Returns the operands unchanged unless both a glyph decoder and font metrics exist for
		/// the current font. In that case it builds a new array in which each string is split
		/// around redacted glyph runs. Each run is replaced by a negative spacing number of equal
		/// width, so the kept glyphs stay where they were drawn.
		/// </summary>
		PdfCosArray RedactTextArray(PdfGraphicsState state, ConnectionSet context, PdfCosArray operands)
		{
			PdfCosArray result = operands;
			// Holds pairs (glyphs in this string, running glyph total), starting with a (0, 0)
			// pair. For strings of 3 and 2 glyphs it becomes [0, 0, 3, 3, 2, 5], so counts[2 * (s
			// + 1)] is string s's glyph count.
			List<int> counts = new List<int>();
			ComponentEditor editor = context as ComponentEditor;
			if (state.FontDictionary != null)
			{
				if (context.RebuildAssembly.ContainsKey(state.FontDictionary))
				{
					MenuStack fontDecoder = context.RebuildAssembly[state.FontDictionary];
					List<PdfTextGlyph> glyphs = new List<PdfTextGlyph>();
					double offset = 0.0;
					int glyphTotal = 0;
					counts.Add(0);
					counts.Add(0);
					for (int i = 0; i < operands.Length; i++)
					{
						if (!(operands[i] is PdfCosString pdfCosString))
						{
							if (!(operands[i] is PdfCosNumber pdfCosNumber))
							{
								continue;
							}
							// Spacing numbers between strings accumulate into offset, which is
							// then written into each later glyph's first corner X.
							offset += pdfCosNumber.Value;
						}
						else
						{
							List<PdfTextGlyph> stringGlyphs = fontDecoder.EnableClient(pdfCosString.BinaryValue);
							for (int j = 0; j < stringGlyphs.Count; j++)
							{
								stringGlyphs[j].GlyphCorners[0].X = offset;
							}
							glyphs.AddRange(stringGlyphs);
							glyphTotal += stringGlyphs.Count;
							counts.Add(stringGlyphs.Count);
							counts.Add(glyphTotal);
						}
					}
					PdfMatrix textMatrix = new PdfMatrix(state.CTM);
					textMatrix.Multiply(state.Tm);
					textMatrix.GetScaleFactor(out double scaleX, out double scaleY);
					PdfTextFragment pdfTextFragment = new PdfTextFragment(contentStreamContainer);
					pdfTextFragment.FontSize = state.FontSize;
					pdfTextFragment.Glyphs = new PdfTextGlyphCollection(glyphs);
					if (context.ShowPlugin.ContainsKey(state.FontDictionary))
					{
						PdfFontMetrics fontMetrics = context.ShowPlugin[state.FontDictionary];
						double spaceWidth = fontMetrics.SpaceWidth;
						// A zero space width, or invisible rendering mode, falls back to 128 so
						// word splitting still has a usable width.
						if (spaceWidth == 0.0 || state.TextRenderingMode == PdfTextRenderingMode.NoFillNoStrokeText)
						{
							spaceWidth = 128.0;
						}
						pdfTextFragment.SortImage(state.FontSize * scaleY, spaceWidth);
						ReplaceRegistry(pdfTextFragment, state, fontMetrics, spaceWidth, null);
						// Runs backwards so removing a glyph does not shift the indices still to
						// be visited.
						for (int glyph = pdfTextFragment.Glyphs.Count - 1; glyph >= 0; glyph--)
						{
							if (pdfTextFragment.Glyphs[glyph].ExtractResource)
							{
								pdfTextFragment.Glyphs.UnregisterClient(glyph);
							}
						}
						int stringIndex = 0;
						List<List<int>> redactedRuns = new List<List<int>>();
						// For each string, records redacted glyph runs as (start within string,
						// length) pairs. Glyph indices 2, 3 and 5 hit give [2, 2, 5, 1].
						for (int k = 2; k < counts.Count; k += 2)
						{
							List<int> runs = new List<int>();
							redactedRuns.Add(runs);
							for (int l = stringIndex; l < counts[k] + stringIndex; l++)
							{
								for (int m = 0; m < editor.SelectLine.Count; m++)
								{
									// ReduceComponent picks which of the two SolutionCollection
									// tests decides whether a glyph's corners fall in region m.
									// The first matching region counts and the remaining ones are
									// skipped.
									if ((editor.BatchBuildDrive[m] & PdfContentRedactType.Text) != 0 && ((editor.ReduceComponent[m] && SolutionCollection.CloseConnection(editor.SelectLine[m], glyphs[l].GlyphCorners)) || (!editor.ReduceComponent[m] && SolutionCollection.ToggleView(editor.SelectLine[m], glyphs[l].GlyphCorners))))
									{
										if (runs.Count == 0)
										{
											runs.Add(l - stringIndex);
											runs.Add(1);
											break;
										}
										int last = runs.Count;
										// A glyph directly after the last run extends it;
										// otherwise a new run starts.
										if (runs[last - 2] + runs[last - 1] == l - stringIndex)
										{
											runs[last - 1] = runs[last - 1] + 1;
											break;
										}
										runs.Add(l - stringIndex);
										runs.Add(1);
										break;
									}
								}
							}
							stringIndex += counts[k];
						}
						result = new PdfCosArray();
						stringIndex = 0;
						int glyphOffset = 0;
						for (int n = 0; n < operands.Length; n++)
						{
							if (operands[n].Type == PdfCosObjectType.Number)
							{
								result.Add(operands[n]);
							}
							else
							{
								// Operands that are neither numbers nor strings are left out of
								// the rebuilt array.
								if (operands[n].Type != PdfCosObjectType.String)
								{
									continue;
								}
								List<int> stringRuns = redactedRuns[stringIndex];
								if (stringRuns.Count > 0)
								{
									PdfCosString keptText = null;
									List<byte> bytes = new List<byte>();
									double gapWidth = 0.0;
									int keptStart = 0;
									int run = 0;
									while (run < stringRuns.Count)
									{
										int runStart = stringRuns[run];
										int runLength = stringRuns[run + 1];
										bytes.Clear();
										// Writes the kept glyphs before this run back as bytes.
										// Each glyph code is emitted big-endian over Allocate
										// bytes, so a 2-byte code 0x0102 gives 0x01, 0x02.
										for (int g = keptStart + glyphOffset; g < runStart + glyphOffset; g++)
										{
											int shift = (glyphs[g].Allocate - 1) * 8;
											for (int b = 0; b < glyphs[g].Allocate; b++)
											{
												bytes.Add((byte)((glyphs[g].RegisterView >> shift) & 0xFF));
												shift -= 8;
											}
										}
										if (bytes.Count > 0)
										{
											keptText = new PdfCosString();
											keptText.BinaryValue = bytes.ToArray();
											result.Add(keptText);
										}
										gapWidth = 0.0;
										for (int g = runStart + glyphOffset; g < runStart + runLength + glyphOffset; g++)
										{
											gapWidth += glyphs[g].Width;
										}
										if (gapWidth > 0.0)
										{
											// In TJ a negative number moves the next glyph right
											// by value/1000 times the font size. Scaling the
											// removed width by 1000 / |font size| therefore leaves
											// the gap the hidden glyphs occupied.
											PdfCosNumber gap = new PdfCosNumber((0.0 - gapWidth) * 1000.0 / Math.Abs(pdfTextFragment.TransformedFontSize));
											result.Add(gap);
										}
										keptStart = runStart + runLength;
										run += 2;
									}
									gapWidth = 0.0;
									bytes.Clear();
									// Copies the glyphs after the last run up to the end of this
									// string.
									for (int g = keptStart + glyphOffset; g < counts[2 * (stringIndex + 1)] + glyphOffset; g++)
									{
										int shift = (glyphs[g].Allocate - 1) * 8;
										for (int b = 0; b < glyphs[g].Allocate; b++)
										{
											bytes.Add((byte)((glyphs[g].RegisterView >> shift) & 0xFF));
											shift -= 8;
										}
									}
									if (bytes.Count > 0)
									{
										keptText = new PdfCosString();
										keptText.BinaryValue = bytes.ToArray();
										result.Add(keptText);
									}
								}
								else
								{
									result.Add(operands[n]);
								}
								// glyphOffset moves past this string's glyphs so the next string
								// indexes its own slice of the shared glyph list.
								glyphOffset += counts[2 * (stringIndex + 1)];
								stringIndex++;
							}
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Scan-converts one polygon edge into minMaxTable, whose slots are indexed by row minus
		/// rectBottom. The first edge to reach a row sets slot[0], and later edges overwrite
		/// slot[1], which stays -1 if no second edge arrives. Rows from the lower endpoint up to
		/// but not including the upper one are written, so a vertex shared by two edges is entered
		/// only once.
		/// </summary>
		void ScanEdge(int startX, int startY, int endX, int endY, int[][] minMaxTable, int rectBottom)
		{
			// Orders the endpoints so the loops always walk rows upward.
			if (startY > endY)
			{
				int swap = startY;
				startY = endY;
				endY = swap;
				swap = startX;
				startX = endX;
				endX = swap;
			}
			int deltaX = endX - startX;
			int step = (deltaX > 0) ? 1 : -1;
			int deltaY = endY - startY;
			// A horizontal edge writes only its row, using the start X.
			if (deltaY <= 0)
			{
				if (minMaxTable[endY - rectBottom] == null)
				{
					minMaxTable[endY - rectBottom] = new int[2] { startX, -1 };
				}
				else
				{
					minMaxTable[endY - rectBottom][1] = startX;
				}
				return;
			}
			int absDeltaX = Math.Abs(deltaX);
			int error;
			if (absDeltaX == 0)
			{
				for (int row = 0; row < deltaY; row++)
				{
					int slot = startY - rectBottom + row;
					if (minMaxTable[slot] == null)
					{
						minMaxTable[slot] = new int[2] { startX, -1 };
					}
					else
					{
						minMaxTable[slot][1] = startX;
					}
				}
				return;
			}
			if (absDeltaX == deltaY)
			{
				for (int row = 0; row < deltaY; row++)
				{
					int slot = startY - rectBottom + row;
					if (minMaxTable[slot] == null)
					{
						minMaxTable[slot] = new int[2] { startX, -1 };
					}
					else
					{
						minMaxTable[slot][1] = startX;
					}
					startX += step;
				}
				return;
			}
			if (deltaY > absDeltaX)
			{
				// Steep edge: X moves at most one pixel per row, stepping when the error
				// accumulated from |deltaX| goes positive. Starting at 1 - deltaY for leftward
				// edges delays each step by one unit of rounding.
				error = (deltaX >= 0) ? 0 : (1 - deltaY);
				for (int row = 0; row < deltaY; row++)
				{
					int slot = startY - rectBottom + row;
					if (minMaxTable[slot] == null)
					{
						minMaxTable[slot] = new int[2] { startX, -1 };
					}
					else
					{
						minMaxTable[slot][1] = startX;
					}
					if ((error += absDeltaX) > 0)
					{
						startX += step;
						error -= deltaY;
					}
				}
				return;
			}
			// Shallow edge: X advances wholeStep per row plus one extra when the remainder error
			// goes positive. For deltaX = 7 and deltaY = 3 the rows get X = 0, 3, 5.
			int wholeStep = absDeltaX / deltaY * step;
			int fraction = absDeltaX % deltaY;
			error = (deltaX >= 0) ? 0 : (1 - deltaY);
			for (int row = 0; row < deltaY; row++)
			{
				int slot = startY - rectBottom + row;
				if (minMaxTable[slot] == null)
				{
					minMaxTable[slot] = new int[2] { startX, -1 };
				}
				else
				{
					minMaxTable[slot][1] = startX;
				}
				startX += wholeStep;
				if ((error += fraction) > 0)
				{
					startX += step;
					error -= deltaY;
				}
			}
		}

		/// <summary>
		/// Rewrites a form XObject by parsing its content with a nested serializer that has the
		/// same redaction regions, then stores the output Flate-compressed in the form's stream. A
		/// form already in ancestors is skipped, so a form that draws itself directly or indirectly
		/// cannot recurse without end.
		/// </summary>
		void RedactForm(PdfGraphicsState state, ComponentEditor editor, PdfCosStream form, HashSet<PdfCosDictionary> ancestors)
		{
			if (!ancestors.Contains(form))
			{
				ancestors.Add(form);
				if (form[PdfNames.Matrix] is PdfCosArray pdfCosArray)
				{
					PdfMatrix pdfMatrix = new PdfMatrix(pdfCosArray.DisableDeployment());
					// The form's Matrix is combined into the state returned by
					// PdfGraphicsState.Create, not into the state object that was passed in.
					state = PdfGraphicsState.Create(state);
					state.CTM.Multiply(pdfMatrix);
				}
				PageSerializer pageSerializer = new PageSerializer(new PdfFormXObject(form), state, workBuffer);
				ComponentEditor formContext = new ComponentEditor(form);
				formContext.SelectLine.AddRange(editor.SelectLine);
				formContext.UnregisterStub.AddRange(editor.UnregisterStub);
				formContext.BatchBuildDrive.AddRange(editor.BatchBuildDrive);
				formContext.ReduceComponent.AddRange(editor.ReduceComponent);
				formContext.SortImage = editor.SortImage;
				pageSerializer.Context = formContext;
				pageSerializer.ClearDialog = new PdfBlockStream();
				pageSerializer.ParseContent(form.DecodedStream, true, true, ancestors);
				// The output is rewound so Filter.Allocate reads it from the start.
				pageSerializer.ClearDialog.Position = 0L;
				form[PdfNames.Filter] = PdfNames.FlateDecode;
				form[PdfNames.DecodeParms] = null;
				form.InternalStream = Filter.Allocate(pageSerializer.ClearDialog);
				// Removing the form after parsing lets other places that draw the same form
				// process it again.
				ancestors.Remove(form);
			}
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public override void HandleEndParsing()
		{
			// Once the page is parsed, each original image name that was replaced and never drawn
			// unchanged is passed to SaveConfig on the XObject resource dictionary. Names still
			// drawn unchanged somewhere are left alone.
			if ((base.context as ComponentEditor).SortImage)
			{
				PdfCosDictionary pdfCosDictionary = contentStreamContainer.NavigateNode();
				if (pdfCosDictionary != null && pdfCosDictionary[PdfNames.XObject] is PdfCosDictionary pdfCosDictionary2)
				{
					foreach (KeyValuePair<PdfCosName, PdfCosName> item in replacedImages)
					{
						if (!unchangedImages.Contains(item.Key))
						{
							pdfCosDictionary2.SaveConfig(item.Key);
						}
					}
				}
			}
		}
	}
}
