/*
 * Rewrites a PDF content stream into a new byte stream and drops or blanks whatever falls inside
 * the context's redaction areas. HandleOperator is called once per parsed operator. Most operators
 * are copied byte for byte from the source. Text arrays are rebuilt by RedactTextArray, with
 * covered glyphs replaced by spacing numbers. Image XObjects are decoded, painted over and
 * re-encoded by RedactImage, and form XObjects are redacted recursively by RedactForm through a
 * child instance that shares the work buffer. When the context's BatchBuildComponent flag is set,
 * redacted images go into new resources under new names, and HandleEndParsing settles the original
 * names once parsing has finished.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;
using MivaFen.Redaction;
using MivaFen.Content;
using MivaFen.Imaging;

namespace MivaFen.Uwp
{
	/// <summary>
	/// Redacting content-stream writer. Its context must be an OptionsEventArgs, which holds the
	/// parallel area, type, mode and per-area setting lists indexed together.
	/// </summary>
	internal class TeltanexSettings : ActivatorToken
	{
		/// <summary>
		/// Scratch buffer for copying operator bytes from the source stream to the output in chunks
		/// of at most 16384 bytes.
		/// </summary>
		private byte[] copyBuffer;
		/// <summary>
		/// Maps each image XObject name seen in a Do to the new name its redacted copy was
		/// registered under; filled only when BatchBuildComponent is set.
		/// </summary>
		private Dictionary<PdfCosName, PdfCosName> replacedImageNames;
		/// <summary>
		/// Image names that were drawn at least once with no redaction; HandleEndParsing skips
		/// these so a resource still in use is left alone.
		/// </summary>
		private HashSet<PdfCosName> retainedImageNames;
		/// <summary>
		/// Receives the rewritten content stream.
		/// </summary>
		private PdfBlockStream outputStream;

		/// <summary>
		/// Page-level constructor: parses from the given raw content bytes.
		/// </summary>
		internal TeltanexSettings(PdfContentStreamContainer targetContentStream, byte[] contentStreamData) : base(contentStreamData)
		{
			FindVector(targetContentStream);
			outputStream = new PdfBlockStream();
			copyBuffer = new byte[16384];
			replacedImageNames = new Dictionary<PdfCosName, PdfCosName>();
			retainedImageNames = new HashSet<PdfCosName>();
		}

		/// <summary>
		/// Constructor used by RedactForm for a form XObject; it starts from the caller's graphics
		/// state and reuses the parent's work buffer.
		/// </summary>
		internal TeltanexSettings(PdfContentStreamContainer targetContentStream, PdfGraphicsState initialGraphicsState, byte[] targetArrayBuffer) : base(targetContentStream, initialGraphicsState, -1, targetArrayBuffer)
		{
			outputStream = new PdfBlockStream();
			copyBuffer = new byte[16384];
			replacedImageNames = new Dictionary<PdfCosName, PdfCosName>();
			retainedImageNames = new HashSet<PdfCosName>();
		}

		/// <summary>
		/// Exposes the output stream so RedactForm can give a child redactor a fresh stream and
		/// read back what it wrote.
		/// </summary>
		internal PdfBlockStream TestConnection
		{
			get
			{
				return this.outputStream;
			}
			set
			{
				this.outputStream = value;
			}
		}

		/// <summary>
		/// Emits the rewritten form of one operator. The operator's source bytes lie between
		/// operatorStartIndex and operatorEndIndex in valuesToken.DisconnectProject.
		/// </summary>
		public override void HandleOperator(PdfContentStreamOperatorType @operator, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{
			// Byte length of the operator as parsed; the copy branch at the end uses it.
			long remaining = this.operatorEndIndex - this.operatorStartIndex;
			// These single-string show operators are handed entirely to the base class; any output
			// for them has to come from overrides such as CloneAction.
			if (@operator == PdfContentStreamOperatorType.ShowText || @operator == PdfContentStreamOperatorType.ShowText3 || @operator == PdfContentStreamOperatorType.ShowText4)
			{
				base.HandleOperator(@operator, doubleOperands, objectOperands, ancestors);
				return;
			}
			// Array show operator: the array in the first operand is redacted and written as a new
			// TJ.
			if (@operator == PdfContentStreamOperatorType.ShowText2)
			{
				this.WriteRedactedTextArray(base.graphicsState.Peek(), this.context as FormStack, objectOperands[0] as PdfCosArray);
				return;
			}
			// Do operator: the name is resolved against the current form's resources. If it does
			// not resolve to a stream, or the subtype is neither /Image nor /Form, nothing is
			// written for it.
			if (@operator == PdfContentStreamOperatorType.DisplayXObject)
			{
				PdfCosDictionary resources = (this.context as FormStack).OrderPage;
				PdfCosName xobjectName = objectOperands[0] as PdfCosName;
				// Looks up the named entry in the resources' XObject dictionary and keeps it only
				// if it is a stream.
				PdfCosStream xobjectStream = PdfContentStreamContainer.UpdatePackage(resources, PdfNames.XObject, xobjectName) as PdfCosStream;
				if (xobjectStream != null)
				{
					// The subtype is compared as a name string that includes its leading slash.
					string subtype = xobjectStream.ExitReference("/Subtype", "");
					if (subtype == "/Image")
					{
						PdfCosName imageName = this.RedactImage(base.graphicsState.Peek(), this.context as OptionsEventArgs, xobjectName, xobjectStream);
						// Draws the possibly renamed image. RedactImage returns the original name
						// when no area touched it, or when the stream was rewritten in place.
						DeviceCollection.LoadDrive(this.outputStream, imageName.Value + " Do\n");
						// Records whether this use kept the original name or was redirected, for
						// the clean-up in HandleEndParsing.
						if ((this.context as OptionsEventArgs).BatchBuildComponent)
						{
							// Same name means no area touched this use, so the original resource
							// must survive.
							if (imageName.Equals(xobjectName))
							{
								this.retainedImageNames.Add(xobjectName);
								return;
							}
							// A later use overwrites an earlier mapping, so only the most recent
							// replacement name is kept for each original.
							this.replacedImageNames[xobjectName] = imageName;
							return;
						}
					}
					else if (subtype == "/Form")
					{
						// The form stream is rewritten in place, so the original name is written
						// back unchanged.
						this.RedactForm(base.graphicsState.Peek(), this.context as OptionsEventArgs, xobjectStream, ancestors);
						DeviceCollection.LoadDrive(this.outputStream, xobjectName.Value + " Do\n");
						return;
					}
				}
			}
			else
			{
				// Inline image: the base parse reads through the image data, so the end index is
				// moved to the stream position reached afterwards. The whole BI…ID…EI block is
				// then copied verbatim.
				if (@operator == PdfContentStreamOperatorType.BeginImage)
				{
					base.HandleOperator(@operator, doubleOperands, objectOperands, ancestors);
					// Captures where parsing stopped, which is past the inline image bytes.
					this.operatorEndIndex = (long)this.valuesToken.DisconnectProject.Position;
					// Rewinds to the operator's start so the copy loop reads the full original
					// bytes.
					this.valuesToken.DisconnectProject.Position = (int)this.operatorStartIndex;
					remaining = this.operatorEndIndex - this.operatorStartIndex;
					while (remaining > 0L)
					{
						// Copies at most one buffer per pass; the number of bytes actually read
						// decides how far remaining drops.
						int count = (int)Math.Min(remaining, (long)this.copyBuffer.Length);
						count = this.valuesToken.DisconnectProject.Read(this.copyBuffer, 0, count);
						this.outputStream.Write(this.copyBuffer, 0, count);
						remaining -= (long)count;
					}
					return;
				}
				// Any other operator: the base class updates its state first, then the original
				// bytes are copied unchanged.
				base.HandleOperator(@operator, doubleOperands, objectOperands, ancestors);
				// The stream is rewound because parsing the operator has already consumed its
				// bytes.
				this.valuesToken.DisconnectProject.Position = (int)this.operatorStartIndex;
				while (remaining > 0L)
				{
					int count = (int)Math.Min(remaining, (long)this.copyBuffer.Length);
					count = this.valuesToken.DisconnectProject.Read(this.copyBuffer, 0, count);
					this.outputStream.Write(this.copyBuffer, 0, count);
					remaining -= (long)count;
				}
			}
		}

		/// <summary>
		/// Handles one string of a single-string show operator. It redacts the string as a
		/// one-element array and re-emits it as TJ, or copies the original bytes when no array
		/// comes back.
		/// </summary>
		protected internal override void CloneAction(PdfGraphicsState graphicsState, FormStack context, PdfCosString showTextArray, PdfContentStreamOperatorType sourceOperator, int index)
		{
			// Wrapping the string lets the array redaction path, including its spacing numbers,
			// handle it.
			PdfCosArray textArray = new PdfCosArray(new PdfCosObject[] { showTextArray });
			PdfCosArray redactedArray = this.RedactTextArray(graphicsState, context, textArray);
			// RedactTextArray gives back the input array unchanged when the font or its metrics
			// are unknown, so in that case this branch writes the same string as a TJ.
			if (redactedArray != null)
			{
				// TJ does not move to the next line or set spacing, so those effects of the source
				// operator are written out first: word and character spacing from the graphics
				// state, then T*.
				if (sourceOperator == PdfContentStreamOperatorType.ShowText4)
				{
					DeviceCollection.IncreaseFunction(this.outputStream, new double[] { graphicsState.WordSpacing });
					DeviceCollection.LoadDrive(this.outputStream, " Tw\n");
					DeviceCollection.IncreaseFunction(this.outputStream, new double[] { graphicsState.CharacterSpacing });
					DeviceCollection.LoadDrive(this.outputStream, " Tc\n");
					DeviceCollection.LoadDrive(this.outputStream, " T*\n");
				}
				else if (sourceOperator == PdfContentStreamOperatorType.ShowText3)
				{
					// This operator only moves to the next line before showing, so just T* is
					// emitted.
					DeviceCollection.LoadDrive(this.outputStream, " T*\n");
				}
				// Serializes the array's PDF syntax into the output stream ahead of the TJ
				// keyword.
				CommandInvoker commandInvoker = new CommandInvoker(0, this.outputStream, new PluginSerializer(), false);
				redactedArray.DeployGroup(commandInvoker, 0L);
				DeviceCollection.LoadDrive(this.outputStream, "TJ\n");
				return;
			}
			// Fallback: the operator's original bytes are copied exactly.
			this.valuesToken.DisconnectProject.Position = (int)this.operatorStartIndex;
			long remaining = this.operatorEndIndex - this.operatorStartIndex;
			while (remaining > 0L)
			{
				int count = (int)Math.Min(remaining, (long)this.copyBuffer.Length);
				count = this.valuesToken.DisconnectProject.Read(this.copyBuffer, 0, count);
				this.outputStream.Write(this.copyBuffer, 0, count);
				remaining -= (long)count;
			}
		}

		/// <summary>
		/// Writes a TJ for the redacted array. The leading newline keeps the new tokens apart from
		/// whatever was written before.
		/// </summary>
		private void WriteRedactedTextArray(PdfGraphicsState graphicsState, FormStack context, PdfCosArray originalArray)
		{
			// Separator only; the operands of the original operator are never copied.
			DeviceCollection.LoadDrive(this.outputStream, "\n");
			PdfCosArray redactedArray = this.RedactTextArray(graphicsState, context, originalArray);
			CommandInvoker commandInvoker = new CommandInvoker(0, this.outputStream, new PluginSerializer(), false);
			redactedArray.DeployGroup(commandInvoker, 0L);
			DeviceCollection.LoadDrive(this.outputStream, "TJ\n");
		}

		/// <summary>
		/// Returns a copy of a TJ array in which glyphs inside text redaction areas are removed and
		/// replaced by negative spacing numbers of the same width. If the font or its metrics are
		/// not registered in the context, originalArray itself is returned.
		/// </summary>
		private PdfCosArray RedactTextArray(PdfGraphicsState graphicsState, FormStack context, PdfCosArray originalArray)
		{
			PdfCosArray redactedArray = originalArray;
			// Holds pairs of (glyph count, running total) per string, after a leading (0,0) pair;
			// so index 2*(k+1) is the glyph count of string k. For strings of 3 and 5 glyphs it
			// reads [0,0,3,3,5,8].
			List<int> glyphCounts = new List<int>();
			OptionsEventArgs redactContext = context as OptionsEventArgs;
			// Glyph decoding needs the font object registered for the current font dictionary.
			if (graphicsState.FontDictionary != null && context.SearchPlugin.ContainsKey(graphicsState.FontDictionary))
			{
				AssistantSite font = context.SearchPlugin[graphicsState.FontDictionary];
				List<PdfTextGlyph> glyphs = new List<PdfTextGlyph>();
				double offset = 0.0;
				int glyphTotal = 0;
				glyphCounts.Add(0);
				glyphCounts.Add(0);
				for (int i = 0; i < originalArray.Length; i++)
				{
					PdfCosString text = originalArray[i] as PdfCosString;
					if (text != null)
					{
						// Decodes the string's bytes into glyphs; one glyph may take several
						// bytes.
						List<PdfTextGlyph> stringGlyphs = font.IncreaseFunction(text.BinaryValue);
						for (int j = 0; j < stringGlyphs.Count; j++)
						{
							// Stores the sum of the numeric adjustments seen so far in each
							// glyph's first corner X. This must happen before ClearStore works on
							// the fragment.
							stringGlyphs[j].GlyphCorners[0].X = offset;
						}
						glyphs.AddRange(stringGlyphs);
						glyphTotal += stringGlyphs.Count;
						// Numbers in the array add no entry, so glyphCounts stays aligned with the
						// string elements only.
						glyphCounts.Add(stringGlyphs.Count);
						glyphCounts.Add(glyphTotal);
					}
					else
					{
						PdfCosNumber adjustment = originalArray[i] as PdfCosNumber;
						if (adjustment != null)
						{
							offset += adjustment.Value;
						}
					}
				}
				// Combined text-to-device matrix; its Y scale turns the font size into the size
				// used to lay the glyphs out.
				PdfMatrix matrix = new PdfMatrix(graphicsState.CTM);
				matrix.Multiply(graphicsState.Tm);
				double scaleX;
				double scaleY;
				matrix.GetScaleFactor(out scaleX, out scaleY);
				PdfTextFragment fragment = new PdfTextFragment(this.contentStreamContainer);
				fragment.FontSize = graphicsState.FontSize;
				fragment.Glyphs = new PdfTextGlyphCollection(glyphs);
				// Without font metrics no geometry can be computed, and the array is returned
				// unchanged.
				if (context.BuildActivator.ContainsKey(graphicsState.FontDictionary))
				{
					PdfFontMetrics fontMetrics = context.BuildActivator[graphicsState.FontDictionary];
					double spaceWidth = fontMetrics.SpaceWidth;
					// A zero space width, or the invisible text mode, falls back to 128 units.
					if (spaceWidth == 0.0 || graphicsState.TextRenderingMode == PdfTextRenderingMode.NoFillNoStrokeText)
					{
						spaceWidth = 128.0;
					}
					// Gives the fragment its transformed font size and space width; ClearStore
					// then computes the glyph geometry using the font metrics.
					fragment.BatchBuildComponent(graphicsState.FontSize * scaleY, spaceWidth);
					this.ClearStore(fragment, graphicsState, fontMetrics, spaceWidth, null);
					// Walks backwards so that removing a flagged glyph does not shift the indices
					// still to be visited.
					for (int k = fragment.Glyphs.Count - 1; k >= 0; k--)
					{
						if (fragment.Glyphs[k].FreeQueue)
						{
							fragment.Glyphs.LoadDrive(k);
						}
					}
					int glyphStart = 0;
					List<List<int>> redactedRanges = new List<List<int>>();
					// Builds, per string, a flat list of (start, length) runs of covered glyphs,
					// with starts relative to that string.
					for (int i = 2; i < glyphCounts.Count; i += 2)
					{
						List<int> stringRanges = new List<int>();
						redactedRanges.Add(stringRanges);
						// Visits this string's glyphs, global indices glyphStart up to glyphStart
						// plus its count.
						for (int j = glyphStart; j < glyphCounts[i] + glyphStart; j++)
						{
							for (int area = 0; area < redactContext.DeployAddin.Count; area++)
							{
								// A glyph counts as covered by the first Text-type area whose test
								// matches; QuoteResource picks which of the two corner tests is
								// used.
								if ((redactContext.SplitTemplate[area] & PdfContentRedactType.Text) != 0 && ((redactContext.QuoteResource[area] && OptionsAttribute.SaveIcon(redactContext.DeployAddin[area], glyphs[j].GlyphCorners)) || (!redactContext.QuoteResource[area] && OptionsAttribute.DisconnectProject(redactContext.DeployAddin[area], glyphs[j].GlyphCorners))))
								{
									// The first covered glyph opens a run of length 1; the break
									// stops checking further areas for this glyph.
									if (stringRanges.Count == 0)
									{
										stringRanges.Add(j - glyphStart);
										stringRanges.Add(1);
										break;
									}
									int rangeCount = stringRanges.Count;
									// Extends the last run when this glyph directly follows it;
									// otherwise opens a new one. Covered glyphs 2, 3 and 5 give
									// [2,2,5,1].
									if (stringRanges[rangeCount - 2] + stringRanges[rangeCount - 1] == j - glyphStart)
									{
										stringRanges[rangeCount - 1]++;
										break;
									}
									stringRanges.Add(j - glyphStart);
									stringRanges.Add(1);
									break;
								}
							}
						}
						glyphStart += glyphCounts[i];
					}
					// Rebuilds the array in the original order: numbers are copied, and strings
					// are split around their covered runs.
					redactedArray = new PdfCosArray();
					int stringIndex = 0;
					int stringGlyphStart = 0;
					for (int m = 0; m < originalArray.Length; m++)
					{
						if (originalArray[m].Type == PdfCosObjectType.Number)
						{
							redactedArray.Add(originalArray[m]);
						}
						else if (originalArray[m].Type == PdfCosObjectType.String)
						{
							List<int> ranges = redactedRanges[stringIndex];
							// Strings with no covered glyph are reused as they are.
							if (ranges.Count > 0)
							{
								List<byte> keptBytes = new List<byte>();
								int keptStart = 0;
								for (int r = 0; r < ranges.Count; r += 2)
								{
									int rangeStart = ranges[r];
									int rangeLength = ranges[r + 1];
									keptBytes.Clear();
									// Collects the kept glyphs between the previous run's end and
									// this run's start.
									for (int n = keptStart + stringGlyphStart; n < rangeStart + stringGlyphStart; n++)
									{
										// Writes the glyph's code big-endian across JoinToolbox
										// bytes: code 0x0102 with 2 bytes gives 0x01 then 0x02.
										int shift = (glyphs[n].JoinToolbox - 1) * 8;
										for (int byteIndex = 0; byteIndex < glyphs[n].JoinToolbox; byteIndex++)
										{
											keptBytes.Add((byte)(glyphs[n].NavigateEditor >> shift & 255));
											shift -= 8;
										}
									}
									if (keptBytes.Count > 0)
									{
										PdfCosString keptText = new PdfCosString();
										keptText.BinaryValue = keptBytes.ToArray();
										redactedArray.Add(keptText);
									}
									// The removed glyphs' total width becomes one TJ number. A
									// negative number moves the text position forward, so the text
									// after it keeps its place.
									double redactedWidth = 0.0;
									for (int n = rangeStart + stringGlyphStart; n < rangeStart + rangeLength + stringGlyphStart; n++)
									{
										redactedWidth += glyphs[n].Width;
									}
									if (redactedWidth > 0.0)
									{
										// Converts the width to thousandths of the transformed
										// font size. For width 6 at size 12 this gives -500.
										PdfCosNumber gap = new PdfCosNumber(-redactedWidth * 1000.0 / Math.Abs(fragment.TransformedFontSize));
										redactedArray.Add(gap);
									}
									keptStart = rangeStart + rangeLength;
								}
								keptBytes.Clear();
								// Emits the kept glyphs after the last run up to the end of this
								// string.
								for (int n = keptStart + stringGlyphStart; n < glyphCounts[2 * (stringIndex + 1)] + stringGlyphStart; n++)
								{
									int shift = (glyphs[n].JoinToolbox - 1) * 8;
									for (int byteIndex = 0; byteIndex < glyphs[n].JoinToolbox; byteIndex++)
									{
										keptBytes.Add((byte)(glyphs[n].NavigateEditor >> shift & 255));
										shift -= 8;
									}
								}
								if (keptBytes.Count > 0)
								{
									PdfCosString trailingText = new PdfCosString();
									trailingText.BinaryValue = keptBytes.ToArray();
									redactedArray.Add(trailingText);
								}
							}
							else
							{
								redactedArray.Add(originalArray[m]);
							}
							// Moves the glyph offset past this string so the next string's indices
							// line up with the glyphs list.
							stringGlyphStart += glyphCounts[2 * (stringIndex + 1)];
							stringIndex++;
						}
					}
				}
			}
			return redactedArray;
		}

		/// <summary>
		/// Blanks the parts of an image XObject that fall inside image redaction areas and
		/// re-encodes it. Returns the name to draw: a newly registered resource when
		/// BatchBuildComponent is set, otherwise the original name with the stream rewritten in
		/// place.
		/// </summary>
		private PdfCosName RedactImage(PdfGraphicsState graphicsState, OptionsEventArgs context, PdfCosName originalImageName, PdfCosStream originalImageStream)
		{
			// An image occupies the unit square in its own space, so its corners in user space are
			// the CTM applied to these four points.
			PdfPoint[] imageCorners = new PdfPoint[]
			{
				new PdfPoint(0.0, 0.0),
				new PdfPoint(1.0, 0.0),
				new PdfPoint(1.0, 1.0),
				new PdfPoint(0.0, 1.0)
			};
			// The corners are transformed in place.
			graphicsState.CTM.TransformPoints(imageCorners);
			PdfVisualImage image = null;
			for (int i = 0; i < context.DeployAddin.Count; i++)
			{
				if ((context.SplitTemplate[i] & PdfContentRedactType.Image) != 0)
				{
					// Returns the overlap between the area and the image outline; null or empty
					// means no overlap.
					PdfPoint[] area = context.DeployAddin[i].SaveIcon(imageCorners);
					if (area != null && area.Length != 0)
					{
						// Maps the overlap back into the unit square of the image.
						graphicsState.CTM.InverseTransformPoints(area);
						if (image == null)
						{
							// The image is decoded at most once, however many areas hit it.
							image = PdfImageDecoder.JoinTemplate(originalImageStream);
						}
						image.OrderDevice(context.UncheckNetwork[i]);
						int top = image.Height - 1;
						int bottom = 0;
						int left = image.Width - 1;
						int right = 0;
						for (int j = 0; j < area.Length; j++)
						{
							// Scales to pixel columns and rounds: X 0.5 on a 101-pixel-wide image
							// gives 50. The value is then clamped to the image.
							area[j].X = (int)(area[j].X * (double)(image.Width - 1) + 0.5);
							area[j].X = ((area[j].X < 0.0) ? 0.0 : ((area[j].X > (double)(image.Width - 1)) ? ((double)(image.Width - 1)) : area[j].X));
							// Flips Y, since unit-square Y grows upward and pixel rows grow
							// downward: Y 0.25 on a 201-row image gives row 150.
							area[j].Y = (int)((1.0 - area[j].Y) * (double)(image.Height - 1) + 0.5);
							area[j].Y = ((area[j].Y < 0.0) ? 0.0 : ((area[j].Y > (double)(image.Height - 1)) ? ((double)(image.Height - 1)) : area[j].Y));
							if (area[j].X < (double)left)
							{
								left = (int)area[j].X;
							}
							if (area[j].X > (double)right)
							{
								right = (int)area[j].X;
							}
							if (area[j].Y < (double)top)
							{
								top = (int)area[j].Y;
							}
							if (area[j].Y > (double)bottom)
							{
								bottom = (int)area[j].Y;
							}
						}
						// When the four points have equal absolute X and Y spans across both
						// diagonals, the overlap is blanked as one pixel box; any other shape is
						// filled row by row.
						if (area.Length == 4 && Math.Abs(area[0].X - area[2].X) == Math.Abs(area[1].X - area[3].X) && Math.Abs(area[0].Y - area[2].Y) == Math.Abs(area[1].Y - area[3].Y))
						{
							// An overlap covering the whole image is handled by SelectEmulator
							// instead of a box.
							if (left == 0 && right == image.Width - 1 && top == 0 && bottom == image.Height - 1)
							{
								image.SelectEmulator();
								continue;
							}
							image.OrderReference(left, top, right, bottom);
						}
						else
						{
							// One slot per pixel row from top to bottom; TraceEdge fills in each
							// row's crossing X values.
							int[][] scanLines = new int[bottom - top + 1][];
							for (int k = 0; k < area.Length - 1; k++)
							{
								this.TraceEdge((int)area[k].X, (int)area[k].Y, (int)area[k + 1].X, (int)area[k + 1].Y, scanLines, top);
							}
							// Closes the polygon with the edge from the last point back to the
							// first.
							this.TraceEdge((int)area[area.Length - 1].X, (int)area[area.Length - 1].Y, (int)area[0].X, (int)area[0].Y, scanLines, top);
							for (int l = 0; l < scanLines.Length; l++)
							{
								if (scanLines[l] != null)
								{
									// Blanks between the two recorded crossings on each row that
									// an edge touched.
									image.ChangeView(scanLines[l][0], scanLines[l][1], l + top);
								}
							}
						}
					}
				}
			}
			// Only an image that was actually decoded is re-encoded.
			if (image != null)
			{
				// Puts the redacted pixels into a new stream that copies the original's
				// dictionary, registered on the page under a fresh name. Other uses of the
				// original image keep the unredacted data.
				if (context.BatchBuildComponent)
				{
					PdfContentStreamContainer pageContainer = new PdfContentStreamContainer(context.OrderPage as PdfCosDictionaryContainer);
					originalImageStream = new PdfCosStream(new Dictionary<PdfCosName, PdfCosObject>(originalImageStream.SearchResource));
					originalImageName = new PdfCosName(pageContainer.ExtractProject(originalImageStream));
				}
				// One-bit images, masks included, may go back to CCITT; any other image always
				// goes to Flate.
				if (image.IsImageMask || image.BitsPerComponent * image.ColorSpace.ColorComponentCount == 1)
				{
					if (image.IsImageMask)
					{
						// Inverts the mask bits in the first strip in place before encoding.
						byte[] maskBytes = (image.ImageStream as PdfImageStream).Strips[0];
						for (int m = 0; m < maskBytes.Length; m++)
						{
							maskBytes[m] = (byte)~maskBytes[m];
						}
					}
					string filter = originalImageStream.ExitReference("/Filter", "");
					// The CCITT test is a substring match on the Filter entry, so it covers both
					// the full and the abbreviated filter name, whether it appears alone or in an
					// array.
					if (filter.IndexOf("CCITT") != -1 || filter.IndexOf("CCF") != -1)
					{
						CcittEncoder ccittEncoder = new CcittEncoder(image.Width, image.Height, image.ImageStream, true);
						originalImageStream.InternalStream = ccittEncoder.Encode();
						originalImageStream[PdfNames.Filter] = PdfNames.CCITTFaxDecode;
						// CCITT parameters must end up in a single dictionary; an array of
						// per-filter dictionaries is merged into one, taking the first Columns and
						// Height found.
						PdfCosDictionary decodeParms = originalImageStream[PdfNames.DecodeParms] as PdfCosDictionary;
						if (decodeParms == null)
						{
							decodeParms = new PdfCosDictionary();
							// Entries in the array that are not dictionaries are skipped.
							PdfCosArray decodeParmsArray = originalImageStream[PdfNames.DecodeParms] as PdfCosArray;
							if (decodeParmsArray != null)
							{
								int columns = -1;
								int height = -1;
								for (int n = 0; n < decodeParmsArray.Length; n++)
								{
									PdfCosDictionary entry = decodeParmsArray[n] as PdfCosDictionary;
									if (entry != null)
									{
										if (columns == -1)
										{
											columns = entry.ReduceView(PdfNames.Columns, -1);
										}
										if (height == -1)
										{
											height = entry.ReduceView(PdfNames.Height, -1);
										}
									}
								}
								if (columns != -1)
								{
									decodeParms[PdfNames.Columns] = new PdfCosNumber((double)columns);
								}
								if (height != -1)
								{
									decodeParms[PdfNames.Height] = new PdfCosNumber((double)height);
								}
							}
							originalImageStream[PdfNames.DecodeParms] = decodeParms;
						}
						// Matches the encoder's output: K -1 selects two-dimensional Group 4
						// coding, and Predictor is removed because it no longer applies.
						decodeParms[PdfNames.BlackIs1] = PdfCosBoolean.True;
						decodeParms[PdfNames.K] = new PdfCosNumber(-1.0);
						decodeParms[PdfNames.Predictor] = null;
					}
					else
					{
						// The stream data becomes Filter.CopyImage output, and the filter entries
						// are set to plain FlateDecode with no parameters.
						originalImageStream.InternalStream = Filter.CopyImage(image.ImageStream);
						originalImageStream[PdfNames.Filter] = PdfNames.FlateDecode;
						originalImageStream[PdfNames.DecodeParms] = null;
					}
				}
				else
				{
					originalImageStream.InternalStream = Filter.CopyImage(image.ImageStream);
					originalImageStream[PdfNames.Filter] = PdfNames.FlateDecode;
					originalImageStream[PdfNames.DecodeParms] = null;
				}
			}
			// Original name, or the new name assigned when BatchBuildComponent is set.
			return originalImageName;
		}

		/// <summary>
		/// Rasterizes one polygon edge into per-row crossings. lineArray row r stands for pixel row
		/// r + upper. The first hit on a row stores X in [0] and -1 in [1]; any later hit
		/// overwrites [1].
		/// </summary>
		private void TraceEdge(int x0, int y0, int x1, int y1, int[][] lineArray, int upper)
		{
			int temp;
			// Orders the endpoints so the walk always goes downward in rows.
			if (y0 > y1)
			{
				temp = y0;
				y0 = y1;
				y1 = temp;
				temp = x0;
				x0 = x1;
				x1 = temp;
			}
			int step = ((x1 - x0 > 0) ? 1 : (-1));
			int dy = y1 - y0;
			// A horizontal edge marks only its own row, at x0.
			if (dy <= 0)
			{
				if (lineArray[y1 - upper] == null)
				{
					lineArray[y1 - upper] = new int[2];
					lineArray[y1 - upper][0] = x0;
					lineArray[y1 - upper][1] = -1;
					return;
				}
				lineArray[y1 - upper][1] = x0;
				return;
			}
			int dx;
			// The branches below cover rows y0 to y1-1; leaving out y1 stops a vertex shared by
			// two edges from being counted twice. A vertical edge keeps the same X on every row.
			if ((dx = Math.Abs(x1 - x0)) == 0)
			{
				for (int i = dy; i > 0; i--)
				{
					if (lineArray[y0 - upper + dy - i] == null)
					{
						lineArray[y0 - upper + dy - i] = new int[2];
						lineArray[y0 - upper + dy - i][0] = x0;
						lineArray[y0 - upper + dy - i][1] = -1;
					}
					else
					{
						lineArray[y0 - upper + dy - i][1] = x0;
					}
				}
				return;
			}
			// A 45-degree edge moves exactly one column per row.
			if (dx == dy)
			{
				for (int i = dy; i > 0; i--)
				{
					if (lineArray[y0 - upper + dy - i] == null)
					{
						lineArray[y0 - upper + dy - i] = new int[2];
						lineArray[y0 - upper + dy - i][0] = x0;
						lineArray[y0 - upper + dy - i][1] = -1;
					}
					else
					{
						lineArray[y0 - upper + dy - i][1] = x0;
					}
					x0 += step;
				}
				return;
			}
			// Steep edge, Bresenham style: X moves by one column whenever the accumulated dx
			// passes zero. The -dy+1 start for leftward edges biases when that first step happens.
			if (dy > dx)
			{
				int error;
				if (x1 - x0 >= 0)
				{
					error = 0;
				}
				else
				{
					error = -dy + 1;
				}
				for (int i = dy; i > 0; i--)
				{
					if (lineArray[y0 - upper + dy - i] == null)
					{
						lineArray[y0 - upper + dy - i] = new int[2];
						lineArray[y0 - upper + dy - i][0] = x0;
						lineArray[y0 - upper + dy - i][1] = -1;
					}
					else
					{
						lineArray[y0 - upper + dy - i][1] = x0;
					}
					if ((error += dx) > 0)
					{
						x0 += step;
						error -= dy;
					}
				}
				return;
			}
			// Shallow edge: each row moves dx/dy whole columns, plus one more whenever the
			// remainder builds up past zero. With dx 7 and dy 3 the crossings go x0, x0+3, x0+5.
			int wholeStep = dx / dy * step;
			int remainder = dx % dy;
			int accumulated;
			if (x1 - x0 >= 0)
			{
				accumulated = 0;
			}
			else
			{
				accumulated = -dy + 1;
			}
			for (int i = dy; i > 0; i--)
			{
				if (lineArray[y0 - upper + dy - i] == null)
				{
					lineArray[y0 - upper + dy - i] = new int[2];
					lineArray[y0 - upper + dy - i][0] = x0;
					lineArray[y0 - upper + dy - i][1] = -1;
				}
				else
				{
					lineArray[y0 - upper + dy - i][1] = x0;
				}
				x0 += wholeStep;
				if ((accumulated += remainder) > 0)
				{
					x0 += step;
					accumulated -= dy;
				}
			}
		}

		/// <summary>
		/// Redacts a form XObject by running a child redactor over its decoded content and writing
		/// the result back into the same stream. parentFormDictionaries holds the chain of forms
		/// being processed, to stop cycles.
		/// </summary>
		private void RedactForm(PdfGraphicsState graphicsState, OptionsEventArgs parentRedactContext, PdfCosStream formStream, HashSet<PdfCosDictionary> parentFormDictionaries)
		{
			// A form that is already on the current chain is skipped, which ends self-referencing
			// forms.
			if (parentFormDictionaries.Contains(formStream))
			{
				return;
			}
			parentFormDictionaries.Add(formStream);
			// Applies the form's Matrix on a copy of the graphics state, so the caller's CTM is
			// left unchanged.
			PdfCosArray matrixArray = formStream[PdfNames.Matrix] as PdfCosArray;
			if (matrixArray != null)
			{
				PdfMatrix formMatrix = new PdfMatrix(matrixArray.ChangeIcon());
				graphicsState = PdfGraphicsState.Create(graphicsState);
				graphicsState.CTM.Multiply(formMatrix);
			}
			// The child shares the work buffer and starts from the adjusted graphics state.
			TeltanexSettings formRedactor = new TeltanexSettings(new PdfFormXObject(formStream), graphicsState, this.workBuffer);
			OptionsEventArgs formContext = new OptionsEventArgs(formStream);
			// The child gets the same redaction areas, types, modes and per-area settings, with
			// its resources taken from the form.
			formContext.DeployAddin.AddRange(parentRedactContext.DeployAddin);
			formContext.UncheckNetwork.AddRange(parentRedactContext.UncheckNetwork);
			formContext.SplitTemplate.AddRange(parentRedactContext.SplitTemplate);
			formContext.QuoteResource.AddRange(parentRedactContext.QuoteResource);
			formContext.BatchBuildComponent = parentRedactContext.BatchBuildComponent;
			formRedactor.Context = formContext;
			// A fresh output stream, so the form's content is not mixed into the parent's output.
			formRedactor.TestConnection = new PdfBlockStream();
			formRedactor.ParseContent(formStream.DecodedStream, true, true, parentFormDictionaries);
			formRedactor.TestConnection.Position = 0L;
			// The rewritten content is stored through Filter.CopyImage and marked FlateDecode with
			// no parameters.
			formStream[PdfNames.Filter] = PdfNames.FlateDecode;
			formStream[PdfNames.DecodeParms] = null;
			formStream.InternalStream = Filter.CopyImage(formRedactor.TestConnection);
			// Taken off the chain afterwards, so the same form reached again by another path is
			// processed again.
			parentFormDictionaries.Remove(formStream);
		}

		/// <summary>
		/// Runs after the last operator. With BatchBuildComponent set, it calls BatchBuildNetwork
		/// on the resource XObject dictionary for each image name that was replaced by a redacted
		/// copy.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void HandleEndParsing()
		{
			if ((this.context as OptionsEventArgs).BatchBuildComponent)
			{
				PdfCosDictionary resources = base.contentStreamContainer.RegisterDrive();
				if (resources != null)
				{
					PdfCosDictionary xobjects = resources[PdfNames.XObject] as PdfCosDictionary;
					if (xobjects != null)
					{
						foreach (KeyValuePair<PdfCosName, PdfCosName> replacedImage in this.replacedImageNames)
						{
							// Names also drawn unredacted somewhere in this stream are skipped,
							// because the content still refers to them.
							if (!this.retainedImageNames.Contains(replacedImage.Key))
							{
								xobjects.BatchBuildNetwork(replacedImage.Key);
							}
						}
					}
				}
			}
		}
	}
}
