/*
 * Replays a content stream through the base parser while tracking graphics state, and copies out
 * the operators inside a marked-content sequence whose properties entry equals QuoteCommand.
 * HandleOperator first updates the top PdfGraphicsState or the tracked resources for each
 * operator. Once capture starts, firstManager counts marked-content nesting and each operator is
 * re-serialized into the ResolveAssistant stream. When capture begins, SaveAssembly writes the
 * enclosing graphics states so the copied operators run under the same state. Resources named by
 * the operators are gathered into per-category dictionaries under NavigateNode, which gives the
 * copied stream its resources.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Content;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;

namespace MivaFen.Mono {
	internal class SolutionType : PdfContentParser {
		/// <summary>
		/// Target value: a BeginMarkedContentPropertyList whose properties dictionary holds this
		/// value under the checked key starts capture.
		/// </summary>
		private string keywordsInitialized;
		/// <summary>
		/// Marked-content nesting depth inside the captured sequence. Zero means nothing is being
		/// copied, and most writing and some resource collection is gated on it being positive.
		/// </summary>
		private int firstManager;
		/// <summary>
		/// True between BeginText and EndText. It decides whether a text block is reopened when
		/// capture starts and closed when capture ends.
		/// </summary>
		private bool sessionMap;
		/// <summary>
		/// Serializer over childFont, handed to COS objects so their written form lands in the same
		/// output as the copied operators.
		/// </summary>
		private FunctionContext parentFilter;
		private PdfBlockStream childFont;
		/// <summary>
		/// Resource dictionary returned by NavigateNode. The constructor links the seven category
		/// dictionaries below into it.
		/// </summary>
		private PdfCosDictionary wrapperCache;
		/// <summary>
		/// One dictionary per resource category, filled name-to-object as operators reference them;
		/// because they are linked by reference, additions show up in wrapperCache without copying.
		/// </summary>
		private PdfCosDictionary managerHandle = new PdfCosDictionary();
		private PdfCosDictionary parentWrapper = new PdfCosDictionary();
		private PdfCosDictionary generatorHeader = new PdfCosDictionary();
		private PdfCosDictionary nodeHandle = new PdfCosDictionary();
		private PdfCosDictionary urlInitialized = new PdfCosDictionary();
		private PdfCosDictionary namesHeader = new PdfCosDictionary();
		private PdfCosDictionary categoryInitialized = new PdfCosDictionary();

		/// <summary>
		/// Starts from a fresh PdfGraphicsState, for streams parsed without an inherited state.
		/// </summary>
		internal SolutionType(PdfContentStreamContainer syncObjectHandle, byte[] firstNode) 
			: this(syncObjectHandle, new PdfGraphicsState(), firstNode) {

		}

		internal SolutionType(PdfContentStreamContainer syncObjectHandle, PdfGraphicsState firstNode, byte[] nodeInstance)
			: base(syncObjectHandle, firstNode, nodeInstance) {
			// The stream is created before parentFilter so that the serializer wraps this same
			// instance.
			childFont = new PdfBlockStream();
			parentFilter = new FunctionContext(0, childFont, new ConfigEventArgs(), false);
			// Capture starts off: depth zero and outside any text object.
			firstManager = 0;
			sessionMap = false;
			wrapperCache = new PdfCosDictionary();
			wrapperCache[PdfNames.XObject] = managerHandle;
			wrapperCache[PdfNames.Font] = parentWrapper;
			wrapperCache[PdfNames.ColorSpace] = generatorHeader;
			wrapperCache[PdfNames.ExtGState] = nodeHandle;
			wrapperCache[PdfNames.Shading] = urlInitialized;
			wrapperCache[PdfNames.Pattern] = namesHeader;
			wrapperCache[PdfNames.Properties] = categoryInitialized;
		}

		/// <summary>
		/// Must be set before parsing, or no properties entry can match and nothing is captured.
		/// </summary>
		internal string QuoteCommand {
			get {
				return keywordsInitialized;
			}

			set {
				keywordsInitialized = value;
			}
		}

		/// <summary>
		/// The stream that collects the captured operators, inline image bytes and state preludes.
		/// </summary>
		internal PdfBlockStream ResolveAssistant {
			get {
				return childFont;
			}

			set {
				childFont = value;
			}
		}

		/// <summary>
		/// Resource dictionary for the captured content, keyed by category (XObject, Font,
		/// ColorSpace, ExtGState, Shading, Pattern, Properties).
		/// </summary>
		internal PdfCosDictionary NavigateNode {
			get {
				return wrapperCache;
			}

			set {
				wrapperCache = value;
			}
		}

		/// <summary>
		/// Called once per parsed operator. doubleOperands[0] is read as the count of numeric
		/// operands, which follow from index 1, and objectOperands holds name and dictionary
		/// operands. The state-tracking branch runs first, then, if the depth is positive, the
		/// operator is written out, so depth changes made here decide whether the current operator
		/// itself is copied.
		/// </summary>
		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors) {
			// Peeked once, so every handler below changes the state that was current before any
			// push or pop in this call.
			PdfGraphicsState navigateDocument = graphicsState.Peek();
			if (op == PdfContentStreamOperatorType.SaveGraphicsState) {
				// The new state copies the current one, but its CTM is reset to identity. Each
				// stack entry therefore holds only the transform applied after its own save, which
				// is why SaveAssembly can write the stack entry by entry.
				PdfGraphicsState navigateResult = new PdfGraphicsState();
				navigateResult.UpdateFromGraphicsState(navigateDocument);
				graphicsState.Push(navigateResult);
				navigateResult.CTM.M11 = 1;
				navigateResult.CTM.M12 = 0;
				navigateResult.CTM.M21 = 0;
				navigateResult.CTM.M22 = 1;
				navigateResult.CTM.TX = 0;
				navigateResult.CTM.TY = 0;
			}
			else if (op == PdfContentStreamOperatorType.RestoreGraphicsState) {
				// The popped state is dropped; the one beneath becomes current for the next
				// operator.
				PdfGraphicsState navigateResult = graphicsState.Pop();
			}
			else if (op == PdfContentStreamOperatorType.ConcatenateMatrix) {
				HandleConcatenateMatrix(navigateDocument, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetLineWidth) {
				HandleSetLineWidth(navigateDocument, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetLineCap) {
				HandleSetLineCap(navigateDocument, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetLineJoin) {
				HandleSetLineJoin(navigateDocument, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.DisplayXObject) {
				// XObjects are recorded only while capturing, so ones drawn outside the sequence
				// stay out of the resources.
				if (firstManager > 0) {
					PdfCosName navigateName = objectOperands[0] as PdfCosName;
					PdfCosStream navigateStream = PdfContentStreamContainer.InsertEmulator(context as PdfCosDictionary, PdfNames.XObject, navigateName) as PdfCosStream;
					if (navigateStream != null) {
						managerHandle[navigateName] = navigateStream;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginText) {
				// Open text state matters when capture starts or ends inside a BT/ET pair.
				sessionMap = true;
				// The text matrix starts as identity, which keeps Tm in the same space that
				// SaveAssembly writes back out after the CTM.
				navigateDocument.Tm = new PdfMatrix();
			}
			else if (op == PdfContentStreamOperatorType.EndText) {
				sessionMap = false;
			}
			else if (op == PdfContentStreamOperatorType.SetTextRendering) {
				HandleSetTextRendering(navigateDocument, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetTextMatrix) {
				HandleSetTextMatrix(navigateDocument, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.MoveStartNextTextLine) {
				HandleMoveStartNextTextLine(navigateDocument);
			}
			else if (op == PdfContentStreamOperatorType.MoveTextPosition) {
				HandleMoveTextPosition(navigateDocument, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.MoveTextPositionSetLeading) {
				HandleMoveTextPositionSetLeading(navigateDocument, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetTextFontAndSize) {
				// Fonts are recorded at any depth, because the font name set here may be written
				// by SaveAssembly or the in-text block after capture starts later. The size comes
				// from doubleOperands[1], the first numeric operand.
				PdfCosName navigateName = objectOperands[0] as PdfCosName;
				PdfCosDictionary navigatePath = PdfContentStreamContainer.InsertEmulator(context as PdfCosDictionary, PdfNames.Font, navigateName) as PdfCosDictionary;
				if (navigatePath != null) {
					parentWrapper[navigateName] = navigatePath;
				}
				navigateDocument.FontSize = doubleOperands[1];
				navigateDocument.FontDictionaryID = navigateName.Value;
			}
			else if (op == PdfContentStreamOperatorType.SetGraphicsState) {
				// Graphics-state dictionaries are recorded whether or not capture is active.
				PdfCosName navigateName = objectOperands[0] as PdfCosName;
				PdfCosDictionary navigateState = PdfContentStreamContainer.InsertEmulator(context as PdfCosDictionary, PdfNames.ExtGState, navigateName) as PdfCosDictionary;
				if (navigateState != null) {
					nodeHandle[navigateName] = navigateState;
				}
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace) {
				// The base handler updates the colour-space object; the ID is then kept as the
				// name so SaveAssembly can write it back.
				HandleSetStrokeColorSpace(navigateDocument, context as PdfCosDictionary, objectOperands[0] as PdfCosName);
				PdfCosName navigateName = objectOperands[0] as PdfCosName;
				navigateDocument.StrokeColorSpaceID = navigateName.Value;
				// The three listed names are not looked up in the resources; any other name is
				// copied into generatorHeader if found.
				if (navigateName.Value != ClientSettings.CloneDirectory(15455) && navigateName.Value != ClientSettings.CloneDirectory(15476) 
					&& navigateName.Value != ClientSettings.CloneDirectory(15432)) {
					PdfCosObject navigateDictionary = PdfContentStreamContainer.InsertEmulator(context as PdfCosDictionary, PdfNames.ColorSpace, navigateName);
					if (navigateDictionary != null) {
						generatorHeader[navigateName] = navigateDictionary;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.SetFillColorSpace) {
				HandleSetFillColorSpace(navigateDocument, context as PdfCosDictionary, objectOperands[0] as PdfCosName);
				PdfCosName navigateName = objectOperands[0] as PdfCosName;
				navigateDocument.FillColorSpaceID = navigateName.Value;
				if (navigateName.Value != ClientSettings.CloneDirectory(15455) && navigateName.Value != ClientSettings.CloneDirectory(15476) 
					&& navigateName.Value != ClientSettings.CloneDirectory(15432)) {
					PdfCosObject navigateDictionary = PdfContentStreamContainer.InsertEmulator(context as PdfCosDictionary, PdfNames.ColorSpace, navigateName);
					if (navigateDictionary != null) {
						generatorHeader[navigateName] = navigateDictionary;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.SetShading) {
				// Shadings are recorded only while capturing.
				if (firstManager > 0) {
					PdfCosName navigateName = objectOperands[0] as PdfCosName;
					PdfCosDictionary navigateShading = PdfContentStreamContainer.InsertEmulator(context as PdfCosDictionary, PdfNames.Shading, navigateName) as PdfCosDictionary;
					if (navigateShading != null) {
						urlInitialized[navigateName] = navigateShading;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginImage) {
				// The inline image dictionary is parsed by firstLine. The rest of this branch
				// consumes the image bytes straight from firstLine.DeployDatabase so parsing
				// resumes after the image, and copies each byte when capturing.
				PdfCosDictionary navigateDictionary = firstLine.DisposeMethod(workBuffer, 0, 0);
				if (firstManager > 0) {
					// The serialized dictionary is wrapped by two fixed strings in the output.
					BookmarkInvoker.CloneDirectory(childFont, ClientSettings.CloneDirectory(623539));
					navigateDictionary.RemoveDomain(parentFilter, 0);
					BookmarkInvoker.CloneDirectory(childFont, ClientSettings.CloneDirectory(623548));
				}
				// One byte after the dictionary is consumed; a 13 immediately followed by 10 is
				// consumed as a pair.
				int navigateRead = firstLine.DeployDatabase.ReadByte();
				if (firstManager > 0) {
					childFont.WriteByte((byte)navigateRead);
				}
				if (navigateRead == 13) {
					if (firstLine.DeployDatabase.Peek() == 10) {
						navigateRead = firstLine.DeployDatabase.ReadByte();
						if (firstManager > 0) {
							childFont.WriteByte((byte)navigateRead);
						}
					}
				}
				// The expected data length comes from W, H and the bit depth. At 8 bits the sample
				// count per pixel depends on the colour string; at 1 bit rows are padded to whole
				// bytes, so W=10, H=3 gives ((10+7)/8)*3 = 6 bytes.
				long navigateLength = 0;
				int navigateWidth = navigateDictionary.ChangeConnection(PdfNames.W, 0);
				int navigateHeight = navigateDictionary.ChangeConnection(PdfNames.H, 0);
				int navigateBits = navigateDictionary.ChangeConnection(ClientSettings.CloneDirectory(622438), 0);
				string navigateColor = navigateDictionary.ViewCommand(ClientSettings.CloneDirectory(452000), ClientSettings.CloneDirectory(454438));
				// Any case not matched leaves the length at 0, and the bytes are then found only
				// by scanning for the terminator.
				if (navigateWidth > 0 && navigateHeight > 0 && navigateBits != 0) {
					if (navigateBits == 8) {
						if (navigateColor == ClientSettings.CloneDirectory(78057)) {
							navigateLength = (long)navigateWidth * navigateHeight * 3;
						}
						else if (navigateColor == ClientSettings.CloneDirectory(78066)) {
							navigateLength = (long)navigateWidth * navigateHeight * 4;
						}
						else if (navigateColor == ClientSettings.CloneDirectory(623555)) {
							navigateLength = (long)navigateWidth * navigateHeight;
						}
					}
					if (navigateBits == 1) {
						if (navigateColor == ClientSettings.CloneDirectory(623555) || navigateColor == ClientSettings.CloneDirectory(454438)) {
							navigateLength = (((long)navigateWidth + 7) / 8) * navigateHeight;
						}
					}
				}
				if (navigateLength > 0) {
					// The buffer is capped at 65536 bytes, so large images are read in chunks. A
					// read returning 0 or less ends the copy early.
					byte[] navigateBuffer = new byte[(int)Math.Min(navigateLength, 65536L)];
					long navigateRemaining = navigateLength;
					while (navigateRemaining > 0) {
						int navigateSkip = firstLine.DeployDatabase.Read(navigateBuffer, 0, (int)Math.Min(navigateRemaining, (long)navigateBuffer.Length));
						if (navigateSkip <= 0) {
							break;
						}
						if (firstManager > 0) {
							childFont.Write(navigateBuffer, 0, navigateSkip);
						}
						navigateRemaining -= navigateSkip;
					}
				} else {
					// With no known length, one byte is read so the scan below has a starting
					// byte.
					navigateRead = firstLine.DeployDatabase.ReadByte();
					if (firstManager > 0) {
						childFont.WriteByte((byte)navigateRead);
					}
				}
				// Scans for the terminator: byte 69 followed by 73, where the peeked, unconsumed
				// next byte passes ComponentTable.DeployDatabase and the byte before 69 passes it
				// or is 62 or 126. On a match a 10 is written and scanning stops; otherwise it
				// ends when ReadByte returns -1.
				int navigateLast = 0;
				while (navigateRead != -1) {
					if (navigateRead == 69) {
						navigateRead = firstLine.DeployDatabase.ReadByte();
						if (firstManager > 0) {
							childFont.WriteByte((byte)navigateRead);
						}
						if (navigateRead == 73) {
							if (ComponentTable.DeployDatabase(firstLine.DeployDatabase.Peek())) {
								if (ComponentTable.DeployDatabase(navigateLast) || 
									navigateLast == 62
									 || navigateLast == 126) {
									if (firstManager > 0) {
										childFont.WriteByte((byte)10);
									}
									break;
								}
							}
						}
					}
					// navigateLast is the byte before the current one; after a 69 without a
					// following 73, the byte read in that check becomes the previous byte.
					navigateLast = navigateRead;
					navigateRead = firstLine.DeployDatabase.ReadByte();
					if (firstManager > 0) {
						childFont.WriteByte((byte)navigateRead);
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColor) {
				HandleSetStrokeColor(navigateDocument, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetStrokeColorN) {
				HandleSetStrokeColor(navigateDocument, doubleOperands);
				// A pattern name operand is recorded and kept as the stroke pattern ID that
				// SaveAssembly writes.
				if (objectOperands.Count > 0) {
					PdfCosName navigateName = objectOperands[0] as PdfCosName;
					PdfCosDictionary navigatePattern = PdfContentStreamContainer.InsertEmulator(context as PdfCosDictionary, PdfNames.Pattern, navigateName) as PdfCosDictionary;
					if (navigatePattern != null) {
						namesHeader[navigateName] = navigatePattern;
					}
					navigateDocument.StrokePatternColorID = navigateName.Value;
				}
			}
			else if (op == PdfContentStreamOperatorType.SetFillColor) {
				HandleSetFillColor(navigateDocument, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetFillColorN) {
				HandleSetFillColor(navigateDocument, doubleOperands);
				// Same as the stroke case, for the fill pattern ID.
				if (objectOperands.Count > 0) {
					PdfCosName navigateName = objectOperands[0] as PdfCosName;
					PdfCosDictionary navigatePattern = PdfContentStreamContainer.InsertEmulator(context as PdfCosDictionary, PdfNames.Pattern, navigateName) as PdfCosDictionary;
					if (navigatePattern != null) {
						namesHeader[navigateName] = navigatePattern;
					}
					navigateDocument.FillPatternColorID = navigateName.Value;
				}
			}
			else if (op == PdfContentStreamOperatorType.SetRgbStroke) {
				HandleSetRgbStroke(navigateDocument, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetRgbFill) {
				HandleSetRgbFill(navigateDocument, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetCmykStroke) {
				HandleSetCmykStroke(navigateDocument, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetCmykFill) {
				HandleSetCmykFill(navigateDocument, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetGrayStroke) {
				HandleSetGrayStroke(navigateDocument, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.SetGrayFill) {
				HandleSetGrayFill(navigateDocument, doubleOperands);
			}
			else if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList) {
				// Starts as true while already capturing, so nested property-list sequences deepen
				// the count. Outside capture only a match below starts it.
				bool navigateFound = firstManager > 0;
				PdfCosDictionary navigateDictionary = null;
				PdfCosName navigateTag = objectOperands[0] as PdfCosName;
				PdfCosName navigateName = objectOperands[1] as PdfCosName;
				if (navigateName != null) {
					// objectOperands[1] may be an inline dictionary rather than a name, in which
					// case no lookup is made and navigateDictionary stays null.
					navigateDictionary = PdfContentStreamContainer.InsertEmulator(context as PdfCosDictionary, PdfNames.Properties, navigateName) as PdfCosDictionary;
				}

				if (navigateTag.Value == ClientSettings.CloneDirectory(454863)) {
					if (navigateDictionary != null) {
						if (navigateDictionary.ViewCommand(ClientSettings.CloneDirectory(24310), "") == keywordsInitialized) {
							navigateFound = true;
							if (firstManager == 0) {
								// On the first match, the outer graphics states are written before
								// the matched operator so the copied operators inherit them.
								BookmarkInvoker.CloneDirectory(childFont, ClientSettings.CloneDirectory(25093));
								// The stack is drained bottom-first and refilled in the same
								// order. With states A, B, C (C on top), A and B are each written
								// followed by a fixed string, and C is written below as
								// navigateDocument.
								int navigateCount = graphicsState.Count;
								List<PdfGraphicsState> navigateQueue = new List<PdfGraphicsState>();
								while (graphicsState.Count > 0) {
									navigateQueue.Insert(0, graphicsState.Pop());
								}
								for (int navigateItem = 0; navigateItem < navigateCount - 1; navigateItem++) {
									SaveAssembly(childFont, navigateQueue[navigateItem]);
									BookmarkInvoker.CloneDirectory(childFont, ClientSettings.CloneDirectory(25050));
								}
								for (int navigatePosition = 0; navigatePosition < navigateQueue.Count; navigatePosition++) {
									graphicsState.Push(navigateQueue[navigatePosition]);
								}
								// The current state is written last without a trailing string.
								SaveAssembly(childFont, navigateDocument);
								// Inside a text object, a text block with font, rendering mode and
								// Tm is reopened and left open so copied text operators fall
								// inside it. EndMarkedContent closes it.
								if (sessionMap) {
									BookmarkInvoker.CloneDirectory(childFont, ClientSettings.CloneDirectory(25200));
									if (!string.IsNullOrEmpty(navigateDocument.FontDictionaryID)) {
										BookmarkInvoker.CloneDirectory(childFont, navigateDocument.FontDictionaryID + ClientSettings.CloneDirectory(18831));
										BookmarkInvoker.Register((Stream)childFont, new double[1] { navigateDocument.FontSize });
										BookmarkInvoker.CloneDirectory(childFont, ClientSettings.CloneDirectory(25255));
									}
									BookmarkInvoker.DeployDatabase(childFont, new long[1] { (int)navigateDocument.TextRenderingMode });
									BookmarkInvoker.CloneDirectory(childFont, ClientSettings.CloneDirectory(25223));
									BookmarkInvoker.Register((Stream)childFont, new double[] {
						navigateDocument.Tm.M11, navigateDocument.Tm.M12, navigateDocument.Tm.M21,
						navigateDocument.Tm.M22, navigateDocument.Tm.TX, navigateDocument.Tm.TY });
									BookmarkInvoker.CloneDirectory(childFont, ClientSettings.CloneDirectory(25207));
								}
							}
						}
					}
				}

				// The increment comes before the writing section, so the matched operator itself
				// is copied: depth 0 goes to 1 and the operator is written.
				if (navigateFound) {
					firstManager++;
				}
				if (firstManager > 0) {
					if (navigateDictionary != null) {
						// Properties dictionaries are recorded only while capturing.
						categoryInitialized[navigateName] = navigateDictionary;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginMarkedContent) {
				// Marked content without properties deepens the count only while capturing.
				if (firstManager > 0) {
					firstManager++;
				}
			}
			else if (op == PdfContentStreamOperatorType.EndMarkedContent) {
				// Depth 1 means this operator closes the captured sequence. An open text block is
				// closed, then one string is written per outer state, matching the count-1 written
				// at the start if the stack depth is unchanged.
				if (firstManager == 1) {
					if (sessionMap) {
						BookmarkInvoker.CloneDirectory(childFont, ClientSettings.CloneDirectory(25262));
					}
					BookmarkInvoker.CloneDirectory(childFont, ClientSettings.CloneDirectory(623566));
					for (int navigateItem = 0; navigateItem < graphicsState.Count - 1; navigateItem++) {
						BookmarkInvoker.CloneDirectory(childFont, ClientSettings.CloneDirectory(24832));
					}
				}
				// The decrement happens before the writing section, so the final EMC (1 to 0) is
				// not copied while a nested one (2 to 1) is.
				if (firstManager > 0) {
					firstManager--;
				}
			}
			// BeginImage is excluded because its branch already copied the dictionary and the
			// image bytes.
			if (firstManager > 0 && op != PdfContentStreamOperatorType.BeginImage) {
				// For SCN/scn, numbers come before the pattern name, so "0.5 /P1 scn" is written
				// in that order. Other operators write names first, then numbers.
				if (op == PdfContentStreamOperatorType.SetStrokeColorN || op == PdfContentStreamOperatorType.SetFillColorN) {
					if (doubleOperands[0] > 0) {
						BookmarkInvoker.Register((Stream)childFont, doubleOperands, 1, (int)doubleOperands[0]);
					}
					for (int navigateOperand = 0; navigateOperand < objectOperands.Count; navigateOperand++) {
						objectOperands[navigateOperand].OpenMenuItem(parentFilter, 0);
						childFont.WriteByte((byte)32);
					}
				}
				else {
					for (int navigateOperand = 0; navigateOperand < objectOperands.Count; navigateOperand++) {
						objectOperands[navigateOperand].OpenMenuItem(parentFilter, 0);
						childFont.WriteByte((byte)32);
					}
					if (doubleOperands[0] > 0) {
						BookmarkInvoker.Register((Stream)childFont, doubleOperands, 1, (int)doubleOperands[0]);
					}
				}
				// The operator keyword is written last, followed by a fixed string.
				string navigateOperator = PdfContentStreamOperator.UnregisterActivator(op);
				BookmarkInvoker.CloneDirectory(childFont, navigateOperator + ClientSettings.CloneDirectory(25093));
			}
		}

		/// <summary>
		/// Writes one graphics state to the stream in this order: CTM, line cap, join, width, miter
		/// limit, stroke colour space and colour, fill colour space and colour, dash, then a text
		/// block with font, rendering mode and Tm. Unlike the in-text block in HandleOperator, this
		/// block is closed before returning.
		/// </summary>
		private void SaveAssembly(Stream syncObjectHandle, PdfGraphicsState firstNode) {
			VectorLoader.TestAction(syncObjectHandle, firstNode.CTM.M11, firstNode.CTM.M12, firstNode.CTM.M21,
				firstNode.CTM.M22, firstNode.CTM.TX, firstNode.CTM.TY);
			VectorLoader.NavigateLine(syncObjectHandle, (int)firstNode.LineCap);
			VectorLoader.ExitActivity(syncObjectHandle, (int)firstNode.LineJoin);
			VectorLoader.FindPlugin(syncObjectHandle, firstNode.LineWidth);
			VectorLoader.DisableDevice(syncObjectHandle, firstNode.MiterLimit);
			VectorLoader.AttachConfig(syncObjectHandle, firstNode.StrokeColorSpaceID);
			// The pattern writer is chosen when the ID equals a fixed value or the colour-space
			// object is a Pattern type. It gets the pattern name along with the colour components.
			if (firstNode.StrokeColorSpaceID == ClientSettings.CloneDirectory(15499) 
				|| (firstNode.StrokeColorSpace != null && firstNode.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)) {
				VectorLoader.ResolveAspect(syncObjectHandle, firstNode.StrokeColorSpace, firstNode.StrokePatternColorID, firstNode.StrokeColor, 0, firstNode.StrokeColor.Length);
			} else {
				VectorLoader.Enable(syncObjectHandle, firstNode.StrokeColorSpace, firstNode.StrokeColor, 0, firstNode.StrokeColor.Length);
			}
			VectorLoader.ReduceResource(syncObjectHandle, firstNode.FillColorSpaceID);
			// The same choice is made for the fill side, using the fill pattern ID.
			if (firstNode.FillColorSpaceID == ClientSettings.CloneDirectory(15499)
				|| (firstNode.FillColorSpace != null && firstNode.FillColorSpace.Type == PdfColorSpaceType.Pattern)) {
				VectorLoader.HideTeltanex(syncObjectHandle, firstNode.FillColorSpace, firstNode.FillPatternColorID, firstNode.FillColor, 0, firstNode.FillColor.Length);
			} else {
				VectorLoader.CloseDockingPane(syncObjectHandle, firstNode.FillColorSpace, firstNode.FillColor, 0, firstNode.FillColor.Length);
			}
			VectorLoader.CloneReference(syncObjectHandle, firstNode.DashPattern, firstNode.DashPhase);
			// The font is written only when a font name has been set; rendering mode and Tm are
			// always written.
			BookmarkInvoker.CloneDirectory(syncObjectHandle, ClientSettings.CloneDirectory(25200));
			if (!string.IsNullOrEmpty(firstNode.FontDictionaryID)) {
				BookmarkInvoker.CloneDirectory(syncObjectHandle, firstNode.FontDictionaryID + ClientSettings.CloneDirectory(18831));
				BookmarkInvoker.Register(syncObjectHandle, new double[1] { firstNode.FontSize });
				BookmarkInvoker.CloneDirectory(syncObjectHandle, ClientSettings.CloneDirectory(25255));
			}
			BookmarkInvoker.DeployDatabase(syncObjectHandle, new long[1] { (int)firstNode.TextRenderingMode });
			BookmarkInvoker.CloneDirectory(syncObjectHandle, ClientSettings.CloneDirectory(25223));
			BookmarkInvoker.Register(syncObjectHandle, new double[] {
						firstNode.Tm.M11, firstNode.Tm.M12, firstNode.Tm.M21,
						firstNode.Tm.M22, firstNode.Tm.TX, firstNode.Tm.TY });
			BookmarkInvoker.CloneDirectory(syncObjectHandle, ClientSettings.CloneDirectory(25207));
			BookmarkInvoker.CloneDirectory(syncObjectHandle, ClientSettings.CloneDirectory(25262));
		}
	}
}
