/*
 * Extracts text from a content stream by handling each operator, in one of two modes chosen by
 * service.EditFunction.EnableExtendedInformation: positioned PdfTextFragment objects (exposed by
 * SaveWindow) or plain decoded strings (exposed by BuildDrive). HandleOperator keeps the
 * graphics-state stack and resolves fonts against the DirectoryService passed as context. That
 * service also caches one NetworkStack decoder and one set of font metrics per font dictionary.
 * Show-text operators go through QuoteLine or the array branch; in extended mode ListCommand then
 * lays out glyph quads, advances the text line matrix, optionally filters glyphs to an area and
 * inserts separator glyphs across wide gaps. Form XObjects are parsed by a nested TextFileFactory
 * whose results are merged back, and marked-content operators track the MCID stamped on each
 * fragment.
 */
#region ***  Using  ***

using System.Collections.Generic;
using System;

#endregion

namespace MivaFen.Xamarin.Android
{
	/// <summary>
	/// Overrides HandleOperator of PdfContentParser and works directly on the inherited
	/// graphicsState stack, context, contentStreamContainer and workBuffer.
	/// </summary>
	internal class DirectoryType : MivaFen.Content.PdfContentParser
	{
		/// <summary>
		/// Positioned fragments from extended mode, in the order their show-text operators ran;
		/// returned by SaveWindow and extended with the results of nested form parsers.
		/// </summary>
		protected List<MivaFen.Content.PdfTextFragment> versionAvailable;
		/// <summary>
		/// Plain decoded strings from non-extended mode, one entry per show-text operator or per
		/// ActualText replacement; returned by BuildDrive.
		/// </summary>
		protected List<string> pathLength;

		/// <summary>
		/// ActualText captured from a span-tagged BDC; the next show-text that produces output
		/// consumes it, so it replaces only one fragment or string.
		/// </summary>
		private string actualText;
		private MivaFen.Graphics.Operators.PdfContentStreamOperatorType lastOperator = MivaFen.Graphics.Operators.PdfContentStreamOperatorType.Stroke;
		/// <summary>
		/// MCID stamped on fragments; -1 means none. A BDC sets it only while it is -1, so the
		/// outermost id wins over nested ones.
		/// </summary>
		private int markedContentId = -1;
		/// <summary>
		/// Counts nested marked-content levels opened once an id is known. The id returns to the
		/// inherited one when this returns to zero.
		/// </summary>
		private int markedContentDepth = 0;
		/// <summary>
		/// Id restored when markedContentDepth falls back to zero. The internal constructor sets it
		/// to the caller's id, so a form keeps the id that was in force where it was drawn.
		/// </summary>
		private int inheritedMarkedContentId = -1;

		/// <summary>
		/// Builds a top-level parser with no content stream container; one can be supplied later
		/// through ReducePlugin.
		/// </summary>
		public DirectoryType(byte[] buffer)
			: base(null, buffer)
		{
			versionAvailable = new List<MivaFen.Content.PdfTextFragment>();
			pathLength = new List<string>();
		}

		/// <summary>
		/// Builds the parser for a nested form XObject, starting from the caller's graphics state,
		/// with mcid as both the current and the inherited marked-content id.
		/// </summary>
		internal DirectoryType(MivaFen.Content.PdfContentStreamContainer container, Pdf.Graphics.PdfGraphicsState initialState, int mcid, byte[] buffer)
			: base(container, initialState, buffer)
		{
			versionAvailable = new List<MivaFen.Content.PdfTextFragment>();
			pathLength = new List<string>();
			markedContentId = mcid;
			inheritedMarkedContentId = mcid;
		}

		internal List<MivaFen.Content.PdfTextFragment> SaveWindow
		{
			get
			{
				return versionAvailable;
			}
		}

		internal List<string> BuildDrive
		{
			get
			{
				return pathLength;
			}
		}

		/// <summary>
		/// Sets only the current id; the inherited id is unchanged, so the next EMC that brings the
		/// depth to zero overrides this value.
		/// </summary>
		internal void DisposeFunction(int mcid)
		{
			markedContentId = mcid;
		}

		/// <summary>
		/// Replaces the container handed to fragments built after this call; fragments already
		/// created keep the one they were given.
		/// </summary>
		internal void ReducePlugin(MivaFen.Content.PdfContentStreamContainer container)
		{
			contentStreamContainer = container;
		}

		public override void HandleOperator(MivaFen.Graphics.Operators.PdfContentStreamOperatorType op, double[] doubleOperands, List<MivaFen.Core.Cos.PdfCosObject> objectOperands, HashSet<MivaFen.Core.Cos.PdfCosDictionary> ancestors)
		{
			// Operators that fail IsValidOperator are dropped before any state changes. Each
			// branch below works on the top of the graphics-state stack.
			if (!IsValidOperator(op, doubleOperands, objectOperands))
			{
				return;
			}

			// The context must be a DirectoryService; its AttachAspect resources, font caches and
			// EditFunction options steer every branch.
			DirectoryService service = context as DirectoryService;

			MivaFen.Graphics.PdfGraphicsState state = graphicsState.Peek();
			if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SaveGraphicsState)
			{
				MivaFen.Graphics.PdfGraphicsState newState = new MivaFen.Graphics.PdfGraphicsState();
				newState.UpdateFromGraphicsState(state);
				graphicsState.Push(newState);
			}
			else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.RestoreGraphicsState)
			{
				// The bottom state is kept so that an unmatched restore cannot empty the stack and
				// break the Peek on the next operator.
				if (graphicsState.Count > 1)
				{
					graphicsState.Pop();
				}
			}
			else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.BeginImage)
			{
				// Inline images go to the base HandleInlineImage with a container over the current
				// resources; they produce no text here.
				HandleInlineImage(new MivaFen.Content.PdfContentStreamContainer(service.AttachAspect as MivaFen.Core.Cos.PdfCosDictionaryContainer), null, false, null);
			}
			else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.DisplayXObject)
			{
				service = context as DirectoryService;
				MivaFen.Core.Cos.PdfCosDictionary resources = service.AttachAspect;
				MivaFen.Core.Cos.PdfCosName xobjectName = objectOperands[0] as MivaFen.Core.Cos.PdfCosName;
				MivaFen.Core.Cos.PdfCosStream xobjectStream = MivaFen.Content.PdfContentStreamContainer.AttachTemplate(resources, MivaFen.Core.PdfNames.XObject, xobjectName) as MivaFen.Core.Cos.PdfCosStream;
				if (xobjectStream != null)
				{
					// Only XObjects whose subtype entry equals the string from OpenNode(14871) are
					// parsed for text; others are skipped.
					string subtype = xobjectStream.NavigateControl(FunctionResolver.OpenNode(439), "");
					if (subtype == FunctionResolver.OpenNode(14871))
					{
						// ancestors holds the forms currently being parsed up the call chain, so a
						// form that draws itself, directly or through other forms, is skipped
						// instead of recursing forever.
						if (ancestors.Contains(xobjectStream))
						{
							return;
						}

						ancestors.Add(xobjectStream);

						// With a Matrix entry, the form matrix is multiplied into the CTM of the
						// state returned by PdfGraphicsState.Create, and that state seeds the
						// nested parser.
						MivaFen.Core.Cos.PdfCosArray matrixArray = xobjectStream[MivaFen.Core.PdfNames.Matrix] as MivaFen.Core.Cos.PdfCosArray;
						if (matrixArray != null)
						{
							MivaFen.Graphics.PdfMatrix matrix = new MivaFen.Graphics.PdfMatrix(matrixArray.DeleteBuilder());
							state = MivaFen.Graphics.PdfGraphicsState.Create(state);
							state.CTM.Multiply(matrix);
						}

						MivaFen.Content.PdfContentStreamContainer formContainer = new MivaFen.Graphics.PdfFormXObject(xobjectStream);
						// The nested parser inherits the current markedContentId and shares
						// workBuffer.
						TextFileFactory formParser = new TextFileFactory(formContainer, state, markedContentId, workBuffer);

						// While the form is parsed, its Parent points at the caller's resources
						// and AttachAspect points at the form, so lookups inside the form use its
						// own resources. Both are restored afterwards so later operators here
						// resolve against the original resources.
						xobjectStream[MivaFen.Core.PdfNames.Parent] = resources;

						service.AttachAspect = xobjectStream;
						formParser.Context = service;
						formParser.ParseContent(xobjectStream.DecodedStream, true, true, ancestors);

						xobjectStream[MivaFen.Core.PdfNames.Parent] = null;
						service.AttachAspect = resources;

						// Nested results go into the list for the active mode, after anything this
						// parser has already collected.
						if (service.EditFunction.EnableExtendedInformation)
						{
							for (int index = 0; index < formParser.SaveWindow.Count; index++)
							{
								versionAvailable.Add(formParser.SaveWindow[index]);
							}
						}
						else
						{
							pathLength.AddRange(formParser.BuildDrive);
						}

						// Removed once parsing ends so a later sibling Do can draw the same form
						// again.
						ancestors.Remove(xobjectStream);
					}
				}
			}
			else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetTextFontAndSize)
			{
				service = context as DirectoryService;

				// The size comes from doubleOperands[1] and the resource name from
				// objectOperands[0]; a missing name gives an empty FontDictionaryID.
				state.FontSize = doubleOperands[1];

				MivaFen.Core.Cos.PdfCosName fontName = objectOperands[0] as MivaFen.Core.Cos.PdfCosName;
				state.FontDictionaryID = fontName != null ? fontName.Value : "";

				state.FontDictionary = MivaFen.Content.PdfContentStreamContainer.AttachTemplate(service.AttachAspect, MivaFen.Core.PdfNames.Font, fontName) as MivaFen.Core.Cos.PdfCosDictionary;

				// When the name does not resolve, a synthetic Type1 dictionary with
				// WinAnsiEncoding and the BaseFont from OpenNode(23885) stands in, so later
				// show-text operators still get a decoder.
				if (state.FontDictionary == null)
				{
					state.FontDictionary = new MivaFen.Core.Cos.PdfCosDictionaryContainer();

					state.FontDictionary[MivaFen.Core.PdfNames.Type] = MivaFen.Core.PdfNames.Font;
					state.FontDictionary[MivaFen.Core.PdfNames.Subtype] = MivaFen.Core.PdfNames.Type1;
					state.FontDictionary[MivaFen.Core.PdfNames.Encoding] = MivaFen.Core.PdfNames.WinAnsiEncoding;
					state.FontDictionary[MivaFen.Core.PdfNames.BaseFont] = new MivaFen.Core.Cos.PdfCosName(FunctionResolver.OpenNode(23885));
				}

				// One NetworkStack decoder per font dictionary is cached in service.SplitTeltanex
				// and shared by every parser using this service, nested form parsers included.
				if (!service.SplitTeltanex.ContainsKey(state.FontDictionary))
				{
					service.SplitTeltanex[state.FontDictionary] = new NetworkStack(state.FontDictionary, service.SortCommand);
				}

				// Metrics are cached only in extended mode and only when NavigateDrive returns
				// non-null. Without a PrintCommand entry, fragments keep their decoded glyphs but
				// get no ListCommand layout.
				if (service.EditFunction.EnableExtendedInformation)
				{
					if (!service.PrintCommand.ContainsKey(state.FontDictionary))
					{
						MivaFen.Graphics.PdfFontMetrics fontMetrics = MivaFen.Graphics.PdfFontMetrics.NavigateDrive(state.FontDictionary, service.SplitTeltanex[state.FontDictionary].OpenNode);
						if (fontMetrics != null)
						{
							service.PrintCommand[state.FontDictionary] = fontMetrics;
						}
					}
				}
			}
			else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.ShowText)
			{
				MivaFen.Core.Cos.PdfCosString textString = objectOperands[0] as MivaFen.Core.Cos.PdfCosString;
				QuoteLine(state, context as DirectoryService, textString, op, markedContentId);
			}
			else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.ShowText3)
			{
				// This operator moves to the next line before showing text. The next branch does
				// the same after setting word and character spacing from its two numeric operands.
				HandleMoveStartNextTextLine(state);

				MivaFen.Core.Cos.PdfCosString textString = objectOperands[0] as MivaFen.Core.Cos.PdfCosString;
				QuoteLine(state, context as DirectoryService, textString, op, markedContentId);
			}
			else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.ShowText4)
			{
				state.WordSpacing = doubleOperands[0];
				state.CharacterSpacing = doubleOperands[1];

				HandleMoveStartNextTextLine(state);

				MivaFen.Core.Cos.PdfCosString textString = objectOperands[0] as MivaFen.Core.Cos.PdfCosString;
				QuoteLine(state, context as DirectoryService, textString, op, markedContentId);
			}
			else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.ShowText2)
			{
				// Array form: strings are decoded in order, and the numbers between them are
				// position adjustments.
				MivaFen.Core.Cos.PdfCosArray textArray = objectOperands[0] as MivaFen.Core.Cos.PdfCosArray;

				service = context as DirectoryService;

				// Without a font, or without a cached decoder for it, the array produces nothing.
				if (state.FontDictionary != null)
				{
					if (service.SplitTeltanex.ContainsKey(state.FontDictionary))
					{
						NetworkStack decoder = service.SplitTeltanex[state.FontDictionary];
						if (service.EditFunction.EnableExtendedInformation)
						{
							List<MivaFen.Content.PdfTextGlyph> glyphs = new List<Pdf.Content.PdfTextGlyph>();
							// offset sums every number in the array. pendingAdjustment keeps only
							// the numbers after the last string, because each string resets it.
							double offset = 0;
							double pendingAdjustment = 0;
							for (int index = 0; index < textArray.Length; index++)
							{
								MivaFen.Core.Cos.PdfCosString item = textArray[index] as MivaFen.Core.Cos.PdfCosString;
								if (item != null)
								{
									List<MivaFen.Content.PdfTextGlyph> itemGlyphs = decoder.NavigateMenuItem(item.BinaryValue);

									for (int glyphIndex = 0; glyphIndex < itemGlyphs.Count; glyphIndex++)
									{
										// Each decoded glyph of this string gets the running
										// offset written into its first corner's X before layout.
										itemGlyphs[glyphIndex].GlyphCorners[0].X = offset;
									}

									pendingAdjustment = 0;
									glyphs.AddRange(itemGlyphs);
								}
								else
								{
									MivaFen.Core.Cos.PdfCosNumber number = textArray[index] as MivaFen.Core.Cos.PdfCosNumber;
									if (number != null)
									{
										// Example: for [(A) -200 (B) 50], B is decoded at offset
										// -200, and the loop ends with offset -150 and
										// pendingAdjustment 50.
										offset += number.Value;
										pendingAdjustment += number.Value;
									}
								}
							}

							// The vertical scale of CTM × Tm turns the font size into the size
							// handed to SearchView.
							MivaFen.Graphics.PdfMatrix matrix = new MivaFen.Graphics.PdfMatrix(state.CTM);
							matrix.Multiply(state.Tm);

							double scaleX;
							double scaleY;
							matrix.GetScaleFactor(out scaleX, out scaleY);

							MivaFen.Content.PdfTextFragment fragment = new MivaFen.Content.PdfTextFragment(contentStreamContainer);
							fragment.FontSize = state.FontSize;
							fragment.PostScriptFontName = state.CheckOutline();
							fragment.AttachAspect = state.FontDictionary;

							fragment.Glyphs = new MivaFen.Content.PdfTextGlyphCollection(glyphs);
							fragment.MarkedContentIdentifier = markedContentId;
							versionAvailable.Add(fragment);

							AddFile(fragment, state);

							if (service.PrintCommand.ContainsKey(state.FontDictionary))
							{
								MivaFen.Graphics.PdfFontMetrics metrics = service.PrintCommand[state.FontDictionary];
								double spaceWidth = metrics.SpaceWidth;
								// Metrics that report zero space width fall back to 128
								// glyph-space units as the gap threshold.
								if (spaceWidth == 0.0)
								{
									spaceWidth = 128;
								}
								fragment.SearchView(state.FontSize * scaleY, spaceWidth);
								ListCommand(fragment, state, metrics, spaceWidth, service.EditFunction);
							}

							if (pendingAdjustment != 0)
							{
								// Trailing numbers after the last string move the text line matrix
								// by -pending × size / 1000: 50 at size 10 shifts it by -0.5.
								state.Tlm.Translate(-pendingAdjustment * state.FontSize / 1000, 0);
							}

							// ActualText replaces the joined text, and with a single glyph it also
							// becomes that glyph's text. It is cleared so it applies once.
							if (service.EditFunction.UseActualTextIfAvailable && actualText != null)
							{
								fragment.Text = actualText;
								if (fragment.Glyphs.Count == 1)
								{
									fragment.Glyphs[0].Text = actualText;
								}
								actualText = null;
							}
						}
						else if (service.EditFunction.UseActualTextIfAvailable && actualText != null)
						{
							pathLength.Add(actualText);
							actualText = null;
						}
						else
						{
							// Otherwise each string is decoded with OrderMenuItem and the results
							// are concatenated. Numeric adjustments are ignored, so this mode adds
							// no separators.
							System.Text.StringBuilder builder = new System.Text.StringBuilder();

							for (int index = 0; index < textArray.Length; index++)
							{
								MivaFen.Core.Cos.PdfCosString item = textArray[index] as MivaFen.Core.Cos.PdfCosString;
								if (item != null)
								{
									string decoded = decoder.OrderMenuItem(item.BinaryValue);
									builder.Append(decoded);
								}
							}
							pathLength.Add(builder.ToString());
						}
					}
				}
			}
			else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
			{
				// BDC operands: objectOperands[0] is the tag, compared with the string from
				// OpenNode(81687), and objectOperands[1] is the property dictionary.
				bool isSpan = false;
				if (objectOperands.Count > 0)
				{
					MivaFen.Core.Cos.PdfCosName tag = objectOperands[0] as MivaFen.Core.Cos.PdfCosName;
					if (tag != null)
					{
						isSpan = tag.Value == FunctionResolver.OpenNode(81687);
					}
				}

				if (objectOperands.Count > 1)
				{
					MivaFen.Core.Cos.PdfCosDictionary properties = objectOperands[1] as MivaFen.Core.Cos.PdfCosDictionary;
					if (properties != null)
					{
						// An MCID is adopted only when no id is in force, so an outer or inherited
						// id is kept.
						int mcid = properties.PublishPartition(MivaFen.Core.PdfNames.MCID, -1);
						if (mcid != -1 && markedContentId == -1)
						{
							markedContentId = mcid;
						}

						if (isSpan)
						{
							actualText = properties.GetKeyValueAsString(MivaFen.Core.PdfNames.ActualText, null);
						}
					}
				}

				// Depth counts only once an id is known. A BDC that comes with no id at all leaves
				// depth at zero.
				if (markedContentId != -1)
				{
					markedContentDepth++;
				}

			}
			else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.BeginMarkedContent)
			{
				// A BMC adds depth only inside a counted section, which keeps its matching EMC
				// balanced.
				if (markedContentDepth > 0)
				{
					markedContentDepth++;
				}
			}
			else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.EndMarkedContent)
			{
				if (markedContentDepth > 0)
				{
					markedContentDepth--;
				}

				// Example: BDC with MCID 5 gives depth 1, BMC gives 2, EMC gives 1, and the next
				// EMC gives 0 and restores the inherited id, which is -1 for a top-level parser.
				if (markedContentDepth == 0)
				{
					markedContentId = inheritedMarkedContentId;
				}
			}
			else if (service.EditFunction.EnableExtendedInformation)
			{
				if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.ConcatenateMatrix)
				{
					HandleConcatenateMatrix(state, doubleOperands);
				}
				else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.BeginText)
				{
					HandleBeginText(state);
				}
				else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetTextMatrix)
				{
					HandleSetTextMatrix(state, doubleOperands);
				}
				else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.MoveTextPosition)
				{
					HandleMoveTextPosition(state, doubleOperands);
				}
				else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.MoveTextPositionSetLeading)
				{
					HandleMoveTextPositionSetLeading(state, doubleOperands);
				}
				else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.MoveStartNextTextLine)
				{
					HandleMoveStartNextTextLine(state);
				}
				else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetCharacterSpacing)
				{
					HandleSetCharacterSpacing(state, doubleOperands);
				}
				else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetWordSpacing)
				{
					HandleSetWordSpacing(state, doubleOperands);
				}
				else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetTextHorizontalScaling)
				{
					HandleSetTextHorizontalScaling(state, doubleOperands);
				}
				else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetTextLeading)
				{
					HandleSetTextLeading(state, doubleOperands);
				}
				else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetTextRendering)
				{
					HandleSetTextRendering(state, doubleOperands);
				}
				else if (op == MivaFen.Graphics.Operators.PdfContentStreamOperatorType.SetTextRise)
				{
					HandleSetTextRise(state, doubleOperands);
				}
			}

			lastOperator = op;
		}

		/// <summary>
		/// Handles a single string operand for the show-text operators. Extended mode decodes
		/// glyphs into a fragment stamped with mcid and lays it out; plain mode appends the decoded
		/// string. Nothing is produced without a font or a cached decoder.
		/// </summary>
		protected internal virtual void QuoteLine(MivaFen.Graphics.PdfGraphicsState state, DirectoryService service, MivaFen.Core.Cos.PdfCosString textString, MivaFen.Graphics.Operators.PdfContentStreamOperatorType op, int mcid)
		{
			byte[] data = textString.BinaryValue;

			if (state.FontDictionary != null)
			{
				if (service.SplitTeltanex.ContainsKey(state.FontDictionary))
				{
					NetworkStack decoder = service.SplitTeltanex[state.FontDictionary];
					if (service.EditFunction.EnableExtendedInformation)
					{
						List<MivaFen.Content.PdfTextGlyph> glyphs = decoder.NavigateMenuItem(data);

						MivaFen.Graphics.PdfMatrix matrix = new MivaFen.Graphics.PdfMatrix(state.CTM);
						matrix.Multiply(state.Tm);

						double scaleX;
						double scaleY;
						matrix.GetScaleFactor(out scaleX, out scaleY);

						MivaFen.Content.PdfTextFragment fragment = new MivaFen.Content.PdfTextFragment(contentStreamContainer);
						fragment.FontSize = state.FontSize;
						fragment.PostScriptFontName = state.CheckOutline();
						fragment.AttachAspect = state.FontDictionary;

						fragment.Glyphs = new MivaFen.Content.PdfTextGlyphCollection(glyphs);
						fragment.MarkedContentIdentifier = mcid;
						versionAvailable.Add(fragment);

						AddFile(fragment, state);

						if (service.PrintCommand.ContainsKey(state.FontDictionary))
						{
							MivaFen.Graphics.PdfFontMetrics metrics = service.PrintCommand[state.FontDictionary];
							double spaceWidth = metrics.SpaceWidth;
							// Here the 128 fallback also applies when the rendering mode is
							// NoFillNoStrokeText, which the array branch does not check.
							if (spaceWidth == 0.0 || state.TextRenderingMode == MivaFen.Graphics.Text.PdfTextRenderingMode.NoFillNoStrokeText)
							{
								spaceWidth = 128;
							}

							// SearchView gets the font size scaled by the vertical factor of CTM ×
							// Tm: size 10 under a 2× scale gives 20.
							fragment.SearchView(state.FontSize * scaleY, spaceWidth);
							ListCommand(fragment, state, metrics, spaceWidth, service.EditFunction);
						}

						if (service.EditFunction.UseActualTextIfAvailable && actualText != null)
						{
							fragment.Text = actualText;
							if (fragment.Glyphs.Count == 1)
							{
								fragment.Glyphs[0].Text = actualText;
							}
							actualText = null;
							return;
						}
					}
					else
					{
						if (service.EditFunction.UseActualTextIfAvailable && actualText != null)
						{
							pathLength.Add(actualText);
							actualText = null;
							return;
						}
						else
						{
							string text = decoder.OrderMenuItem(data);
							pathLength.Add(text);
						}
					}
				}
			}
		}

		/// <summary>
		/// Hook called after each extended-mode fragment is added and before its layout; empty
		/// here, for subclasses.
		/// </summary>
		protected virtual void AddFile(MivaFen.Content.PdfTextFragment fragment, MivaFen.Graphics.PdfGraphicsState state)
		{
		}

		/// <summary>
		/// Lays out each glyph in text space and transforms its quads by CTM × Tlm shifted by the
		/// rise. Then it advances Tlm past the run, optionally filters glyphs to an area, and
		/// rebuilds fragment.Text with separators across wide gaps. positions holds a start and a
		/// width for each glyph, in thousandths of the font size.
		/// </summary>
		protected void ListCommand(MivaFen.Content.PdfTextFragment fragment, MivaFen.Graphics.PdfGraphicsState state, MivaFen.Graphics.PdfFontMetrics metrics, double spaceThreshold, MivaFen.Content.PdfTextExtractionContext extractionContext)
		{
			bool isVertical = metrics.PrintCommand;
			fragment.SplitTeltanex = isVertical;
			fragment.FontMetrics = metrics;

			MivaFen.Content.PdfTextGlyphCollection glyphs = fragment.Glyphs;

			double horizontalOffset = 0;
			double verticalOffset = 0;
			double advance;

			double width = 0;

			// Ascent falls back to 750 and is kept within CapHeight to 2 × CapHeight: Ascent 2000
			// with CapHeight 700 exceeds 1400 and becomes 840.
			double ascent = metrics.Ascent > 1 ? metrics.Ascent : 750;

			if (metrics.CapHeight > 0)
			{
				if (ascent < metrics.CapHeight)
				{
					ascent = metrics.CapHeight;
				}

				if (ascent > 2 * metrics.CapHeight)
				{
					ascent = metrics.CapHeight * 1.2;
				}
			}

			// A descent that is not negative is replaced by 15% of ascent below the baseline, for
			// example -126 for ascent 840.
			double descent = metrics.Descent < 0 ? metrics.Descent : -0.15 * ascent;

			// When RegisterTreeNode is set, the reported ascent is under 1 and the text is
			// horizontal, the ascent becomes the largest glyph width in the run.
			if (metrics.RegisterTreeNode && metrics.Ascent < 1 && !isVertical)
			{
				ascent = 0;
				for (int index = 0; index < glyphs.Count; index++)
				{
					width = metrics.SortCommand(glyphs[index].EnableMenu);
					if (glyphs[index].EnableMenu == 32)
					{
						if (glyphs[index].Text == FunctionResolver.OpenNode(18305))
						{
							width += state.WordSpacing * 1000 / state.FontSize;
						}
					}

					if (width > ascent)
					{
						ascent = width;
					}
				}

				descent = -0.15 * ascent;
			}

			// A descent deeper than the ascent is replaced by the same 15% rule.
			if (descent < -ascent)
			{
				descent = -0.15 * ascent;
			}

			// Factor from glyph space to text space: size 12 gives 0.012, so a 500-unit width
			// spans 6 units before horizontal scaling.
			double scale = state.FontSize / 1000;

			double[] positions = new double[glyphs.Count * 2];

			MivaFen.Graphics.PdfMatrix matrix = new MivaFen.Graphics.PdfMatrix(state.CTM);
			matrix.Multiply(state.Tlm);

			matrix.Translate(0, state.TextRise);

			double previousX = 0;

			// Character spacing is converted to glyph-space units so it adds to widths directly:
			// Tc 0.5 at size 10 gives 50. A zero font size gives 0 rather than dividing by zero.
			double charSpacing = state.FontSize != 0 ? state.CharacterSpacing * 1000 / state.FontSize : 0;

			for (int index = 0; index < glyphs.Count; index++)
			{
				MivaFen.Graphics.PdfPoint[] corners = glyphs[index].GlyphCorners;
				MivaFen.Graphics.PdfPoint[] typoCorners = glyphs[index].TypographicGlyphCorners;

				if (!isVertical)
				{
					width = metrics.SortCommand(glyphs[index].EnableMenu);
					// Glyph code 32 whose text equals the OpenNode(18305) string also gets the
					// word spacing, in glyph-space units.
					if (glyphs[index].EnableMenu == 32)
					{
						if (glyphs[index].Text == FunctionResolver.OpenNode(18305))
						{
							width += state.WordSpacing * 1000 / state.FontSize;
						}
					}

					// The start is the running advance less what the first corner already holds,
					// and the quad is rebuilt from it: corners 0 and 1 sit on the baseline and
					// corners 2 and 3 at ascent height. The typographic quad spans from descent to
					// ascent.
					positions[2 * index] = ((horizontalOffset - corners[0].versionCache));
					positions[2 * index + 1] = (width);

					corners[0].versionCache = (horizontalOffset - corners[0].versionCache) * scale * state.HorizontalScaling;
					corners[0].rootContainer = 0;

					corners[1].versionCache = corners[0].versionCache + width * scale * state.HorizontalScaling;
					corners[1].rootContainer = 0;

					corners[2].versionCache = corners[1].versionCache;
					corners[2].rootContainer = ascent * scale;

					corners[3].versionCache = corners[0].versionCache;
					corners[3].rootContainer = ascent * scale;

					typoCorners[0].versionCache = corners[0].versionCache;
					typoCorners[0].rootContainer = descent * scale;

					typoCorners[1].versionCache = corners[1].versionCache;
					typoCorners[1].rootContainer = descent * scale;

					typoCorners[2].versionCache = typoCorners[1].versionCache;
					typoCorners[2].rootContainer = ascent * scale;

					typoCorners[3].versionCache = typoCorners[0].versionCache;
					typoCorners[3].rootContainer = ascent * scale;

					// The next glyph starts after this width plus the character spacing.
					horizontalOffset = horizontalOffset + width + charSpacing;
				}
				else
				{
					// Vertical text: EditFunction returns three values per code. Twice element 1
					// gives the box width centred on X 0, element 2 gives the vertical extent, and
					// element 0 gives the advance, with -element 2 used when element 0 is zero.
					double[] verticalMetrics = metrics.EditFunction(glyphs[index].EnableMenu);
					width = verticalMetrics[1] * 2;

					positions[2 * index] = (0);
					positions[2 * index + 1] = (width);

					previousX = corners[0].versionCache;

					corners[0].versionCache = -verticalMetrics[1] * scale * state.HorizontalScaling;
					corners[0].rootContainer = ((-verticalMetrics[2] + verticalOffset - previousX) * scale);

					corners[1].versionCache = corners[0].versionCache + width * scale * state.HorizontalScaling;
					corners[1].rootContainer = corners[0].rootContainer;

					corners[2].versionCache = corners[1].versionCache;
					corners[2].rootContainer = corners[1].rootContainer + verticalMetrics[2] * scale;

					corners[3].versionCache = corners[0].versionCache;
					corners[3].rootContainer = corners[0].rootContainer + verticalMetrics[2] * scale;


					typoCorners[0].versionCache = corners[0].versionCache;
					typoCorners[0].rootContainer = corners[0].rootContainer + (verticalMetrics[0] + verticalMetrics[2]) * scale;

					typoCorners[1].versionCache = corners[1].versionCache;
					typoCorners[1].rootContainer = corners[0].rootContainer + (verticalMetrics[0] + verticalMetrics[2]) * scale;

					typoCorners[2].versionCache = typoCorners[1].versionCache;
					typoCorners[2].rootContainer = corners[2].rootContainer;

					typoCorners[3].versionCache = typoCorners[0].versionCache;
					typoCorners[3].rootContainer = corners[3].rootContainer;

					advance = verticalMetrics[0];

					if (advance == 0)
					{
						advance = -verticalMetrics[2];
					}

					verticalOffset = verticalOffset + advance + charSpacing;
				}

				// Both quads are moved from text space by CTM × Tlm with the rise applied.
				matrix.TransformPoints(corners);
				matrix.TransformPoints(typoCorners);
			}

			double totalAdvance = 0;
			if (glyphs.Count > 0)
			{
				// The run length is the last glyph's start plus its width: a last start of 550
				// with width 500 gives 1050, and Tlm then moves by 1050 × scale × horizontal
				// scaling.
				totalAdvance = positions[positions.Length - 2] + positions[positions.Length - 1];
			}

			if (isVertical)
			{
				state.Tlm.Translate(0, verticalOffset * scale);
			}
			else
			{
				state.Tlm.Translate(totalAdvance * scale * state.HorizontalScaling, 0);
			}

			// With an ExtractDisk area, positions is replaced by the filtered list, so the gap
			// test below sees only kept glyphs.
			if (extractionContext != null)
			{
				if (extractionContext.ExtractDisk != null)
				{
					positions = FilterGlyphs(glyphs, extractionContext.ExtractDisk, extractionContext.IncludePartialMatches, positions);
				}
			}


			System.Text.StringBuilder text = new System.Text.StringBuilder();
			List<int> spaceIndexes = new List<int>();
			for (int position = 0; position < positions.Length; position += 2)
			{
				// A separator goes before a glyph whose start exceeds the previous glyph's end by
				// at least spaceThreshold, unless either glyph's text already equals that string.
				// Starts 0 and 900 with a first width of 500 leave a gap of 400, which passes a
				// threshold of 128.
				if (position != 0 && positions[position] - (positions[position - 2] + positions[position - 1]) >= spaceThreshold)
				{
					if (glyphs[position / 2].Text != FunctionResolver.OpenNode(18305))
					{
						if (glyphs[(position - 2) / 2].Text != FunctionResolver.OpenNode(18305))
						{
							text.Append(FunctionResolver.OpenNode(18305));
							spaceIndexes.Add(position / 2);
						}
					}
				}
				text.Append(glyphs[position / 2].Text);
			}

			// Each insertion shifts later glyphs by one, so the index is offset by the inserts
			// already made: gaps before glyphs 2 and 5 insert at 2 and then at 6.
			for (int inserted = 0; inserted < spaceIndexes.Count; inserted++)
			{
				InsertSpaceGlyph(glyphs, spaceIndexes[inserted] + inserted);
			}

			fragment.Text = text.ToString();
		}

		/// <summary>
		/// Builds a separator glyph whose quad fills the gap between the previous glyph's right
		/// edge (corners 1 and 2) and the next glyph's left edge (corners 0 and 3), then hands it
		/// to glyphs.FreeDialog at index.
		/// </summary>
		private void InsertSpaceGlyph(MivaFen.Content.PdfTextGlyphCollection glyphs, int index)
		{
			MivaFen.Content.PdfTextGlyph spaceGlyph = new MivaFen.Content.PdfTextGlyph();
			spaceGlyph.RebuildToolbar = true;
			spaceGlyph.Text = FunctionResolver.OpenNode(18305);
			spaceGlyph.EnableMenu = 0;
			spaceGlyph.NavigateRegistry = 1;

			spaceGlyph.GlyphCorners = new MivaFen.Graphics.PdfPoint[]
				{
					new MivaFen.Graphics.PdfPoint(),
                    new MivaFen.Graphics.PdfPoint(),
                    new MivaFen.Graphics.PdfPoint(),
                    new MivaFen.Graphics.PdfPoint()
				};

			// At index 0 there is no previous glyph, so the quad runs from X 0 to the first
			// glyph's left edge.
			if (index == 0)
			{
				spaceGlyph.GlyphCorners[0].X = 0;
				spaceGlyph.GlyphCorners[0].Y = glyphs[0].GlyphCorners[0].Y;

				spaceGlyph.GlyphCorners[1].X = glyphs[0].GlyphCorners[0].X;
				spaceGlyph.GlyphCorners[1].Y = glyphs[0].GlyphCorners[0].Y;

				spaceGlyph.GlyphCorners[2].X = glyphs[0].GlyphCorners[3].X;
				spaceGlyph.GlyphCorners[2].Y = glyphs[0].GlyphCorners[3].Y;

				spaceGlyph.GlyphCorners[3].X = 0;
				spaceGlyph.GlyphCorners[3].Y = glyphs[0].GlyphCorners[3].Y;

				spaceGlyph.TypographicGlyphCorners[0].X = 0;
				spaceGlyph.TypographicGlyphCorners[0].Y = glyphs[0].TypographicGlyphCorners[0].Y;

				spaceGlyph.TypographicGlyphCorners[1].X = glyphs[0].TypographicGlyphCorners[0].X;
				spaceGlyph.TypographicGlyphCorners[1].Y = glyphs[0].TypographicGlyphCorners[0].Y;

				spaceGlyph.TypographicGlyphCorners[2].X = glyphs[0].TypographicGlyphCorners[3].X;
				spaceGlyph.TypographicGlyphCorners[2].Y = glyphs[0].TypographicGlyphCorners[3].Y;

				spaceGlyph.TypographicGlyphCorners[3].X = 0;
				spaceGlyph.TypographicGlyphCorners[3].Y = glyphs[0].TypographicGlyphCorners[3].Y;
			}
			else
			{
				spaceGlyph.GlyphCorners[0].X = glyphs[index - 1].GlyphCorners[1].X;
				spaceGlyph.GlyphCorners[0].Y = glyphs[index - 1].GlyphCorners[1].Y;

				spaceGlyph.GlyphCorners[1].X = glyphs[index].GlyphCorners[0].X;
				spaceGlyph.GlyphCorners[1].Y = glyphs[index].GlyphCorners[0].Y;

				spaceGlyph.GlyphCorners[2].X = glyphs[index].GlyphCorners[3].X;
				spaceGlyph.GlyphCorners[2].Y = glyphs[index].GlyphCorners[3].Y;

				spaceGlyph.GlyphCorners[3].X = glyphs[index - 1].GlyphCorners[2].X;
				spaceGlyph.GlyphCorners[3].Y = glyphs[index - 1].GlyphCorners[2].Y;

				spaceGlyph.TypographicGlyphCorners[0].X = glyphs[index - 1].TypographicGlyphCorners[1].X;
				spaceGlyph.TypographicGlyphCorners[0].Y = glyphs[index - 1].TypographicGlyphCorners[1].Y;

				spaceGlyph.TypographicGlyphCorners[1].X = glyphs[index].TypographicGlyphCorners[0].X;
				spaceGlyph.TypographicGlyphCorners[1].Y = glyphs[index].TypographicGlyphCorners[0].Y;

				spaceGlyph.TypographicGlyphCorners[2].X = glyphs[index].TypographicGlyphCorners[3].X;
				spaceGlyph.TypographicGlyphCorners[2].Y = glyphs[index].TypographicGlyphCorners[3].Y;

				spaceGlyph.TypographicGlyphCorners[3].X = glyphs[index - 1].TypographicGlyphCorners[2].X;
				spaceGlyph.TypographicGlyphCorners[3].Y = glyphs[index - 1].TypographicGlyphCorners[2].Y;
			}

			glyphs.FreeDialog(index, spaceGlyph);
		}


		/// <summary>
		/// Keeps glyphs whose quads lie inside area: all four corners, or any one corner with
		/// includePartialMatches. The kept start and width pairs are returned, and each failing
		/// glyph's index is passed to glyphs.OpenNode.
		/// </summary>
		private double[] FilterGlyphs(MivaFen.Content.PdfTextGlyphCollection glyphs, MivaFen.Graphics.PdfStandardRectangle area, bool includePartialMatches, double[] positions)
		{
			int glyphIndex;

			int cornerIndex;
			int insideCount = 0;

			List<double> kept = new List<double>(positions.Length);

            // Walking backwards and inserting each kept pair at the front keeps the pairs in their
            // original order.
            for (glyphIndex = glyphs.Count - 1; glyphIndex >= 0; glyphIndex--)
            {
                insideCount = 0;

                for (cornerIndex = 0; cornerIndex < glyphs[glyphIndex].GlyphCorners.Length; cornerIndex++)
                {
                    if (area.IsPointInRectangle(glyphs[glyphIndex].GlyphCorners[cornerIndex]))
                    {
                        insideCount++;

                        // Partial matching stops at the first inside corner, so insideCount is
                        // then 1 and never 4.
                        if (includePartialMatches)
                        {
                            break;
                        }
                    }
                }

                if (insideCount == 4 || (insideCount > 0 & includePartialMatches))
                {
                    kept.Insert(0, positions[2 * glyphIndex]);
                    kept.Insert(1, positions[2 * glyphIndex + 1]);
                }
                else
                {
                    glyphs.OpenNode(glyphIndex);
                }
            }

            positions = kept.ToArray();


            // Starts are rebased so the first kept glyph starts at zero: 300 and 800 become 0 and
            // 500, and the widths are left alone.
            if (positions.Length != 0)
            {
                double firstOffset = positions[0];

                for (glyphIndex = 0; glyphIndex < positions.Length; glyphIndex += 2)
                {
                    positions[glyphIndex] = positions[glyphIndex] - firstOffset;
                }
            }

			return positions;
		}
	}
}
