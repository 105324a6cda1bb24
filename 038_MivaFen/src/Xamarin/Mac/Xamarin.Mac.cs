/*
 * Rewrites a PDF content stream while parsing it, writing into the currentSession stream a copy in
 * which content inside redaction areas is removed. HandleOperator gets each operator: most are
 * copied as their raw source bytes, text operators are rebuilt by ConnectAssistant with redacted
 * glyph runs turned into position adjustments, image XObjects are repainted by FormatPage, and
 * form XObjects are re-parsed by a child StubInfo in ToggleMenu. Redaction areas come from the
 * ServerManager context as four index-aligned lists. With AllocateResource set, redacted images
 * get new resource names, tracked in logCache and timerCount for HandleEndParsing.
 */
using System.Collections.Generic;
using System.ComponentModel;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;
using MivaFen.Imaging;
using MivaFen.Redaction;

namespace MivaFen.Xamarin.Mac
{
	/// <summary>
	/// A content-stream parser whose output is the redacted stream. ToggleMenu shows the order of
	/// use: assign Context and CheckActivator, call ParseContent, then read CheckActivator from its
	/// start.
	/// </summary>
	internal class StubInfo : IconDesigner
	{
		#region Private Fields

		/// <summary>
		/// Scratch buffer of 16384 bytes shared by every raw-copy loop, so a 40000-byte operator is
		/// copied in reads of 16384, 16384 and 7232 bytes, or in more reads if Read returns fewer.
		/// </summary>
		private byte[] messageCache;

		/// <summary>
		/// Maps an image XObject name to the new name FormatPage gave its redacted copy; filled
		/// only when AllocateResource is set, and read by HandleEndParsing.
		/// </summary>
		private Dictionary<PdfCosName, PdfCosName> logCache;
		/// <summary>
		/// Names of images drawn at least once under their own name while AllocateResource was set;
		/// HandleEndParsing skips these names.
		/// </summary>
		private HashSet<PdfCosName> timerCount;
		/// <summary>
		/// Output stream that receives every rewritten or copied operator; ToggleMenu swaps it
		/// through CheckActivator.
		/// </summary>
		private PdfBlockStream currentSession;

		#endregion Private Fields

		#region Internal Constructors

		/// <summary>
		/// Calls RebuildOptions with the container before the output stream and caches are
		/// allocated.
		/// </summary>
		internal StubInfo(PdfContentStreamContainer addressInstance, byte[] queryHeader)
			: base(queryHeader)
		{
			RebuildOptions(addressInstance);
			this.currentSession = new PdfBlockStream();
			this.messageCache = new byte[16384];
			this.logCache = new Dictionary<PdfCosName, PdfCosName>();
			this.timerCount = new HashSet<PdfCosName>();
		}

		/// <summary>
		/// Used by ToggleMenu for form XObjects, passing the parent's graphics state and work
		/// buffer to the base with -1; ToggleMenu assigns Context and a fresh CheckActivator before
		/// parsing.
		/// </summary>
		internal StubInfo(PdfContentStreamContainer addressInstance, PdfGraphicsState queryHeader, byte[] currentCategory)
			: base(addressInstance, queryHeader, -1, currentCategory)
		{
			this.currentSession = new PdfBlockStream();
			this.messageCache = new byte[16384];
			this.logCache = new Dictionary<PdfCosName, PdfCosName>();
			this.timerCount = new HashSet<PdfCosName>();
		}

		#endregion Internal Constructors

		#region Public Properties

		/// <summary>
		/// Lets ToggleMenu give a child parser its own output stream and read it back after
		/// ParseContent.
		/// </summary>
		internal PdfBlockStream CheckActivator
		{
			get { return currentSession; }
			set { currentSession = value; }
		}

		#endregion Public Properties

		#region Public Methods

		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{
			// Taken from the operator's byte range before any base call; the default branch's copy
			// loop uses this value.
			long remaining = operatorEndIndex - operatorStartIndex;

			// No raw bytes are copied in this branch, unlike the default one.
			if (op == PdfContentStreamOperatorType.ShowText || op == PdfContentStreamOperatorType.ShowText3 || op == PdfContentStreamOperatorType.ShowText4)
			{
				base.HandleOperator(op, doubleOperands, objectOperands, ancestors);
			}
			else if (op == PdfContentStreamOperatorType.ShowText2)
			{
				// The array operand is rewritten rather than copied: RemoveSymbol writes a prefix
				// token, the array after ConnectAssistant, and a closing token.
				this.RemoveSymbol(this.graphicsState.Peek(), this.context as ViewFactory, objectOperands[0] as PdfCosArray);
			}
			else if (op == PdfContentStreamOperatorType.DisplayXObject)
			{
				PdfCosDictionary resources = (this.context as ViewFactory).AllocateReference;
				PdfCosName xObjectName = (objectOperands[0]) as PdfCosName;
				PdfCosStream xObject = (PdfContentStreamContainer.DetachConnection(resources, PdfNames.XObject, xObjectName) as PdfCosStream);
				if (xObject != null)
				{
					// The subtype entry, defaulting to an empty string, chooses between the image
					// path through FormatPage and the form path through ToggleMenu.
					string subtype = xObject.AddDomain(FileCollection.DetachQueue(439), "");
					if (subtype == FileCollection.DetachQueue(12840))
					{
						// FormatPage may return a new name for a redacted copy, and the operator
						// is re-emitted with that name followed by a fixed token, so this
						// occurrence draws the copy.
						PdfCosName imageName = this.FormatPage(this.graphicsState.Peek(), this.context as ServerManager, xObjectName, xObject);

						this.Resource.DetachQueue(this.currentSession, imageName.Value + FileCollection.DetachQueue(24965));
						// With AllocateResource set, record whether this draw kept the original
						// name or moved to a copy; HandleEndParsing acts on the difference between
						// the two sets.
						if ((this.context as ServerManager).AllocateResource)
						{
							if (imageName.Equals(xObjectName))
							{
								this.timerCount.Add(xObjectName);
							}
							else
							{
								this.logCache[xObjectName] = imageName;
							}
						}
					}
					else if (subtype == FileCollection.DetachQueue(14871))
					{
						// The form's own stream is rewritten in place by ToggleMenu, so the
						// operator is re-emitted with the unchanged name.
						this.ToggleMenu(this.graphicsState.Peek(), this.context as ServerManager, xObject, ancestors);
						this.Resource.DetachQueue(this.currentSession, xObjectName.Value + FileCollection.DetachQueue(24965));
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginImage)
			{
				// stop parsing when we see image data
				base.HandleOperator(op, doubleOperands, objectOperands, ancestors);
				// copy raw image data
				this.operatorEndIndex = this.lastManager.JoinPlugin.Position;
				// The end index now sits after the inline image data that base consumed; rewinding
				// to the operator start lets the loop copy the operator and its data in one pass.
				this.lastManager.JoinPlugin.Position = this.operatorStartIndex;
				// Recomputed because the end index changed after remaining was first taken.
				remaining = this.operatorEndIndex - this.operatorStartIndex;
				while (remaining > 0)
				{
					int readBytes = (int)System.Math.Min(remaining, this.messageCache.Length);
					// Read may return fewer bytes than asked; only the bytes actually read are
					// written and subtracted.
					readBytes = this.lastManager.JoinPlugin.Read(this.messageCache, 0, readBytes);
					this.currentSession.Write(this.messageCache, 0, readBytes);
					remaining -= readBytes;
				}
			}
			else
			{
				// Any other operator goes to base for its state effects and is then copied
				// verbatim from its original bytes.
				base.HandleOperator(op, doubleOperands, objectOperands, ancestors);

				// copy raw operator data
				this.lastManager.JoinPlugin.Position = this.operatorStartIndex;
				while (remaining > 0)
				{
					int readBytes = (int)System.Math.Min(remaining, this.messageCache.Length);
					readBytes = this.lastManager.JoinPlugin.Read(this.messageCache, 0, readBytes);
					this.currentSession.Write(this.messageCache, 0, readBytes);
					remaining -= readBytes;
				}
			}
		}

		#endregion Public Methods

		#region Protected Methods

		/// <summary>
		/// Rewrites a single-string text operator in array form: the string is wrapped in a
		/// one-element array so ConnectAssistant splits it the same way as an array operand.
		/// </summary>
		protected internal override void UncheckWindow(PdfGraphicsState addressInstance, ViewFactory queryHeader, PdfCosString currentCategory, PdfContentStreamOperatorType urlHandle, int lockHeader)
		{
			PdfCosArray textArray = new PdfCosArray(new PdfCosObject[] { currentCategory });
			PdfCosArray processed = this.ConnectAssistant(addressInstance, queryHeader, textArray);
			if (processed != null)
			{
				// ShowText4 gets the word and character spacing from the graphics state, each
				// written as a number followed by a fixed token, before the token that ShowText3
				// also receives.
				if (urlHandle == PdfContentStreamOperatorType.ShowText4)
				{
					this.Resource.ExtractWindow(this.currentSession, new double[] { addressInstance.WordSpacing });
					this.Resource.DetachQueue(this.currentSession, FileCollection.DetachQueue(25716));
					this.Resource.ExtractWindow(this.currentSession, new double[] { addressInstance.CharacterSpacing });
					this.Resource.DetachQueue(this.currentSession, FileCollection.DetachQueue(25725));
					this.Resource.DetachQueue(this.currentSession, FileCollection.DetachQueue(25707));
				}
				else if (urlHandle == PdfContentStreamOperatorType.ShowText3)
				{
					this.Resource.DetachQueue(this.currentSession, FileCollection.DetachQueue(25707));
				}

				// copy text operand
				QueueInvoker writer = new QueueInvoker(0, this.currentSession, new BuilderLayout(), false);
				// Serializes the processed array into currentSession before the closing token.
				processed.UpdateDisk(writer, 0);

				this.Resource.DetachQueue(this.currentSession, FileCollection.DetachQueue(25734));
			}
			else
			{
				//no text, just copy raw text operand
				this.lastManager.JoinPlugin.Position = this.operatorStartIndex;
				long remaining = this.operatorEndIndex - this.operatorStartIndex;
				while (remaining > 0)
				{
					int readBytes = (int)System.Math.Min(remaining, this.messageCache.Length);
					readBytes = this.lastManager.JoinPlugin.Read(this.messageCache, 0, readBytes);
					this.currentSession.Write(this.messageCache, 0, readBytes);
					remaining -= readBytes;
				}
			}
		}

		#endregion Protected Methods

		#region Private Methods

		/// <summary>
		/// Handles the array-form text operator. ConnectAssistant hands back the input array when
		/// the font can't be decoded, so the operator is then re-emitted with its original operand.
		/// </summary>
		private void RemoveSymbol(PdfGraphicsState addressInstance, ViewFactory queryHeader, PdfCosArray currentCategory)
		{
			this.Resource.DetachQueue(this.currentSession, FileCollection.DetachQueue(25235));

			PdfCosArray processed = this.ConnectAssistant(addressInstance, queryHeader, currentCategory);

			QueueInvoker writer = new QueueInvoker(0, this.currentSession, new BuilderLayout(), false);
			processed.UpdateDisk(writer, 0);

			this.Resource.DetachQueue(this.currentSession, FileCollection.DetachQueue(25734));
		}

		/// <summary>
		/// Returns currentCategory unchanged unless the font dictionary has both a decoder in
		/// EnableMemory and metrics in BatchBuildTemplate. Otherwise returns a new array in which
		/// each run of redacted glyphs inside a string becomes a negative number of the same width;
		/// numbers and untouched strings are copied, and elements of other types are not carried
		/// over.
		/// </summary>
		private PdfCosArray ConnectAssistant(PdfGraphicsState addressInstance, ViewFactory queryHeader, PdfCosArray currentCategory)
		{
			PdfCosArray result = currentCategory;

			// Starts with a 0,0 pair, then gets one (glyph count, running total) pair per string;
			// strings of 3 and 5 glyphs give 0,0,3,3,5,8, so counts[2*(s+1)] is the glyph count of
			// string s.
			List<int> counts = new List<int>();
			ServerManager manager = queryHeader as ServerManager;
			if (addressInstance.FontDictionary != null)
			{
				if (queryHeader.EnableMemory.ContainsKey(addressInstance.FontDictionary))
				{
					SolutionSerializer decoder = queryHeader.EnableMemory[addressInstance.FontDictionary];

					List<PdfTextGlyph> glyphs = new List<PdfTextGlyph>();
					double offset = 0;
					double spacing = 0;
					int total = 0;
					counts.Add(0);
					counts.Add(0);
					for (int i = 0; i < currentCategory.Length; i++)
					{
						PdfCosString text = currentCategory[i] as PdfCosString;
						if (text != null)
						{
							List<PdfTextGlyph> textGlyphs = decoder.ExtractWindow(text.BinaryValue);
							for (int j = 0; j < textGlyphs.Count; j++)
							{
								textGlyphs[j].GlyphCorners[0].X = offset;
							}

							spacing = 0;
							glyphs.AddRange(textGlyphs);
							total += textGlyphs.Count;
							counts.Add(textGlyphs.Count);
							counts.Add(total);
						}
						else
						{
							PdfCosNumber number = currentCategory[i] as PdfCosNumber;
							if (number != null)
							{
								offset += number.Value;
								spacing += number.Value;
							}
						}
					}
					// transformation matrix
					PdfMatrix matrix = new PdfMatrix(addressInstance.CTM);
					matrix.Multiply(addressInstance.Tm);
					double scaleX;
					double scaleY;
					// The combined CTM and text matrix give the vertical scale that turns the font
					// size into the size passed to the fragment.
					matrix.GetScaleFactor(out scaleX, out scaleY);
					PdfTextFragment fragment = new PdfTextFragment(this.contentStreamContainer);
					fragment.FontSize = addressInstance.FontSize;
					fragment.Glyphs = new PdfTextGlyphCollection(glyphs);

					if (queryHeader.BatchBuildTemplate.ContainsKey(addressInstance.FontDictionary))
					{
						PdfFontMetrics metrics = queryHeader.BatchBuildTemplate[addressInstance.FontDictionary];

						double spaceWidth = metrics.SpaceWidth;
						// A zero space width, or the invisible text rendering mode, falls back to
						// 128.
						if (spaceWidth == 0 || addressInstance.TextRenderingMode == PdfTextRenderingMode.NoFillNoStrokeText)
							spaceWidth = 128;

						fragment.AllocateResource(addressInstance.FontSize * scaleY, spaceWidth);
						this.SaveDatabase(fragment, addressInstance, metrics, spaceWidth, null);

						// Iterates backwards so removing at index i doesn't shift the glyphs still
						// to be visited.
						for (int i = fragment.Glyphs.Count - 1; i >= 0; i--)
						{
							if (fragment.Glyphs[i].ConnectActivity)
							{
								fragment.Glyphs.DetachQueue(i);
							}
						}

						int stringIndex = 0;
						// One list per string, holding (start, length) pairs of redacted glyph
						// runs relative to the string's first glyph.
						List<List<int>> ranges = new List<List<int>>();
						for (int n = 2; n < counts.Count; n += 2)
						{
							List<int> range = new List<int>();
							ranges.Add(range);
							// g is a global index into glyphs; stringIndex here is the global
							// index of the current string's first glyph.
							for (int g = stringIndex; g < counts[n] + stringIndex; g++)
							{
								for (int r = 0; r < manager.ListDatabase.Count; r++)
								{
									// Only areas flagged for text are tested, and ToggleForm picks
									// which of the two DirectoryDictionary tests compares the area
									// with the glyph corners.
									if ((manager.PrintActivity[r] & PdfContentRedactType.Text) != 0)
									{
										bool redacted = ((manager.ToggleForm[r] && DirectoryDictionary.PrintDockingPane(manager.ListDatabase[r], glyphs[g].GlyphCorners)) ||
											((!manager.ToggleForm[r]) && DirectoryDictionary.JoinPlugin(manager.ListDatabase[r], glyphs[g].GlyphCorners)));

										if (redacted)
										{
											// Adjacent redacted glyphs extend the last run and a
											// gap starts a new pair, so redacted local indices 1,
											// 2 and 4 give 1,2,4,1.
											if (range.Count == 0)
											{
												range.Add(g - stringIndex);
												range.Add(1);
											}
											else
											{
												int last = range.Count;
												if ((range[last - 2] + range[last - 1]) == (g - stringIndex))
												{
													range[last - 1] += 1;
												}
												else
												{
													range.Add(g - stringIndex);
													range.Add(1);
												}
											}

											// One matching area is enough, so the remaining areas
											// are not tested for this glyph.
											break;
										}
									}
								}
							}
							stringIndex += counts[n];
						}

						// Second pass: stringIndex now counts strings and glyphBase is the global
						// index of the current string's first glyph.
						result = new PdfCosArray();
						stringIndex = 0;
						int glyphBase = 0;
						for (int n = 0; n < currentCategory.Length; n++)
						{
							if (currentCategory[n].Type == PdfCosObjectType.Number)
							{
								result.Add(currentCategory[n]);
							}
							else if (currentCategory[n].Type == PdfCosObjectType.String)
							{
								List<int> range = ranges[stringIndex];
								if (range.Count > 0)
								{
									PdfCosString text = null;
									List<byte> bytes = new List<byte>();

									double width = 0;

									int start = 0;
									int k = 0;
									// For each run, the kept glyphs between the previous run's end
									// and this run's start become a new string, followed by a
									// number covering the run's width.
									while (k < range.Count)
									{
										int rangeStart = range[k];
										int rangeLength = range[k + 1];

										bytes.Clear();
										for (int g = start + glyphBase; g < rangeStart + glyphBase; g++)
										{
											// Each glyph code in PrintServer is written big-endian
											// in ProcessLine bytes, so a 2-byte code 0x0102 gives
											// 0x01 then 0x02.
											int shift = (glyphs[g].ProcessLine - 1) * 8;
											for (int b = 0; b < glyphs[g].ProcessLine; b++)
											{
												bytes.Add((byte)((glyphs[g].PrintServer >> shift) & 0xff));
												shift -= 8;
											}
										}

										if (bytes.Count > 0)
										{
											text = new PdfCosString();
											text.BinaryValue = bytes.ToArray();
											result.Add(text);
										}

										width = 0;
										for (int g = rangeStart + glyphBase; g < rangeStart + rangeLength + glyphBase; g++)
										{
											width += glyphs[g].Width;
										}

										if (width > 0)
										{
											// A number in a text array is subtracted from the
											// horizontal position in thousandths of a text space
											// unit, so this negative value moves the following
											// text right by the removed width; width 6 at
											// TransformedFontSize 12 gives -500.
											PdfCosNumber adjustment = new PdfCosNumber((-width * 1000) / System.Math.Abs(fragment.TransformedFontSize));
											result.Add(adjustment);
										}

										start = rangeStart + rangeLength;

										k += 2;
									}

									width = 0;
									bytes.Clear();
									// Copies the kept glyphs after the last run up to the end of
									// this string.
									for (int g = start + glyphBase; g < counts[2 * (stringIndex + 1)] + glyphBase; g++)
									{
										int shift = (glyphs[g].ProcessLine - 1) * 8;
										for (int b = 0; b < glyphs[g].ProcessLine; b++)
										{
											bytes.Add((byte)((glyphs[g].PrintServer >> shift) & 0xff));
											shift -= 8;
										}
									}

									if (bytes.Count > 0)
									{
										text = new PdfCosString();
										text.BinaryValue = bytes.ToArray();
										result.Add(text);
									}
								}
								else
								{
									// A string with no redacted glyphs stays the original object.
									result.Add(currentCategory[n]);
								}

								glyphBase += counts[2 * (stringIndex + 1)];
								stringIndex++;
							}
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Paints the parts of an image XObject inside image-flagged areas with each area's fill
		/// color and re-encodes the stream. Returns the original name when nothing overlaps or
		/// AllocateResource is off, in which case the stream object itself is changed; with
		/// AllocateResource on and an overlap, returns the name of a new redacted copy.
		/// </summary>
		private PdfCosName FormatPage(PdfGraphicsState addressInstance, ServerManager queryHeader, PdfCosName currentCategory, PdfCosStream urlHandle)
		{
			// The unit square is the image's own space; its corners mapped through the CTM give
			// the image outline on the page.
			PdfPoint[] corners = new PdfPoint[]{
				new PdfPoint(0.0, 0.0),
				new PdfPoint(1.0, 0.0),
				new PdfPoint(1.0, 1.0),
				new PdfPoint(0.0, 1.0)};
			addressInstance.CTM.TransformPoints(corners);

			PdfVisualImage image = null;
			for (int i = 0; i < queryHeader.ListDatabase.Count; i++)
			{
				if ((queryHeader.PrintActivity[i] & PdfContentRedactType.Image) != 0)
				{
					// PrintDockingPane yields the overlap polygon of the area and the image
					// outline, which is then mapped back into unit image space.
					PdfPoint[] points = queryHeader.ListDatabase[i].PrintDockingPane(corners);

					if (points != null && points.Length != 0)
					{
						addressInstance.CTM.InverseTransformPoints(points);

						if (image == null)
						{
							// The image is decoded on the first overlapping area, and later areas
							// paint onto that same decoded image.
							image = PdfImageDecoder.GeneratePlugin(urlHandle);
						}

						image.BuildConnection(queryHeader.TestStub[i]); // each image rect has its own fill color

						// the code below creates mask image restricting target image to overlapping
						// rectangle boundaries. This improves the quality of resulting objects.
						// Also, the extra space in the mask image allows for adequate shifting of mask
						// if target image contains gaps inherited from redacted area.

						int minY = image.Height - 1;
						int maxY = 0;

						int minX = image.Width - 1;
						int maxX = 0;

						for (int j = 0; j < points.Length; j++)
						{
							// Unit coordinates become pixel indices with Y flipped, since unit Y
							// grows upward while rows grow downward; on a 101x101 image the point
							// (0.25, 0.25) becomes column 25 and row 75, and both are clamped to
							// the image.
							points[j].X = (int)((points[j].X * (image.Width - 1)) + 0.5);
							points[j].X = (points[j].X < 0) ? 0 : (points[j].X > image.Width - 1) ? image.Width - 1 : points[j].X;
							points[j].Y = (int)(((1.0 - points[j].Y) * (image.Height - 1)) + 0.5);
							points[j].Y = (points[j].Y < 0) ? 0 : (points[j].Y > image.Height - 1) ? image.Height - 1 : points[j].Y;

							if (points[j].X < minX)
							{
								minX = (int)points[j].X;
							}

							if (points[j].X > maxX)
							{
								maxX = (int)points[j].X;
							}

							if (points[j].Y < minY)
							{
								minY = (int)points[j].Y;
							}

							if (points[j].Y > maxY)
							{
								maxY = (int)(points[j].Y);
							}
						}

						// Four points whose diagonals have equal x and y spans are handled through
						// their bounding box, and a box covering the whole image goes to
						// ReduceMenu instead.
						if (points.Length == 4 &&
							(System.Math.Abs(points[0].X - points[2].X) == System.Math.Abs(points[1].X - points[3].X)) &&
							(System.Math.Abs(points[0].Y - points[2].Y) == System.Math.Abs(points[1].Y - points[3].Y)))
						{
							if (minX == 0 && maxX == image.Width - 1 && minY == 0 && maxY == image.Height - 1)
							{
								image.ReduceMenu();
							}
							else
							{
								image.ReplaceMenuItem(minX, minY, maxX, maxY);
							}
						}
						else
						{
							// One slot per pixel row from minY to maxY; AttachControl records
							// where the edges cross each row, then LoadImage gets each recorded
							// row's pair.
							int[][] spans = new int[maxY - minY + 1][];

							for (int j = 0; j < points.Length - 1; j++)
							{
								AttachControl((int)points[j].X, (int)points[j].Y,
									(int)points[j + 1].X, (int)points[j + 1].Y,
									spans, minY);
							}

							// The closing edge from the last point back to the first completes the
							// polygon.
							AttachControl((int)points[points.Length - 1].X, (int)points[points.Length - 1].Y,
								(int)points[0].X, (int)points[0].Y,
								spans, minY);

							for (int j = 0; j < spans.Length; j++)
							{
								if (spans[j] != null)
								{
									image.LoadImage(spans[j][0], spans[j][1], j + minY);
								}
							}
						}
					}
				}
			}

			if (image != null)
			{
				// With AllocateResource, the re-encoded data goes to a new stream built from a
				// copy of the original dictionary and added to the resources, and TestAssistant
				// supplies its name; the steps below work on that new stream object.
				if (queryHeader.AllocateResource)
				{
					PdfContentStreamContainer container = new PdfContentStreamContainer(queryHeader.AllocateReference as PdfCosDictionaryContainer);

					urlHandle = new PdfCosStream(new Dictionary<PdfCosName, PdfCosObject>(urlHandle.DeployConnection));
					currentCategory = new PdfCosName(container.TestAssistant(urlHandle));
				}

				// Masks and one-bit images take the bilevel path; every other image is
				// Flate-compressed.
				if (image.IsImageMask || (image.BitsPerComponent * image.ColorSpace.ColorComponentCount == 1))
				{
					if (image.IsImageMask)
					{
						byte[] data = (image.ImageStream as PdfImageStream).Strips[0];
						for (int k = 0; k < data.Length; k++)
						{
							// Each byte of the decoded mask data is inverted before re-encoding.
							data[k] = (byte)~data[k];
						}
					}
					string filter = urlHandle.AddDomain(FileCollection.DetachQueue(25741), "");
					// If the existing filter value contains either of two fixed substrings, the
					// image is re-encoded for CCITTFaxDecode; otherwise it is Flate-compressed.
					if (filter.IndexOf(FileCollection.DetachQueue(25756)) != -1 || filter.IndexOf(FileCollection.DetachQueue(25767)) != -1)
					{
						CcittEncoder encoder = new CcittEncoder(image.Width, image.Height, image.ImageStream, true);
						urlHandle.InternalStream = encoder.Encode();
						urlHandle[PdfNames.Filter] = PdfNames.CCITTFaxDecode;

						PdfCosDictionary decodeParms = (urlHandle[PdfNames.DecodeParms] as PdfCosDictionary);

						// When DecodeParms isn't a dictionary, a new one is built; if it was an
						// array, the first Columns and Height found across its dictionaries are
						// kept, with -1 meaning not found.
						if (decodeParms == null)
						{
							decodeParms = new PdfCosDictionary();

							PdfCosArray parmsArray = urlHandle[PdfNames.DecodeParms] as PdfCosArray;
							if (parmsArray != null)
							{
								int columns = -1;
								int rows = -1;
								for (int k = 0; k < parmsArray.Length; k++)
								{
									PdfCosDictionary parms = parmsArray[k] as PdfCosDictionary;
									if (parms != null)
									{
										if (columns == -1)
										{
											columns = parms.OrderStub(PdfNames.Columns, -1);
										}
										if (rows == -1)
										{
											rows = parms.OrderStub(PdfNames.Height, -1);
										}
									}
								}

								if (columns != -1)
								{
									decodeParms[PdfNames.Columns] = new PdfCosNumber(columns);
								}
								if (rows != -1)
								{
									decodeParms[PdfNames.Height] = new PdfCosNumber(rows);
								}
							}
							urlHandle[PdfNames.DecodeParms] = decodeParms;
						}

						decodeParms[PdfNames.BlackIs1] = PdfCosBoolean.True;
						// K of -1 selects pure two-dimensional coding in CCITTFaxDecode
						// parameters; BlackIs1 is set and the Predictor entry is cleared.
						decodeParms[PdfNames.K] = (new PdfCosNumber(-1));
						decodeParms[PdfNames.Predictor] = null;
					}
					else
					{
						// Flate output replaces the old data, so the old DecodeParms are cleared.
						urlHandle.InternalStream = Filter.BuildActivity(image.ImageStream);
						urlHandle[PdfNames.Filter] = PdfNames.FlateDecode;
						urlHandle[PdfNames.DecodeParms] = null;
					}
				}
				else
				{
					urlHandle.InternalStream = Filter.BuildActivity(image.ImageStream);
					urlHandle[PdfNames.Filter] = PdfNames.FlateDecode;
					urlHandle[PdfNames.DecodeParms] = null;
				}
			}

			return currentCategory;
		}

		/// <summary>
		/// Rasterizes one polygon edge into lockHeader, indexed by row minus parentManager: the
		/// first x recorded on a row goes in slot 0 with slot 1 set to -1, and a later one goes in
		/// slot 1. Sloped edges record rows from the start row up to, but not including, the end
		/// row.
		/// </summary>
		private void AttachControl(int addressInstance, int queryHeader, int currentCategory, int urlHandle, int[][] lockHeader, int parentManager)
		{
			// standard Bresenham's line algorithm
			if (queryHeader > urlHandle)
			{
				// Edges are walked in increasing row order, swapping endpoints when the start row
				// is larger.
				int temp = queryHeader;
				queryHeader = urlHandle;
				urlHandle = temp;

				int tempX = addressInstance;
				addressInstance = currentCategory;
				currentCategory = tempX;
			}

			int dx;
			int stepX = ((dx = currentCategory - addressInstance) > 0) ? 1 : -1;
			int dy;
			// After the swap dy can only be zero here: a horizontal edge records just its start x,
			// on its single row.
			if ((dy = urlHandle - queryHeader) <= 0)
			{
				if (lockHeader[urlHandle - parentManager] == null)
				{
					lockHeader[urlHandle - parentManager] = new int[2];
					lockHeader[urlHandle - parentManager][0] = addressInstance;
					lockHeader[urlHandle - parentManager][1] = -1;
				}
				else
				{
					lockHeader[urlHandle - parentManager][1] = addressInstance;
				}
				return;
			}

			int absDx;
			int error;
			// A vertical edge gives the same x on every row it covers.
			if ((absDx = System.Math.Abs(dx)) == 0)
			{
				for (int n = dy; n > 0; n--)
				{
					if (lockHeader[queryHeader - parentManager + dy - n] == null)
					{
						lockHeader[queryHeader - parentManager + dy - n] = new int[2];
						lockHeader[queryHeader - parentManager + dy - n][0] = addressInstance;
						lockHeader[queryHeader - parentManager + dy - n][1] = -1;
					}
					else
					{
						lockHeader[queryHeader - parentManager + dy - n][1] = addressInstance;
					}
				}
				return;
			}
			else if (absDx == dy) // optimized, skip some cycles
			{
				for (int n = dy; n > 0; n--)
				{
					if (lockHeader[queryHeader - parentManager + dy - n] == null)
					{
						lockHeader[queryHeader - parentManager + dy - n] = new int[2];
						lockHeader[queryHeader - parentManager + dy - n][0] = addressInstance;
						lockHeader[queryHeader - parentManager + dy - n][1] = -1;
					}
					else
					{
						lockHeader[queryHeader - parentManager + dy - n][1] = addressInstance;
					}
					addressInstance += stepX;
				}
				return;
			}
			else if (dy > absDx)
			{
				// Steep edges step x by one whenever the accumulated error turns positive;
				// leftward edges start the error at -dy+1 instead of 0.
				if (dx >= 0)
				{
					error = 0;
				}
				else
				{
					error = -dy + 1;
				}
				for (int n = dy; n > 0; n--)
				{
					if (lockHeader[queryHeader - parentManager + dy - n] == null)
					{
						lockHeader[queryHeader - parentManager + dy - n] = new int[2];
						lockHeader[queryHeader - parentManager + dy - n][0] = addressInstance;
						lockHeader[queryHeader - parentManager + dy - n][1] = -1;
					}
					else
					{
						lockHeader[queryHeader - parentManager + dy - n][1] = addressInstance;
					}
					if ((error += absDx) > 0)
					{
						addressInstance += stepX;
						error -= dy;
					}
				}
				return;
			}

			// Shallow edges move a whole step per row plus one extra pixel as the remainder
			// accumulates: dx 7 and dy 3 give wholeStep 2, remainder 1, and x offsets 0, 3 and 5
			// on the three rows.
			int wholeStep = (absDx / dy) * stepX;
			int remainder = absDx % dy;
			if (dx >= 0)
			{
				error = 0;
			}
			else
			{
				error = -dy + 1;
			}

			for (int n = dy; n > 0; n--)
			{
				if (lockHeader[queryHeader - parentManager + dy - n] == null)
				{
					lockHeader[queryHeader - parentManager + dy - n] = new int[2];
					lockHeader[queryHeader - parentManager + dy - n][0] = addressInstance;
					lockHeader[queryHeader - parentManager + dy - n][1] = -1;
				}
				else
				{
					lockHeader[queryHeader - parentManager + dy - n][1] = addressInstance;
				}

				addressInstance += wholeStep;
				if ((error += remainder) > 0)
				{
					addressInstance += stepX;
					error -= dy;
				}
			}
		}

		/// <summary>
		/// Redacts a form XObject by running a child StubInfo over its decoded content with copies
		/// of the redaction lists, then replacing the form's data with the Flate-compressed output.
		/// urlHandle holds the forms being processed: one already present returns at once, and the
		/// entry is removed afterwards so later non-nested uses of the same form are processed
		/// again.
		/// </summary>
		private void ToggleMenu(PdfGraphicsState addressInstance, ServerManager queryHeader, PdfCosStream currentCategory, HashSet<PdfCosDictionary> urlHandle)
		{
			if (urlHandle.Contains(currentCategory))
			{
				// prevent infinite recursion on bogus input
				return;
			}

			urlHandle.Add(currentCategory);

			PdfCosArray matrixArray = currentCategory[PdfNames.Matrix] as PdfCosArray;
			if (matrixArray != null)
			{
				// The form's Matrix is applied to the CTM of the state returned by
				// PdfGraphicsState.Create, not to the caller's instance.
				PdfMatrix matrix = new PdfMatrix(matrixArray.SelectDialog());
				addressInstance = PdfGraphicsState.Create(addressInstance);
				addressInstance.CTM.Multiply(matrix);
			}

			StubInfo parser = new StubInfo(new PdfFormXObject(currentCategory), addressInstance, this.workBuffer);
			ServerManager formContext = new ServerManager(currentCategory);
			// The four lists are copied in the same order so they stay index-aligned, and the
			// AllocateResource flag is carried over.
			formContext.ListDatabase.AddRange(queryHeader.ListDatabase);
			formContext.TestStub.AddRange(queryHeader.TestStub);
			formContext.PrintActivity.AddRange(queryHeader.PrintActivity);
			formContext.ToggleForm.AddRange(queryHeader.ToggleForm);
			formContext.AllocateResource = queryHeader.AllocateResource;
			parser.Context = formContext;
			parser.CheckActivator = new PdfBlockStream();
			parser.ParseContent(currentCategory.DecodedStream, true, true, urlHandle);
			// The output is rewound to its start before it is compressed into the form's new data.
			parser.CheckActivator.Position = 0;

			// The new data is Flate-compressed, so any old DecodeParms are cleared.
			currentCategory[PdfNames.Filter] = PdfNames.FlateDecode;
			currentCategory[PdfNames.DecodeParms] = null;
			currentCategory.InternalStream = Filter.BuildActivity(parser.CheckActivator);
			bool removed = urlHandle.Remove(currentCategory);
		}

		#endregion Private Methods

		#region Public Methods

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void HandleEndParsing()
		{
			// Runs only with AllocateResource: for each image that got a redacted copy,
			// BuildSolution is called on the XObject resource dictionary with the original name,
			// unless that name was also drawn without a copy. An image drawn once over an area and
			// once clear of all areas is in timerCount and is skipped.
			if ((this.context as ServerManager).AllocateResource)
			{
				PdfCosDictionary resources = this.contentStreamContainer.DeployActivity();
				if (resources != null)
				{
					PdfCosDictionary xObjects = (resources[PdfNames.XObject]) as PdfCosDictionary;
					if (xObjects != null)
					{
						foreach (KeyValuePair<PdfCosName, PdfCosName> entry in this.logCache)
						{
							if (!this.timerCount.Contains(entry.Key))
							{
								xObjects.BuildSolution(entry.Key);
							}
						}
					}
				}
			}
		}

		#endregion Public Methods
	}
}
