/*
 * Extracts text from a PDF content stream, either as positioned text fragments or as plain
 * strings, depending on the extraction options' EnableExtendedInformation flag. HandleOperator is
 * called once per operator. It keeps the graphics-state stack, the font resolved for each Tf, the
 * marked-content id and any pending /Span ActualText, and routes text-showing operators to
 * CheckAssistant or to its own TJ handling. In fragment mode PublishOutline turns each string's
 * glyphs into device-space boxes, advances the text line matrix, optionally filters glyphs to an
 * area and inserts synthetic space glyphs at wide gaps. Form XObjects are parsed by a nested
 * ToolbarManager, and its fragments or strings are appended to this parser's lists, which callers
 * read through SplitImage and HideXmlFile.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MivaFen.Graphics.Operators;
using MivaFen.Core.Cos;
using MivaFen.Graphics.Text;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Content;

namespace MivaFen.Uwp
{
	/// <summary>
	/// Results accumulate across HandleOperator calls. Fragments go to parentName in extended mode
	/// and strings go to wrapperInstance otherwise, so a caller reads the list that matches the
	/// mode it used.
	/// </summary>
	internal class ReferenceToken : PdfContentParser
	{
		/// <summary>
		/// Passes a null container to the base parser; RebuildDomain can set the container that
		/// later fragments receive. A marked-content id of -1 means none is active.
		/// </summary>
		public ReferenceToken(byte[] buffer) : base((PdfContentStreamContainer)null, buffer)
		{
			this.parentName = new List<PdfTextFragment>();
			this.wrapperInstance = new List<string>();
			this.lastOperator = PdfContentStreamOperatorType.Stroke;
			this.markedContentId = -1;
			this.markedContentDepth = 0;
		}

		/// <summary>
		/// Used for nested form content. The caller supplies the starting graphics state and the
		/// marked-content id of the enclosing stream, so text in the form carries that id until the
		/// form's own marked content changes it.
		/// </summary>
		internal ReferenceToken(PdfContentStreamContainer container, PdfGraphicsState initialState, int mcid, byte[] buffer) : base(container, initialState, buffer)
		{
			this.parentName = new List<PdfTextFragment>();
			this.wrapperInstance = new List<string>();
			this.lastOperator = PdfContentStreamOperatorType.Stroke;
			this.markedContentId = mcid;
			this.markedContentDepth = 0;
		}

		/// <summary>
		/// Returns the live list of fragments collected in extended mode, including those merged
		/// from nested forms.
		/// </summary>
		internal List<PdfTextFragment> SplitImage
		{
			get
			{
				return this.parentName;
			}
		}

		/// <summary>
		/// Strings collected when extended information is off, with one entry per text-showing
		/// operator or ActualText replacement.
		/// </summary>
		internal List<string> HideXmlFile
		{
			get
			{
				return this.wrapperInstance;
			}
		}

		/// <summary>
		/// Overrides the active marked-content id but leaves the depth counter as is, so an EMC
		/// seen at depth 0 still resets the id to -1.
		/// </summary>
		internal void DisconnectStream(int mcid)
		{
			this.markedContentId = mcid;
		}

		/// <summary>
		/// Replaces the container passed to each PdfTextFragment created afterwards.
		/// </summary>
		internal void RebuildDomain(PdfContentStreamContainer container)
		{
			this.contentStreamContainer = container;
		}

		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{
			// Operators rejected by IsValidOperator are dropped before any state changes, and
			// lastOperator is not updated for them.
			if (!this.IsValidOperator(op, doubleOperands, objectOperands))
			{
				return;
			}
			DirectoryAttribute directoryAttribute = this.context as DirectoryAttribute;
			// The top of the stack is the current state. Operators below change it in place, and
			// that is what q and Q save and restore.
			PdfGraphicsState pdfGraphicsState = this.graphicsState.Peek();
			if (op == PdfContentStreamOperatorType.SaveGraphicsState)
			{
				// q pushes a fresh state filled from the current one, so changes made before the
				// matching Q affect only the pushed state.
				PdfGraphicsState pdfGraphicsState2 = new PdfGraphicsState();
				pdfGraphicsState2.UpdateFromGraphicsState(pdfGraphicsState);
				this.graphicsState.Push(pdfGraphicsState2);
			}
			else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
			{
				// The bottom state is never popped, so an unbalanced Q leaves the base state on
				// the stack instead of emptying it.
				if (this.graphicsState.Count > 1)
				{
					this.graphicsState.Pop();
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginImage)
			{
				// Inline images are delegated to HandleInlineImage with a container over the
				// current resource dictionary.
				this.HandleInlineImage(new PdfContentStreamContainer(directoryAttribute.ViewActivator as PdfCosDictionaryContainer), null, false, null);
			}
			else if (op == PdfContentStreamOperatorType.DisplayXObject)
			{
				directoryAttribute = (this.context as DirectoryAttribute);
				// The current resource dictionary; the XObject name operand is looked up through
				// ReplaceStub with the /XObject key.
				PdfCosDictionary pdfCosDictionary = directoryAttribute.ViewActivator;
				PdfCosName pdfCosName = objectOperands[0] as PdfCosName;
				PdfCosStream pdfCosStream = PdfContentStreamContainer.ReplaceStub(pdfCosDictionary, PdfNames.XObject, pdfCosName) as PdfCosStream;
				if (pdfCosStream != null)
				{
					// Only form XObjects are parsed; other subtypes, and names that do not resolve
					// to a stream, are skipped. A missing /Subtype reads as the empty default.
					if (pdfCosStream.SavePage("/Subtype", "") == "/Form")
					{
						// ancestors holds the forms being parsed on the current path. A form that
						// invokes itself, directly or through other forms, is skipped, which stops
						// unbounded recursion. The form is removed again after parsing, so the
						// same form drawn twice in sequence is parsed both times.
						if (ancestors.Contains(pdfCosStream))
						{
							return;
						}
						ancestors.Add(pdfCosStream);
						// A form /Matrix is multiplied into the CTM of the state handed to the
						// nested parser. That state is the one returned by PdfGraphicsState.Create
						// from the current state.
						PdfCosArray pdfCosArray = pdfCosStream[PdfNames.Matrix] as PdfCosArray;
						if (pdfCosArray != null)
						{
							PdfMatrix pdfMatrix = new PdfMatrix(pdfCosArray.CloseStore());
							pdfGraphicsState = PdfGraphicsState.Create(pdfGraphicsState);
							pdfGraphicsState.CTM.Multiply(pdfMatrix);
						}
						// The nested parser inherits the current marked-content id and the work
						// buffer, and it is given this parser's extraction context.
						ToolbarManager formParser = new ToolbarManager(new PdfFormXObject(pdfCosStream), pdfGraphicsState, this.markedContentId, this.workBuffer);
						// During the nested parse, the form's /Parent points at the invoking
						// resources and the context's resource dictionary is switched to the form
						// stream. Both are restored afterwards, so later operators in this stream
						// resolve names against the original resources.
						pdfCosStream[PdfNames.Parent] = pdfCosDictionary;
						directoryAttribute.ViewActivator = pdfCosStream;
						formParser.Context = directoryAttribute;
						formParser.ParseContent(pdfCosStream.DecodedStream, true, true, ancestors);
						pdfCosStream[PdfNames.Parent] = null;
						directoryAttribute.ViewActivator = pdfCosDictionary;
						// Nested results go into the list that matches the mode, so the form's
						// text appears where its Do operator occurs in this stream's output.
						if (directoryAttribute.BatchBuildImage.EnableExtendedInformation)
						{
							for (int i = 0; i < formParser.SplitImage.Count; i++)
							{
								this.parentName.Add(formParser.SplitImage[i]);
							}
						}
						else
						{
							this.wrapperInstance.AddRange(formParser.HideXmlFile);
						}
						ancestors.Remove(pdfCosStream);
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.SetTextFontAndSize)
			{
				directoryAttribute = (this.context as DirectoryAttribute);
				// Tf operands are the font resource name first and the size second; the size is
				// stored even when the name does not resolve.
				pdfGraphicsState.FontSize = doubleOperands[1];
				PdfCosName pdfCosName2 = objectOperands[0] as PdfCosName;
				// A non-name operand leaves an empty font id.
				pdfGraphicsState.FontDictionaryID = ((pdfCosName2 != null) ? pdfCosName2.Value : "");
				pdfGraphicsState.FontDictionary = (PdfContentStreamContainer.ReplaceStub(directoryAttribute.ViewActivator, PdfNames.Font, pdfCosName2) as PdfCosDictionary);
				// When the font resource cannot be resolved, a Type1 Helvetica dictionary with
				// WinAnsiEncoding is built, so later text operators still have a font to decode
				// with.
				if (pdfGraphicsState.FontDictionary == null)
				{
					pdfGraphicsState.FontDictionary = new PdfCosDictionaryContainer();
					pdfGraphicsState.FontDictionary[PdfNames.Type] = PdfNames.Font;
					pdfGraphicsState.FontDictionary[PdfNames.Subtype] = PdfNames.Type1;
					pdfGraphicsState.FontDictionary[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
					pdfGraphicsState.FontDictionary[PdfNames.BaseFont] = new PdfCosName("/Helvetica");
				}
				// DeployPackage caches one TemplateStack per font dictionary. Text operators emit
				// output only for fonts present in it, so this entry must exist before any Tj or
				// TJ that uses the font.
				if (!directoryAttribute.DeployPackage.ContainsKey(pdfGraphicsState.FontDictionary))
				{
					directoryAttribute.DeployPackage[pdfGraphicsState.FontDictionary] = new TemplateStack(pdfGraphicsState.FontDictionary, directoryAttribute.ResolveIcon);
				}
				if (directoryAttribute.BatchBuildImage.EnableExtendedInformation)
				{
					// In extended mode, metrics are computed once per font dictionary. When
					// BatchBuildImage returns null nothing is cached, and fragments in that font
					// get no glyph boxes or text from PublishOutline.
					if (!directoryAttribute.ReplaceEditor.ContainsKey(pdfGraphicsState.FontDictionary))
					{
						PdfFontMetrics pdfFontMetrics = PdfFontMetrics.BatchBuildImage(pdfGraphicsState.FontDictionary, directoryAttribute.DeployPackage[pdfGraphicsState.FontDictionary].JoinDeployment);
						if (pdfFontMetrics != null)
						{
							directoryAttribute.ReplaceEditor[pdfGraphicsState.FontDictionary] = pdfFontMetrics;
						}
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.ShowText)
			{
				PdfCosString pdfCosString = objectOperands[0] as PdfCosString;
				this.CheckAssistant(pdfGraphicsState, this.context as DirectoryAttribute, pdfCosString, op, this.markedContentId);
			}
			else if (op == PdfContentStreamOperatorType.ShowText3)
			{
				// The ' operator moves to the next line, as T* would, before showing the string.
				this.HandleMoveStartNextTextLine(pdfGraphicsState);
				PdfCosString pdfCosString2 = objectOperands[0] as PdfCosString;
				this.CheckAssistant(pdfGraphicsState, this.context as DirectoryAttribute, pdfCosString2, op, this.markedContentId);
			}
			else if (op == PdfContentStreamOperatorType.ShowText4)
			{
				// The " operator sets word spacing and then character spacing from its two numeric
				// operands, moves to the next line, then shows the string. The spacing stays in
				// the state for later text.
				pdfGraphicsState.WordSpacing = doubleOperands[0];
				pdfGraphicsState.CharacterSpacing = doubleOperands[1];
				this.HandleMoveStartNextTextLine(pdfGraphicsState);
				PdfCosString pdfCosString3 = objectOperands[0] as PdfCosString;
				this.CheckAssistant(pdfGraphicsState, this.context as DirectoryAttribute, pdfCosString3, op, this.markedContentId);
			}
			else if (op == PdfContentStreamOperatorType.ShowText2)
			{
				// TJ mixes strings and numeric adjustments in one array, and all of its strings
				// become a single fragment or a single string.
				PdfCosArray pdfCosArray2 = objectOperands[0] as PdfCosArray;
				directoryAttribute = (this.context as DirectoryAttribute);
				if (pdfGraphicsState.FontDictionary != null)
				{
					if (directoryAttribute.DeployPackage.ContainsKey(pdfGraphicsState.FontDictionary))
					{
						TemplateStack templateStack = directoryAttribute.DeployPackage[pdfGraphicsState.FontDictionary];
						if (directoryAttribute.BatchBuildImage.EnableExtendedInformation)
						{
							List<PdfTextGlyph> glyphs = new List<PdfTextGlyph>();
							// offset accumulates every number seen so far, in thousandths of a
							// text unit, and each glyph's first corner X is set to it;
							// PublishOutline subtracts it from the pen position. pendingAdjustment
							// holds only the numbers after the last string. Example: [(AB) -250
							// (C) 120] gives A and B offset 0 and C offset -250, which places C
							// 250 units further right, and leaves 120 pending.
							double offset = 0.0;
							double pendingAdjustment = 0.0;
							for (int j = 0; j < pdfCosArray2.Length; j++)
							{
								PdfCosString pdfCosString4 = pdfCosArray2[j] as PdfCosString;
								if (pdfCosString4 != null)
								{
									List<PdfTextGlyph> stringGlyphs = templateStack.OrderPane(pdfCosString4.BinaryValue);
									for (int k = 0; k < stringGlyphs.Count; k++)
									{
										stringGlyphs[k].GlyphCorners[0].X = offset;
									}
									// Each string clears the pending amount, because only numbers
									// after the last string are left for the line-matrix update
									// below.
									pendingAdjustment = 0.0;
									glyphs.AddRange(stringGlyphs);
								}
								else
								{
									PdfCosNumber pdfCosNumber = pdfCosArray2[j] as PdfCosNumber;
									if (pdfCosNumber != null)
									{
										offset += pdfCosNumber.Value;
										pendingAdjustment += pdfCosNumber.Value;
									}
								}
							}
							// The vertical scale of CTM times Tm turns the font size into the
							// effective size passed to DeleteVector.
							PdfMatrix pdfMatrix2 = new PdfMatrix(pdfGraphicsState.CTM);
							pdfMatrix2.Multiply(pdfGraphicsState.Tm);
							double scaleX;
							double scaleY;
							pdfMatrix2.GetScaleFactor(out scaleX, out scaleY);
							PdfTextFragment pdfTextFragment = new PdfTextFragment(this.contentStreamContainer);
							pdfTextFragment.FontSize = pdfGraphicsState.FontSize;
							pdfTextFragment.PostScriptFontName = pdfGraphicsState.FreeView();
							pdfTextFragment.ViewActivator = pdfGraphicsState.FontDictionary;
							pdfTextFragment.Glyphs = new PdfTextGlyphCollection(glyphs);
							pdfTextFragment.MarkedContentIdentifier = this.markedContentId;
							// The fragment is added before layout, so it is kept even when no
							// metrics exist for the font. ExitImage runs before the glyph boxes
							// are computed.
							this.parentName.Add(pdfTextFragment);
							this.ExitImage(pdfTextFragment, pdfGraphicsState);
							if (directoryAttribute.ReplaceEditor.ContainsKey(pdfGraphicsState.FontDictionary))
							{
								PdfFontMetrics pdfFontMetrics3 = directoryAttribute.ReplaceEditor[pdfGraphicsState.FontDictionary];
								double spaceWidth = pdfFontMetrics3.SpaceWidth;
								// A zero space width from the metrics falls back to 128, which is
								// the gap threshold PublishOutline uses when inserting spaces.
								if (spaceWidth == 0.0)
								{
									spaceWidth = 128.0;
								}
								pdfTextFragment.DeleteVector(pdfGraphicsState.FontSize * scaleY, spaceWidth);
								this.PublishOutline(pdfTextFragment, pdfGraphicsState, pdfFontMetrics3, spaceWidth, directoryAttribute.BatchBuildImage);
							}
							// Trailing TJ numbers move the line matrix after PublishOutline has
							// advanced it past the glyphs; with 120 pending and size 10 the shift
							// is -1.2 along x. This shift happens even when no metrics were found.
							if (pendingAdjustment != 0.0)
							{
								pdfGraphicsState.Tlm.Translate(-pendingAdjustment * pdfGraphicsState.FontSize / 1000.0, 0.0);
							}
							// A pending /Span ActualText replaces the fragment's text, and the
							// glyph's text too when there is exactly one glyph. It is then
							// cleared, so it applies to one text operator only.
							if (directoryAttribute.BatchBuildImage.UseActualTextIfAvailable && this.actualText != null)
							{
								pdfTextFragment.Text = this.actualText;
								if (pdfTextFragment.Glyphs.Count == 1)
								{
									pdfTextFragment.Glyphs[0].Text = this.actualText;
								}
								this.actualText = null;
							}
						}
						else if (directoryAttribute.BatchBuildImage.UseActualTextIfAvailable && this.actualText != null)
						{
							this.wrapperInstance.Add(this.actualText);
							this.actualText = null;
						}
						else
						{
							// Numeric adjustments are ignored here, and the decoded strings are
							// concatenated without inferring any spaces.
							StringBuilder stringBuilder = new StringBuilder();
							for (int l = 0; l < pdfCosArray2.Length; l++)
							{
								PdfCosString pdfCosString5 = pdfCosArray2[l] as PdfCosString;
								if (pdfCosString5 != null)
								{
									string value = templateStack.CloseConfig(pdfCosString5.BinaryValue);
									stringBuilder.Append(value);
								}
							}
							this.wrapperInstance.Add(stringBuilder.ToString());
						}
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
			{
				// For BDC, a /Span tag with a property dictionary supplies ActualText. An /MCID
				// becomes the active id only when none is active, so an enclosing id takes
				// precedence over nested ones.
				bool isSpan = false;
				if (objectOperands.Count > 0)
				{
					PdfCosName pdfCosName3 = objectOperands[0] as PdfCosName;
					if (pdfCosName3 != null)
					{
						isSpan = (pdfCosName3.Value == "/Span");
					}
				}
				if (objectOperands.Count > 1)
				{
					PdfCosDictionary pdfCosDictionary2 = objectOperands[1] as PdfCosDictionary;
					if (pdfCosDictionary2 != null)
					{
						int mcid = pdfCosDictionary2.UncheckCondition(PdfNames.MCID, -1);
						if (mcid != -1 && this.markedContentId == -1)
						{
							this.markedContentId = mcid;
						}
						if (isSpan)
						{
							this.actualText = pdfCosDictionary2.GetKeyValueAsString(PdfNames.ActualText, null);
						}
					}
				}
				// Depth is counted only while an id is active, so BDCs outside any tagged content
				// are not counted.
				if (this.markedContentId != -1)
				{
					this.markedContentDepth++;
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
			{
				// BMC is counted only inside an active tagged section; counting it keeps its
				// matching EMC from closing the outer section early.
				if (this.markedContentDepth > 0)
				{
					this.markedContentDepth++;
				}
			}
			else if (op == PdfContentStreamOperatorType.EndMarkedContent)
			{
				// EMC closes one level, and at depth 0 the id returns to -1. Example: BDC with
				// MCID 3 gives depth 1, BMC gives 2, the first EMC gives 1 and keeps id 3, and the
				// second EMC gives 0 and id -1.
				if (this.markedContentDepth > 0)
				{
					this.markedContentDepth--;
				}
				if (this.markedContentDepth == 0)
				{
					this.markedContentId = -1;
				}
			}
			else if (directoryAttribute.BatchBuildImage.EnableExtendedInformation)
			{
				if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
				{
					this.HandleConcatenateMatrix(pdfGraphicsState, doubleOperands);
				}
				else if (op == PdfContentStreamOperatorType.BeginText)
				{
					this.HandleBeginText(pdfGraphicsState);
				}
				else if (op == PdfContentStreamOperatorType.SetTextMatrix)
				{
					this.HandleSetTextMatrix(pdfGraphicsState, doubleOperands);
				}
				else if (op == PdfContentStreamOperatorType.MoveTextPosition)
				{
					this.HandleMoveTextPosition(pdfGraphicsState, doubleOperands);
				}
				else if (op == PdfContentStreamOperatorType.MoveTextPositionSetLeading)
				{
					this.HandleMoveTextPositionSetLeading(pdfGraphicsState, doubleOperands);
				}
				else if (op == PdfContentStreamOperatorType.MoveStartNextTextLine)
				{
					this.HandleMoveStartNextTextLine(pdfGraphicsState);
				}
				else if (op == PdfContentStreamOperatorType.SetCharacterSpacing)
				{
					this.HandleSetCharacterSpacing(pdfGraphicsState, doubleOperands);
				}
				else if (op == PdfContentStreamOperatorType.SetWordSpacing)
				{
					this.HandleSetWordSpacing(pdfGraphicsState, doubleOperands);
				}
				else if (op == PdfContentStreamOperatorType.SetTextHorizontalScaling)
				{
					this.HandleSetTextHorizontalScaling(pdfGraphicsState, doubleOperands);
				}
				else if (op == PdfContentStreamOperatorType.SetTextLeading)
				{
					this.HandleSetTextLeading(pdfGraphicsState, doubleOperands);
				}
				else if (op == PdfContentStreamOperatorType.SetTextRendering)
				{
					this.HandleSetTextRendering(pdfGraphicsState, doubleOperands);
				}
				else if (op == PdfContentStreamOperatorType.SetTextRise)
				{
					this.HandleSetTextRise(pdfGraphicsState, doubleOperands);
				}
			}
			// Recorded for every handled operator except those that end in an early return.
			this.lastOperator = op;
		}

		/// <summary>
		/// Decodes one string with the current font and emits either a positioned fragment or a
		/// plain string. Nothing is emitted when there is no font dictionary or no TemplateStack
		/// cached for it by Tf, and in that case a pending ActualText stays for the next text
		/// operator.
		/// </summary>
		protected internal virtual void CheckAssistant(PdfGraphicsState state, DirectoryAttribute extractionContext, PdfCosString text, PdfContentStreamOperatorType op, int mcid)
		{
			byte[] binaryValue = text.BinaryValue;
			if (state.FontDictionary != null)
			{
				if (extractionContext.DeployPackage.ContainsKey(state.FontDictionary))
				{
					TemplateStack templateStack = extractionContext.DeployPackage[state.FontDictionary];
					if (extractionContext.BatchBuildImage.EnableExtendedInformation)
					{
						// Follows the same layout steps as the TJ branch of HandleOperator, but
						// without per-glyph adjustments.
						List<PdfTextGlyph> glyphs = templateStack.OrderPane(binaryValue);
						PdfMatrix pdfMatrix = new PdfMatrix(state.CTM);
						pdfMatrix.Multiply(state.Tm);
						double scaleX;
						double scaleY;
						pdfMatrix.GetScaleFactor(out scaleX, out scaleY);
						PdfTextFragment pdfTextFragment = new PdfTextFragment(this.contentStreamContainer);
						pdfTextFragment.FontSize = state.FontSize;
						pdfTextFragment.PostScriptFontName = state.FreeView();
						pdfTextFragment.ViewActivator = state.FontDictionary;
						pdfTextFragment.Glyphs = new PdfTextGlyphCollection(glyphs);
						pdfTextFragment.MarkedContentIdentifier = mcid;
						this.parentName.Add(pdfTextFragment);
						this.ExitImage(pdfTextFragment, state);
						if (extractionContext.ReplaceEditor.ContainsKey(state.FontDictionary))
						{
							PdfFontMetrics pdfFontMetrics = extractionContext.ReplaceEditor[state.FontDictionary];
							double spaceWidth = pdfFontMetrics.SpaceWidth;
							// Invisible text, render mode NoFillNoStrokeText, also uses the 128
							// threshold instead of the font's space width.
							if (spaceWidth == 0.0 || state.TextRenderingMode == PdfTextRenderingMode.NoFillNoStrokeText)
							{
								spaceWidth = 128.0;
							}
							pdfTextFragment.DeleteVector(state.FontSize * scaleY, spaceWidth);
							this.PublishOutline(pdfTextFragment, state, pdfFontMetrics, spaceWidth, extractionContext.BatchBuildImage);
						}
						if (extractionContext.BatchBuildImage.UseActualTextIfAvailable && this.actualText != null)
						{
							pdfTextFragment.Text = this.actualText;
							if (pdfTextFragment.Glyphs.Count == 1)
							{
								pdfTextFragment.Glyphs[0].Text = this.actualText;
							}
							this.actualText = null;
							return;
						}
					}
					else
					{
						// In plain mode, ActualText replaces the decoded string and is then
						// cleared.
						if (extractionContext.BatchBuildImage.UseActualTextIfAvailable && this.actualText != null)
						{
							this.wrapperInstance.Add(this.actualText);
							this.actualText = null;
							return;
						}
						string value = templateStack.CloseConfig(binaryValue);
						this.wrapperInstance.Add(value);
					}
				}
			}
		}

		/// <summary>
		/// Hook called with each new fragment and its state, after the fragment is added to the
		/// list and before PublishOutline fills in glyph boxes. It is empty here, so subclasses may
		/// override it.
		/// </summary>
		protected virtual void ExitImage(PdfTextFragment fragment, PdfGraphicsState state)
		{
		}

		/// <summary>
		/// Computes each glyph's device-space box and the fragment's text, then moves the text line
		/// matrix past the string. Metrics are in thousandths of the font size, and positions holds
		/// a start and an advance per glyph in those units for the advance, the area filter and
		/// space detection.
		/// </summary>
		protected void PublishOutline(PdfTextFragment fragment, PdfGraphicsState state, PdfFontMetrics metrics, double spaceThreshold, PdfTextExtractionContext options)
		{
			fragment.FontMetrics = metrics;
			PdfTextGlyphCollection glyphs = fragment.Glyphs;
			double horizontalPosition = 0.0;
			double verticalPosition = 0.0;
			double advance = 0.0;
			// Ascent defaults to 750 when the metric is 1 or less. A positive cap height then
			// keeps it between the cap height and twice that value; for example, Ascent 1500 with
			// CapHeight 700 exceeds 1400 and becomes 840.
			double ascent = (metrics.Ascent > 1.0) ? metrics.Ascent : 750.0;
			if (metrics.CapHeight > 0.0)
			{
				if (ascent < metrics.CapHeight)
				{
					ascent = metrics.CapHeight;
				}
				if (ascent > 2.0 * metrics.CapHeight)
				{
					ascent = metrics.CapHeight * 1.2;
				}
			}
			// Descent must be negative. Otherwise, or when it is deeper than the ascent, it
			// becomes 15% of the ascent below the baseline, for example -112.5 for an ascent of
			// 750.
			double descent = (metrics.Descent < 0.0) ? metrics.Descent : (-0.15 * ascent);
			if (descent < -ascent)
			{
				descent = -0.15 * ascent;
			}
			// Converts thousandths to text units; size 12 gives 0.012 per unit.
			double scale = state.FontSize / 1000.0;
			double[] positions = new double[glyphs.Count * 2];
			// Boxes are mapped by CTM times the text line matrix shifted by the rise. Each glyph's
			// offset along the line comes from the loop, not from the matrix.
			PdfMatrix pdfMatrix = new PdfMatrix(state.CTM);
			pdfMatrix.Multiply(state.Tlm);
			pdfMatrix.Translate(0.0, state.TextRise);
			bool isVertical = metrics.DeployPackage;
			fragment.DeployPackage = isVertical;
			double previousX = 0.0;
			// Character spacing is converted from text units to thousandths: Tc 0.5 at size 10
			// adds 50 after each glyph. A zero font size gives no spacing.
			double charSpacing = (state.FontSize != 0.0) ? (state.CharacterSpacing * 1000.0 / state.FontSize) : 0.0;
			for (int i = 0; i < glyphs.Count; i++)
			{
				PdfPoint[] glyphCorners = glyphs[i].GlyphCorners;
				PdfPoint[] typographicGlyphCorners = glyphs[i].TypographicGlyphCorners;
				if (!isVertical)
				{
					advance = metrics.ReplaceEditor(glyphs[i].UnregisterNetwork);
					// Word spacing is added only to a code-32 glyph whose text is a single space,
					// converted to thousandths in the same way as charSpacing.
					if (glyphs[i].UnregisterNetwork == 32 && glyphs[i].Text == " " && state.FontSize != 0.0)
					{
						advance += state.WordSpacing * 1000.0 / state.FontSize;
					}
					// On entry, the glyph's first corner X holds its TJ offset. The start is the
					// pen position minus that offset, and the corner is then overwritten with the
					// scaled start.
					positions[2 * i] = horizontalPosition - glyphCorners[0].X;
					positions[2 * i + 1] = advance;
					glyphCorners[0].X = (horizontalPosition - glyphCorners[0].X) * scale * state.HorizontalScaling;
					glyphCorners[0].Y = 0.0;
					glyphCorners[1].X = glyphCorners[0].X + advance * scale * state.HorizontalScaling;
					glyphCorners[1].Y = 0.0;
					glyphCorners[2].X = glyphCorners[1].X;
					glyphCorners[2].Y = ascent * scale;
					glyphCorners[3].X = glyphCorners[0].X;
					glyphCorners[3].Y = ascent * scale;
					typographicGlyphCorners[0].X = glyphCorners[0].X;
					typographicGlyphCorners[0].Y = descent * scale;
					typographicGlyphCorners[1].X = glyphCorners[1].X;
					typographicGlyphCorners[1].Y = descent * scale;
					typographicGlyphCorners[2].X = typographicGlyphCorners[1].X;
					typographicGlyphCorners[2].Y = ascent * scale;
					typographicGlyphCorners[3].X = typographicGlyphCorners[0].X;
					typographicGlyphCorners[3].Y = ascent * scale;
					// The pen moves by the advance plus character spacing. The TJ offset is not
					// added here because each glyph already carries its cumulative offset.
					horizontalPosition = horizontalPosition + advance + charSpacing;
				}
				else
				{
					// For vertical writing, the three values from ResolveIcon place the box. The
					// box is twice the second value wide and centred on x = 0, and the pen moves
					// by the first value (or by minus the third when the first is 0) plus
					// character spacing. Stored starts are 0.
					double[] verticalMetrics = metrics.ResolveIcon(glyphs[i].UnregisterNetwork);
					advance = verticalMetrics[1] * 2.0;
					positions[2 * i] = 0.0;
					positions[2 * i + 1] = advance;
					// previousX keeps this glyph's TJ offset. After the loop it holds the last
					// glyph's offset, which is subtracted again when the line matrix is advanced.
					previousX = glyphCorners[0].X;
					glyphCorners[0].X = -verticalMetrics[1] * scale * state.HorizontalScaling;
					glyphCorners[0].Y = (-verticalMetrics[2] + verticalPosition - previousX) * scale;
					glyphCorners[1].X = glyphCorners[0].X + advance * scale * state.HorizontalScaling;
					glyphCorners[1].Y = glyphCorners[0].Y;
					glyphCorners[2].X = glyphCorners[1].X;
					glyphCorners[2].Y = glyphCorners[1].Y + verticalMetrics[2] * scale;
					glyphCorners[3].X = glyphCorners[0].X;
					glyphCorners[3].Y = glyphCorners[0].Y + verticalMetrics[2] * scale;
					typographicGlyphCorners[0].X = glyphCorners[0].X;
					typographicGlyphCorners[0].Y = glyphCorners[0].Y + (verticalMetrics[0] + verticalMetrics[2]) * scale;
					typographicGlyphCorners[1].X = glyphCorners[1].X;
					typographicGlyphCorners[1].Y = glyphCorners[0].Y + (verticalMetrics[0] + verticalMetrics[2]) * scale;
					typographicGlyphCorners[2].X = typographicGlyphCorners[1].X;
					typographicGlyphCorners[2].Y = glyphCorners[2].Y;
					typographicGlyphCorners[3].X = typographicGlyphCorners[0].X;
					typographicGlyphCorners[3].Y = glyphCorners[3].Y;
					double verticalAdvance = verticalMetrics[0];
					if (verticalAdvance == 0.0)
					{
						verticalAdvance = -verticalMetrics[2];
					}
					verticalPosition = verticalPosition + verticalAdvance + charSpacing;
				}
				// Transforming in place leaves the corners in device space, which the area filter
				// and InsertSpaceGlyph read.
				pdfMatrix.TransformPoints(glyphCorners);
				pdfMatrix.TransformPoints(typographicGlyphCorners);
			}
			double totalAdvance = 0.0;
			if (glyphs.Count > 0)
			{
				// The string's extent is the last start plus its advance, so trailing character
				// spacing is not included. Widths 500 and 600 at size 12 with no spacing give
				// 1100, a shift of 13.2 when horizontal scaling is 1.
				totalAdvance = positions[positions.Length - 2] + positions[positions.Length - 1];
			}
			// The line matrix is advanced before filtering, so glyphs dropped by the area still
			// move the pen for later text.
			if (isVertical)
			{
				state.Tlm.Translate(0.0, (verticalPosition - previousX) * scale);
			}
			else
			{
				state.Tlm.Translate(totalAdvance * scale * state.HorizontalScaling, 0.0);
			}
			// When the options define an area, glyphs outside it are dropped and positions shrinks
			// to match. This keeps glyphs and pairs aligned for the loop below.
			if (options != null)
			{
				PdfStandardRectangle area = options.CleanAspect;
				if (area != null)
				{
					positions = this.FilterGlyphsInArea(glyphs, area, options.IncludePartialMatches, positions);
				}
			}
			StringBuilder stringBuilder = new StringBuilder();
			List<int> spaceIndices = new List<int>();
			for (int j = 0; j < positions.Length; j += 2)
			{
				// A space is added when the gap from the previous glyph's end to this glyph's
				// start reaches the threshold and neither glyph is already a space. With threshold
				// 250, an end at 500 and a start at 800 give a gap of 300, so a space is added. In
				// vertical text every start is 0, so the gap is the negated previous advance.
				if (j != 0 && positions[j] - (positions[j - 2] + positions[j - 1]) >= spaceThreshold)
				{
					if (glyphs[j / 2].Text != " ")
					{
						if (glyphs[(j - 2) / 2].Text != " ")
						{
							stringBuilder.Append(" ");
							spaceIndices.Add(j / 2);
						}
					}
				}
				stringBuilder.Append(glyphs[j / 2].Text);
			}
			// Each insertion shifts later glyphs by one, so the k-th recorded index is offset by
			// k; recorded indices 2 and 5 become insertions at 2 and 6.
			for (int k = 0; k < spaceIndices.Count; k++)
			{
				this.InsertSpaceGlyph(glyphs, spaceIndices[k] + k);
			}
			fragment.Text = stringBuilder.ToString();
		}

		/// <summary>
		/// Builds a synthetic space glyph that fills the gap before glyphs[index]. For both boxes,
		/// it spans from the previous glyph's right edge (corners 1 and 2) to this glyph's left
		/// edge (corners 0 and 3), in device space. At index 0 the gap starts at x = 0.
		/// </summary>
		private void InsertSpaceGlyph(PdfTextGlyphCollection glyphs, int index)
		{
			PdfTextGlyph spaceGlyph = new PdfTextGlyph();
			spaceGlyph.FormatDomain = true;
			spaceGlyph.Text = " ";
			spaceGlyph.UnregisterNetwork = 0;
			spaceGlyph.CopyDeployment = 1;
			spaceGlyph.GlyphCorners = new PdfPoint[] {
				new PdfPoint(),
				new PdfPoint(),
				new PdfPoint(),
				new PdfPoint()
			};
			if (index == 0)
			{
				spaceGlyph.GlyphCorners[0].X = 0.0;
				spaceGlyph.GlyphCorners[0].Y = glyphs[0].GlyphCorners[0].Y;
				spaceGlyph.GlyphCorners[1].X = glyphs[0].GlyphCorners[0].X;
				spaceGlyph.GlyphCorners[1].Y = glyphs[0].GlyphCorners[0].Y;
				spaceGlyph.GlyphCorners[2].X = glyphs[0].GlyphCorners[3].X;
				spaceGlyph.GlyphCorners[2].Y = glyphs[0].GlyphCorners[3].Y;
				spaceGlyph.GlyphCorners[3].X = 0.0;
				spaceGlyph.GlyphCorners[3].Y = glyphs[0].GlyphCorners[3].Y;
				spaceGlyph.TypographicGlyphCorners[0].X = 0.0;
				spaceGlyph.TypographicGlyphCorners[0].Y = glyphs[0].TypographicGlyphCorners[0].Y;
				spaceGlyph.TypographicGlyphCorners[1].X = glyphs[0].TypographicGlyphCorners[0].X;
				spaceGlyph.TypographicGlyphCorners[1].Y = glyphs[0].TypographicGlyphCorners[0].Y;
				spaceGlyph.TypographicGlyphCorners[2].X = glyphs[0].TypographicGlyphCorners[3].X;
				spaceGlyph.TypographicGlyphCorners[2].Y = glyphs[0].TypographicGlyphCorners[3].Y;
				spaceGlyph.TypographicGlyphCorners[3].X = 0.0;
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
			// SaveAddin receives the target index, and PublishOutline's index arithmetic treats
			// this as inserting before the glyph currently at that index.
			glyphs.SaveAddin(index, spaceGlyph);
		}

		/// <summary>
		/// Keeps a glyph when all four corners lie in the area, or when any corner does and partial
		/// matches are included; in that case counting stops at the first inside corner. Returns
		/// the kept start and advance pairs in their original order.
		/// </summary>
		private double[] FilterGlyphsInArea(PdfTextGlyphCollection glyphs, PdfStandardRectangle area, bool includePartial, double[] positions)
		{
			int cornersInside = 0;
			List<double> kept = new List<double>(positions.Length);
			// Walks backwards so that handing glyph i to JoinDeployment cannot shift the indices
			// still to be visited. Kept pairs are inserted at the front, which restores forward
			// order.
			for (int i = glyphs.Count - 1; i >= 0; i--)
			{
				cornersInside = 0;
				for (int j = 0; j < glyphs[i].GlyphCorners.Length; j++)
				{
					if (area.IsPointInRectangle(glyphs[i].GlyphCorners[j]))
					{
						cornersInside++;
						if (includePartial)
						{
							break;
						}
					}
				}
				if (cornersInside == 4 || (cornersInside > 0 && includePartial))
				{
					kept.Insert(0, positions[2 * i]);
					kept.Insert(1, positions[2 * i + 1]);
				}
				else
				{
					glyphs.JoinDeployment(i);
				}
			}
			positions = kept.ToArray();
			// Starts are rebased so the first kept glyph begins at 0, and the gaps between glyphs
			// are unchanged. For example, starts 500 and 1100 become 0 and 600.
			if (positions.Length != 0)
			{
				double origin = positions[0];
				for (int i = 0; i < positions.Length; i += 2)
				{
					positions[i] -= origin;
				}
			}
			return positions;
		}

		protected List<PdfTextFragment> parentName;

		protected List<string> wrapperInstance;

		/// <summary>
		/// ActualText from the last /Span BDC; the next text operator that emits output applies it
		/// and clears it.
		/// </summary>
		private string actualText;

		/// <summary>
		/// Operator from the previous HandleOperator call; it starts as Stroke.
		/// </summary>
		private PdfContentStreamOperatorType lastOperator;

		/// <summary>
		/// Marked-content id given to each new fragment, or -1 when none is active.
		/// </summary>
		private int markedContentId;

		/// <summary>
		/// Nesting level of marked content under the active id; when EMC leaves it at 0, the id is
		/// cleared.
		/// </summary>
		private int markedContentDepth;
	}
}
