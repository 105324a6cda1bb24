/*
 * Rewrites a PDF content stream operator by operator into an output buffer, removing content that
 * falls inside the redaction areas held by the context. Most operators are copied byte for byte
 * from the source stream, from operatorStartIndex to operatorEndIndex. Text operators are
 * re-emitted with covered glyphs replaced by position offsets. Image XObjects are decoded, edited
 * and re-encoded. Form XObjects are parsed by a nested instance of the same class, and that
 * instance's output becomes the form's new stream. When the context's OrderForm flag is set,
 * edited images are stored under new names; once parsing ends, HandleEndParsing passes each
 * replaced name that was never drawn unchanged to RegisterLine.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using MivaFen.Graphics.Colors;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;
using MivaFen.Imaging;
using MivaFen.Redaction;

namespace MivaFen.Xamarin.iOS
{
	/// <summary>
	/// Output goes to parsingBuffer, which other instances read through CopySymbol; source bytes
	/// are read from cancelDisposed.ResolveServer.
	/// </summary>
	internal class StubEventArgs : FormFactory
	{
		/// <summary>
		/// Scratch buffer of 0x4000 (16384) bytes used by every raw copy into parsingBuffer; a
		/// 40000-byte operator is copied in chunks of 16384, 16384 and 7232 bytes.
		/// </summary>
		private byte[] copyBuffer; 
		/// <summary>
		/// Output stream receiving the rewritten content; RedactFormXObject reads a nested
		/// instance's stream back to build the new form stream.
		/// </summary>
		private PdfBlockStream parsingBuffer; 
		/// <summary>
		/// Maps an image XObject name to the new name RedactImage gave its edited copy, filled only
		/// when OrderForm is set; a later redaction of the same name overwrites the entry.
		/// </summary>
		private Dictionary<PdfCosName, PdfCosName> _changedNames; 
		/// <summary>
		/// Image XObject names drawn at least once without change, so HandleEndParsing keeps them
		/// even if another draw produced a copy.
		/// </summary>
		private HashSet<PdfCosName> _definedNames;

		/// <summary>
		/// Lets a parent instance swap in a fresh output stream before parsing and read the result
		/// afterwards, as RedactFormXObject does.
		/// </summary>
		internal PdfBlockStream CopySymbol
		{
			get { return parsingBuffer; }
			set { parsingBuffer = value; }
		}

		internal StubEventArgs(PdfContentStreamContainer container, byte[] data)
			: base(data)
		{
			// Here the container goes through DeployContext, whereas the other constructor hands
			// it, with a starting graphics state, to the base constructor.
			this.DeployContext(container);
			parsingBuffer = new PdfBlockStream();
			copyBuffer = new byte[0x4000];
			_changedNames = new Dictionary<PdfCosName, PdfCosName>();
			_definedNames = new HashSet<PdfCosName>();
		}

		/// <summary>
		/// Used for nested form XObjects: the caller supplies a graphics state already adjusted by
		/// the form's Matrix.
		/// </summary>
		internal StubEventArgs(PdfContentStreamContainer container, PdfGraphicsState state, byte[] data)
			: base(container, state, -1, data)
		{
			parsingBuffer = new PdfBlockStream();
			copyBuffer = new byte[0x4000];
			_changedNames = new Dictionary<PdfCosName, PdfCosName>();
			_definedNames = new HashSet<PdfCosName>();
		}

		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{
			// Length of the current operator's raw bytes in the source, taken before the base
			// handler runs and possibly moves the indexes.
			long dataLength = operatorEndIndex - operatorStartIndex;

			// No raw copy follows for these three operators, so this method does not write their
			// original bytes; RebuildDisk is the override that writes a single string with these
			// operator types.
			if (op == PdfContentStreamOperatorType.ShowText || op == PdfContentStreamOperatorType.ShowText3 || op == PdfContentStreamOperatorType.ShowText4)
			{
				base.HandleOperator(op, doubleOperands, objectOperands, ancestors);
			}
			else if (op == PdfContentStreamOperatorType.ShowText2)
			{
				// The array operand mixes strings and position numbers; PrepareText writes the
				// filtered array with its tokens instead of the original bytes.
				PrepareText(graphicsState.Peek(), context as TreeNodeSet, objectOperands[0] as PdfCosArray);
			}
			else if (op == PdfContentStreamOperatorType.DisplayXObject)
			{
				PdfCosDictionary xobjectsDict = (context as TreeNodeSet).ChangeResource;
				PdfCosName xoName = objectOperands[0] as PdfCosName;

				//get resources of the form xobject in case inheritance is used.
				PdfCosStream xo = PdfContentStreamContainer.CheckFunction(xobjectsDict, PdfNames.XObject, xoName) as PdfCosStream;

				// If the lookup fails or the subtype matches neither branch, nothing is written,
				// so that draw operator is absent from the output.
				if (xo != null)
				{
					// This string decides whether the XObject goes to RedactImage or to
					// RedactFormXObject.
					string subtype = xo.ReplaceContext(SelectionResolver.NavigateProcess(439), string.Empty);

					if (subtype == SelectionResolver.NavigateProcess(12840))
					{
						PdfCosName sequence = RedactImage(graphicsState.Peek(), context as Aspect, xoName, xo);
						// Writes the name RedactImage returned, which differs from xoName only
						// when an edited copy was stored under a new name.
						NodeEditor.NavigateProcess(parsingBuffer, sequence.Value + SelectionResolver.NavigateProcess(24965));

						// This bookkeeping lets HandleEndParsing tell names that still have an
						// unchanged use from names that were fully replaced.
						if ((context as Aspect).OrderForm)
						{
							if (sequence.Equals(xoName))
							{
								_definedNames.Add(xoName);
							}
							else
							{
								_changedNames[xoName] = sequence;
							}
						}
					}
					else if (subtype == SelectionResolver.NavigateProcess(14871))
					{
						// The form stream is rewritten in place, so the draw keeps its original
						// name.
						RedactFormXObject(graphicsState.Peek(), context as Aspect, xo, ancestors);
						NodeEditor.NavigateProcess(parsingBuffer, xoName.Value + SelectionResolver.NavigateProcess(24965));
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginImage)
			{
				//process inline image operator
				base.HandleOperator(op, doubleOperands, objectOperands, ancestors);

				//dump the next data (inline image data and EI operator) to parsing buffer
				//EI operator is not processed; parsing of inline image data is skipped
				operatorEndIndex = cancelDisposed.ResolveServer.Position;

				// Rewinding to operatorStartIndex makes the copy cover everything from the start
				// of this operator up to where the base handler left the stream, so the inline
				// image passes through unchanged.
				cancelDisposed.ResolveServer.Position = operatorStartIndex;

				// Recomputed because operatorEndIndex was just moved past the inline data; the
				// value from the top of the method would stop short.
				dataLength = operatorEndIndex - operatorStartIndex;

				// Each pass reads at most copyBuffer.Length bytes and subtracts what Read actually
				// returned.
				while (dataLength > 0)
				{
					int dataToCopy = (int)Math.Min(dataLength, copyBuffer.Length);

					dataToCopy = cancelDisposed.ResolveServer.Read(copyBuffer, 0, dataToCopy);

					parsingBuffer.Write(copyBuffer, 0, dataToCopy);

					dataLength -= dataToCopy;
				}
			}
			else
			{
				//process operator as usual
				base.HandleOperator(op, doubleOperands, objectOperands, ancestors);

				//dump current operator to parsing buffer
				cancelDisposed.ResolveServer.Position = operatorStartIndex;

				// Same chunked copy, using the length computed before the base handler ran.
				while (dataLength > 0)
				{
					int dataToCopy = (int)Math.Min(dataLength, copyBuffer.Length);

					dataToCopy = cancelDisposed.ResolveServer.Read(copyBuffer, 0, dataToCopy);

					parsingBuffer.Write(copyBuffer, 0, dataToCopy);

					dataLength -= dataToCopy;
				}
			}
		}

		protected internal override void RebuildDisk(PdfGraphicsState graphicsState, TreeNodeSet context, PdfCosString textSequence, PdfContentStreamOperatorType op, int textIndex)
		{  
			// Wrapping the single string in an array lets it go through the same splitting as the
			// array form of text showing.
			PdfCosArray contentSequence = new PdfCosArray(new PdfCosObject[]{ textSequence });

			PdfCosArray newContentSequence = this.DivideTextSequence(graphicsState, context, contentSequence);

			NodeInvoker instructions;

			if (newContentSequence != null)
			{
				// ShowText4 carries spacing operands; they are written here from graphicsState as
				// separate operators, followed by the same token the ShowText3 case writes.
				if (op == PdfContentStreamOperatorType.ShowText4)
				{
					//set WordSpacing parameter
					NodeEditor.DisconnectForm((Stream)parsingBuffer, new double[] { graphicsState.WordSpacing });
					NodeEditor.NavigateProcess(parsingBuffer, SelectionResolver.NavigateProcess(25716));
					NodeEditor.DisconnectForm((Stream)parsingBuffer, new double[] { graphicsState.CharacterSpacing });
					NodeEditor.NavigateProcess(parsingBuffer, SelectionResolver.NavigateProcess(25725));

					NodeEditor.NavigateProcess(parsingBuffer, SelectionResolver.NavigateProcess(25707));
				}
				else if (op == PdfContentStreamOperatorType.ShowText3)
				{
					NodeEditor.NavigateProcess(parsingBuffer, SelectionResolver.NavigateProcess(25707));
				}

				// Serialises the array straight into parsingBuffer; the trailing token written
				// after it matches the one PrepareText uses.
				instructions = new NodeInvoker(0, parsingBuffer, new ClientOptions(), false);

				//change to operator arguments
				newContentSequence.ExtractDockingPane(instructions, 0);

				NodeEditor.NavigateProcess(parsingBuffer, SelectionResolver.NavigateProcess(25734));

			}
			else
			{
				//return text
				cancelDisposed.ResolveServer.Position = operatorStartIndex;

				long dataLength = operatorEndIndex - operatorStartIndex;

				while (dataLength > 0)
				{
					int dataToCopy = (int)Math.Min(dataLength, copyBuffer.Length);

					dataToCopy = cancelDisposed.ResolveServer.Read(copyBuffer, 0, dataToCopy);

					parsingBuffer.Write(copyBuffer, 0, dataToCopy);

					dataLength -= dataToCopy;
				}
			}
		}

		private void PrepareText(PdfGraphicsState graphicsState, TreeNodeSet context, PdfCosArray contentSequence)
		{
			// Opening token written before the array; the array and the closing token follow, so
			// these three writes must stay in this order.
			NodeEditor.NavigateProcess(parsingBuffer, SelectionResolver.NavigateProcess(25235));

			PdfCosArray newContentSequence = this.DivideTextSequence(graphicsState, context, contentSequence);

			NodeInvoker instructions = new NodeInvoker(0, parsingBuffer, new ClientOptions(), false);

			//change to operator arguments
			newContentSequence.ExtractDockingPane(instructions, 0);

			NodeEditor.NavigateProcess(parsingBuffer, SelectionResolver.NavigateProcess(25734));
		}

		/// <summary>
		/// Returns the input array unchanged unless the current font has both a decoder in
		/// FreeAddin and metrics in ConnectDeployment. Otherwise it builds a new array in which
		/// each run of glyphs hit by a text area is cut out and replaced by a negative number equal
		/// to the run's width, so the glyphs after it keep their position.
		/// </summary>
		private PdfCosArray DivideTextSequence(PdfGraphicsState graphicsState, TreeNodeSet context, PdfCosArray contentSequence)
		{
			PdfCosArray result = contentSequence;

			// Layout: two leading zeros, then for each string a pair of (glyph count, running
			// total); strings of 3 and 2 glyphs give [0,0,3,3,2,5], and entry (n+1)*2 is the count
			// of the n-th string.
			List<int> redactedTextRendering = new List<int>();

			Aspect contextt = context as Aspect;

			if (graphicsState.FontDictionary != null)
			{
				if (context.FreeAddin.ContainsKey(graphicsState.FontDictionary))
				{
					DeviceType font = context.FreeAddin[graphicsState.FontDictionary];

					List<PdfTextGlyph> glyphs = new List<PdfTextGlyph>();

					double x = 0;

					double xOverride = 0;

					int totalGlyphCount = 0;

					redactedTextRendering.Add(0);
					redactedTextRendering.Add(0);

					for (int i = 0; i < contentSequence.Length; i++)
					{
						PdfCosString textString = contentSequence[i] as PdfCosString;

						if (textString != null)
						{
							// Decodes the raw bytes into glyphs; the first corner's X of each is
							// set to the sum of the numbers seen so far in the array.
							List<PdfTextGlyph> g = font.DisconnectForm(textString.BinaryValue);

							for (int j = 0; j < g.Count; j++)
							{
								g[j].GlyphCorners[0].X = x;
							}

							xOverride = 0;

							glyphs.AddRange(g);

							totalGlyphCount += g.Count;

							redactedTextRendering.Add(g.Count);
							redactedTextRendering.Add(totalGlyphCount);
						}
						else
						{
							PdfCosNumber positionOffset = contentSequence[i] as PdfCosNumber;

							if (positionOffset != null)
							{
								x += positionOffset.Value;

								xOverride += positionOffset.Value;
							}
						}
					}

					// CTM combined with the text matrix; only its vertical scale sy is used, to
					// give the fragment its effective font size.
					PdfMatrix combinedMatrix = new PdfMatrix(graphicsState.CTM);

					combinedMatrix.Multiply(graphicsState.Tm);

					double sx, sy;

					combinedMatrix.GetScaleFactor(out sx, out sy);

					PdfTextFragment textFragment = new PdfTextFragment(this.contentStreamContainer);

					textFragment.FontSize = graphicsState.FontSize;

					textFragment.Glyphs = new PdfTextGlyphCollection(glyphs);

					if (context.ConnectDeployment.ContainsKey(graphicsState.FontDictionary))
					{
						PdfFontMetrics fontMetrics = context.ConnectDeployment[graphicsState.FontDictionary];

						double spaceWidth = fontMetrics.SpaceWidth;

						// A width of 128 is substituted when the metrics give zero or the text is
						// drawn invisibly.
						if (spaceWidth == 0 || graphicsState.TextRenderingMode == PdfTextRenderingMode.NoFillNoStrokeText)
						{
							spaceWidth = 128;
						}

						textFragment.OrderForm(graphicsState.FontSize * sy, spaceWidth);

						this.SearchStream(textFragment, graphicsState, fontMetrics, spaceWidth, null);

						// Walks backwards so removals do not shift the indexes still to be
						// visited.
						for (int i = textFragment.Glyphs.Count - 1; i >= 0; i--)
						{
							if (textFragment.Glyphs[i].SplitBookmark)
							{
								textFragment.Glyphs.NavigateProcess(i);
							}
						}

						// z is the index in glyphs of the current string's first glyph.
						int z = 0;

						List<List<int>> fragmentationTable = new List<List<int>>();

						// Builds, for each string, (start, length) pairs of covered glyphs
						// relative to the string's first glyph; adjacent hits extend the last
						// pair, so hits at 1, 2 and 4 in a six-glyph string give [1,2,4,1].
						for (int i = 2; i < redactedTextRendering.Count; i += 2)
						{
							List<int> selfRelation = new List<int>();

							fragmentationTable.Add(selfRelation);

							int ab = z;

							while (ab < redactedTextRendering[i] + z)
							{
								for (int j = 0; j < contextt.BuildFile.Count; j++)
								{
									// Only text-flagged areas count; PrintControl chooses which of
									// the two FileManager tests decides whether the glyph's
									// corners fall in the area.
									if ((contextt.UpdateGroup[j] & PdfContentRedactType.Text) != 0)
									{
										if ((contextt.PrintControl[j] && FileManager.EditAspect(contextt.BuildFile[j], glyphs[ab].GlyphCorners)) || (!contextt.PrintControl[j] && FileManager.ResolveServer(contextt.BuildFile[j], glyphs[ab].GlyphCorners)))
										{
											// A glyph is recorded once, by the first area that
											// hits it; the break then moves on to the next glyph.
											if (selfRelation.Count == 0)
											{
												selfRelation.Add(ab - z);
												selfRelation.Add(1);
												break;
											}
											else
											{
												int lastIndex = selfRelation.Count;

												if (selfRelation[lastIndex - 2] + selfRelation[lastIndex - 1] == ab - z)
												{
													selfRelation[lastIndex - 1] = selfRelation[lastIndex - 1] + 1;
													break;
												}
												else
												{
													selfRelation.Add(ab - z);
													selfRelation.Add(1);
													break;
												}
											}
										}
									}
								}

								ab++;
							}

							z += redactedTextRendering[i];
						}

						//reconstruct text sequence
						result = new PdfCosArray();

						z = 0;

						int glyphIndex = 0;

						for (int i = 0; i < contentSequence.Length; i++)
						{
							// Numbers and strings keep their original order; any other object type
							// is left out of the new array.
							if (contentSequence[i].Type == PdfCosObjectType.Number)
							{
								result.Add(contentSequence[i]);
							}
							else if (contentSequence[i].Type == PdfCosObjectType.String)
							{
								// z now counts strings and indexes fragmentationTable, while
								// glyphIndex is this string's first glyph in glyphs.
								List<int> indexes = fragmentationTable[z];

								if (indexes.Count > 0)
								{
									PdfCosString subText = null;

									List<byte> subTextGlyphs = new List<byte>();

									double textOffset = 0;

									int totalLength = 0;

									for (int j = 0; j < indexes.Count; j += 2)
									{
										int startPos = indexes[j];

										int count = indexes[j + 1];

										subTextGlyphs.Clear();

										// Re-encodes the uncovered glyphs before this run from
										// their codes: BuildPage holds the code and ReplaceFile
										// its byte count, written high byte first, so code 0x0102
										// with two bytes gives 0x01, 0x02.
										for (int k = totalLength + glyphIndex; k < startPos + glyphIndex; k++)
										{

											int bytesCount = (glyphs[k].ReplaceFile - 1) * 8;

											for (int l = 0; l < glyphs[k].ReplaceFile; l++)
											{
												subTextGlyphs.Add((byte)((glyphs[k].BuildPage >> bytesCount) & 0xff));

												bytesCount -= 8;
											}
										}

										if (subTextGlyphs.Count > 0)
										{
											subText = new PdfCosString();
											subText.BinaryValue = subTextGlyphs.ToArray();
											result.Add(subText);
										}

										textOffset = 0;

										// Sums the widths of the covered glyphs in this run.
										for (int k = startPos + glyphIndex; k < (startPos + count) + glyphIndex; k++)
										{
											textOffset += glyphs[k].Width;
										}

										if (textOffset > 0)
										{
											// Scales the covered width by 1000 over the absolute
											// transformed size; a width sum of 12 with
											// TransformedFontSize 10 gives -1200, and in a PDF
											// text array a negative number moves the following
											// glyphs right.
											PdfCosNumber offset = new PdfCosNumber(-textOffset * 1000 / Math.Abs(textFragment.TransformedFontSize));
											result.Add(offset);
										}

										// totalLength marks where the next uncovered stretch
										// starts within the string.
										totalLength = startPos + count;
									}

									textOffset = 0;

									subTextGlyphs.Clear();

									// Copies the glyphs after the last covered run up to the end
									// of this string.
									for (int j = totalLength + glyphIndex; j < redactedTextRendering[(z + 1) * 2] + glyphIndex; j++)
									{
										int bytesCount = (glyphs[j].ReplaceFile - 1) * 8;

										for (int k = 0; k < glyphs[j].ReplaceFile; k++)
										{
											subTextGlyphs.Add((byte)((glyphs[j].BuildPage >> bytesCount) & 0xff));

											bytesCount -= 8;
										}
									}

									if (subTextGlyphs.Count > 0)
									{
										subText = new PdfCosString();
										subText.BinaryValue = subTextGlyphs.ToArray();
										result.Add(subText);
									}
								}
								else
								{
									result.Add(contentSequence[i]);
								}

								glyphIndex += redactedTextRendering[(z + 1) * 2];

								z++;
							}
						}
					}
				}
			}

			return result;
		}

		private PdfCosName RedactImage(PdfGraphicsState graphicsState, Aspect context, PdfCosName xoName, PdfCosStream xo)
		{
			// Under the PDF standard an image is drawn into the unit square, so after the CTM
			// these are the image's corners on the page.
			PdfPoint[] basePoints = { new PdfPoint(0.0, 0.0), new PdfPoint(1.0, 0.0), new PdfPoint(1.0, 1.0), new PdfPoint(0.0, 1.0) };

			graphicsState.CTM.TransformPoints(basePoints);

			PdfVisualImage image = null;

			// Every overlapping image-flagged area is applied to the same decoded image; decoding
			// is lazy, so when no area applies, image stays null and xoName is returned unchanged.
			for (int i = 0; i < context.BuildFile.Count; i++)
			{
				if ((context.UpdateGroup[i] & PdfContentRedactType.Image) != 0)
				{
					PdfPoint[] vertices = context.BuildFile[i].EditAspect(basePoints);

					// Vertices come back in page space and are mapped back to the unit square so
					// they can be scaled to pixels.
					if (vertices != null && vertices.Length > 0)
					{
						graphicsState.CTM.InverseTransformPoints(vertices);

						if (image == null)
						{
							image = PdfImageDecoder.BatchBuildLine(xo);
						}

						image.CopyPartition(context.ExitGroup[i]);

						int minY = image.Height - 1;

						int maxY = 0;

						int minX = image.Width - 1;

						int maxX = 0;

						int[][] tableOfScanlines;

						//get boundiing rectangle of deleted area  
						for (int j = 0; j < vertices.Length; j++)
						{
							// Unit X is scaled to a pixel column and rounded, and Y is flipped
							// because unit Y grows upward while rows count from the top. With
							// Width 100 and X 0.25: 0.25*99+0.5 = 25.25, column 25; with Height
							// 200 and Y 0.25: 0.75*199+0.5 = 149.75, row 149. Both are then
							// clamped to the image.
							vertices[j].X = (int)(vertices[j].X * (image.Width - 1) + 0.5);

							vertices[j].X = vertices[j].X < 0 ? 0 : vertices[j].X > (image.Width - 1) ? image.Width - 1 : vertices[j].X;

							vertices[j].Y = (int)((1.0 - vertices[j].Y) * (image.Height - 1) + 0.5);

							vertices[j].Y = vertices[j].Y < 0 ? 0 : vertices[j].Y > (image.Height - 1) ? image.Height - 1 : vertices[j].Y;

							if (vertices[j].X < minX)
							{
								minX = (int)vertices[j].X;
							}

							if (vertices[j].X > maxX)
							{
								maxX = (int)vertices[j].X;
							}

							if (vertices[j].Y < minY)
							{
								minY = (int)vertices[j].Y;
							}

							if (vertices[j].Y > maxY)
							{
								maxY = (int)vertices[j].Y;
							}
						}

						//check for the most trivial case, where deleted area is rectange aligned to image edges
						if (vertices.Length == 4)
						{
							// Equal X and Y spans on both diagonals, as for an axis-aligned
							// rectangle, take the box path: DisposeServer when the box covers
							// every pixel, HideTextFile otherwise. The scanline path is then
							// skipped.
							if (Math.Abs(vertices[0].X - vertices[2].X) == Math.Abs(vertices[1].X - vertices[3].X))
							{
								if (Math.Abs(vertices[0].Y - vertices[2].Y) == Math.Abs(vertices[1].Y - vertices[3].Y))
								{
									if (minX == 0 && maxX == image.Width - 1 && minY == 0 && maxY == image.Height - 1)
									{
										image.DisposeServer();
									}
									else
									{
										image.HideTextFile(minX, minY, maxX, maxY);
									}

									continue;
								}
							}
						}

						//generate table of scanlines
						tableOfScanlines = new int[maxY - minY + 1][];

						// Rasterises each polygon edge, including the closing edge from the last
						// vertex back to the first, into one row table indexed from minY.
						for (int j = 0; j < vertices.Length - 1; j++)
						{
							this.AddScanlineEdge((int)vertices[j].X, (int)vertices[j].Y, (int)vertices[j + 1].X, (int)vertices[j + 1].Y, tableOfScanlines, minY);
						}

						this.AddScanlineEdge((int)vertices[vertices.Length - 1].X, (int)vertices[vertices.Length - 1].Y, (int)vertices[0].X, (int)vertices[0].Y, tableOfScanlines, minY);

						// Rows without an entry are skipped; each filled row passes its two stored
						// X values to SortContext, and a row that got only one X passes -1 as the
						// second.
						for (int j = 0; j < tableOfScanlines.Length; j++)
						{
							if (tableOfScanlines[j] != null)
							{
								image.SortContext(tableOfScanlines[j][0], tableOfScanlines[j][1], j + minY);
							}
						}
					}
				}
			}

			if (image != null)
			{
				// With OrderForm set, the edited image goes into a new stream copied from the
				// original dictionary and registered with the resources, so the returned name is
				// the new one.
				if (context.OrderForm)
				{
					PdfContentStreamContainer ancestor = new PdfContentStreamContainer(context.ChangeResource as PdfCosDictionaryContainer);

					xo = new PdfCosStream(new Dictionary<PdfCosName, PdfCosObject>(xo.UpdateVector));

					xoName = new PdfCosName(ancestor.IncreaseProcess(xo));
				}

				// Stencil masks and one-bit-per-pixel images can take the CCITT path; every other
				// image is Flate-encoded.
				if (image.IsImageMask || (image.BitsPerComponent * image.ColorSpace.ColorComponentCount) == 1)
				{

					if (image.IsImageMask)
					{
						// Mask bits are inverted in the first strip before re-encoding.
						byte[] strip = ((PdfImageStream) image.ImageStream).Strips[0];

						for (int i = 0; i < strip.Length; i++)
						{
							strip[i] = (byte)(~strip[i]);
						}

					}

					string filter = xo.ReplaceContext(SelectionResolver.NavigateProcess(25741), string.Empty);

					// CCITT output is used only when the existing filter entry contains one of the
					// two resolved strings; otherwise Flate is used.
					if (filter.IndexOf(SelectionResolver.NavigateProcess(25756)) != -1 || filter.IndexOf(SelectionResolver.NavigateProcess(25767)) != -1)
					{
						CcittEncoder ccitttEncoder = new CcittEncoder(image.Width, image.Height, image.ImageStream, true);

						xo.InternalStream = ccitttEncoder.Encode();

						xo[PdfNames.Filter] = PdfNames.CCITTFaxDecode;

						PdfCosDictionary parms = xo[PdfNames.DecodeParms] as PdfCosDictionary;

						// When DecodeParms is not a dictionary, a new one is built; if it was an
						// array, the first Columns and first Height found among its dictionaries
						// are carried over.
						if (parms == null)
						{
							parms = new PdfCosDictionary();

							PdfCosArray parmsArray = xo[PdfNames.DecodeParms] as PdfCosArray;

							if (parmsArray != null)
							{
								int columns = -1;

								int rows = -1;

								for (int i = 0; i < parmsArray.Length; i++)
								{
									PdfCosDictionary currentParms = parmsArray[i] as PdfCosDictionary;

									if (currentParms != null)
									{
										if (columns == -1)
										{
											columns = (int) currentParms.ListActivator(PdfNames.Columns, -1);
										}

										if (rows == -1)
										{
											rows = (int) currentParms.ListActivator(PdfNames.Height, -1);
										}
									}
								}

								if (columns != -1)
								{
									parms[PdfNames.Columns] = new PdfCosNumber(columns);
								}

								if (rows != -1)
								{
									parms[PdfNames.Height] = new PdfCosNumber(rows);
								}
							}

							xo[PdfNames.DecodeParms] = parms;
						}

						parms[PdfNames.BlackIs1] = PdfCosBoolean.True;

						// Under the PDF standard's CCITTFaxDecode parameters, K of -1 selects pure
						// two-dimensional (Group 4) coding.
						parms[PdfNames.K] = new PdfCosNumber(-1);

						parms[PdfNames.Predictor] = null;
					}
					else
					{
						xo.InternalStream = Filter.BatchBuildTreeNode(image.ImageStream);

						xo[PdfNames.Filter] = PdfNames.FlateDecode;

						xo[PdfNames.DecodeParms] = null;
					}
				}
				else
				{
					xo.InternalStream = Filter.BatchBuildTreeNode(image.ImageStream);

					xo[PdfNames.Filter] = PdfNames.FlateDecode;

					xo[PdfNames.DecodeParms] = null;
				}
			}

			return xoName;
		}

		/// <summary>
		/// Records, for each row an edge crosses, the X where it crosses. Endpoints are ordered so
		/// y0 &lt;= y1, and rows y0 to y1-1 are written, leaving the end row to the next edge that
		/// starts there. The first X for a row goes in slot 0 with -1 in slot 1; any later X
		/// overwrites slot 1.
		/// </summary>
		private void AddScanlineEdge(int x0, int y0, int x1, int y1, int[][] tableOfScanlines, int minY)
		{
			if (y0 > y1)
			{
				int tempSwap = y0;

				y0 = y1;

				y1 = tempSwap;

				tempSwap = x0;

				x0 = x1;

				x1 = tempSwap;
			}

			int deltaX, deltaY, deltaX_abs;

			int step_X = (deltaX = x1 - x0) > 0 ? 1 : -1;

			// Non-horizontal edges are split into vertical, 45-degree, steep and shallow cases,
			// each stepping one row at a time.
			if ((deltaY = y1 - y0) > 0)
			{
				int error, errorDelta;

				if ((deltaX_abs = Math.Abs(deltaX)) == 0)
				{
					for (int rowCount = deltaY; rowCount > 0; rowCount--)
					{
						if (tableOfScanlines[y0 - minY + deltaY - rowCount] == null)
						{
							tableOfScanlines[y0 - minY + deltaY - rowCount] = new int[2];

							tableOfScanlines[y0 - minY + deltaY - rowCount][0] = x0;

							tableOfScanlines[y0 - minY + deltaY - rowCount][1] = -1;
						}
						else
						{
							tableOfScanlines[y0 - minY + deltaY - rowCount][1] = x0;
						}
					}
				}
				else if (deltaX_abs == deltaY)
				{
					for (int rowCount = deltaY; rowCount > 0; rowCount--)
					{
						if (tableOfScanlines[y0 - minY + deltaY - rowCount] == null)
						{
							tableOfScanlines[y0 - minY + deltaY - rowCount] = new int[2];

							tableOfScanlines[y0 - minY + deltaY - rowCount][0] = x0;

							tableOfScanlines[y0 - minY + deltaY - rowCount][1] = -1;
						}
						else
						{
							tableOfScanlines[y0 - minY + deltaY - rowCount][1] = x0;
						}

						x0 += step_X;
					}
				}
				else if (deltaY > deltaX_abs)
				{
					// Steep case: X moves one step whenever the accumulated error passes zero; for
					// dx=1 and dy=3 it writes x0, x0+1, x0+1.
					if (deltaX >= 0)
					{
						error = 0;
					}
					else
					{
						// A negative dx starts the error at 1 - dy, which delays the first extra
						// step.
						error = -deltaY + 1;
					}

					for (int rowCount = deltaY; rowCount > 0; rowCount--)
					{
						if (tableOfScanlines[y0 - minY + deltaY - rowCount] == null)
						{
							tableOfScanlines[y0 - minY + deltaY - rowCount] = new int[2];

							tableOfScanlines[y0 - minY + deltaY - rowCount][0] = x0;

							tableOfScanlines[y0 - minY + deltaY - rowCount][1] = -1;
						}
						else
						{
							tableOfScanlines[y0 - minY + deltaY - rowCount][1] = x0;
						}

						if ((error += deltaX_abs) > 0)
						{
							x0 += step_X;

							error -= deltaY;
						}
					}
				}
				else
				{
					// Shallow case: X advances by the whole quotient each row, plus one more when
					// the remainder error passes zero; for dx=7 and dy=3 (quotient 2, remainder 1)
					// it writes x0, x0+3, x0+5.
					int step_XEx;

					errorDelta = deltaX_abs / deltaY * step_X;

					step_XEx = deltaX_abs % deltaY;

					if (deltaX >= 0)
					{
						error = 0;
					}
					else
					{
						error = -deltaY + 1;
					}

					for (int rowCount = deltaY; rowCount > 0; rowCount--)
					{
						if (tableOfScanlines[y0 - minY + deltaY - rowCount] == null)
						{
							tableOfScanlines[y0 - minY + deltaY - rowCount] = new int[2];

							tableOfScanlines[y0 - minY + deltaY - rowCount][0] = x0;

							tableOfScanlines[y0 - minY + deltaY - rowCount][1] = -1;
						}
						else
						{
							tableOfScanlines[y0 - minY + deltaY - rowCount][1] = x0;
						}

						x0 += errorDelta;

						if ((error += step_XEx) > 0)
						{
							x0 += step_X;

							error -= deltaY;
						}
					}
				}
			}
			else
			{
				// A horizontal edge marks only its single row.
				if (tableOfScanlines[y1 - minY] == null)
				{
					tableOfScanlines[y1 - minY] = new int[2];

					tableOfScanlines[y1 - minY][0] = x0;

					tableOfScanlines[y1 - minY][1] = -1;
				}
				else
				{
					tableOfScanlines[y1 - minY][1] = x0;
				}
			}
		}

		private void RedactFormXObject(PdfGraphicsState graphicsState, Aspect context, PdfCosStream xo, HashSet<PdfCosDictionary> ancestors)
		{
			// ancestors holds the forms on the current nesting path; a form already on it is
			// skipped, so a form that draws itself cannot recurse forever.
			if (ancestors.Contains(xo))
			{
				return;
			}

			bool added = ancestors.Add(xo);

			//apply xobject Matrix 
			PdfCosArray matrix = xo[PdfNames.Matrix] as PdfCosArray;

			if (matrix != null)
			{
				PdfMatrix m = new PdfMatrix(matrix.PublishToolbox());

				// The Matrix is applied to the state returned by PdfGraphicsState.Create rather
				// than to the caller's.
				graphicsState = PdfGraphicsState.Create(graphicsState);

				graphicsState.CTM.Multiply(m);
			}

			//instantiate new translator
			StubEventArgs translator = new StubEventArgs(new PdfFormXObject(xo), graphicsState, workBuffer);

			//instantiate new convertor
			Aspect redactor = new Aspect(xo);

			// The nested redactor gets the same areas, with the four parallel lists in the same
			// order, so index j refers to the same area in each.
			redactor.BuildFile.AddRange(context.BuildFile);

			redactor.ExitGroup.AddRange(context.ExitGroup);

			redactor.UpdateGroup.AddRange(context.UpdateGroup);

			redactor.PrintControl.AddRange(context.PrintControl);

			redactor.OrderForm = context.OrderForm;

			translator.Context = redactor;

			// A fresh output stream collects the form's rewritten content.
			translator.CopySymbol = new PdfBlockStream();

			// Passing ancestors on lets nested draws of forms already on the path be skipped.
			translator.ParseContent(xo.DecodedStream, true, true, ancestors);

			translator.CopySymbol.Position = 0;

			xo[PdfNames.Filter] = PdfNames.FlateDecode;

			xo[PdfNames.DecodeParms] = null;

			// The rewritten content replaces the form stream in place, Flate-encoded, with the old
			// decode parameters cleared.
			xo.InternalStream = Filter.BatchBuildTreeNode(translator.CopySymbol);

			// Removing the form once its parse ends lets a sibling draw of the same form be
			// processed again.
			ancestors.Remove(xo);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void HandleEndParsing()
		{
			// Runs after the whole stream is parsed, when every draw of every image name has been
			// seen.
			Aspect context = this.context as Aspect;

			if (context.OrderForm)
			{
				PdfCosDictionary resValue = contentStreamContainer.UncheckGroup();

				if (resValue != null)
				{
					PdfCosDictionary xoDict = resValue[PdfNames.XObject] as PdfCosDictionary;

					if (xoDict != null)
					{
						// A replaced name is passed to RegisterLine only when no draw used it
						// unchanged.
						foreach (KeyValuePair<PdfCosName, PdfCosName> pair in _changedNames)
						{
							if (!_definedNames.Contains(pair.Key))
							{
								xoDict.RegisterLine(pair.Key);
							}
						}
					}
				}
			}
		}
	}
}
