/*
 * Walks a PDF content stream operator by operator and collects the text it shows. When the
 * resolver's ShowReference.EnableExtendedInformation is set, the text becomes positioned
 * PdfTextFragment objects; otherwise it becomes plain strings. HandleOperator keeps a stack of
 * graphics states, tracks marked-content ids and ActualText spans, and caches font decoders and
 * metrics per font dictionary in the ConditionResolver held as Context. It also parses form
 * XObjects through a nested SelectionScope and merges the child's results. FormatDirectory turns
 * decoded glyphs into device-space boxes, advances the text line matrix, optionally clips to a
 * rectangle and inserts virtual spaces at wide gaps. Context has to be a ConditionResolver before
 * parsing, since most branches dereference it unchecked.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Text;

using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;

namespace MivaFen.Xamarin.Mac
{
	internal class ReferenceStream : PdfContentParser
	{
		/// <summary>
		/// Sentinel for "no marked-content id active". It is also the default passed to
		/// FindFunction, so a property dictionary without an MCID entry reads as this value.
		/// </summary>
		private const int NoMarkedContentId = -1;

		/// <summary>
		/// Positioned fragments collected in extended mode, exposed as Enable. Each show-text
		/// operator adds at most one fragment.
		/// </summary>
		protected List<PdfTextFragment> nameSet;
		/// <summary>
		/// Plain decoded strings collected when extended mode is off, exposed as CheckPath, one
		/// entry per show-text operator that has a usable font.
		/// </summary>
		protected List<string> pathCount;
		/// <summary>
		/// Text from the latest ActualText marked-content tag. The next show-text operator uses it
		/// in place of its decoded text and then clears it, so it is applied only once.
		/// </summary>
		string actualText;

		PdfContentStreamOperatorType lastOperator;

		/// <summary>
		/// Id stamped on every fragment created while it is set. It is kept until the
		/// marked-content depth drops back to zero.
		/// </summary>
		int markedContentId;
		/// <summary>
		/// Nesting count of marked-content sections opened while an id is active. It lets the
		/// matching end operator know when to clear markedContentId.
		/// </summary>
		int markedContentDepth;

		/// <summary>
		/// Top-level constructor: no container and no inherited marked-content id.
		/// </summary>
		public ReferenceStream(byte[] buffer)
			: base(null, buffer)
		{
			nameSet = new List<PdfTextFragment>();
			pathCount = new List<string>();

			lastOperator = PdfContentStreamOperatorType.Stroke; 

			markedContentId = NoMarkedContentId;
			markedContentDepth = 0;
		}

		/// <summary>
		/// Used for nested parsing with an inherited state and marked-content id. Depth still
		/// starts at zero, so an end-marked-content operator in the nested stream that has no
		/// matching begin clears the inherited id.
		/// </summary>
		internal ReferenceStream(PdfContentStreamContainer container, PdfGraphicsState state, int mcid, byte[] buffer)
			: base(container, state, buffer)
		{
			nameSet = new List<PdfTextFragment>();
			pathCount = new List<string>();

			lastOperator = PdfContentStreamOperatorType.Stroke; 

			markedContentId = mcid;
			markedContentDepth = 0;
		}

		internal List<PdfTextFragment> Enable
		{
			get { return nameSet; }
		}

		internal List<string> CheckPath
		{
			get { return pathCount; }
		}

		/// <summary>
		/// Replaces the active marked-content id without changing the depth counter.
		/// </summary>
		internal void DisconnectContext(int mcid)
		{
			markedContentId = mcid;
		}

		/// <summary>
		/// Swaps the container that new fragments are created with; fragments created earlier keep
		/// theirs.
		/// </summary>
		internal void ClearServer(PdfContentStreamContainer container)
		{
			contentStreamContainer = container;
		}

		/// <summary>
		/// Dispatches one operator. The graphics state on top of the stack is read once, and most
		/// branches change it in place, so later operators see those changes.
		/// </summary>
		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
		{
			// Operators rejected by IsValidOperator leave every field unchanged, including
			// lastOperator.
			if (!IsValidOperator(op, doubleOperands, objectOperands))
			{
				return;
			}

			ConditionResolver copy = context as ConditionResolver;

			PdfGraphicsState gs = graphicsState.Peek();

			if (op == PdfContentStreamOperatorType.SaveGraphicsState)
			{
				// The pushed state is a copy, so later changes can be undone by popping it.
				PdfGraphicsState gsSave = new PdfGraphicsState();
				gsSave.UpdateFromGraphicsState(gs);
				graphicsState.Push(gsSave);
			}
			else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
			{
				// The bottom state is never popped, so an unbalanced restore is ignored rather
				// than emptying the stack.
				if (graphicsState.Count > 1)
				{
					graphicsState.Pop();
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginImage)
			{
				// Inline images are handed to the base handler with a container built from the
				// current resource dictionary.
				HandleInlineImage(new PdfContentStreamContainer(copy.ExtractAssistant as PdfCosDictionaryContainer), null, false, null);
			}
			else if (op == PdfContentStreamOperatorType.DisplayXObject)
			{
				copy = context as ConditionResolver;
				PdfCosDictionary dict = copy.ExtractAssistant;

				PdfCosName name = objectOperands[0] as PdfCosName;

				// Looks up the named XObject in the current resources; anything that is not a
				// stream is skipped.
				PdfCosStream xobj = PdfContentStreamContainer.CopyImage(dict, PdfNames.XObject, name) as PdfCosStream;

				if (xobj != null)
				{
					// Only XObjects whose subtype matches the expected value are parsed as forms.
					// The string is compared as it stands.
					if (xobj.UncheckMenu(ProcessTable.HideMenu(439), String.Empty) == ProcessTable.HideMenu(14555))
					{
						PdfCosArray matrix = xobj[PdfNames.Matrix] as PdfCosArray;

						if (matrix != null)
						{
							PdfMatrix xobjMatrix = new PdfMatrix(matrix.UpdateWindow());
							// The form matrix is applied to a new state from
							// PdfGraphicsState.Create, and only that state is passed to the child
							// parser.
							gs = PdfGraphicsState.Create(gs);
							gs.CTM.Multiply(xobjMatrix);
						}

						// The child parser inherits the current marked-content id and shares
						// workBuffer.
						SelectionScope referenceStream = new SelectionScope(new PdfFormXObject(xobj), gs, markedContentId, workBuffer);

						// While the form is parsed, its resources take over ExtractAssistant and
						// its Parent points at the outer resources. Both are put back afterwards,
						// so later lookups in this stream resolve against the outer dictionary
						// again.
						xobj[PdfNames.Parent] = dict;
						copy.ExtractAssistant = xobj;
						referenceStream.Context = copy;
						referenceStream.ParseContent(xobj.DecodedStream, true, true);
						xobj[PdfNames.Parent] = null;
						copy.ExtractAssistant = dict;

						// Results of the form are appended in stream order, fragments in extended
						// mode and strings otherwise, matching how this parser fills its own
						// lists.
						if (copy.ShowReference.EnableExtendedInformation)
						{
							for (int i = 0; i < referenceStream.Enable.Count; i++)
							{
								nameSet.Add(referenceStream.Enable[i]);
							}
						}
						else
						{
							pathCount.AddRange(referenceStream.CheckPath);
						}
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.SetTextFontAndSize)
			{
				copy = context as ConditionResolver;

				// Font size comes from the second numeric operand and the resource name from the
				// first object operand. A missing name gives an empty FontDictionaryID.
				gs.FontSize = doubleOperands[1];
				PdfCosName fontName = objectOperands[0] as PdfCosName;
				gs.FontDictionaryID = fontName != null ? fontName.Value : string.Empty;

				gs.FontDictionary = PdfContentStreamContainer.CopyImage(copy.ExtractAssistant, PdfNames.Font, fontName) as PdfCosDictionary;

				if (gs.FontDictionary == null)
				{
					// If the font resource cannot be found, a minimal Type1 dictionary with
					// WinAnsi encoding is made up. Text set in an unknown font can then still be
					// decoded.
					gs.FontDictionary = new PdfCosDictionaryContainer();
					gs.FontDictionary[PdfNames.Type] = PdfNames.Font;
					gs.FontDictionary[PdfNames.Subtype] = PdfNames.Type1;
					gs.FontDictionary[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
					gs.FontDictionary[PdfNames.BaseFont] = new PdfCosName(ProcessTable.HideMenu(24222));
				}

				// One EditorLayout per font dictionary is kept in RebuildTreeNode, so each font's
				// decoder is built only once per resolver.
				if (!copy.RebuildTreeNode.ContainsKey(gs.FontDictionary))
				{
					copy.RebuildTreeNode[gs.FontDictionary] = (new EditorLayout(gs.FontDictionary, copy.RebuildIcon));
				}

				if (copy.ShowReference.EnableExtendedInformation)
				{
					// Metrics are cached only in extended mode and only when UncheckControl
					// returns a value. A font without metrics is looked up again on its next
					// selection, and its fragments skip FormatDirectory.
					if (!copy.CleanFile.ContainsKey(gs.FontDictionary))
					{
						var metrics = PdfFontMetrics.UncheckControl(gs.FontDictionary, copy.RebuildTreeNode[gs.FontDictionary].HideMenu);

						if (metrics != null)
						{
							copy.CleanFile[gs.FontDictionary] = metrics;
						}
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.ShowText)
			{
				var strTemp = objectOperands[0] as PdfCosString;

				UnregisterConnection(gs, context as ConditionResolver, strTemp, op, markedContentId);
			} 
			else if (op == PdfContentStreamOperatorType.ShowText3)
			{
				// This operator moves to the next line before showing text.
				HandleMoveStartNextTextLine(gs);

				var strTemp = objectOperands[0] as PdfCosString;

				UnregisterConnection(gs, context as ConditionResolver, strTemp, op, markedContentId);
			}
			else if (op == PdfContentStreamOperatorType.ShowText4)
			{
				// This operator first sets word spacing (operand 0) and character spacing (operand
				// 1), then moves to the next line and shows the string.
				gs.WordSpacing = doubleOperands[0];
				gs.CharacterSpacing = doubleOperands[1];

				HandleMoveStartNextTextLine(gs);

				var strTemp = objectOperands[0] as PdfCosString;

				UnregisterConnection(gs, context as ConditionResolver, strTemp, op, markedContentId);
			} 
			else if (op == PdfContentStreamOperatorType.ShowText2)
			{
				PdfCosArray showText = objectOperands[0] as PdfCosArray;
				copy = context as ConditionResolver;

				// Without a selected font or a cached EditorLayout, the array operator produces
				// nothing.
				if (gs.FontDictionary != null)
				{
					if (copy.RebuildTreeNode.ContainsKey(gs.FontDictionary))
					{
						EditorLayout editor = copy.RebuildTreeNode[gs.FontDictionary];

						if (copy.ShowReference.EnableExtendedInformation)
						{
							List<PdfTextGlyph> glyphs = new List<PdfTextGlyph>();
							double offset = 0;
							double totalAdjustment = 0;

							// Strings are decoded into glyphs, and numbers accumulate into offset.
							// Each glyph of a string gets the offset accumulated so far as its
							// first corner's X. totalAdjustment is reset at each string, so only
							// numbers after the last string survive the loop. Example: for the
							// array (A) -200 (B) -100, glyphs of A get 0, glyphs of B get -200,
							// and totalAdjustment ends at -100.
							for (int i = 0; i < showText.Length; i++)
							{
								PdfCosString str = showText[i] as PdfCosString;
								if (str != null)
								{
									List<PdfTextGlyph> textGlyphs = editor.SelectTeltanex(str.BinaryValue);

									for (int j = 0; j < textGlyphs.Count; j++)
									{
										textGlyphs[j].GlyphCorners[0].X = offset;
									}

									totalAdjustment = 0;
									glyphs.AddRange(textGlyphs);
								}
								else
								{
									PdfCosNumber adjustment = showText[i] as PdfCosNumber;
									if (adjustment != null)
									{
										offset += adjustment.Value;
										totalAdjustment += adjustment.Value;
									}
								}
							}

							PdfMatrix CTM = new PdfMatrix(gs.CTM);
							CTM.Multiply(gs.Tm);
							// The Y scale of CTM multiplied by Tm turns font size into the
							// rendered size passed to CleanFile.
							PdfPoint scaleFactor = CTM.GetScaleFactor();

							PdfTextFragment fragment = new PdfTextFragment(contentStreamContainer);
							fragment.FontSize = gs.FontSize;
							fragment.PostScriptFontName = gs.ClearNode();
							fragment.RebuildIcon = gs.FontDictionary;
							fragment.Glyphs = new PdfTextGlyphCollection(glyphs);
							fragment.MarkedContentIdentifier = markedContentId;

							nameSet.Add(fragment);
							UnregisterTeltanex(fragment, gs);

							if (copy.CleanFile.ContainsKey(gs.FontDictionary))
							{
								PdfFontMetrics metrics = copy.CleanFile[gs.FontDictionary];

								double spaceWidth = metrics.SpaceWidth;

								// A zero space width, or text drawn invisibly, falls back to the
								// fixed width. That width is also the gap threshold in
								// FormatDirectory.
								if (spaceWidth == 0 || gs.TextRenderingMode == PdfTextRenderingMode.NoFillNoStrokeText)
								{
									spaceWidth = 128d; // average text size, empirical constant
								}

								fragment.CleanFile(gs.FontSize * scaleFactor.Y, spaceWidth);

								FormatDirectory(fragment, gs, metrics, spaceWidth, copy.ShowReference);
							}

							if (totalAdjustment != 0)
							{
								// Moves the line matrix by the trailing adjustments in thousandths
								// of the font size. Example: totalAdjustment -100 at size 10
								// translates by +1.
								gs.Tlm.Translate(-totalAdjustment * gs.FontSize / 1000d, 0);
							}

							if (copy.ShowReference.UseActualTextIfAvailable && actualText != null)
							{
								fragment.Text = actualText;

								if (fragment.Glyphs.Count == 1)
								{
									fragment.Glyphs[0].Text = actualText;
								}

								actualText = null;
							}
						}
						else
						{
							// In plain mode, pending ActualText replaces the whole array's text;
							// otherwise the decoded strings are concatenated and numeric entries
							// are ignored.
							if (copy.ShowReference.UseActualTextIfAvailable && actualText != null)
							{
								pathCount.Add(actualText);
								actualText = null;
							}
							else
							{
								StringBuilder sb = new StringBuilder();

								for (int i = 0; i < showText.Length; i++)
								{
									PdfCosString str = showText[i] as PdfCosString;
									if (str != null)
									{
										string strValue = editor.ProcessTeltanex(str.BinaryValue);

										sb.Append(strValue);
									}
								}

								pathCount.Add(sb.ToString());
							}
						}
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
			{
				// The tag decides whether the property list's ActualText entry is captured; the
				// tag is compared with the string as it stands.
				bool isActualTextTag = false;

				if (objectOperands.Count > 0)
				{
					PdfCosName tag = objectOperands[0] as PdfCosName;
					if (tag != null)
					{
						isActualTextTag = tag.Value == ProcessTable.HideMenu(82023);
					}
				}

				if (objectOperands.Count > 1)
				{
					PdfCosDictionary dict = objectOperands[1] as PdfCosDictionary;

					if (dict != null)
					{
						int MCID = dict.FindFunction(PdfNames.MCID, NoMarkedContentId);

						// An MCID from the dictionary is taken only when no id is active. An
						// enclosing section's id, or one inherited by a nested parser, is kept.
						if (MCID != NoMarkedContentId && markedContentId == NoMarkedContentId)
						{
							markedContentId = MCID;
						}

						if (isActualTextTag)
						{
							actualText = dict.GetKeyValueAsString(PdfNames.ActualText, null);
						}
					}
				}

				// Depth is counted only once an id is active. Sections opened with no id do not
				// count, and their end operator then clears nothing.
				if (markedContentId != NoMarkedContentId)
				{
					markedContentDepth++;
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
			{
				// Sections without a property list count only when nested inside a tracked one, so
				// the end operators stay paired.
				if (markedContentDepth > 0)
				{
					markedContentDepth++;
				}
			}
			else if (op == PdfContentStreamOperatorType.EndMarkedContent)
			{
				if (markedContentDepth > 0)
				{
					markedContentDepth--;
				}

				// Also reached when depth was already zero, so an unmatched end operator clears
				// the id.
				if (markedContentDepth == 0)
				{
					markedContentId = NoMarkedContentId;
				}
			} 
			else if (copy.ShowReference.EnableExtendedInformation)
			{
				// these situations are only handled for extended text extraction scenarios
				if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
				{
					// Positioning operators below update the text matrices only in extended mode.
					// In plain mode only strings are collected, and positions are not needed.
					HandleConcatenateMatrix(gs, doubleOperands);
				}
				else if (op == PdfContentStreamOperatorType.BeginText)
				{
					HandleBeginText(gs);
				}
				else if (op == PdfContentStreamOperatorType.SetTextMatrix)
				{
					HandleSetTextMatrix(gs, doubleOperands);
				}
				else if (op == PdfContentStreamOperatorType.MoveTextPosition)
				{
					HandleMoveTextPosition(gs, doubleOperands);
				}
				else if (op == PdfContentStreamOperatorType.MoveTextPositionSetLeading)
				{
					HandleMoveTextPositionSetLeading(gs, doubleOperands);
				}
				else if (op == PdfContentStreamOperatorType.MoveStartNextTextLine)
				{
					HandleMoveStartNextTextLine(gs);
				}
				else if (op == PdfContentStreamOperatorType.SetCharacterSpacing)
				{
					HandleSetCharacterSpacing(gs, doubleOperands);
				}
				else if (op == PdfContentStreamOperatorType.SetWordSpacing)
				{
					HandleSetWordSpacing(gs, doubleOperands);
				}
				else if (op == PdfContentStreamOperatorType.SetTextHorizontalScaling)
				{
					HandleSetTextHorizontalScaling(gs, doubleOperands);
				}
				else if (op == PdfContentStreamOperatorType.SetTextLeading)
				{
					HandleSetTextLeading(gs, doubleOperands);
				}
				else if (op == PdfContentStreamOperatorType.SetTextRendering)
				{
					HandleSetTextRendering(gs, doubleOperands);
				}
				else if (op == PdfContentStreamOperatorType.SetTextRise)
				{
					HandleSetTextRise(gs, doubleOperands);
				}
			}
			
			lastOperator = op;
		}

		/// <summary>
		/// Handles a single-string show operator. It does nothing if no font is selected or the
		/// font has no cached EditorLayout. Otherwise it follows the same steps as the array branch
		/// of HandleOperator, without the TJ offset handling.
		/// </summary>
		protected internal virtual void UnregisterConnection(PdfGraphicsState gs, ConditionResolver resolver, PdfCosString text, PdfContentStreamOperatorType op, int markedContentIdentifier)
		{
			byte[] showTextString = text.BinaryValue;

			if (gs.FontDictionary != null)
			{
				if (resolver.RebuildTreeNode.ContainsKey(gs.FontDictionary))
				{
					EditorLayout editor = resolver.RebuildTreeNode[gs.FontDictionary];

					if (resolver.ShowReference.EnableExtendedInformation)
					{
						// Glyphs come back from the font's EditorLayout and become one fragment
						// tagged with the given marked-content id.
						List<PdfTextGlyph> glyphs = editor.SelectTeltanex(showTextString);

						PdfMatrix CTM = new PdfMatrix(gs.CTM);
						CTM.Multiply(gs.Tm);
						PdfPoint scaleFactor = CTM.GetScaleFactor();

						PdfTextFragment fragment = new PdfTextFragment(contentStreamContainer);
						fragment.FontSize = gs.FontSize;
						fragment.PostScriptFontName = gs.ClearNode();
						fragment.RebuildIcon = gs.FontDictionary;
						fragment.Glyphs = new PdfTextGlyphCollection(glyphs);
						fragment.MarkedContentIdentifier = markedContentIdentifier;

						nameSet.Add(fragment);
						UnregisterTeltanex(fragment, gs);

						if (resolver.CleanFile.ContainsKey(gs.FontDictionary))
						{
							PdfFontMetrics metrics = resolver.CleanFile[gs.FontDictionary];

							double spaceWidth = metrics.SpaceWidth;

							if (spaceWidth == 0 || gs.TextRenderingMode == PdfTextRenderingMode.NoFillNoStrokeText)
							{
								spaceWidth = 128d; // average text size, empirical constant
							}

							// Same fallback width as the array branch; it also sets the gap
							// threshold for virtual spaces.
							fragment.CleanFile(gs.FontSize * scaleFactor.Y, spaceWidth);
							FormatDirectory(fragment, gs, metrics, spaceWidth, resolver.ShowReference);
						}

						if (resolver.ShowReference.UseActualTextIfAvailable && actualText != null)
						{
							fragment.Text = actualText;

							if (fragment.Glyphs.Count == 1)
							{
								fragment.Glyphs[0].Text = actualText;
							}

							actualText = null;
						}
					}
					else
					{
						// Pending ActualText is used instead of the decoded string and then
						// cleared, so it replaces just this one string.
						if (resolver.ShowReference.UseActualTextIfAvailable && actualText != null)
						{
							pathCount.Add(actualText);
							actualText = null;
						}
						else
						{

							string strValue = editor.ProcessTeltanex(showTextString);

							pathCount.Add(strValue);
						}
					}
				}
			}
		}

		/// <summary>
		/// Empty here. It runs for each new fragment right after it is added to nameSet and before
		/// FormatDirectory sets its boxes and text.
		/// </summary>
		protected virtual void UnregisterTeltanex(PdfTextFragment fragment, PdfGraphicsState gs)
		{
		}

		/// <summary>
		/// Computes each glyph's two boxes in text space, transforms them by CTM × Tlm with the
		/// text rise, and advances Tlm past the string. It then optionally clips to UnregisterLine
		/// and rebuilds the fragment's text with virtual spaces wherever the gap between neighbours
		/// reaches minVerticalTextClipping.
		/// </summary>
		protected void FormatDirectory(PdfTextFragment pdfTextFragment, PdfGraphicsState gs, PdfFontMetrics metrics, double minVerticalTextClipping, PdfTextExtractionContext referenceSettings)
		{
			pdfTextFragment.FontMetrics = metrics;

			PdfTextGlyphCollection glyphs = pdfTextFragment.Glyphs;
			double horizontalPositionByte = 0; // horizontal displacement form the beginning of the string in unscaled form

			// Ascent defaults to 750 when not above 1 and is clamped against CapHeight. Example:
			// Ascent 900 and CapHeight 400 gives 900 > 800, so the ascender becomes 480.
			double ascender = metrics.Ascent > 1 ? metrics.Ascent : 750;
			if (metrics.CapHeight > 0)
			{
				if (ascender < metrics.CapHeight)
				{
					ascender = metrics.CapHeight;
				}

				if (ascender > 2 * metrics.CapHeight)
				{
					ascender = metrics.CapHeight * 1.2;
				}
			}

			// A non-negative Descent, or one below minus the ascender, becomes 15% of the ascender
			// below the baseline. Example: ascender 700 and Descent -900 gives -105.
			double descender = (metrics.Descent < 0 ? metrics.Descent : 0.15 * -ascender);
			if (descender < -ascender)
			{
				descender = 0.15 * -ascender;
			}

			// Glyph metrics are in thousandths of text space, so multiplying by FontSize / 1000
			// scales them to the font size.
			double factor = gs.FontSize / 1000; // the special input value for PDF fonts

			// Holds pairs per glyph: even slots are the shift from the string origin and odd slots
			// are the advance width, both unscaled.
			double[] advanceWidths = new double[glyphs.Count * 2]; // advance widths of different sizes
			PdfMatrix TRM = new PdfMatrix(gs.CTM); // TRM = [Tfs * Th * Tm * Trise * CTM ]
			TRM.Multiply(gs.Tlm);
			TRM.Translate(0, gs.TextRise);

			// Metrics decide the layout mode for the whole fragment: per-glyph widths with
			// horizontal advance, or UpdateStore values with vertical offsets.
			bool showRefenceInitial = metrics.ShowReference;
			pdfTextFragment.ShowReference = showRefenceInitial;

			double incrementalWidthOffset = 0; // needed for word and character spacing
			// Character spacing converted to glyph units. Example: spacing 0.5 at size 10 gives 50
			// units added after every glyph.
			double charWidthAdjustment = gs.FontSize != 0 ? (gs.CharacterSpacing * 1000 / gs.FontSize) : 0; // make characters integer and optimize calculations

			for (int i = 0; i < glyphs.Count; i++)
			{
				PdfPoint[] pointCorners = glyphs[i].GlyphCorners;
				PdfPoint[] glyphCorners = glyphs[i].TypographicGlyphCorners;

				if (!showRefenceInitial)
				{
					double width = metrics.SortActivator(glyphs[i].BatchBuildOutline);

					// For glyph code 32 whose text matches the string as it stands, the word
					// spacing is added to its width.
					if (glyphs[i].BatchBuildOutline == 32) // a space, will try to detect a real word separator
					{
						if (glyphs[i].Text == ProcessTable.HideMenu(18657)) // handle word spacing
						{
							width += gs.WordSpacing * 1000 / gs.FontSize;
						}
					}

					// The shift is measured from the running pen position minus the glyph's preset
					// corner value, which holds the TJ offset set by the array branch.
					advanceWidths[2 * i] = horizontalPositionByte - pointCorners[0].activeContainer; // horizontal shift relatively to the origin, scaled
					advanceWidths[2 * i + 1] = width; // displacement to position of the next character, scaled

					// bounding box for a single character accordign to Section 9.2.4, shifted to origin and normalized to font size for correct calculations
					// box without regard to diacritics
					pointCorners[0].activeContainer = (horizontalPositionByte - pointCorners[0].activeContainer) * factor * gs.HorizontalScaling;
					pointCorners[0].versionToken = 0;
					pointCorners[1].activeContainer = pointCorners[0].activeContainer + width * factor * gs.HorizontalScaling;
					pointCorners[1].versionToken = 0;
					pointCorners[2].activeContainer = pointCorners[1].activeContainer;
					pointCorners[2].versionToken = ascender * factor;
					pointCorners[3].activeContainer = pointCorners[0].activeContainer;
					pointCorners[3].versionToken = ascender * factor;

					// box with regard to diacritics
					glyphCorners[0].activeContainer = pointCorners[0].activeContainer;
					glyphCorners[0].versionToken = descender * factor;
					glyphCorners[1].activeContainer = pointCorners[1].activeContainer;
					glyphCorners[1].versionToken = descender * factor;
					glyphCorners[2].activeContainer = glyphCorners[1].activeContainer;
					glyphCorners[2].versionToken = ascender * factor;
					glyphCorners[3].activeContainer = glyphCorners[0].activeContainer;
					glyphCorners[3].versionToken = ascender * factor;

					// The pen advances by the width plus character spacing, in unscaled units.
					horizontalPositionByte += width + charWidthAdjustment;
				}
				else
				{
					// UpdateStore returns at least three values. The box is centred on the origin
					// with half-width props[1], and its vertical position comes from props[2] and
					// the running offset.
					double[] props = metrics.UpdateStore(glyphs[i].BatchBuildOutline);
					double width = props[1] * 2;

					advanceWidths[2 * i] = 0; // shift is not needed
					advanceWidths[2 * i + 1] = width; // displacement to position of the next character, scaled

					// bounding box for a single character accordign to Section 9.2.4, shifted to origin and normalized to font size for correct calculations
					// box without regard to diacritics
					double x0 = pointCorners[0].activeContainer;
					pointCorners[0].activeContainer = -props[1] * factor * gs.HorizontalScaling; // should be before y calculations
					pointCorners[0].versionToken = (-props[2] + incrementalWidthOffset - x0) * factor;
					pointCorners[1].activeContainer = pointCorners[0].activeContainer + width * factor * gs.HorizontalScaling;
					pointCorners[1].versionToken = pointCorners[0].versionToken;
					pointCorners[2].activeContainer = pointCorners[1].activeContainer;
					pointCorners[2].versionToken = pointCorners[1].versionToken + props[2] * factor;
					pointCorners[3].activeContainer = pointCorners[0].activeContainer;
					pointCorners[3].versionToken = pointCorners[0].versionToken + props[2] * factor;

					// box with regard to diacritics
					glyphCorners[0].activeContainer = pointCorners[0].activeContainer;
					glyphCorners[0].versionToken = pointCorners[0].versionToken + (props[0] + props[2]) * factor;
					glyphCorners[1].activeContainer = pointCorners[1].activeContainer;
					glyphCorners[1].versionToken = pointCorners[0].versionToken + (props[0] + props[2]) * factor;
					glyphCorners[2].activeContainer = glyphCorners[1].activeContainer;
					glyphCorners[2].versionToken = pointCorners[2].versionToken;
					glyphCorners[3].activeContainer = glyphCorners[0].activeContainer;
					glyphCorners[3].versionToken = pointCorners[3].versionToken;

					// The running vertical offset uses props[0], or -props[2] when props[0] is
					// zero, plus character spacing.
					double widthParameter = props[0];
					if (widthParameter == 0)
					{
						widthParameter = -props[2];
					}

					incrementalWidthOffset += widthParameter + charWidthAdjustment;
				}

				// Both boxes start in text space and are replaced in place with device-space
				// corners.
				TRM.TransformPoints(pointCorners);
				TRM.TransformPoints(glyphCorners);
			}

			double widthAdjustment = 0; // displacement of a string along X axis
			if (glyphs.Count > 0)
			{
				// The last glyph's shift plus width gives the string's total advance. Example:
				// last pair (1200, 500) at size 10 with scaling 1 moves Tlm by 17.
				widthAdjustment = advanceWidths[advanceWidths.Length - 2] + advanceWidths[advanceWidths.Length - 1]; // sum of last pair
			}

			// Tlm moves before clipping, so the next string starts after the full string even if
			// glyphs are clipped away.
			gs.Tlm.Translate(widthAdjustment * factor * gs.HorizontalScaling, 0);

			if (referenceSettings != null)
			{
				if (referenceSettings.UnregisterLine != null)
				{
					// Clipping can remove glyphs and rebases the remaining shifts. The loop below
					// therefore reads the returned array, which stays in step with the pruned
					// collection.
					advanceWidths = ClipToRectangle(glyphs, referenceSettings.UnregisterLine, referenceSettings.IncludePartialMatches, advanceWidths);
				}
			}

			StringBuilder sb = new StringBuilder();
			List<int> wordBoundaries = new List<int>();

			for (int i = 0; i < advanceWidths.Length; i += 2) // no virtual spaces between the last character and the end of the string
			{
				if (i != 0 /*not the first character*/)
				{
					// A virtual space is added when the gap between this glyph's shift and the
					// previous glyph's end reaches the threshold. Example: previous shift 0 with
					// width 500 and current shift 700 gives a gap of 200, which is at least 128,
					// so a space is added.
					if (advanceWidths[i] - (advanceWidths[i - 2] + advanceWidths[i - 1]) >= minVerticalTextClipping)
					{
						if (glyphs[i / 2].Text != ProcessTable.HideMenu(18657) // not a space
							&& glyphs[(i - 2) / 2].Text != ProcessTable.HideMenu(18657)) // not a space before
						{
							sb.Append(ProcessTable.HideMenu(18657)); // write a new space
							wordBoundaries.Add(i / 2);
						}
					}
				}

				sb.Append(glyphs[i / 2].Text);
			}

			// Each insertion shifts later glyphs right by one, so the i-th boundary is offset by
			// i. Example: boundaries 2 and 5 insert at 2 and then at 6.
			for (int i = 0; i < wordBoundaries.Count; i++)
			{
				InsertVirtualSpace(glyphs, wordBoundaries[i] + i); // index of a character with a space after it. Virtual space is added directly after the current character. Empiric logic - pair correction
			}

			pdfTextFragment.Text = sb.ToString();
		}

		/// <summary>
		/// Builds a space glyph whose boxes fill the gap between the previous glyph's right edge
		/// and the next glyph's left edge. At index 0 it spans from x 0 to the first glyph's left
		/// edge. It is inserted at index, before the glyph that follows the gap.
		/// </summary>
		private void InsertVirtualSpace(PdfTextGlyphCollection glyphs, int index)
		{
			PdfTextGlyph ch = new PdfTextGlyph(); // a single space symbol
			ch.IncreasePartition = true;
			ch.Text = ProcessTable.HideMenu(18657);
			ch.BatchBuildOutline = 0; // special for space glyph
			// Flags the glyph as inserted rather than decoded from the stream.
			ch.UnregisterOptions = 1; // state that this space is a real virtual character

			ch.GlyphCorners = new PdfPoint[4] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };

			if (index == 0) // the first space in the string
			{
				// glyph box without regard to diacritics
				ch.GlyphCorners[0].X = 0;
				ch.GlyphCorners[0].Y = glyphs[0].GlyphCorners[0].Y;

				ch.GlyphCorners[1].X = glyphs[0].GlyphCorners[0].X;
				ch.GlyphCorners[1].Y = glyphs[0].GlyphCorners[0].Y;

				ch.GlyphCorners[2].X = glyphs[0].GlyphCorners[3].X;
				ch.GlyphCorners[2].Y = glyphs[0].GlyphCorners[3].Y;

				ch.GlyphCorners[3].X = 0;
				ch.GlyphCorners[3].Y = glyphs[0].GlyphCorners[3].Y;

				// glyph box with regard to diacritics
				ch.TypographicGlyphCorners[0].X = 0;
				ch.TypographicGlyphCorners[0].Y = glyphs[0].TypographicGlyphCorners[0].Y;

				ch.TypographicGlyphCorners[1].X = glyphs[0].TypographicGlyphCorners[0].X;
				ch.TypographicGlyphCorners[1].Y = glyphs[0].TypographicGlyphCorners[0].Y;

				ch.TypographicGlyphCorners[2].X = glyphs[0].TypographicGlyphCorners[3].X;
				ch.TypographicGlyphCorners[2].Y = glyphs[0].TypographicGlyphCorners[3].Y;

				ch.TypographicGlyphCorners[3].X = 0;
				ch.TypographicGlyphCorners[3].Y = glyphs[0].TypographicGlyphCorners[3].Y;
			}
			else 
			{
				// glyph box without regard to diacritics
				ch.GlyphCorners[0].X = glyphs[index - 1].GlyphCorners[1].X;
				ch.GlyphCorners[0].Y = glyphs[index - 1].GlyphCorners[1].Y;

				ch.GlyphCorners[1].X = glyphs[index].GlyphCorners[0].X;
				ch.GlyphCorners[1].Y = glyphs[index].GlyphCorners[0].Y;

				ch.GlyphCorners[2].X = glyphs[index].GlyphCorners[3].X;
				ch.GlyphCorners[2].Y = glyphs[index].GlyphCorners[3].Y;

				ch.GlyphCorners[3].X = glyphs[index - 1].GlyphCorners[2].X;
				ch.GlyphCorners[3].Y = glyphs[index - 1].GlyphCorners[2].Y;

				// glyph box with regard to diacritics
				ch.TypographicGlyphCorners[0].X = glyphs[index - 1].TypographicGlyphCorners[1].X;
				ch.TypographicGlyphCorners[0].Y = glyphs[index - 1].TypographicGlyphCorners[1].Y;

				ch.TypographicGlyphCorners[1].X = glyphs[index].TypographicGlyphCorners[0].X;
				ch.TypographicGlyphCorners[1].Y = glyphs[index].TypographicGlyphCorners[0].Y;

				ch.TypographicGlyphCorners[2].X = glyphs[index].TypographicGlyphCorners[3].X;
				ch.TypographicGlyphCorners[2].Y = glyphs[index].TypographicGlyphCorners[3].Y;

				ch.TypographicGlyphCorners[3].X = glyphs[index - 1].TypographicGlyphCorners[2].X;
				ch.TypographicGlyphCorners[3].Y = glyphs[index - 1].TypographicGlyphCorners[2].Y;
			}

			glyphs.ResolveMemory(index, ch);
		}

		/// <summary>
		/// Keeps glyphs with all four corners inside the rectangle, or at least one inside when
		/// partial matches are allowed, and removes the rest from the collection. It returns the
		/// advance pairs of the kept glyphs, rebased so the first shift is zero.
		/// </summary>
		private double[] ClipToRectangle(PdfTextGlyphCollection glyphCollection, PdfStandardRectangle pdfStandardRectangle, bool partialMatches, double[] advances)
		{
			// index to the position in glyphCollection and to the value in advances counts from the end to the beginning
			// because it's easier to delete characters and their adjustments this way
			int insideCorners = 0;
			List<double> visibleAdvances = new List<double>(advances.Length);
			// Iterates from the end so that removing glyph i leaves the indexes still to be
			// visited valid. Inserting each pair at positions 0 and 1 keeps the original order.
			for (int i = glyphCollection.Count - 1; i >= 0; i--)
			{
				// get the number of the character's corners that lie inside the rectangle
				insideCorners = 0;
				for (int k = 0; k < glyphCollection[i].GlyphCorners.Length; k++)
				{
					if (pdfStandardRectangle.IsPointInRectangle(glyphCollection[i].GlyphCorners[k]))
					{
						insideCorners++;
						// With partial matches one corner is enough, so counting stops at the
						// first hit.
						if (partialMatches)
						{
							break;
						}
					}
				}

				if (insideCorners == 4 || (insideCorners > 0 & partialMatches))
				{
					visibleAdvances.Insert(0, advances[2 * i]); // shift vector
					visibleAdvances.Insert(1, advances[2 * i + 1]); // advance vector
				}
				else // the character lies outside of the rectangle
				{
					glyphCollection.DisposeSymbol(i);
				}
			}

			advances = visibleAdvances.ToArray(); // total set of advances from all characters inside the rectangle

			// adjust the x-coordinates so that the first visible character starts at zero
			if (advances.Length != 0)
			{
				// Example: kept shifts 300 and 500 become 0 and 200, so the gap test sees the
				// visible glyphs as starting at zero. An empty result stays empty, and the
				// fragment text becomes empty.
				double shift = advances[0];

				for (int i = 0; i < advances.Length; i += 2)
				{
					advances[i] = advances[i] - shift; // new x-coordinates of glyphs
				}
			}

			return advances;
		}
	}
}
