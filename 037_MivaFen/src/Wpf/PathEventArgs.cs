/*
 * Copies one marked-content sequence out of a PDF content stream into a separate buffer, and
 * gathers every resource that the copied part uses. The sequence is the one whose property
 * dictionary carries an entry equal to TargetRawContentMCID. HandleOperator is called once per
 * operator. It keeps the graphics-state stack and text state up to date the whole time, but it
 * writes output only while mXObjectEnterCount is above zero. When the target sequence is entered,
 * a prelude is written first: the saved stack, then the current state, then the text state. This
 * lets the extracted fragment render on its own. Resources looked up along the way are stored in
 * per-category dictionaries that are linked into SegmentResources.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Media;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using MivaFen.Graphics.Colors;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Patterns;
using MivaFen.Graphics.Patterns.Shading;
using MivaFen.Graphics.Text;

namespace MivaFen.Wpf
{
	/// <summary>
	/// Subclasses PdfContentParser and overrides only HandleOperator, so the base parser's
	/// tokenizing drives every call made here.
	/// </summary>
	internal class PathEventArgs : PdfContentParser
	{
		/// <summary>
		/// Starts from a freshly constructed PdfGraphicsState as the bottom of the stack.
		/// </summary>
		internal PathEventArgs(PdfContentStreamContainer container, byte[] inputStream) : this(container, new PdfGraphicsState(), inputStream)
		{
		}

		/// <summary>
		/// Each category dictionary is created empty, and OutputBuffer starts empty with both
		/// counters at zero.
		/// </summary>
		internal PathEventArgs(PdfContentStreamContainer container, PdfGraphicsState initialGraphicsState, byte[] inputStream) : base(container, initialGraphicsState, inputStream)
		{
			mOutputBuffer = new PdfBlockStream();
			mCompressedOutputBuffer = new TeltanexStream(0, mOutputBuffer, new RegistryConverter(), false);
			mXObjectEnterCount = 0;
			mTextEnterCount = 0;

			mXObject = new PdfCosDictionary();
			mFont = new PdfCosDictionary();
			mColorSpace = new PdfCosDictionary();
			mExtGState = new PdfCosDictionary();
			mShading = new PdfCosDictionary();
			mPattern = new PdfCosDictionary();
			mProperties = new PdfCosDictionary();

			mResources = new PdfCosDictionary();

			// Links each category dictionary into mResources now, so entries added while parsing
			// show up in SegmentResources with no extra step.
			mResources[PdfNames.XObject] = mXObject;
			mResources[PdfNames.Font] = mFont;
			mResources[PdfNames.ColorSpace] = mColorSpace;
			mResources[PdfNames.ExtGState] = mExtGState;
			mResources[PdfNames.Shading] = mShading;
			mResources[PdfNames.Pattern] = mPattern;
			mResources[PdfNames.Properties] = mProperties;
		}

		/// <summary>
		/// Compared with the string read from a property dictionary in the
		/// begin-marked-content-with-properties branch. An empty value could match dictionaries
		/// that lack the entry, because the lookup defaults to "".
		/// </summary>
		internal string TargetRawContentMCID
		{
			get
			{
				return mTargetRawContentMCID;
			}
			set
			{
				mTargetRawContentMCID = value;
			}
		}

		/// <summary>
		/// Receives the extracted operators, the prelude and the closing tokens.
		/// </summary>
		internal PdfBlockStream OutputBuffer
		{
			get
			{
				return mOutputBuffer;
			}
			set
			{
				mOutputBuffer = value;
			}
		}

		/// <summary>
		/// Holds the XObject, Font, ColorSpace, ExtGState, Shading, Pattern and Properties
		/// subdictionaries that HandleOperator fills.
		/// </summary>
		internal PdfCosDictionary SegmentResources
		{
			get
			{
				return mResources;
			}
			set
			{
				mResources = value;
			}
		}

		/// <summary>
		/// Dispatches on the operator kind. After the branch has run, it appends the operator and
		/// its operands to the output if extraction is active, except for inline images, which the
		/// image branch writes itself.
		/// </summary>
		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
		{
			// gs is taken before any push or pop, so the branches below always act on the state
			// that was on top when this operator arrived.
			PdfGraphicsState gs = graphicsState.Peek();

			if (op == PdfContentStreamOperatorType.SaveGraphicsState)
			{
				// Clone graphics state.
				var newGraphicsState = new PdfGraphicsState();
				newGraphicsState.UpdateFromGraphicsState(gs);
				// The clone is pushed before its CTM is reset, so the parent level keeps its own
				// matrix. The new level starts from identity while its other fields are copied
				// from the parent.
				graphicsState.Push(newGraphicsState);

				// Reset CTM.
				newGraphicsState.CTM.M11 = 1;
				newGraphicsState.CTM.M12 = 0;
				newGraphicsState.CTM.M21 = 0;
				newGraphicsState.CTM.M22 = 1;
				newGraphicsState.CTM.TX = 0;
				newGraphicsState.CTM.TY = 0;
			}
			// This is a plain if rather than else-if. For a save operator none of the following
			// branches match, so control reaches the operand writer, and the save is copied like
			// any other operator.
			if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
			{
				// The popped state is discarded. No check guards against popping the bottom level.
				var newGs = graphicsState.Pop();
			}
			else if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
			{
				HandleConcatenateMatrix(gs, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetLineWidth)
			{
				HandleSetLineWidth(gs, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetLineCap)
			{
				HandleSetLineCap(gs, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetLineJoin)
			{
				HandleSetLineJoin(gs, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.DisplayXObject)
			{
				// Access X Object resources.
				if (mXObjectEnterCount > 0)
				{
					var key = objectOperands[0] as PdfCosName;
					// XObjects are collected only while inside the target sequence. Fonts,
					// ExtGStates, color spaces and patterns below are collected regardless of
					// depth.
					var xObject = PdfContentStreamContainer.UncheckToolbar(context as PdfCosDictionary, PdfNames.XObject, key) as PdfCosStream;
					if (xObject != null)
					{
						mXObject[key] = xObject;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginText)
			{
				mTextEnterCount = 1;
				gs.Tm = new PdfMatrix();
			}
			else if (op == PdfContentStreamOperatorType.EndText)
			{
				mTextEnterCount = 0;
			}
			else if (op == PdfContentStreamOperatorType.SetTextRendering)
			{
				HandleSetTextRendering(gs, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetTextMatrix)
			{
                HandleSetTextMatrix(gs, doubleOperands);
            }
            else if (op == PdfContentStreamOperatorType.MoveStartNextTextLine)
			{
				HandleMoveStartNextTextLine(gs);
			}
			else if (op == PdfContentStreamOperatorType.MoveTextPosition)
			{
				HandleMoveTextPosition(gs, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.MoveTextPositionSetLeading)
			{
				HandleMoveTextPositionSetLeading(gs, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetTextFontAndSize)
			{
				// Operand layout used throughout: doubleOperands[0] holds the count of numeric
				// operands, and the values start at index 1. For "/F1 12 Tf", objectOperands[0] is
				// /F1 and doubleOperands is [1, 12], so FontSize becomes 12.
				var key = objectOperands[0] as PdfCosName;
				var fontDictionaryObject = PdfContentStreamContainer.UncheckToolbar(context as PdfCosDictionary, PdfNames.Font, key) as PdfCosDictionary;
				if (fontDictionaryObject != null)
				{
					mFont[key] = fontDictionaryObject;
				}
				gs.FontSize = doubleOperands[1];
				gs.FontDictionaryID = key.Value;
			}
			else if (op == PdfContentStreamOperatorType.SetGraphicsState)
			{
				// Access ExtGState resources.
				var key = objectOperands[0] as PdfCosName;
				// An ExtGState whose name is missing from the resources is silently skipped.
				var dictionary = PdfContentStreamContainer.UncheckToolbar(context as PdfCosDictionary, PdfNames.ExtGState, key) as PdfCosDictionary;
				if (dictionary != null)
				{
					mExtGState[key] = dictionary;
				}
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
			{
				HandleSetStrokeColorSpace(gs, context as PdfCosDictionary, objectOperands[0] as PdfCosName);

				var key = objectOperands[0] as PdfCosName;
				gs.StrokeColorSpaceID = key.Value;
				// For these three names no ColorSpace resource is looked up. Any other name is
				// resolved through the resources and recorded.
				if (key.Value != VectorContext.CloneMenu(14613) && key.Value != VectorContext.CloneMenu(14634) && key.Value != VectorContext.CloneMenu(14590))
				{
					var @object = PdfContentStreamContainer.UncheckToolbar(context as PdfCosDictionary, PdfNames.ColorSpace, key);
					if (@object != null)
					{
						mColorSpace[key] = @object;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.SetFillColorSpace)
			{
				HandleSetFillColorSpace(gs, context as PdfCosDictionary, objectOperands[0] as PdfCosName);

				var key = objectOperands[0] as PdfCosName;
				gs.FillColorSpaceID = key.Value;
				if (key.Value != VectorContext.CloneMenu(14613) && key.Value != VectorContext.CloneMenu(14634) && key.Value != VectorContext.CloneMenu(14590))
				{
					var @object = PdfContentStreamContainer.UncheckToolbar(context as PdfCosDictionary, PdfNames.ColorSpace, key);
					if (@object != null)
					{
						mColorSpace[key] = @object;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.SetShading)
			{
				// Access shading resources.
				if (mXObjectEnterCount > 0)
				{
					var key = objectOperands[0] as PdfCosName;
					// Like XObjects, shadings are recorded only while extraction is active.
					var shading = PdfContentStreamContainer.UncheckToolbar(context as PdfCosDictionary, PdfNames.Shading, key) as PdfCosDictionary;
					if (shading != null)
					{
						mShading[key] = shading;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginImage)
			{
				// Start of an inline image.

				// Decode image parameters.
				var parameters = dataToken.LoadDomain(workBuffer, 0L, 0);

				if (mXObjectEnterCount > 0)
				{
					ViewInfo.CloneMenu(mOutputBuffer, VectorContext.CloneMenu(610679));

					// Write image parameters to buffer.
					parameters.BatchBuildStore(mCompressedOutputBuffer, 0);

					ViewInfo.CloneMenu(mOutputBuffer, VectorContext.CloneMenu(610688));
				}

				// Inline image bytes are always consumed from the source, even outside the target.
				// This moves the parser past the binary data, and the bytes are mirrored to the
				// output only when extraction is active.
				var readByte = dataToken.SortOutline.ReadByte();

				if (mXObjectEnterCount > 0)
				{
					mOutputBuffer.WriteByte((byte)readByte);
				}

				// A byte 13 followed by 10 counts as one separator, so both bytes are consumed
				// before the image data starts.
				if (readByte == 13 && dataToken.SortOutline.Peek() == 10)
				{
					readByte = dataToken.SortOutline.ReadByte();
					if (mXObjectEnterCount > 0)
					{
						mOutputBuffer.WriteByte((byte)readByte);
					}
				}

				// count stays 0 unless W, H and the bits-per-component value are valid and the
				// value read into filter is one of the listed names. In that case the data length
				// is unknown and the data is found by scanning for EI.
				long count = 0;
				var width = parameters.TestDockingPane(PdfNames.W, 0);
				var height = parameters.TestDockingPane(PdfNames.H, 0);
				var bitsPerComponent = parameters.TestDockingPane(VectorContext.CloneMenu(610670), 0);
				var filter = parameters.FreeForm(VectorContext.CloneMenu(453498), VectorContext.CloneMenu(455836));
				if (width > 0 && height > 0 && bitsPerComponent != 0)
				{
					if (bitsPerComponent == 8 && (filter == VectorContext.CloneMenu(34821) || filter == VectorContext.CloneMenu(34830) || filter == VectorContext.CloneMenu(610695)))
					{
						if (filter == VectorContext.CloneMenu(34821))
						{
							// Each name selects its own multiplier. For example, W=10 and H=2 give
							// 60 bytes here, 80 in the next case and 20 in the one after.
							count = (long)width * height * 3;
						}
						else if (filter == VectorContext.CloneMenu(34830))
						{
							count = (long)width * height * 4;
						}
						else if (filter == VectorContext.CloneMenu(610695))
						{
							count = (long)width * height;
						}
					}
					if (bitsPerComponent == 1 && (filter == VectorContext.CloneMenu(610695) || filter == VectorContext.CloneMenu(455836)))
					{
						// One-bit rows round up to whole bytes: W=10 and H=3 give (10+7)/8 = 2
						// bytes per row, so 6 bytes.
						count = (((long)width + 7) / 8) * height;
					}
				}

				if (count > 0)
				{
					// The chunk buffer is capped at 4096 bytes, so a large count is read in pieces
					// rather than allocated at once.
					var compressedBytes = new byte[(int)Math.Min(count, 4096L)];
					// Try to read all bytes.
					var remaining = count;
					while (remaining > 0)
					{
						// A read returning zero or less ends the copy early. The EI scan that
						// follows then starts from wherever the stream stopped.
						var bytesRead = dataToken.SortOutline.Read(compressedBytes, 0, (int)Math.Min(remaining, (long)compressedBytes.Length));
						if (bytesRead <= 0)
						{
							break;
						}
						if (mXObjectEnterCount > 0)
						{
							mOutputBuffer.Write(compressedBytes, 0, bytesRead);
						}
						remaining -= bytesRead;
					}
				}
				else
				{
					// Copy stream data until EI operator is reached.
					readByte = dataToken.SortOutline.ReadByte();
					// This readByte is the starting point for the EI scan. When count is positive,
					// readByte still holds the separator byte read before the data.
					if (mXObjectEnterCount > 0)
					{
						mOutputBuffer.WriteByte((byte)readByte);
					}
				}

				// prevByte starts at 0, so an E at the very first position cannot satisfy the
				// preceding-byte test unless 0 passes EditorAttribute.SortOutline.
				var prevByte = 0;
				while (readByte != -1)
				{
					if (readByte == 69)
					{
						// EI
						readByte = dataToken.SortOutline.ReadByte();
						if (mXObjectEnterCount > 0)
						{
							mOutputBuffer.WriteByte((byte)readByte);
						}

						if (readByte == 73)
						{
							if (EditorAttribute.SortOutline(dataToken.SortOutline.Peek()))
							{
								if (EditorAttribute.SortOutline(prevByte) || prevByte == 62 || prevByte == 126)
								{
									// WhiteSpace + EI + WhiteSpaceOrDelimieter
									if (mXObjectEnterCount > 0)
									{
										// Once the image data ends, the scan stops without
										// consuming the peeked byte, and a byte 10 is appended
										// after the copied EI.
										mOutputBuffer.WriteByte(10);
									}
									break;
								}
							}
						}
					}

					prevByte = readByte;
					readByte = dataToken.SortOutline.ReadByte();
					if (mXObjectEnterCount > 0)
					{
						mOutputBuffer.WriteByte((byte)readByte);
					}
				}

			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColor)
			{
				HandleSetStrokeColor(gs, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColorN)
			{
				// Read pattern resource from operand.
				HandleSetStrokeColor(gs, doubleOperands);

				if (objectOperands.Count > 0)
				{
					var key = objectOperands[0] as PdfCosName;
					var patternDictionary = PdfContentStreamContainer.UncheckToolbar(context as PdfCosDictionary, PdfNames.Pattern, key) as PdfCosDictionary;
					if (patternDictionary != null)
					{
						mPattern[key] = patternDictionary;
					}

					gs.StrokePatternColorID = key.Value;
				}
			}
			else if (op == PdfContentStreamOperatorType.SetFillColor)
			{
				HandleSetFillColor(gs, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetFillColorN)
			{
				// Read pattern resource from operand.
				HandleSetFillColor(gs, doubleOperands);

				if (objectOperands.Count > 0)
				{
					var key = objectOperands[0] as PdfCosName;
					var patternDictionary = PdfContentStreamContainer.UncheckToolbar(context as PdfCosDictionary, PdfNames.Pattern, key) as PdfCosDictionary;
					if (patternDictionary != null)
					{
						mPattern[key] = patternDictionary;
					}

					gs.FillPatternColorID = key.Value;
				}
			}
			else if (op == PdfContentStreamOperatorType.SetRgbStroke)
			{
				HandleSetRgbStroke(gs, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetRgbFill)
			{
				HandleSetRgbFill(gs, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetCmykStroke)
			{
				HandleSetCmykStroke(gs, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetCmykFill)
			{
				HandleSetCmykFill(gs, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetGrayStroke)
			{
				HandleSetGrayStroke(gs, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetGrayFill)
			{
				HandleSetGrayFill(gs, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
			{
				// Sequences nested inside an active extraction still count toward the depth, even
				// when they are not the target.
				var markContentEntered = mXObjectEnterCount > 0;

				var name3 = objectOperands[0] as PdfCosName;
				var name2 = objectOperands[1] as PdfCosName;

				PdfCosDictionary properties = null;
				if (name2 != null)
				{
					properties = PdfContentStreamContainer.UncheckToolbar(context as PdfCosDictionary, PdfNames.Properties, name2) as PdfCosDictionary;
				}

				// A match needs both the specific tag name and a property dictionary resolved by
				// name. An inline dictionary operand gives name2 as null, so it can never match.
				if (name3.Value == VectorContext.CloneMenu(456248) && properties != null)
				{
					if (properties.FreeForm(VectorContext.CloneMenu(23483), "") == mTargetRawContentMCID)
					{
						markContentEntered = true;
						// The prelude is written only on entry from depth 0, never for a nested
						// re-match.
						if (mXObjectEnterCount == 0)
						{
							ViewInfo.CloneMenu(mOutputBuffer, VectorContext.CloneMenu(24266));

							// Save full graphics state.
							var stateCount = graphicsState.Count;
							// The stack is emptied into a list so that it can be walked
							// bottom-first. Insert(0) reverses the pop order, so stateList[0] is
							// the bottom level.
							var stateList = new List<PdfGraphicsState>();
							while (graphicsState.Count > 0)
							{
								stateList.Insert(0, graphicsState.Pop());
							}

							// Every level except the top is written, each followed by the same
							// token. For a stack of three, this gives states 0 and 1 with one
							// token after each, and then the top is written separately below.
							for (int i = 0; i < stateCount - 1; ++i)
							{
								WriteGraphicsState(mOutputBuffer, stateList[i]);
								ViewInfo.CloneMenu(mOutputBuffer, VectorContext.CloneMenu(24223));
							}

							// Push stack;
							int index7 = 0;
							// Pushing the list back in order rebuilds the stack exactly as it was
							// before the pops.
							while (index7 < stateList.Count)
							{
								graphicsState.Push(stateList[index7]);
								++index7;
							}

							// Output current state.
							WriteGraphicsState(mOutputBuffer, gs);

							// Text state is repeated only when the target begins inside a text
							// object, so the fragment resumes text at the same matrix, font and
							// rendering mode.
							if (mTextEnterCount > 0)
							{
								// Write text state.
								ViewInfo.CloneMenu(mOutputBuffer, VectorContext.CloneMenu(24373));
								if (!string.IsNullOrEmpty(gs.FontDictionaryID))
								{
									ViewInfo.CloneMenu(mOutputBuffer, gs.FontDictionaryID + VectorContext.CloneMenu(17989));
									ViewInfo.BatchBuild(mOutputBuffer, new[] { gs.FontSize });
									ViewInfo.CloneMenu(mOutputBuffer, VectorContext.CloneMenu(24428));
								}
								ViewInfo.SortOutline(mOutputBuffer, new long[] { (int)gs.TextRenderingMode });
								ViewInfo.CloneMenu(mOutputBuffer, VectorContext.CloneMenu(24396));
								ViewInfo.BatchBuild(mOutputBuffer, new[] { gs.Tm.M11, gs.Tm.M12, gs.Tm.M21, gs.Tm.M22, gs.Tm.TX, gs.Tm.TY });
								ViewInfo.CloneMenu(mOutputBuffer, VectorContext.CloneMenu(24380));
							}
						}
					}
				}

				// Because the depth rises before the operand writer runs, the begin-marked-content
				// operator that opens the target is itself copied after the prelude.
				if (markContentEntered)
				{
					++mXObjectEnterCount;
				}

				// Property dictionaries are kept only for sequences at or inside the target.
				if (mXObjectEnterCount > 0 && properties != null)
				{
					mProperties[name2] = properties;
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
			{
				// Increments only when extraction is active, so each nested end operator below has
				// a matching count to undo.
				if (mXObjectEnterCount > 0)
				{
					++mXObjectEnterCount;
				}
			}
			else if (op == PdfContentStreamOperatorType.EndMarkedContent)
			{
				// Closing the outermost target sequence writes the trailer. If a text object is
				// open, it is closed first, then one token is written per level below the top.
				// With an unchanged stack depth, this equals the number written in the prelude.
				if (mXObjectEnterCount == 1)
				{
					if (mTextEnterCount > 0)
					{
						ViewInfo.CloneMenu(mOutputBuffer, VectorContext.CloneMenu(24435));
					}

					// Restore stack.
					ViewInfo.CloneMenu(mOutputBuffer, VectorContext.CloneMenu(610706));
					// graphicsState.Count is read at closing time, so saves or restores left
					// unbalanced inside the sequence change how many tokens are emitted.
					for (int i = 0; i < graphicsState.Count - 1; ++i)
					{
						ViewInfo.CloneMenu(mOutputBuffer, VectorContext.CloneMenu(24005));
					}
				}
				// After depth drops to 0, the operand writer is skipped, so the end operator of
				// the target sequence is not copied.
				if (mXObjectEnterCount > 0)
				{
					--mXObjectEnterCount;
				}
			}

			// Write content stream operands
			if (mXObjectEnterCount > 0 && op != PdfContentStreamOperatorType.BeginImage)
			{
				// For SCN and scn, the numbers come first and the pattern name last, which matches
				// the operand order these operators use.
				if (op == PdfContentStreamOperatorType.SetStrokeColorN || op == PdfContentStreamOperatorType.SetFillColorN)
				{
					// Write real operands first.
					if (doubleOperands[0] > 0)
					{
						ViewInfo.BatchBuild(mOutputBuffer, doubleOperands, 1, (int)doubleOperands[0]);
					}
					// Each object operand is serialized through mCompressedOutputBuffer and
					// followed by a space byte (32) so that adjacent tokens stay separate.
					for (int i = 0; i < objectOperands.Count; ++i)
					{
						objectOperands[i].CloseBuilder(mCompressedOutputBuffer, 0);
						mOutputBuffer.WriteByte(32);
					}
				}
				else
				{
					// Write all objects.
					for (int i = 0; i < objectOperands.Count; ++i)
					{
						// For all other operators, names and other objects come before numbers.
						// For "/F1 12 Tf" this writes "/F1 " and then 12.
						objectOperands[i].CloseBuilder(mCompressedOutputBuffer, 0);
						mOutputBuffer.WriteByte(32);
					}

					// Write real operands.
					if (doubleOperands[0] > 0)
					{
						// The numeric operands written are elements 1 through doubleOperands[0],
						// and the count in element 0 is skipped.
						ViewInfo.BatchBuild(mOutputBuffer, doubleOperands, 1, (int)doubleOperands[0]);
					}
				}

				// Write operator and new line.
				var opString = PdfContentStreamOperator.FindSolution(op);
				// The operator's text comes from PdfContentStreamOperator.FindSolution, followed
				// by the same token that opens the prelude.
				ViewInfo.CloneMenu(mOutputBuffer, opString + VectorContext.CloneMenu(24266));
			}

		}

		/// <summary>
		/// Serializes one stack level: CTM, line settings, stroke and fill color with their spaces,
		/// dash, and finally a text-state block. Each part goes through BuilderStream or ViewInfo
		/// helpers.
		/// </summary>
		void WriteGraphicsState(Stream stream, PdfGraphicsState graphicsState)
		{
			// Write matrix.
			BuilderStream.TestContext(stream, graphicsState.CTM.M11, graphicsState.CTM.M12, graphicsState.CTM.M21, graphicsState.CTM.M22, graphicsState.CTM.TX, graphicsState.CTM.TY);

			// Write cap, join, width, miter.
			BuilderStream.SortEditor(stream, (int)graphicsState.LineCap);
			BuilderStream.PrintPage(stream, (int)graphicsState.LineJoin);
			BuilderStream.InsertForm(stream, graphicsState.LineWidth);
			BuilderStream.DisposePane(stream, graphicsState.MiterLimit);

			// Write stroke color.
			BuilderStream.IncreaseFunction(stream, graphicsState.StrokeColorSpaceID);
			// A pattern is chosen either by the stored space name or by a resolved color space of
			// Pattern type. The pattern branch also writes StrokePatternColorID.
			if (graphicsState.StrokeColorSpaceID == VectorContext.CloneMenu(14657) || (graphicsState.StrokeColorSpace != null && graphicsState.StrokeColorSpace.Type == PdfColorSpaceType.Pattern))
			{
				// Pattern color space.
				BuilderStream.CloneNetwork(stream, graphicsState.StrokeColorSpace, graphicsState.StrokePatternColorID, graphicsState.StrokeColor, 0, graphicsState.StrokeColor.Length);
			}
			else
			{
				// Non Pattern.
				BuilderStream.InsertAction(stream, graphicsState.StrokeColorSpace, graphicsState.StrokeColor, 0, graphicsState.StrokeColor.Length);
			}
			// Write fill color.
			BuilderStream.BuildBuilder(stream, graphicsState.FillColorSpaceID);
			// The fill side repeats the stroke logic, using FillPatternColorID for patterns.
			if (graphicsState.FillColorSpaceID == VectorContext.CloneMenu(14657) || (graphicsState.FillColorSpace != null && graphicsState.FillColorSpace.Type == PdfColorSpaceType.Pattern))
			{
				// Pattern color space.
				BuilderStream.TestPackage(stream, graphicsState.FillColorSpace, graphicsState.FillPatternColorID, graphicsState.FillColor, 0, graphicsState.FillColor.Length);
			}
			else
			{
				// Non pattern.
				BuilderStream.SortTextFile(stream, graphicsState.FillColorSpace, graphicsState.FillColor, 0, graphicsState.FillColor.Length);
			}

			// Write dash.
			BuilderStream.UncheckDatabase(stream, graphicsState.DashPattern, graphicsState.DashPhase);

			// Write text state.
			ViewInfo.CloneMenu(stream, VectorContext.CloneMenu(24373));
			// The font is written only when a font name has been set by a font operator, and an
			// empty ID is skipped.
			if (!string.IsNullOrEmpty(graphicsState.FontDictionaryID))
			{
				ViewInfo.CloneMenu(stream, graphicsState.FontDictionaryID + VectorContext.CloneMenu(17989));
				ViewInfo.BatchBuild(stream, new[] { graphicsState.FontSize });
				ViewInfo.CloneMenu(stream, VectorContext.CloneMenu(24428));
			}
			// The rendering mode is written as an integer, then the six Tm components in the order
			// M11, M12, M21, M22, TX, TY.
			ViewInfo.SortOutline(stream, new long[] { (int)graphicsState.TextRenderingMode });
			ViewInfo.CloneMenu(stream, VectorContext.CloneMenu(24396));
			ViewInfo.BatchBuild(stream, new[] { graphicsState.Tm.M11, graphicsState.Tm.M12, graphicsState.Tm.M21, graphicsState.Tm.M22, graphicsState.Tm.TX, graphicsState.Tm.TY });
			ViewInfo.CloneMenu(stream, VectorContext.CloneMenu(24380));
			ViewInfo.CloneMenu(stream, VectorContext.CloneMenu(24435));
		}

		/// <summary>
		/// Set by the caller before parsing, then compared against each property dictionary that is
		/// found.
		/// </summary>
		string mTargetRawContentMCID;
		PdfBlockStream mOutputBuffer;
		TeltanexStream mCompressedOutputBuffer;

		/// <summary>
		/// Despite its name, it counts marked-content nesting depth inside the target sequence: 0
		/// outside, 1 directly inside, more for nested sequences. Every write here is gated on it.
		/// </summary>
		int mXObjectEnterCount;
		/// <summary>
		/// It is only 0 or 1, because text objects are not nested. BeginText sets it and EndText
		/// clears it.
		/// </summary>
		int mTextEnterCount;

		/// <summary>
		/// Each category dictionary maps a resource name to the object it resolved to. A repeated
		/// name overwrites the earlier entry.
		/// </summary>
		PdfCosDictionary mXObject;
		PdfCosDictionary mFont;
		PdfCosDictionary mColorSpace;
		PdfCosDictionary mExtGState;
		PdfCosDictionary mShading;
		PdfCosDictionary mPattern;
		PdfCosDictionary mProperties;

		/// <summary>
		/// The parent of the category dictionaries, returned by SegmentResources.
		/// </summary>
		PdfCosDictionary mResources;
	}
}
