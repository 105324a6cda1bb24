/*
 * Walks a content stream's operators, keeping a graphics-state stack and a resource dictionary,
 * and copies one marked-content section into a separate block stream. Font, ExtGState, color-space
 * and pattern operators record the resources they name into sub-dictionaries of firstGenerator
 * whenever a lookup succeeds. XObjects, shadings and marked-content properties are recorded only
 * while a section is being copied. Copying starts at a BeginMarkedContentPropertyList whose tag is
 * a fixed name and whose properties entry equals pathDisposed. The stacked graphics states are
 * then written through ChangePath, and each following operator is re-serialized until the matching
 * EndMarkedContent; rootNode is that nesting depth, zero when not copying.
 */
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using System;
using System.Collections.Generic;

namespace MivaFen.Mono {
	class TextFileConverter: PdfContentParser {
		/// <summary>
		/// Value compared with the properties entry of a tagged marked-content sequence to choose
		/// the section to copy; set through FormatPlugin.
		/// </summary>
		string pathDisposed;

		/// <summary>
		/// Output stream that receives the copied section.
		/// </summary>
		PdfBlockStream currentContainer = new PdfBlockStream();

		/// <summary>
		/// Resource dictionary whose seven entries are the per-category dictionaries below, so
		/// entries added to them show up here as they are found.
		/// </summary>
		PdfCosDictionary firstGenerator;
		PdfCosDictionary pathID= new PdfCosDictionary();
		PdfCosDictionary rootCancel = new PdfCosDictionary();
		PdfCosDictionary userDataPosition = new PdfCosDictionary();
		PdfCosDictionary idToken = new PdfCosDictionary();
		PdfCosDictionary syncObjectCollection = new PdfCosDictionary();
		PdfCosDictionary urlInstance = new PdfCosDictionary();
		PdfCosDictionary handlerID = new PdfCosDictionary();


		/// <summary>
		/// Marked-content nesting depth inside the copied section; every copy and every
		/// capture-only lookup is gated on it being above zero.
		/// </summary>
		int rootNode = 0;
		/// <summary>
		/// True between BeginText and EndText, so a capture that starts or ends inside a text
		/// object can open or close the text block.
		/// </summary>
		bool keywordsCollection = false;
		/// <summary>
		/// Serialization context bound to currentContainer; object operands and inline-image
		/// dictionaries are written through it.
		/// </summary>
		AssistantEventArgs dataLength;


		/// <summary>
		/// Starts from a fresh PdfGraphicsState as the initial state.
		/// </summary>
		internal TextFileConverter(PdfContentStreamContainer wrapper, byte[] pathEnabled): this(wrapper, new PdfGraphicsState(), pathEnabled) {
		}


		internal  TextFileConverter(PdfContentStreamContainer wrapper, PdfGraphicsState pathEnabled, byte[] sessionSet) : base(wrapper, pathEnabled, sessionSet) {
			// Created here because dataLength wraps currentContainer, which already exists from
			// its field initializer.
			dataLength = new AssistantEventArgs(0, currentContainer, new BookmarkAttribute(), false);

			// Links each per-category dictionary into the resource dictionary by reference, so
			// later additions need no re-linking.
			firstGenerator = new PdfCosDictionary();
			firstGenerator[PdfNames.XObject] = pathID;
			firstGenerator[PdfNames.Font] = rootCancel;
			firstGenerator[PdfNames.ColorSpace] = userDataPosition;
			firstGenerator[PdfNames.ExtGState] = idToken;
			firstGenerator[PdfNames.Shading] = syncObjectCollection;
			firstGenerator[PdfNames.Pattern] = urlInstance;
			firstGenerator[PdfNames.Properties] = handlerID;

		}


		internal string FormatPlugin {
			get { return pathDisposed; }
			set { pathDisposed = value; }
		}


		/// <summary>
		/// The setter rebuilds dataLength because it holds the old container; without that,
		/// operands serialized through dataLength would go to the previous stream.
		/// </summary>
		internal PdfBlockStream CheckPackage {
			get { return currentContainer; }
			set {
				currentContainer = value;
				dataLength = new AssistantEventArgs(0, currentContainer, new BookmarkAttribute(), false);
			}
		}


		/// <summary>
		/// Replacing this dictionary does not redirect the per-category dictionaries, which keep
		/// filling but are no longer reachable from the new value.
		/// </summary>
		internal PdfCosDictionary ListFile {
			get { return firstGenerator; }
			set { firstGenerator = value; }
		}


		/// <summary>
		/// Updates the graphics state for the operator, records any named resource, and, when
		/// rootNode is above zero, appends the operator and its operands to currentContainer. While
		/// copying, it assumes doubleOperands has at least one element.
		/// </summary>
		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors) {

			// Top of the stack before this operator; for SaveGraphicsState this is the parent
			// state that gets copied.
			PdfGraphicsState state = graphicsState.Peek();

			if (op == PdfContentStreamOperatorType.SaveGraphicsState) {
				PdfGraphicsState stateCopy = new PdfGraphicsState();
				stateCopy.UpdateFromGraphicsState(state);
				graphicsState.Push(stateCopy);
				// The pushed copy starts with an identity CTM, so each stack entry holds only the
				// transforms concatenated since its save; ChangePath later writes one entry per
				// level.
				stateCopy.CTM.M11 = 1;
				stateCopy.CTM.M12 = 0;
				stateCopy.CTM.M21 = 0;
				stateCopy.CTM.M22 = 1;
				stateCopy.CTM.TX = 0;
				stateCopy.CTM.TY = 0;
			} else if (op == PdfContentStreamOperatorType.RestoreGraphicsState) {
				PdfGraphicsState st = graphicsState.Pop();
			} else if (op == PdfContentStreamOperatorType.ConcatenateMatrix) {
				HandleConcatenateMatrix(state, doubleOperands);
			} else if (op == PdfContentStreamOperatorType.SetLineWidth) {
				HandleSetLineWidth(state, doubleOperands);
			} else if (op == PdfContentStreamOperatorType.SetLineCap) {
				HandleSetLineCap(state, doubleOperands);
			} else if (op == PdfContentStreamOperatorType.SetLineJoin) {
				HandleSetLineJoin(state, doubleOperands);
			} else if (op == PdfContentStreamOperatorType.DisplayXObject) {
				// XObjects are recorded only while copying, since only the copied section's
				// XObjects are needed.
				if (rootNode > 0) {
					PdfCosName xname = objectOperands[0] as PdfCosName;
					PdfCosStream xXObject = PdfContentStreamContainer.ExitDockingPane(context as PdfCosDictionary, PdfNames.XObject, xname) as PdfCosStream;
					if (xXObject != null) {
						pathID[xname] = xXObject;
					}
				}
			} else if (op == PdfContentStreamOperatorType.BeginText) {
				// Each text object starts with a fresh PdfMatrix as its text matrix.
				keywordsCollection = true;
				state.Tm = new PdfMatrix();
			} else if (op == PdfContentStreamOperatorType.EndText) {
				keywordsCollection = false;
			} else if (op == PdfContentStreamOperatorType.SetTextRendering) {
				HandleSetTextRendering(state, doubleOperands);
			} else if (op == PdfContentStreamOperatorType.SetTextMatrix) {
				HandleSetTextMatrix(state, doubleOperands);
			} else if (op == PdfContentStreamOperatorType.MoveStartNextTextLine) {
				HandleMoveStartNextTextLine(state);
			} else if (op == PdfContentStreamOperatorType.MoveTextPosition) {
				HandleMoveTextPosition(state, doubleOperands);
			} else if (op == PdfContentStreamOperatorType.MoveTextPositionSetLeading) {
				HandleMoveTextPositionSetLeading(state, doubleOperands);
			} else if (op == PdfContentStreamOperatorType.SetTextFontAndSize) {

				PdfCosName fontName = objectOperands[0] as PdfCosName;
				PdfCosDictionary font = PdfContentStreamContainer.ExitDockingPane(context as PdfCosDictionary, PdfNames.Font, fontName) as PdfCosDictionary;
				if (font != null) {
					rootCancel[fontName] = font;
				}

				// Font size comes from the second numeric operand; the font name is kept so
				// ChangePath can write it again.
				state.FontSize = doubleOperands[1];
				state.FontDictionaryID = fontName.Value;
			} else if (op == PdfContentStreamOperatorType.SetGraphicsState) {
				PdfCosName gsName = objectOperands[0] as PdfCosName;
				PdfCosDictionary xstate = PdfContentStreamContainer.ExitDockingPane(context as PdfCosDictionary, PdfNames.ExtGState, gsName) as PdfCosDictionary;
				if (xstate != null) {
					idToken[gsName] = xstate;
				}
			} else if (op == PdfContentStreamOperatorType.SetStrokeColorSpace) {
				HandleSetStrokeColorSpace(state, context as PdfCosDictionary, objectOperands[0] as PdfCosName);

				PdfCosName cs = objectOperands[0] as PdfCosName;
				state.StrokeColorSpaceID = cs.Value;

				// Color spaces named by any of these three BookmarkList names are not looked up in
				// the resources; every other name is resolved and recorded.
				if (cs.Value != BookmarkList.ProcessBookmark(15455) && cs.Value != BookmarkList.ProcessBookmark(15476) && cs.Value != BookmarkList.ProcessBookmark(15432)) {
					PdfCosObject colorSpace = PdfContentStreamContainer.ExitDockingPane(context as PdfCosDictionary, PdfNames.ColorSpace, cs);
					if (colorSpace != null) {
						userDataPosition[cs] = colorSpace;
					}
				}
			} else if (op == PdfContentStreamOperatorType.SetFillColorSpace) {
				HandleSetFillColorSpace(state, context as PdfCosDictionary, objectOperands[0] as PdfCosName);

				PdfCosName cs = objectOperands[0] as PdfCosName;
				state.FillColorSpaceID = cs.Value;

				if (cs.Value != BookmarkList.ProcessBookmark(15455) && cs.Value != BookmarkList.ProcessBookmark(15476) && cs.Value != BookmarkList.ProcessBookmark(15432)) {
					PdfCosObject colorSpace = PdfContentStreamContainer.ExitDockingPane(context as PdfCosDictionary, PdfNames.ColorSpace, cs);
					if (colorSpace != null) {
						userDataPosition[cs] = colorSpace;
					}
				}
			} else if (op == PdfContentStreamOperatorType.SetShading) {
				if (rootNode > 0) {
					PdfCosName shadingName = objectOperands[0] as PdfCosName;
					PdfCosDictionary shading = PdfContentStreamContainer.ExitDockingPane(context as PdfCosDictionary, PdfNames.Shading, shadingName) as PdfCosDictionary;
					if (shading != null) {
						syncObjectCollection[shadingName] = shading;
					}
				}
			} else if (op == PdfContentStreamOperatorType.BeginImage) {
				// The inline-image dictionary is parsed straight from the input, and the image is
				// copied here, so the generic operator write at the end skips BeginImage.
				PdfCosDictionary imageDictionary = messageMap.ListActivity(workBuffer, 0, 0);
				if (rootNode > 0) {
					TreeNodeContext.ProcessBookmark(currentContainer, BookmarkList.ProcessBookmark(623539));
					imageDictionary.RemoveConfig(dataLength, 0);
					TreeNodeContext.ProcessBookmark(currentContainer, BookmarkList.ProcessBookmark(623548));
				}

				// Consumes the single byte after the image dictionary, plus a following LF when
				// that byte is CR, so the data read starts at the first sample byte.
				int currentChar = messageMap.PublishTeltanex.ReadByte();
				if (rootNode > 0)
					currentContainer.WriteByte((byte)currentChar);

				if (currentChar == 13) {
					if (messageMap.PublishTeltanex.Peek() == 10) {
						currentChar = messageMap.PublishTeltanex.ReadByte();
						if (rootNode > 0)
							currentContainer.WriteByte((byte)currentChar);
					}
				}


				// len stays zero unless the layout is recognized. For example, bpc 8 with the
				// three-component name and 100×50 gives 15000 bytes; bpc 1 with width 10 and
				// height 3 gives ((10+7)/8)*3 = 6 bytes, since rows pad to whole bytes.
				long len = 0;
				int width = imageDictionary.ExtractToolbox(PdfNames.W, 0);
				int height = imageDictionary.ExtractToolbox(PdfNames.H, 0);
				// A missing entry yields 0, which leaves len at zero and falls back to the byte
				// scan below.
				int bpc = imageDictionary.ExtractToolbox(BookmarkList.ProcessBookmark(622438), 0);

				// The second argument, 454438, is also one of the two names accepted for bpc 1
				// below.
				string colorSpace = imageDictionary.SortActivator(BookmarkList.ProcessBookmark(452000), BookmarkList.ProcessBookmark(454438));

				if (width != 0 && height != 0 && bpc != 0) {
					if (bpc == 8) {
						if (colorSpace == BookmarkList.ProcessBookmark(78057))
							len = (long)width*height*3;
						else if (colorSpace == BookmarkList.ProcessBookmark(78066))
							len = (long)width*height*4;
						else if (colorSpace == BookmarkList.ProcessBookmark(623555))
							len = (long)width*height;
					}

					if (bpc == 1) {
						if (colorSpace == BookmarkList.ProcessBookmark(623555) || colorSpace == BookmarkList.ProcessBookmark(454438))
							len = (((long)width+7)/8)*height;
					}
				}

				if (len > 0) {
					// The buffer is capped at 4096 bytes, and data is read in chunks until len
					// bytes are copied; a non-positive read stops early at end of input.
					byte[] data = new byte[(int)Math.Min(len, 4096L)];
					long remaining = len;
					while (remaining > 0) {
						int read = messageMap.PublishTeltanex.Read(data, 0, (int)Math.Min(remaining, (long)data.Length));
						if (read <= 0)
							break;
						if (rootNode > 0)
							currentContainer.Write(data, 0, read);
						remaining -= read;
					}
				} else {
					// Unknown layout: read one byte to seed the end-marker scan.
					currentChar = messageMap.PublishTeltanex.ReadByte();
					if (rootNode > 0)
						currentContainer.WriteByte((byte)currentChar);
				}

				// Scans byte by byte for 'E' then 'I'. The scan stops only when the byte after 'I'
				// and the byte before 'E' pass BuilderToken.PublishTeltanex, or the byte before
				// 'E' is '>' or '~'. Bytes are copied as read while capturing, and -1 ends the
				// scan at end of input.
				int lastChar = 0;
				while (currentChar != -1) {
					if (currentChar == 'E') {
						currentChar = messageMap.PublishTeltanex.ReadByte();
						if (rootNode > 0)
							currentContainer.WriteByte((byte)currentChar);

						if (currentChar == 'I') {
							if (BuilderToken.PublishTeltanex(messageMap.PublishTeltanex.Peek())) {
								if (BuilderToken.PublishTeltanex(lastChar) || lastChar == '>' || lastChar == '~') {
									if (rootNode > 0)
										currentContainer.WriteByte((byte)'\n');

									break;
								}
							}
						}
					}

					lastChar = currentChar;
					currentChar = messageMap.PublishTeltanex.ReadByte();
					if (rootNode > 0)
						currentContainer.WriteByte((byte)currentChar);
				}
			} else if (op == PdfContentStreamOperatorType.SetStrokeColor) {
				HandleSetStrokeColor(state, doubleOperands);
			} else if (op == PdfContentStreamOperatorType.SetStrokeColorN) {
				HandleSetStrokeColor(state, doubleOperands);

				// A pattern name, when present, is recorded and stored on the state so ChangePath
				// can emit it at a later capture start.
				if (objectOperands.Count > 0) {
					PdfCosName patternName = objectOperands[0] as PdfCosName;
					PdfCosDictionary xpattern = PdfContentStreamContainer.ExitDockingPane(context as PdfCosDictionary, PdfNames.Pattern, patternName) as PdfCosDictionary;
					if (xpattern != null) {
						urlInstance[patternName] = xpattern;
					}

					state.StrokePatternColorID = patternName.Value;
				}
			} else if (op == PdfContentStreamOperatorType.SetFillColor) {
				HandleSetFillColor(state, doubleOperands);
			} else if (op == PdfContentStreamOperatorType.SetFillColorN) {
				HandleSetFillColor(state, doubleOperands);

				if (objectOperands.Count > 0) {
					PdfCosName patternName = objectOperands[0] as PdfCosName;
					PdfCosDictionary xpattern = PdfContentStreamContainer.ExitDockingPane(context as PdfCosDictionary, PdfNames.Pattern, patternName) as PdfCosDictionary;
					if (xpattern != null) {
						urlInstance[patternName] = xpattern;
					}

					state.FillPatternColorID = patternName.Value;
				}
			} else if (op == PdfContentStreamOperatorType.SetRgbStroke) {
				HandleSetRgbStroke(state, doubleOperands);
			} else if (op == PdfContentStreamOperatorType.SetRgbFill) {
				HandleSetRgbFill(state, doubleOperands);
			} else if (op == PdfContentStreamOperatorType.SetCmykStroke) {
				HandleSetCmykStroke(state, doubleOperands);
			} else if (op == PdfContentStreamOperatorType.SetCmykFill) {
				HandleSetCmykFill(state, doubleOperands);
			} else if (op == PdfContentStreamOperatorType.SetGrayStroke) {
				HandleSetGrayStroke(state, doubleOperands);
			} else if (op == PdfContentStreamOperatorType.SetGrayFill) {
				HandleSetGrayFill(state, doubleOperands);
			} else if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList) {
				// Starts true when already copying, so a nested property-list sequence still
				// raises the depth even if it does not match.
				bool wasEmpty = rootNode > 0;

				PdfCosDictionary xmcProperties = null;
				PdfCosName tag = objectOperands[0] as PdfCosName;
				PdfCosName mcProperties = objectOperands[1] as PdfCosName;
				if (mcProperties != null) {
					xmcProperties = PdfContentStreamContainer.ExitDockingPane(context as PdfCosDictionary, PdfNames.Properties, mcProperties) as PdfCosDictionary;
				}

				// Only this tag, with a properties dictionary that resolves, can start a capture;
				// the match compares the dictionary's 24310 entry with pathDisposed.
				if (tag.Value == BookmarkList.ProcessBookmark(454863) && xmcProperties != null) {
					string imageText = xmcProperties.SortActivator(BookmarkList.ProcessBookmark(24310), "");

					if (imageText == pathDisposed) {
						wasEmpty = true;
						if (rootNode == 0) {
							TreeNodeContext.ProcessBookmark(currentContainer, BookmarkList.ProcessBookmark(25093));

							// Empties the stack bottom-first into list and writes every entry
							// except the top, each followed by token 25050, then pushes them back
							// in the same order. For example, with base, s1, s2 on the stack, base
							// and s1 are written and s2 is left for the call below.
							int count = graphicsState.Count;
							List<PdfGraphicsState> list = new List<PdfGraphicsState>();
							while (graphicsState.Count > 0) {
								list.Insert(0, graphicsState.Pop());
							}
							for (int i = 0; i<count-1; i++) {
								ChangePath(currentContainer, list[i]);
								TreeNodeContext.ProcessBookmark(currentContainer, BookmarkList.ProcessBookmark(25050));
							}
							for (int i = 0; i<list.Count; i++) {
								graphicsState.Push(list[i]);
							}

							// The current top state is written last, without a trailing token.
							ChangePath(currentContainer, state);

							// ChangePath closes its text block with 25262; inside a text object
							// the block is opened again and left open so copied text operators run
							// in it. EndMarkedContent closes it if still in text.
							if (keywordsCollection) {
								TreeNodeContext.ProcessBookmark(currentContainer, BookmarkList.ProcessBookmark(25200));
								if (!string.IsNullOrEmpty(state.FontDictionaryID)) {
									TreeNodeContext.ProcessBookmark(currentContainer, state.FontDictionaryID + BookmarkList.ProcessBookmark(18831));
									TreeNodeContext.SplitImage((System.IO.Stream)currentContainer, new double[] {state.FontSize});
									TreeNodeContext.ProcessBookmark(currentContainer, BookmarkList.ProcessBookmark(25255));
								}
								TreeNodeContext.PublishTeltanex(currentContainer, new long[] {(int)state.TextRenderingMode});
								TreeNodeContext.ProcessBookmark(currentContainer, BookmarkList.ProcessBookmark(25223));
								TreeNodeContext.SplitImage((System.IO.Stream)currentContainer, new double[] {state.Tm.M11,state.Tm.M12,state.Tm.M21,state.Tm.M22,state.Tm.TX,state.Tm.TY});
								TreeNodeContext.ProcessBookmark(currentContainer, BookmarkList.ProcessBookmark(25207));
							}
						}
					}
				}

				// Increment after the start-of-capture output, so the opening operator itself is
				// written by the generic block below with rootNode above zero.
				if (wasEmpty)
					rootNode++;

				// Properties dictionaries are recorded only for sequences inside the copied
				// section, including the one that started it.
				if (rootNode > 0 && xmcProperties != null) {
					handlerID[mcProperties] = xmcProperties;
				}
			} else if (op == PdfContentStreamOperatorType.BeginMarkedContent) {
				if (rootNode > 0)
					rootNode++;
			} else if (op == PdfContentStreamOperatorType.EndMarkedContent) {
				// Depth 1 means this EndMarkedContent closes the copied section itself. Closing
				// tokens are written before the decrement, and then the generic block below also
				// writes this operator.
				if (rootNode == 1) {
					if (keywordsCollection) {
						TreeNodeContext.ProcessBookmark(currentContainer, BookmarkList.ProcessBookmark(25262));
					}

					TreeNodeContext.ProcessBookmark(currentContainer, BookmarkList.ProcessBookmark(623566));

					// Writes 24832 once per stack entry below the top, mirroring the loop that
					// wrote 25050 at capture start.
					for (int i = 0; i<graphicsState.Count-1; i++) {
						TreeNodeContext.ProcessBookmark(currentContainer, BookmarkList.ProcessBookmark(24832));
					}
				}

				if (rootNode > 0)
					rootNode--;
			}

			// Operands are re-emitted from their parsed forms. doubleOperands[0] is the numeric
			// operand count, with the values from index 1, as the start 1 and length passed to
			// SplitImage show.
			if (rootNode > 0 && op != PdfContentStreamOperatorType.BeginImage) {
				// For SCN and scn, numbers precede the name operand, so the pattern name follows
				// the color components. For example, 0.5 0.2 /P1 gives doubleOperands [2, 0.5,
				// 0.2], written before /P1.
				if (op == PdfContentStreamOperatorType.SetStrokeColorN || op ==  PdfContentStreamOperatorType.SetFillColorN) {
					if (doubleOperands[0] > 0) {
						TreeNodeContext.SplitImage((System.IO.Stream)currentContainer, doubleOperands, 1, (int)doubleOperands[0]);
					}
					for (int i = 0; i<objectOperands.Count; i++) {
						objectOperands[i].UncheckWindow(dataLength, 0);
						currentContainer.WriteByte((byte)' ');
					}
				} else {
					// For other operators, name and dictionary operands come first, then the
					// numbers.
					for (int i = 0; i<objectOperands.Count; i++) {
						objectOperands[i].UncheckWindow(dataLength, 0);
						currentContainer.WriteByte((byte)' ');
					}

					if (doubleOperands[0] > 0) {
						TreeNodeContext.SplitImage((System.IO.Stream)currentContainer, doubleOperands, 1, (int)doubleOperands[0]);
					}
				}

				string operatorText = PdfContentStreamOperator.SearchPath(op);
				TreeNodeContext.ProcessBookmark(currentContainer, operatorText +  BookmarkList.ProcessBookmark(25093));
			}
		}


		/// <summary>
		/// Writes one graphics state in full: CTM, line cap, join, width, miter limit, dash, and
		/// stroke and fill color spaces and colors, then a text-state block of font, rendering mode
		/// and text matrix between tokens 25200 and 25262.
		/// </summary>
		void ChangePath(System.IO.Stream wrapper, PdfGraphicsState pathEnabled) {
			DiskEditor.BatchBuildTemplate(wrapper, pathEnabled.CTM.M11,pathEnabled.CTM.M12,pathEnabled.CTM.M21,pathEnabled.CTM.M22,pathEnabled.CTM.TX,pathEnabled.CTM.TY);
			DiskEditor.AttachDialog(wrapper, (int)pathEnabled.LineCap);
			DiskEditor.SplitLine(wrapper, (int)pathEnabled.LineJoin);
			DiskEditor.CheckSelection(wrapper, pathEnabled.LineWidth);
			DiskEditor.RemoveDatabase(wrapper, pathEnabled.MiterLimit);
			DiskEditor.GenerateWindow(wrapper, pathEnabled.StrokeColorSpaceID);
			// The pattern form is used when the color-space id equals 15499 or the resolved space
			// is of Pattern type, so the saved pattern name is written along with the color
			// values.
			if (pathEnabled.StrokeColorSpaceID == BookmarkList.ProcessBookmark(15499) || (pathEnabled.StrokeColorSpace != null && pathEnabled.StrokeColorSpace.Type == PdfColorSpaceType.Pattern)) {
				DiskEditor.CheckToolbar(wrapper, pathEnabled.StrokeColorSpace, pathEnabled.StrokePatternColorID, pathEnabled.StrokeColor, 0, pathEnabled.StrokeColor.Length);
			} else {
				DiskEditor.DeployPackage(wrapper, pathEnabled.StrokeColorSpace, pathEnabled.StrokeColor, 0, pathEnabled.StrokeColor.Length);
			}

			DiskEditor.SelectReference(wrapper, pathEnabled.FillColorSpaceID);
			if (pathEnabled.FillColorSpaceID ==BookmarkList.ProcessBookmark(15499) || (pathEnabled.FillColorSpace != null && pathEnabled.FillColorSpace.Type == PdfColorSpaceType.Pattern)) {
				DiskEditor.BuildNetwork(wrapper, pathEnabled.FillColorSpace, pathEnabled.FillPatternColorID, pathEnabled.FillColor, 0, pathEnabled.FillColor.Length);
			} else {
				DiskEditor.HideDockingPane(wrapper, pathEnabled.FillColorSpace, pathEnabled.FillColor, 0, pathEnabled.FillColor.Length);
			}

			DiskEditor.CloneAspect(wrapper, pathEnabled.DashPattern, pathEnabled.DashPhase);
			TreeNodeContext.ProcessBookmark(wrapper, BookmarkList.ProcessBookmark(25200));
			// The font line is skipped when no font has been set, since it needs the resource
			// name.
			if (!string.IsNullOrEmpty(pathEnabled.FontDictionaryID)) {
				TreeNodeContext.ProcessBookmark(wrapper, pathEnabled.FontDictionaryID +  BookmarkList.ProcessBookmark(18831));
				TreeNodeContext.SplitImage(wrapper, new double[] {pathEnabled.FontSize});
				TreeNodeContext.ProcessBookmark(wrapper, BookmarkList.ProcessBookmark(25255));
			}
			TreeNodeContext.PublishTeltanex(wrapper, new long[] {(int)pathEnabled.TextRenderingMode});
			TreeNodeContext.ProcessBookmark(wrapper, BookmarkList.ProcessBookmark(25223));
			TreeNodeContext.SplitImage(wrapper, new double[] {pathEnabled.Tm.M11,pathEnabled.Tm.M12,pathEnabled.Tm.M21,pathEnabled.Tm.M22,pathEnabled.Tm.TX,pathEnabled.Tm.TY});
			TreeNodeContext.ProcessBookmark(wrapper, BookmarkList.ProcessBookmark(25207));
			TreeNodeContext.ProcessBookmark(wrapper, BookmarkList.ProcessBookmark(25262));
		}
	}
}
