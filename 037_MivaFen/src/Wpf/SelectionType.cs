/*
 * Turns a PDF content stream into extracted text: each operator passes through HandleOperator,
 * which keeps a graphics-state stack, the current font and a marked-content id. Text-showing
 * operators become either positioned PdfTextFragment objects in session or plain strings in
 * optionsAvailable, depending on the context's EnableExtendedInformation flag. Form XObjects are
 * parsed by a nested CommandTree whose results are appended here, so output keeps stream order.
 * For positioned text, FormatPath computes each glyph's box, advances the line matrix, filters
 * glyphs against an optional rectangle and inserts separator glyphs where gaps are wide.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;

namespace MivaFen.Wpf
{
	/// <summary>
	/// Output goes to one of two lists, chosen per operator by
	/// RegisterPackage.EnableExtendedInformation on the shared EmulatorInvoker context.
	/// </summary>
	internal class SelectionType : PdfContentParser
	{
		/// <summary>
		/// Positioned fragments, in order of the text-showing operators, including fragments merged
		/// from nested form XObjects.
		/// </summary>
		protected List<PdfTextFragment> session = new List<PdfTextFragment>();
		/// <summary>
		/// Plain decoded strings, filled when extended information is off.
		/// </summary>
		protected List<string> optionsAvailable = new List<string>();
		/// <summary>
		/// ActualText from the latest property list whose tag matched; the next text-showing
		/// operator that uses it sets it to null, so it applies to one fragment or string only.
		/// </summary>
		private string generatorEnabled;
		private PdfContentStreamOperatorType generatorCollection = PdfContentStreamOperatorType.Stroke;
	    /// <summary>
	    /// Marked-content id stamped on new fragments; -1 means none is active.
	    /// </summary>
	    private int currentFont = -1;
		/// <summary>
		/// Nesting depth of marked-content sections counted while an id is active; when it falls
		/// back to 0 the id is reset to -1.
		/// </summary>
		private int rootWindow;

		public SelectionType(byte[] queryToken)
			: base(null, queryToken)
		{
		}

		/// <summary>
		/// A nested parser for a form XObject inherits the caller's id; starting the depth at 1
		/// keeps that id through balanced BDC/EMC pairs inside the form, while one unmatched EMC
		/// would clear it.
		/// </summary>
		internal SelectionType(PdfContentStreamContainer queryToken, PdfGraphicsState dataInitialized, int currentNames, byte[] nextTimer)
			: base(queryToken, dataInitialized, nextTimer)
		{
		    currentFont = currentNames;
		    rootWindow = currentNames != -1 ? 1 : 0;
		}

		internal List<PdfTextFragment> CopyPage
		{
            get { return session; }
		}

		internal List<string> AddAssembly
		{
            get { return optionsAvailable; }
		}

		/// <summary>
		/// Sets the id directly without touching the depth counter.
		/// </summary>
		internal void ReplaceQueue(int queryToken)
		{
		    currentFont = queryToken;
		}

		/// <summary>
		/// Fragments created afterwards are built with this container.
		/// </summary>
		internal void GenerateFunction(PdfContentStreamContainer queryToken)
		{
		    contentStreamContainer = queryToken;
		}

		/// <summary>
		/// Dispatches one operator; operators rejected by IsValidOperator change no state at all.
		/// </summary>
		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
		{
			if (!IsValidOperator(op, doubleOperands, objectOperands))
			{
				return;
			}

			var emulatorInvoker = context as EmulatorInvoker;
			// gs is the top of the stack and most handlers change it in place, so the q/Q pair
			// below decides how long a change lasts.
			var gs = graphicsState.Peek();
			if (op == PdfContentStreamOperatorType.SaveGraphicsState)
			{
				// Pushing a copy lets a later Q throw away every change made after this q.
				var newGS = new PdfGraphicsState();
				newGS.UpdateFromGraphicsState(gs);
				graphicsState.Push(newGS);
			}
			else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
			{
				// The bottom state is never popped, so Peek always has a state even after an
				// unmatched Q.
				if (graphicsState.Count > 1)
				{
					var poppedGS = graphicsState.Pop();
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginImage)
			{
				HandleInlineImage(new PdfContentStreamContainer(emulatorInvoker.ConnectFile as PdfCosDictionaryContainer), null, false, null);
			}
			else if (op == PdfContentStreamOperatorType.DisplayXObject)
			{
				emulatorInvoker = context as EmulatorInvoker;
				var resources = emulatorInvoker.ConnectFile;
				var name = objectOperands[0] as PdfCosName;

				// Resolves the XObject operand by name in the current resources; a missing or
				// non-stream entry yields null and the operator is ignored.
				var formXObject = PdfContentStreamContainer.RebuildBitmap(resources, PdfNames.XObject, name) as PdfCosStream;
				if (formXObject != null)
				{
					// Only a stream whose FreeOutline lookup (default empty) equals the second
					// DeleteMenu value is parsed; any other XObject is skipped.
					if (formXObject.FreeOutline(ActivityToken.DeleteMenu(510), "") == ActivityToken.DeleteMenu(14486))
					{
						// A form Matrix is multiplied into the CTM of the state returned by
						// Create, and that state is what the nested parser starts from.
						var matrix = formXObject[PdfNames.Matrix] as PdfCosArray;
						if (matrix != null)
						{
							var pdfMatrix = new PdfMatrix(matrix.CloseXmlFile());
							gs = PdfGraphicsState.Create(gs);
							gs.CTM.Multiply(pdfMatrix);
						}

						// The Parent link and ConnectFile are switched to the form before parsing
						// so the form's resource lookups succeed, and both are restored right
						// after; restoring before ParseContent would make the form resolve names
						// against the page.
						var contentParser = new CommandTree(new PdfFormXObject(formXObject), gs, currentFont, workBuffer);
						formXObject[PdfNames.Parent] = resources;
						emulatorInvoker.ConnectFile = formXObject;
						contentParser.Context = emulatorInvoker;
						contentParser.ParseContent(formXObject.DecodedStream, true, true);
						formXObject[PdfNames.Parent] = null;
						emulatorInvoker.ConnectFile = resources;
                        // Nested results are appended after everything already collected, keeping
                        // document order.
                        if (emulatorInvoker.RegisterPackage.EnableExtendedInformation)
						{
							for (var i = 0; i < contentParser.CopyPage.Count; i++)
							{
								session.Add(contentParser.CopyPage[i]);
							}
						}
						else
						{
							optionsAvailable.AddRange(contentParser.AddAssembly);
						}
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.SetTextFontAndSize)
			{
				emulatorInvoker = context as EmulatorInvoker;

				// Tf carries the name first and the size second.
				gs.FontSize = doubleOperands[1];

				var name = objectOperands[0] as PdfCosName;
				// A missing name leaves an empty id rather than null.
				gs.FontDictionaryID = (name != null) ? name.Value : "";

				gs.FontDictionary = PdfContentStreamContainer.RebuildBitmap(emulatorInvoker.ConnectFile, PdfNames.Font, name) as PdfCosDictionary;
				// When the resource lookup fails, a built-in dictionary is used so later text
				// operators still have a font to decode with.
				if (gs.FontDictionary == null)
				{
					// default embedded font

					gs.FontDictionary = new PdfCosDictionaryContainer();
					gs.FontDictionary[PdfNames.Type] = PdfNames.Font;
					gs.FontDictionary[PdfNames.Subtype] = PdfNames.Type1;
					gs.FontDictionary[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
					gs.FontDictionary[PdfNames.BaseFont] = new PdfCosName(ActivityToken.DeleteMenu(23476));
				}

				// Glyph providers are cached in the shared context per font dictionary, so
				// repeated Tf operators for the same font reuse one provider.
				if (!emulatorInvoker.DisconnectAspect.ContainsKey(gs.FontDictionary))
					emulatorInvoker.DisconnectAspect[gs.FontDictionary] = new ViewTable(gs.FontDictionary, emulatorInvoker.EditAssistant);

				if (emulatorInvoker.RegisterPackage.EnableExtendedInformation)
				{
					// A null metrics result is not stored, so it is retried at the next Tf for
					// that font; until then, fragments in that font get no boxes or text from
					// FormatPath.
					if (!emulatorInvoker.AttachQueue.ContainsKey(gs.FontDictionary))
					{
						var pdfFontMetrics = PdfFontMetrics.RemoveDevice(gs.FontDictionary, emulatorInvoker.DisconnectAspect[gs.FontDictionary].DeleteMenu);
						if (pdfFontMetrics != null)
							emulatorInvoker.AttachQueue[gs.FontDictionary] = pdfFontMetrics;
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.ShowText)
			{
				var operand = objectOperands[0] as PdfCosString;
				RebuildBuilder(gs, context as EmulatorInvoker, operand, op, currentFont);
			}
			else if (op == PdfContentStreamOperatorType.ShowText3)
			{
				// The ' operator moves to the next line before showing the string.
				HandleMoveStartNextTextLine(gs);
				var operand = objectOperands[0] as PdfCosString;
				RebuildBuilder(gs, context as EmulatorInvoker, operand, op, currentFont);
			}
			else if (op == PdfContentStreamOperatorType.ShowText4)
			{
				// The " operator takes word spacing and character spacing from its two numbers,
				// then behaves like '.
				gs.WordSpacing = doubleOperands[0];
				gs.CharacterSpacing = doubleOperands[1];

				HandleMoveStartNextTextLine(gs);
				var operand = objectOperands[0] as PdfCosString;
				RebuildBuilder(gs, context as EmulatorInvoker, operand, op, currentFont);
			}
			else if (op == PdfContentStreamOperatorType.ShowText2)
			{
				var operand = objectOperands[0] as PdfCosArray;

				emulatorInvoker = context as EmulatorInvoker;

				// Text is silently dropped when no font is set or no provider was cached for it.
				if (gs.FontDictionary != null)
				{
					if (emulatorInvoker.DisconnectAspect.ContainsKey(gs.FontDictionary))
					{
						var fontGlyphProvider = emulatorInvoker.DisconnectAspect[gs.FontDictionary];

						if (emulatorInvoker.RegisterPackage.EnableExtendedInformation)
						{
							var glyphs = new List<PdfTextGlyph>();
							double fontOffset = 0;
							double lastAdjustment = 0;
							for (int i = 0; i < operand.Length; i++)
							{
							    // Each string's glyphs get GlyphCorners[0].X set to the sum of the
							    // numbers seen so far; FormatPath subtracts it from the running
							    // advance. For [(A) 120 (B)] with A 600 units wide, B lands at 600
							    // - 120 = 480, so positive numbers pull glyphs left.
							    var tj_str = operand[i] as PdfCosString;
								if (tj_str != null)
								{
									var toAppend = fontGlyphProvider.FindCondition(tj_str.BinaryValue);
									for (int j = 0; j < toAppend.Count; j++)
									{
										toAppend[j].GlyphCorners[0].X = fontOffset;
									}
									// Reset after each string so that only numbers after the last
									// string remain.
									lastAdjustment = 0;
									glyphs.AddRange(toAppend);
								}
								else
								{
                                    var tj_adjustment = operand[i] as PdfCosNumber;
                                    if (tj_adjustment != null)
									{
										fontOffset += tj_adjustment.Value;
										lastAdjustment += tj_adjustment.Value;
									}
								}
							}

							// The Y scale of CTM × Tm converts the font size to device units for
							// the fragment.
							PdfMatrix t_r_m = new PdfMatrix(gs.CTM);
							t_r_m.Multiply(gs.Tm);

							var scaleFactor = t_r_m.GetScaleFactor();
							var fragment = new PdfTextFragment(contentStreamContainer) { FontSize = gs.FontSize, PostScriptFontName = gs.CloneNode(), AttachQueue = gs.FontDictionary, Glyphs = new PdfTextGlyphCollection(glyphs), MarkedContentIdentifier = currentFont };
							session.Add(fragment);

							ReduceNode(fragment, gs);
							if (emulatorInvoker.AttachQueue.ContainsKey(gs.FontDictionary))
							{
								var fontMetrics = emulatorInvoker.AttachQueue[gs.FontDictionary];
								double font_space_width = fontMetrics.SpaceWidth;
								// A zero space width, or invisible text, falls back to 128 glyph
								// units as the gap threshold.
								if (font_space_width == 0 || gs.TextRenderingMode == PdfTextRenderingMode.NoFillNoStrokeText)
									font_space_width = 128d;
								fragment.DisconnectAspect(gs.FontSize * scaleFactor.Y, font_space_width);
								FormatPath(fragment, gs, fontMetrics, font_space_width, emulatorInvoker.RegisterPackage);
							}

							// FormatPath advances Tlm only to the end of the last glyph, so
							// numbers after the last string are applied here: a trailing -250 at
							// size 10 moves Tlm by 2.5.
							if (lastAdjustment != 0)
								gs.Tlm.Translate(-lastAdjustment * gs.FontSize / 1000d, 0);

							// ActualText replaces the decoded fragment text; a lone glyph also
							// takes it, and the value is consumed.
							if (emulatorInvoker.RegisterPackage.UseActualTextIfAvailable && generatorEnabled != null)
							{
								fragment.Text = generatorEnabled;
								if (fragment.Glyphs.Count == 1)
									fragment.Glyphs[0].Text = generatorEnabled;
								generatorEnabled = null;
							}
						}
						else if (emulatorInvoker.RegisterPackage.UseActualTextIfAvailable && generatorEnabled != null)
						{
							optionsAvailable.Add(generatorEnabled);
							generatorEnabled = null;
						}
						else
						{
							// Only strings are decoded and joined; numeric adjustments are ignored
							// here.
							var stringBuilder = new StringBuilder();
							for (var i = 0; i < operand.Length; i++)
							{
							    var pdfCosString = operand[i] as PdfCosString;
							    if (pdfCosString != null)
							    {
							        var glyph = fontGlyphProvider.SaveQueue(pdfCosString.BinaryValue);
							        stringBuilder.Append(glyph);
							    }
							}
							optionsAvailable.Add(stringBuilder.ToString());
						}
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
			{
				// BDC: ActualText is read only when the tag equals the DeleteMenu value, and an
				// MCID is adopted only if no id is already active, so an outer id wins over nested
				// ones.
				bool actualText = false;
				if (objectOperands.Count > 0)
				{
					var tag = objectOperands[0] as PdfCosName;
					if (tag != null)
						actualText = tag.Value == ActivityToken.DeleteMenu(81321);
				}
				if (objectOperands.Count > 1)
				{
					var properties = objectOperands[1] as PdfCosDictionary;
					if (properties != null)
					{
						int MCID = properties.SelectRegistry(PdfNames.MCID, -1);
						if (MCID != -1)
						{
							if (currentFont == -1)
								currentFont = MCID;
						}
						if (actualText)
							generatorEnabled = properties.GetKeyValueAsString(PdfNames.ActualText, null);
					}
				}

				// Depth counts only while an id is active.
				if (currentFont != -1)
					rootWindow++;
			}
			else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
			{
				// BMC deepens only an active count, keeping each EMC paired with its opener.
				if (rootWindow > 0)
					rootWindow++;
			}
			else if (op == PdfContentStreamOperatorType.EndMarkedContent)
			{
				// Example: BDC with MCID 5 gives depth 1, BMC 2, EMC 1, EMC 0 and the id back to
				// -1.
				if (rootWindow > 0)
					rootWindow--;
				if (rootWindow == 0)
					currentFont = -1;
			}
			else if (emulatorInvoker.RegisterPackage.EnableExtendedInformation)
			{
				if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
				{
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
			generatorCollection = op;
		}

		/// <summary>
		/// Handles a single string for Tj, ' and "; MCID comes from the caller rather than the
		/// field.
		/// </summary>
		protected internal virtual void RebuildBuilder(PdfGraphicsState gs, EmulatorInvoker emulatorInvoker, PdfCosString operand, PdfContentStreamOperatorType opType, int MCID)
		{
			var data = operand.BinaryValue;
			if (gs.FontDictionary != null)
			{
				if (emulatorInvoker.DisconnectAspect.ContainsKey(gs.FontDictionary))
				{
					var fontGlyphProvider = emulatorInvoker.DisconnectAspect[gs.FontDictionary];
					if (emulatorInvoker.RegisterPackage.EnableExtendedInformation)
					{
						var glyphs = fontGlyphProvider.FindCondition(data);
						PdfMatrix t_r_m = new PdfMatrix(gs.CTM);
						t_r_m.Multiply(gs.Tm);
						var scaleFactor = t_r_m.GetScaleFactor();
						var fragment = new PdfTextFragment(contentStreamContainer) {FontSize = gs.FontSize, PostScriptFontName = gs.CloneNode(), AttachQueue = gs.FontDictionary, Glyphs = new PdfTextGlyphCollection(glyphs), MarkedContentIdentifier = MCID};
						session.Add(fragment);
						ReduceNode(fragment, gs);
						if (emulatorInvoker.AttachQueue.ContainsKey(gs.FontDictionary))
						{
							var pdfFontMetrics = emulatorInvoker.AttachQueue[gs.FontDictionary];
							double font_space_width = pdfFontMetrics.SpaceWidth;
							if (font_space_width == 0 || gs.TextRenderingMode == PdfTextRenderingMode.NoFillNoStrokeText)
								font_space_width = 128d;
							fragment.DisconnectAspect(gs.FontSize * scaleFactor.Y, font_space_width);
							FormatPath(fragment, gs, pdfFontMetrics, font_space_width, emulatorInvoker.RegisterPackage);
						}

						if (emulatorInvoker.RegisterPackage.UseActualTextIfAvailable && generatorEnabled != null)
						{
							fragment.Text = generatorEnabled;
							if (fragment.Glyphs.Count == 1)
								fragment.Glyphs[0].Text = generatorEnabled;
							generatorEnabled = null;
						}
					}
					else
					{
						// ActualText wins and decoding is skipped entirely.
						if (emulatorInvoker.RegisterPackage.UseActualTextIfAvailable && generatorEnabled != null)
						{
							optionsAvailable.Add(generatorEnabled);
							generatorEnabled = null;
							return;
						}
						var str = fontGlyphProvider.SaveQueue(data);
						optionsAvailable.Add(str);
					}
				}
			}
		}

		/// <summary>
		/// Hook run after the fragment is added but before FormatPath sets its boxes and text;
		/// empty here.
		/// </summary>
		protected virtual void ReduceNode(PdfTextFragment page, PdfGraphicsState gs)
		{
		}

		/// <summary>
		/// Lays out every glyph of a fragment in device space, advances gs.Tlm by the run's width,
		/// optionally drops glyphs outside a rectangle, then builds the text with separators
		/// inserted at wide gaps.
		/// </summary>
		protected void FormatPath(PdfTextFragment fragment, PdfGraphicsState gs, PdfFontMetrics fontMetrics, double DefaultSpaceWidth, PdfTextExtractionContext emulatorInvoker)
		{
			fragment.FontMetrics = fontMetrics;

			var glyphs = fragment.Glyphs;
			double charOffset = 0.0d, glyphOffset = 0.0d;
			double glyphWidth, glyphHeight;

			// The glyph rise is limited by the cap height when it is available.
			double glyphRiseMax = fontMetrics.Ascent > 1 ? fontMetrics.Ascent : 750;
			if (fontMetrics.CapHeight > 0)
			{
				if (glyphRiseMax < fontMetrics.CapHeight)
				    glyphRiseMax = fontMetrics.CapHeight;
				if (glyphRiseMax > 2 * fontMetrics.CapHeight)
					glyphRiseMax = fontMetrics.CapHeight * 1.2;
			}

			// With a rise of 700 and Descent -800, the descent is clamped to -105.
			double glyphDescentMin = fontMetrics.Descent < 0 ? fontMetrics.Descent : -0.15 * glyphRiseMax;
			if (glyphDescentMin < -glyphRiseMax)
				glyphDescentMin = -0.15 * glyphRiseMax;

			// Converts 1000-unit glyph space to text space: size 12 gives 0.012.
			double v_gs = gs.FontSize / 1000.0d;

			// adjust Dx and Dy, save to internal data structure
			var dAdDx_dAdDy = new double[glyphs.Count * 2];

			// Corners are computed relative to the line matrix, shifted by the text rise, then
			// mapped to device space.
			var m_pTLM = new PdfMatrix(gs.CTM);
			// taking into account matrix nesting and Text Rise
			m_pTLM.Multiply(gs.Tlm);
			m_pTLM.Translate(0, gs.TextRise);

			bool edit_assistant = fontMetrics.EditAssistant;
			fragment.EditAssistant = edit_assistant;

			double save_tM_gl0X = 0d;

			// Character spacing in glyph units: Tc 0.5 at size 10 gives 50, added after every
			// glyph.
			double d_add = gs.FontSize != 0.0d ? gs.CharacterSpacing * 1000d / gs.FontSize : 0.0d;

			for (var i = 0; i < glyphs.Count; i++)
			{
				var GlyphCorners = glyphs[i].GlyphCorners;
				var TypographicGlyphCorners = glyphs[i].TypographicGlyphCorners;
				// When EditAssistant is false glyphs advance along X with baseline Y 0; otherwise
				// they advance along Y using NavigateIcon.
				if (!edit_assistant)
				{
					// computing glyph width
					glyphWidth = fontMetrics.RegisterPackage(glyphs[i].ListVector);
					// Word spacing is added only to code 32 whose text equals the
					// DeleteMenu(17869) string.
					if (glyphs[i].ListVector == 32)
					{
			            if (glyphs[i].Text == ActivityToken.DeleteMenu(17869))
			            {
							glyphWidth += gs.WordSpacing * 1000d / gs.FontSize;
			            }
					}
					// glyph corners
					dAdDx_dAdDy[2 * i] = (charOffset - GlyphCorners[0].X);
					dAdDx_dAdDy[2 * i + 1] = glyphWidth;
					// 2D space transformation
					GlyphCorners[0].X = (charOffset - GlyphCorners[0].X) * v_gs * gs.HorizontalScaling;
					GlyphCorners[0].Y = 0;
					GlyphCorners[1].X = GlyphCorners[0].X + glyphWidth * v_gs * gs.HorizontalScaling;
					GlyphCorners[1].Y = 0;
					GlyphCorners[2].X = GlyphCorners[1].X;
					GlyphCorners[2].Y = glyphRiseMax * v_gs;
					GlyphCorners[3].X = GlyphCorners[0].X;
					GlyphCorners[3].Y = glyphRiseMax * v_gs;
					// typographic glyph corners
					TypographicGlyphCorners[0].X = GlyphCorners[0].X;
					TypographicGlyphCorners[0].Y = glyphDescentMin * v_gs;
					TypographicGlyphCorners[1].X = GlyphCorners[1].X;
					TypographicGlyphCorners[1].Y = glyphDescentMin * v_gs;
					TypographicGlyphCorners[2].X = TypographicGlyphCorners[1].X;
					TypographicGlyphCorners[2].Y = glyphRiseMax * v_gs;
					TypographicGlyphCorners[3].X = TypographicGlyphCorners[0].X;
					TypographicGlyphCorners[3].Y = glyphRiseMax * v_gs;
					charOffset = charOffset + glyphWidth + d_add;
				}
				else
				{
					// computing glyph height
					var glyphMetrics = fontMetrics.NavigateIcon(glyphs[i].ListVector);
					// The box spans -glyphMetrics[1] to +glyphMetrics[1] horizontally, so its
					// width is twice that value.
					glyphHeight = glyphMetrics[1] * 2;
					// glyph corners
					dAdDx_dAdDy[2 * i] = 0;
					dAdDx_dAdDy[2 * i + 1] = glyphHeight;
					// 2D space transformation
					save_tM_gl0X = GlyphCorners[0].X;
					GlyphCorners[0].X = (-glyphMetrics[1] * v_gs * gs.HorizontalScaling);
					GlyphCorners[0].Y = ((-glyphMetrics[2] + glyphOffset - save_tM_gl0X) * v_gs);
					GlyphCorners[1].X = GlyphCorners[0].X + glyphHeight * v_gs * gs.HorizontalScaling;
					GlyphCorners[1].Y = GlyphCorners[0].Y;
					GlyphCorners[2].X = GlyphCorners[1].X;
					GlyphCorners[2].Y = GlyphCorners[1].Y + glyphMetrics[2] * v_gs;
					GlyphCorners[3].X = GlyphCorners[0].X;
					GlyphCorners[3].Y = GlyphCorners[0].Y + glyphMetrics[2] * v_gs;
					// typographic glyph corners
					TypographicGlyphCorners[0].X = GlyphCorners[0].X;
					TypographicGlyphCorners[0].Y = GlyphCorners[0].Y + (glyphMetrics[0] + glyphMetrics[2]) * v_gs;
					TypographicGlyphCorners[1].X = GlyphCorners[1].X;
					TypographicGlyphCorners[1].Y = GlyphCorners[0].Y + (glyphMetrics[0] + glyphMetrics[2]) * v_gs;
					TypographicGlyphCorners[2].X = TypographicGlyphCorners[1].X;
					TypographicGlyphCorners[2].Y = GlyphCorners[2].Y;
					TypographicGlyphCorners[3].X = TypographicGlyphCorners[0].X;
					TypographicGlyphCorners[3].Y = GlyphCorners[3].Y;
					double local_DAx = glyphMetrics[0];
					// The advance is glyphMetrics[0], or -glyphMetrics[2] when that is zero, plus
					// character spacing.
					if (local_DAx == 0) local_DAx = -glyphMetrics[2];
					glyphOffset = glyphOffset + local_DAx + d_add;
				}

				// Points are transformed in place, so GlyphCorners hold device coordinates from
				// here on.
				m_pTLM.TransformPoints(GlyphCorners);
				m_pTLM.TransformPoints(TypographicGlyphCorners);
			}

			// update gs.Tlm
			double tM_x = 0d;
			// Last offset plus last advance: 1200 + 500 at size 10 and scaling 1 moves Tlm by 17;
			// an empty run does not move it.
			if (glyphs.Count > 0)
				tM_x = dAdDx_dAdDy[dAdDx_dAdDy.Length - 2] + dAdDx_dAdDy[dAdDx_dAdDy.Length - 1];
			gs.Tlm.Translate(tM_x * v_gs * gs.HorizontalScaling, 0);

			if (emulatorInvoker != null)
			{
				// Filtering happens after the Tlm advance, so dropped glyphs still count toward
				// the position of later text.
				if (emulatorInvoker.EnableFile != null)
				{
					dAdDx_dAdDy = ChangeDisk(glyphs, emulatorInvoker.EnableFile, emulatorInvoker.IncludePartialMatches, dAdDx_dAdDy);
				}
			}

			var builder = new StringBuilder();
			var spaceIndex = new List<int>();

			for (var i = 0; i < dAdDx_dAdDy.Length; i = i + 2)
			{
				// Gap is this offset minus the previous glyph's end; offsets 0 and 650 with width
				// 500 give 150, enough against 128. No separator is added next to a glyph whose
				// text already equals the DeleteMenu(17869) string.
				if (i != 0 && dAdDx_dAdDy[i] - (dAdDx_dAdDy[i - 2] + dAdDx_dAdDy[i - 1]) >= DefaultSpaceWidth)
				{
					if (glyphs[i / 2].Text != ActivityToken.DeleteMenu(17869))
					{
						if (glyphs[(i - 2) / 2].Text != ActivityToken.DeleteMenu(17869))
						{
							builder.Append(ActivityToken.DeleteMenu(17869));
							spaceIndex.Add(i / 2);
						}
					}
				}
				builder.Append(glyphs[i / 2].Text);
			}

			// Indices refer to the list before insertion; adding i accounts for glyphs already
			// inserted, so [2, 5] inserts at 2 and 6.
			for (var i = 0; i < spaceIndex.Count; i++)
			{
				UncheckAssembly(glyphs, spaceIndex[i] + i);
			}

			fragment.Text = builder.ToString();
		}

		/// <summary>
		/// Builds a separator glyph bridging the right edge of glyphs[index - 1] and the left edge
		/// of glyphs[index]; at index 0 it runs from X 0 to the first glyph.
		/// </summary>
		private void UncheckAssembly(PdfTextGlyphCollection glyphs, int index)
		{
			var space_glyph = new PdfTextGlyph();
			space_glyph.DetachTeltanex = true;
			space_glyph.Text = ActivityToken.DeleteMenu(17869);
			space_glyph.ListVector = 0;
			space_glyph.DeployCommand = 1;
			space_glyph.GlyphCorners = new[] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };
			if (index == 0)
			{
				space_glyph.GlyphCorners[0].X = 0;
				space_glyph.GlyphCorners[0].Y = glyphs[0].GlyphCorners[0].Y;

				space_glyph.GlyphCorners[1].X = glyphs[0].GlyphCorners[0].X;
				space_glyph.GlyphCorners[1].Y = glyphs[0].GlyphCorners[0].Y;

				space_glyph.GlyphCorners[2].X = glyphs[0].GlyphCorners[3].X;
				space_glyph.GlyphCorners[2].Y = glyphs[0].GlyphCorners[3].Y;

				space_glyph.GlyphCorners[3].X = 0;
				space_glyph.GlyphCorners[3].Y = glyphs[0].GlyphCorners[3].Y;


				space_glyph.TypographicGlyphCorners[0].X = 0;
				space_glyph.TypographicGlyphCorners[0].Y = glyphs[0].TypographicGlyphCorners[0].Y;

				space_glyph.TypographicGlyphCorners[1].X = glyphs[0].TypographicGlyphCorners[0].X;
				space_glyph.TypographicGlyphCorners[1].Y = glyphs[0].TypographicGlyphCorners[0].Y;

				space_glyph.TypographicGlyphCorners[2].X = glyphs[0].TypographicGlyphCorners[3].X;
				space_glyph.TypographicGlyphCorners[2].Y = glyphs[0].TypographicGlyphCorners[3].Y;

				space_glyph.TypographicGlyphCorners[3].X = 0;
				space_glyph.TypographicGlyphCorners[3].Y = glyphs[0].TypographicGlyphCorners[3].Y;
			}
			else
			{
				space_glyph.GlyphCorners[0].X = glyphs[index - 1].GlyphCorners[1].X;
				space_glyph.GlyphCorners[0].Y = glyphs[index - 1].GlyphCorners[1].Y;

				space_glyph.GlyphCorners[1].X = glyphs[index].GlyphCorners[0].X;
				space_glyph.GlyphCorners[1].Y = glyphs[index].GlyphCorners[0].Y;

				space_glyph.GlyphCorners[2].X = glyphs[index].GlyphCorners[3].X;
				space_glyph.GlyphCorners[2].Y = glyphs[index].GlyphCorners[3].Y;

				space_glyph.GlyphCorners[3].X = glyphs[index - 1].GlyphCorners[2].X;
				space_glyph.GlyphCorners[3].Y = glyphs[index - 1].GlyphCorners[2].Y;


				space_glyph.TypographicGlyphCorners[0].X = glyphs[index - 1].TypographicGlyphCorners[1].X;
				space_glyph.TypographicGlyphCorners[0].Y = glyphs[index - 1].TypographicGlyphCorners[1].Y;

				space_glyph.TypographicGlyphCorners[1].X = glyphs[index].TypographicGlyphCorners[0].X;
				space_glyph.TypographicGlyphCorners[1].Y = glyphs[index].TypographicGlyphCorners[0].Y;

				space_glyph.TypographicGlyphCorners[2].X = glyphs[index].TypographicGlyphCorners[3].X;
				space_glyph.TypographicGlyphCorners[2].Y = glyphs[index].TypographicGlyphCorners[3].Y;

				space_glyph.TypographicGlyphCorners[3].X = glyphs[index - 1].TypographicGlyphCorners[2].X;
				space_glyph.TypographicGlyphCorners[3].Y = glyphs[index - 1].TypographicGlyphCorners[2].Y;
			}
			glyphs.EnableTextFile(index, space_glyph);
		}

		/// <summary>
		/// Walks the glyphs backwards so removing index i never shifts glyphs still to visit; kept
		/// pairs are inserted at the front, preserving order.
		/// </summary>
		private double[] ChangeDisk(PdfTextGlyphCollection pdfTextGlyphCollection, PdfStandardRectangle pdfRectangle, bool includePartialMatches, double[] dAdDx_dAdDy)
		{
			var count = 0;
			var temp = new List<double>(dAdDx_dAdDy.Length);
			for (var i = pdfTextGlyphCollection.Count - 1; i >= 0; i--)
			{
				count = 0;
				for (var j = 0; j < pdfTextGlyphCollection[i].GlyphCorners.Length; j++)
				{
					if (pdfRectangle.IsPointInRectangle(pdfTextGlyphCollection[i].GlyphCorners[j]))
					{
						count++;
						// With partial matches one corner inside is enough, so the scan stops
						// early; otherwise all four corners must be inside.
						if (includePartialMatches)
							break;
					}
				}
				if (count == 4 || (count > 0 && includePartialMatches))
				{
					temp.Insert(0, dAdDx_dAdDy[2 * i]);
					temp.Insert(1, dAdDx_dAdDy[2 * i + 1]);
				}
				else
				{
					pdfTextGlyphCollection.DeleteMenu(i);
				}
			}
			dAdDx_dAdDy = temp.ToArray();
			// Offsets are rebased so the first kept glyph starts at 0: kept offsets 300 and 900
			// become 0 and 600. Advances are left unchanged.
			if (dAdDx_dAdDy.Length != 0)
			{
				var dx = dAdDx_dAdDy[0];
				for (var j = 0; j < dAdDx_dAdDy.Length; j = j + 2)
				{
					dAdDx_dAdDy[j] = dAdDx_dAdDy[j] - dx;
				}
			}
			return dAdDx_dAdDy;
		}
	}
}
