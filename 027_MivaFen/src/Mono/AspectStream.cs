/*
 * Turns a PDF content stream into extracted text by overriding the parser's operator handler. It
 * has two output modes chosen by the context's EnableExtendedInformation flag: positioned
 * PdfTextFragment objects collected in filterHeader, or plain strings collected in rootTimer.
 * HandleOperator tracks the graphics state stack, fonts, marked-content ids and pending
 * ActualText, and sends each text-showing operator through ExtractDatabase or its own TJ-style
 * branch. In extended mode DetachView then lays out glyph boxes, moves the text line matrix, trims
 * glyphs to an optional region and inserts synthetic spaces. Form XObjects are parsed by a child
 * ComponentService whose results are merged back.
 */
using System;
using System.Collections.Generic;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;

namespace MivaFen.Mono
{
	internal class AspectStream : PdfContentParser
	{
		#region Protected Fields

		/// <summary>
		/// Extracted fragments with glyph geometry, filled only when EnableExtendedInformation is
		/// set; forms add their child's fragments here.
		/// </summary>
		protected List<PdfTextFragment> filterHeader;

		/// <summary>
		/// Content Streams text.
		/// </summary>
		protected List<string> rootTimer;

		#endregion Protected Fields

		#region Private Fields

		/// <summary>
		/// ActualText from the latest Span marked-content dictionary; the next text-showing
		/// operator uses it once and then clears it.
		/// </summary>
		private string actualText;

		/// <summary>
		/// Last operator that passed IsValidOperator; set at the end of HandleOperator, so early
		/// returns leave it unchanged.
		/// </summary>
		private PdfContentStreamOperatorType previousOperator;
		/// <summary>
		/// MCID given to new fragments, or -1 when no marked content is active.
		/// </summary>
		private int markedContentId;
		/// <summary>
		/// Nesting count of marked-content sections opened since an MCID became active; when it
		/// reaches zero the id returns to -1.
		/// </summary>
		private int markedContentDepth;

		#endregion Private Fields

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the AspectStream class.
		/// </summary>
		/// <param name="resources">The work buffer.</param>
		public AspectStream(byte[] resources) : base(null, resources)
		{
			// The public constructor has no content stream container and starts with no marked
			// content active.
			filterHeader = new List<PdfTextFragment>();
			rootTimer = new List<string>();
			previousOperator = PdfContentStreamOperatorType.Stroke;
			markedContentId = -1;
			markedContentDepth = 0;
		}

		/// <summary>
		/// Used for nested parses such as form XObjects, so the child inherits the caller's
		/// graphics state and marked-content id.
		/// </summary>
		internal AspectStream(PdfContentStreamContainer contentStreamContainer, PdfGraphicsState currentGraphicsState, int markedContentIdentifier, byte[] buffer)
			: base(contentStreamContainer, currentGraphicsState, buffer)
		{
			filterHeader = new List<PdfTextFragment>();
			rootTimer = new List<string>();
			previousOperator = PdfContentStreamOperatorType.Stroke;
			markedContentId = markedContentIdentifier;
			// Starting at depth 1 when an id is inherited means the child's own BMC/EMC pairs
			// balance without dropping the id.
			markedContentDepth = (markedContentIdentifier != -1) ? 1 : 0;
		}

		#endregion Constructors

		#region Internal Properties

		internal List<PdfTextFragment> ConnectEditor { get { return filterHeader; } }

		internal List<string> JoinPackage { get { return rootTimer; } }

		#endregion Internal Properties

		#region Internal Methods

		/// <summary>
		/// Sets the marked-content id directly without changing the nesting depth.
		/// </summary>
		internal void ReplaceOptions(int markedContentIdentifier)
		{
			markedContentId = markedContentIdentifier;
		}

		internal void ClearReference(PdfContentStreamContainer contentStreamContainer)
		{
			this.contentStreamContainer = contentStreamContainer;
		}

		#endregion Internal Methods

		#region Public Methods

		/// <summary>
		/// Handles an operator.
		/// </summary>
		/// <param name="op">The operator.</param>
		/// <param name="doubleOperands">The double operands.</param>
		/// <param name="objectOperands">The object operands.</param>
		/// <param name="ancestors">The ancestors.</param>
		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{
			// Operators rejected by validation are dropped before any state change, including the
			// previousOperator update.
			if (!IsValidOperator(op, doubleOperands, objectOperands))
				return;

			// contextStream is set here so the final extended-mode branch can read TestAction even
			// when no earlier branch reassigns it.
			PluginStream contextStream = context as PluginStream;
			PdfGraphicsState currentGraphicsState = graphicsState.Peek();

			// Save pushes a new state filled from the current one, so later changes affect only
			// the pushed copy.
			if (op == PdfContentStreamOperatorType.SaveGraphicsState)
			{
				PdfGraphicsState newState = new PdfGraphicsState();
				newState.UpdateFromGraphicsState(currentGraphicsState);
				graphicsState.Push(newState);
			}
			else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
			{
				// The bottom state is never popped, so an unmatched restore leaves the stack with
				// one entry.
				if (graphicsState.Count > 1)
				{
					PdfGraphicsState restore = graphicsState.Pop();
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginImage)
			{
				// Inline images are passed to HandleInlineImage with a container over the current
				// resource dictionary.
				PdfVisualImage inlineImage = HandleInlineImage(new PdfContentStreamContainer(contextStream.DisableDevice as PdfCosDictionaryContainer), null, false, null);
			}
			else if (op == PdfContentStreamOperatorType.DisplayXObject)
			{
				contextStream = context as PluginStream;
				PdfCosDictionary resources = contextStream.DisableDevice;
				PdfCosName name = objectOperands[0] as PdfCosName;
				// The XObject is looked up by name in the XObject category of the current
				// resources; only streams whose Subtype is Form are parsed.
				PdfCosStream form = PdfContentStreamContainer.InsertEmulator(resources, PdfNames.XObject, name) as PdfCosStream;

				if (form != null)
				{
					if (form.ViewCommand("Subtype", "") == "Form")
					{
						// ancestors holds the forms being parsed along the current path, so a form
						// that draws itself directly or indirectly is skipped instead of
						// recursing.
						if (ancestors.Contains(form))
							return;

						var unused = ancestors.Add(form);

						// The form's Matrix is multiplied into the CTM of the state returned by
						// PdfGraphicsState.Create, and that state is what the child parser gets.
						PdfCosArray array1 = form[PdfNames.Matrix] as PdfCosArray;

						if (array1 != null)
						{
							PdfMatrix matrix = new PdfMatrix(array1.UnregisterSymbol());
							currentGraphicsState = PdfGraphicsState.Create(currentGraphicsState);
							currentGraphicsState.CTM.Multiply(matrix);
						}

						ComponentService textExtractionOperator = new ComponentService(new PdfFormXObject(form), currentGraphicsState, markedContentId, workBuffer);

						// While the child parses, the form becomes the active resource dictionary
						// and the outer resources are reachable through its Parent entry; both are
						// restored right after.
						form[PdfNames.Parent] = resources;
						contextStream.DisableDevice = form;

						textExtractionOperator.Context = contextStream;
						textExtractionOperator.ParseContent(form.DecodedStream, true, true, ancestors);
						form[PdfNames.Parent] = null;
						contextStream.DisableDevice = resources;

						// Child results go into the same list this parser fills for the active
						// mode, after any output already made at this level.
						if (contextStream.TestAction.EnableExtendedInformation)
						{
							for (int i = 0; i < textExtractionOperator.ConnectEditor.Count; i++)
							{
								filterHeader.Add(textExtractionOperator.ConnectEditor[i]);
							}
						}
						else
						{
							rootTimer.AddRange(textExtractionOperator.JoinPackage);
						}

						// The form is taken off ancestors after parsing, so sibling uses of the
						// same form are still parsed; only cycles are blocked.
						var un = ancestors.Remove(form);
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.SetTextFontAndSize)
			{
				contextStream = context as PluginStream;
				// Font size comes from the second numeric operand and the font resource name from
				// the first object operand.
				currentGraphicsState.FontSize = doubleOperands[1];
				PdfCosName name = objectOperands[0] as PdfCosName;
				currentGraphicsState.FontDictionaryID = name != null ? name.Value : "";
				currentGraphicsState.FontDictionary = PdfContentStreamContainer.InsertEmulator(contextStream.DisableDevice, PdfNames.Font, name) as PdfCosDictionary;

				// If the name does not resolve, a Type1 Helvetica dictionary with WinAnsiEncoding
				// is put in its place, so text can still be decoded.
				if (currentGraphicsState.FontDictionary == null)
				{
					currentGraphicsState.FontDictionary = new PdfCosDictionaryContainer();
					currentGraphicsState.FontDictionary[PdfNames.Type] = PdfNames.Font;
					currentGraphicsState.FontDictionary[PdfNames.Subtype] = PdfNames.Type1;
					currentGraphicsState.FontDictionary[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
					currentGraphicsState.FontDictionary[PdfNames.BaseFont] = new PdfCosName("Helvetica");
				}

				// NavigateLine caches one FunctionSettings decoder per font dictionary; both
				// text-showing paths skip text whose font has no entry here.
				if (!contextStream.NavigateLine.ContainsKey(currentGraphicsState.FontDictionary))
				{
					contextStream.NavigateLine[currentGraphicsState.FontDictionary] = new FunctionSettings(currentGraphicsState.FontDictionary, contextStream.CloneReference);
				}

				// Font metrics are needed only for geometry, so they are loaded only in extended
				// mode and cached only when NavigatePage returns a value.
				if (contextStream.TestAction.EnableExtendedInformation)
				{
					if (!contextStream.ExitActivity.ContainsKey(currentGraphicsState.FontDictionary))
					{
						PdfFontMetrics fontMetrics = PdfFontMetrics.NavigatePage(currentGraphicsState.FontDictionary, contextStream.NavigateLine[currentGraphicsState.FontDictionary].CloneDirectory);

						if (fontMetrics != null)
						{
							contextStream.ExitActivity[currentGraphicsState.FontDictionary] = fontMetrics;
						}
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.ShowText)
			{
				PdfCosString operand = objectOperands[0] as PdfCosString;
				ExtractDatabase(currentGraphicsState, context as PluginStream, operand, op, markedContentId);
			}
			else if (op == PdfContentStreamOperatorType.ShowText3)
			{
				// ShowText3 moves to the start of the next line before showing its string.
				HandleMoveStartNextTextLine(currentGraphicsState);
				PdfCosString operand = objectOperands[0] as PdfCosString;
				ExtractDatabase(currentGraphicsState, context as PluginStream, operand, op, markedContentId);
			}
			else if (op == PdfContentStreamOperatorType.ShowText4)
			{
				// ShowText4 takes word and character spacing from its first two numeric operands
				// before the line move and show.
				currentGraphicsState.WordSpacing = doubleOperands[0];
				currentGraphicsState.CharacterSpacing = doubleOperands[1];
				HandleMoveStartNextTextLine(currentGraphicsState);
				PdfCosString operand = objectOperands[0] as PdfCosString;
				ExtractDatabase(currentGraphicsState, context as PluginStream, operand, op, markedContentId);
			}
			else if (op == PdfContentStreamOperatorType.ShowText2)
			{
				PdfCosArray operand = objectOperands[0] as PdfCosArray;
				contextStream = context as PluginStream;

				if (currentGraphicsState.FontDictionary != null)
				{
					if (contextStream.NavigateLine.ContainsKey(currentGraphicsState.FontDictionary))
					{
						FunctionSettings textEncoding = contextStream.NavigateLine[currentGraphicsState.FontDictionary];

						if (contextStream.TestAction.EnableExtendedInformation)
						{
							List<PdfTextGlyph> glyphs = new List<PdfTextGlyph>();
							double adjustedOffset = 0;
							double position = 0;

							// Each number in the array is added to adjustedOffset, and every glyph
							// of the next string stores that running total in GlyphCorners[0].X.
							// DetachView subtracts it from the glyph's pen position, so negative
							// numbers widen gaps. Example: glyph A at 0 with width 500, then -300,
							// then glyph B: B's position is 500 - (-300) = 800, a gap of 300 that
							// DetachView compares with the space width.
							for (int i = 0; i < operand.Length; i++)
							{
								PdfCosString stringOperand = operand[i] as PdfCosString;
								if (stringOperand != null)
								{
									List<PdfTextGlyph> glyphList = textEncoding.Register(stringOperand.BinaryValue);

									for (int j = 0; j < glyphList.Count; j++)
									{
										glyphList[j].GlyphCorners[0].X = adjustedOffset;
									}

									// Only numbers after the last string stay in position; earlier
									// ones are already folded into glyph offsets.
									position = 0;

									glyphs.AddRange(glyphList);
								}
								else
								{
									PdfCosNumber numberOperand = operand[i] as PdfCosNumber;
									if (numberOperand != null)
									{
										adjustedOffset += numberOperand.Value;
										position += numberOperand.Value;
									}
								}
							}

							// CTM times the text matrix maps text space to the device, and its y
							// scale turns the font size into a displayed size for FindPlugin.
							PdfMatrix displaySpaceFontMatrix = new PdfMatrix(currentGraphicsState.CTM);
							displaySpaceFontMatrix.Multiply(currentGraphicsState.Tm);

							double scaleX;
							double scaleY;
							displaySpaceFontMatrix.GetScaleFactor(out scaleX, out scaleY);

							PdfTextFragment textFragment = new PdfTextFragment(contentStreamContainer);

							textFragment.FontSize = currentGraphicsState.FontSize;
							textFragment.PostScriptFontName = currentGraphicsState.IncreasePackage();
							textFragment.DisableDevice = currentGraphicsState.FontDictionary;

							textFragment.Glyphs = new PdfTextGlyphCollection(glyphs);

							textFragment.MarkedContentIdentifier = markedContentId;
							// The fragment is added before DisposeOutline and DetachView run, so
							// the hook sees it before its geometry and Text are filled in.
							filterHeader.Add(textFragment);
							DisposeOutline(textFragment, currentGraphicsState);

							if (contextStream.ExitActivity.ContainsKey(currentGraphicsState.FontDictionary))
							{
								PdfFontMetrics fontMetrics = contextStream.ExitActivity[currentGraphicsState.FontDictionary];
								double spaceWidth = fontMetrics.SpaceWidth;

								if (spaceWidth == 0)
								{
									// A zero space width from the metrics is replaced by 128 glyph
									// units for the space gap test.
									spaceWidth = 128;
								}

								textFragment.FindPlugin(currentGraphicsState.FontSize * scaleY, spaceWidth);
								DetachView(textFragment, currentGraphicsState, fontMetrics, spaceWidth, contextStream.TestAction);
							}

							// Trailing numbers still move the line matrix, scaled from thousandths
							// of text space. Example: a trailing -250 at font size 12 moves it by
							// -(-250) * 12 / 1000 = 3.
							if (position != 0)
							{
								currentGraphicsState.Tlm.Translate(-position * currentGraphicsState.FontSize / 1000f, 0);
							}

							// Pending ActualText replaces the decoded fragment text; it also
							// becomes the glyph's text only when there is exactly one glyph, and
							// is then cleared.
							if ((contextStream.TestAction.UseActualTextIfAvailable) && (actualText != null))
							{
								textFragment.Text = actualText;

								if (textFragment.Glyphs.Count == 1)
								{
									textFragment.Glyphs[0].Text = actualText;
								}

								actualText = null;
							}
						}
						else
						{
							// In plain mode pending ActualText is emitted instead of the decoded
							// strings.
							if ((contextStream.TestAction.UseActualTextIfAvailable) && (actualText != null))
							{
								rootTimer.Add(actualText);
								actualText = null;
							}
							else
							{
								// Plain mode joins the decoded strings of the array and ignores
								// the numeric adjustments.
								System.Text.StringBuilder str = new System.Text.StringBuilder();

								for (int i = 0; i < operand.Length; i++)
								{
									PdfCosString stringOperand = operand[i] as PdfCosString;
									if (stringOperand != null)
									{
										string decodedString = textEncoding.DeployDatabase(stringOperand.BinaryValue);
										str.Append(decodedString);
									}
								}

								rootTimer.Add(str.ToString());
							}
						}
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
			{
				// ActualText is read only when the tag is Span; other tags can still provide an
				// MCID.
				bool checkForActualText = false;

				if (objectOperands.Count > 0)
				{
					PdfCosName tag = objectOperands[0] as PdfCosName;

					if (tag != null)
					{
						checkForActualText = tag.Value == "Span";
					}
				}

				if (objectOperands.Count > 1)
				{
					PdfCosDictionary properties = objectOperands[1] as PdfCosDictionary;

					if (properties != null)
					{
						int mcid = properties.ChangeConnection(PdfNames.MCID, -1);

						// An MCID is taken only when none is active, so an inner marked-content
						// section keeps the outer id.
						if ((mcid != -1) && (markedContentId == -1))
						{
							markedContentId = mcid;
						}

						if (checkForActualText)
						{
							actualText = properties.GetKeyValueAsString(PdfNames.ActualText, null);
						}
					}
				}

				// Depth counts only while an id is active. Example: BDC with MCID 3 sets depth 1,
				// BMC makes 2, the first EMC makes 1, the second makes 0 and resets the id to -1.
				if (markedContentId != -1)
				{
					markedContentDepth++;
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
			{
				// BMC has no property list, so it only deepens nesting that is already active.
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

				// This also runs when depth was already zero, so an unmatched EMC leaves the id at
				// -1.
				if (markedContentDepth == 0)
				{
					markedContentId = -1;
				}
			}
			else if (contextStream.TestAction.EnableExtendedInformation)
			{
				if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
				{
					HandleConcatenateMatrix(currentGraphicsState, doubleOperands);
				}
				else if (op == PdfContentStreamOperatorType.BeginText)
				{
					HandleBeginText(currentGraphicsState);
				}
				else if (op == PdfContentStreamOperatorType.SetTextMatrix)
				{
					HandleSetTextMatrix(currentGraphicsState, doubleOperands);
				}
				else if (op == PdfContentStreamOperatorType.MoveTextPosition)
				{
					HandleMoveTextPosition(currentGraphicsState, doubleOperands);
				}
				else if (op == PdfContentStreamOperatorType.MoveTextPositionSetLeading)
				{
					HandleMoveTextPositionSetLeading(currentGraphicsState, doubleOperands);
				}
				else if (op == PdfContentStreamOperatorType.MoveStartNextTextLine)
				{
					HandleMoveStartNextTextLine(currentGraphicsState);
				}
				else if (op == PdfContentStreamOperatorType.SetCharacterSpacing)
				{
					HandleSetCharacterSpacing(currentGraphicsState, doubleOperands);
				}
				else if (op == PdfContentStreamOperatorType.SetWordSpacing)
				{
					HandleSetWordSpacing(currentGraphicsState, doubleOperands);
				}
				else if (op == PdfContentStreamOperatorType.SetTextHorizontalScaling)
				{
					HandleSetTextHorizontalScaling(currentGraphicsState, doubleOperands);
				}
				else if (op == PdfContentStreamOperatorType.SetTextLeading)
				{
					HandleSetTextLeading(currentGraphicsState, doubleOperands);
				}
				else if (op == PdfContentStreamOperatorType.SetTextRendering)
				{
					HandleSetTextRendering(currentGraphicsState, doubleOperands);
				}
				else if (op == PdfContentStreamOperatorType.SetTextRise)
				{
					HandleSetTextRise(currentGraphicsState, doubleOperands);
				}
			}

			previousOperator = op;
		}

		#endregion Public Methods

		#region Protected Methods

		/// <summary>
		/// Extracts the text of a string operand.
		/// </summary>
		/// <param name="operand">String operand.</param>
		protected internal virtual void ExtractDatabase(PdfGraphicsState currentGraphicsState, PluginStream contextStream, PdfCosString operand, PdfContentStreamOperatorType op, int currentMarkedContentIdentifier)
		{
			// Shows one string: decodes it with the current font's cached decoder and either
			// builds a positioned fragment or appends the decoded string. Nothing is output if
			// there is no font dictionary or no decoder for it.
			byte[] data = operand.BinaryValue;

			if (currentGraphicsState.FontDictionary != null)
			{
				if (contextStream.NavigateLine.ContainsKey(currentGraphicsState.FontDictionary))
				{
					FunctionSettings textEncoding = contextStream.NavigateLine[currentGraphicsState.FontDictionary];

					if (contextStream.TestAction.EnableExtendedInformation)
					{
						// Glyphs from Register keep their incoming GlyphCorners[0].X; DetachView
						// treats it as an offset from the pen position.
						List<PdfTextGlyph> glyphs = textEncoding.Register(data);

						PdfMatrix displaySpaceFontMatrix = new PdfMatrix(currentGraphicsState.CTM);
						displaySpaceFontMatrix.Multiply(currentGraphicsState.Tm);

						double scaleX;
						double scaleY;
						displaySpaceFontMatrix.GetScaleFactor(out scaleX, out scaleY);

						PdfTextFragment textData = new PdfTextFragment(contentStreamContainer);

						textData.FontSize = currentGraphicsState.FontSize;
						textData.PostScriptFontName = currentGraphicsState.IncreasePackage();
						textData.DisableDevice = currentGraphicsState.FontDictionary;
						textData.Glyphs = new PdfTextGlyphCollection(glyphs);

						textData.MarkedContentIdentifier = currentMarkedContentIdentifier;
						filterHeader.Add(textData);
						DisposeOutline(textData, currentGraphicsState);

						if (contextStream.ExitActivity.ContainsKey(currentGraphicsState.FontDictionary))
						{
							PdfFontMetrics fontMetrics = contextStream.ExitActivity[currentGraphicsState.FontDictionary];
							double spaceWidth = fontMetrics.SpaceWidth;

							// Invisible text (NoFillNoStrokeText) also uses the 128-unit space
							// width, so its gap test does not depend on the font's space width.
							if ((spaceWidth == 0) || (currentGraphicsState.TextRenderingMode == PdfTextRenderingMode.NoFillNoStrokeText))
							{
								spaceWidth = 128;
							}

							// FindPlugin gets the displayed font size. Example: font size 10 with
							// a CTM times Tm y scale of 2 gives 20.
							textData.FindPlugin(currentGraphicsState.FontSize * scaleY, spaceWidth);
							DetachView(textData, currentGraphicsState, fontMetrics, spaceWidth, contextStream.TestAction);
						}

						if ((contextStream.TestAction.UseActualTextIfAvailable) && (actualText != null))
						{
							textData.Text = actualText;

							if (textData.Glyphs.Count == 1)
							{
								textData.Glyphs[0].Text = actualText;
							}

							actualText = null;
						}
					}
					else
					{
						// Plain mode emits pending ActualText in place of the decoded string and
						// clears it.
						if ((contextStream.TestAction.UseActualTextIfAvailable) && (actualText != null))
						{
							rootTimer.Add(actualText);
							actualText = null;
						}
						else
						{
							string decodedString = textEncoding.DeployDatabase(data);
							rootTimer.Add(decodedString);
						}
					}
				}
			}
		}

		/// <summary>
		/// Callback for subclasses to update TextBox properties.
		/// </summary>
		/// <param name="textFragment">Text Fragment.</param>
		/// <param name="currentGraphicsState">Current graphics state.</param>
		protected virtual void DisposeOutline(PdfTextFragment textFragment, PdfGraphicsState currentGraphicsState)
		{
		}

		/// <summary>
		/// Updates TextBox with correct placement data.
		/// </summary>
		/// <param name="textFragment">Text Fragment.</param>
		/// <param name="currentGraphicsState">Current Graphics State.</param>
		/// <param name="fontMetrics">Current Font.</param>
		/// <param name="spaceWidth">Space Width.</param>
		/// <param name="textExtractionContext">Text Extraction Context.</param>
		protected void DetachView(PdfTextFragment textFragment, PdfGraphicsState currentGraphicsState, PdfFontMetrics fontMetrics, double spaceWidth, PdfTextExtractionContext textExtractionContext)
		{
			// The ExitActivity flag of the metrics picks one of the two layout branches below and
			// is also stored on the fragment.
			bool argContainsCache = fontMetrics.ExitActivity;
			textFragment.NavigateLine = argContainsCache;
			textFragment.FontMetrics = fontMetrics;

			PdfTextGlyphCollection glyphs = textFragment.Glyphs;
			double x = 0;
			double y = 0;
			double advance;
			double glyphWidth = 0.0;
			// Ascent under 1 falls back to 750 glyph units, then a positive CapHeight bounds it.
			// Example: Ascent 1500 with CapHeight 700 is over 1400, so it becomes 700 * 1.2 = 840.
			double ascent = (fontMetrics.Ascent > 1) ? fontMetrics.Ascent : 750.0;

			if (fontMetrics.CapHeight > 0)
			{
				if (ascent < fontMetrics.CapHeight)
				{
					ascent = fontMetrics.CapHeight;
				}

				if (ascent > (2 * fontMetrics.CapHeight))
				{
					ascent = fontMetrics.CapHeight * 1.2;
				}
			}

			// A descent that is not negative becomes 15 percent of the ascent below the baseline,
			// e.g. -112.5 for an ascent of 750.
			double descent = (fontMetrics.Descent < 0) ? fontMetrics.Descent : -0.15 * ascent;

			// When ListBuilder is set, ascent is below 1 and the first branch is used, ascent
			// becomes the widest glyph advance in the fragment (space widths including word
			// spacing) and descent is recomputed from it.
			if (fontMetrics.ListBuilder)
			{
				if ((fontMetrics.Ascent < 1) && !argContainsCache)
				{
					ascent = 0;

					for (int i = 0; i < glyphs.Count; i++)
					{
						glyphWidth = fontMetrics.CloneReference(glyphs[i].DisconnectFile);

						if (glyphs[i].DisconnectFile == 0x20)
						{
							if ((glyphs[i].Text == " ") && (currentGraphicsState.FontSize != 0))
							{
								glyphWidth += currentGraphicsState.WordSpacing * 1000 / currentGraphicsState.FontSize;
							}
						}

						if (glyphWidth > ascent)
						{
							ascent = glyphWidth;
						}
					}

					descent = -0.15 * ascent;
				}
			}

			// Descent is kept within the ascent's size. Example: ascent 600 with descent -700
			// becomes -90.
			if (descent < -ascent)
			{
				descent = -0.15 * ascent;
			}

			// Glyph units are thousandths of the font size. Example: at size 12 the factor is
			// 0.012, so a 500-unit glyph is 6 units wide before horizontal scaling.
			double factor = currentGraphicsState.FontSize / 1000f;
			double[] positions = new double[glyphs.Count * 2];

			PdfMatrix pdfMatrix = new PdfMatrix(currentGraphicsState.CTM);
			pdfMatrix.Multiply(currentGraphicsState.Tlm);
			pdfMatrix.Translate(0, currentGraphicsState.TextRise);

			double prevX = 0;
			// Character spacing is turned into glyph units so it can be added to x. Example: 0.5
			// at size 10 gives 50.
			double characterSpacing = (currentGraphicsState.FontSize != 0) ? (currentGraphicsState.CharacterSpacing * 1000) / currentGraphicsState.FontSize : 0;

			for (int i = 0; i < glyphs.Count; i++)
			{
				PdfPoint[] corners = glyphs[i].GlyphCorners;
				PdfPoint[] typographicCorners = glyphs[i].TypographicGlyphCorners;

				if (!argContainsCache)
				{
					// The first branch advances along x: each glyph's box starts at the pen
					// position minus its stored offset, and positions records that start and the
					// width for the gap test.
					glyphWidth = fontMetrics.CloneReference(glyphs[i].DisconnectFile);

					// Word spacing is added only to code 0x20 whose decoded text is a single
					// space, converted to glyph units like character spacing.
					if (glyphs[i].DisconnectFile == 0x20)
					{
						if ((glyphs[i].Text == " ") && (currentGraphicsState.FontSize != 0))
						{
							glyphWidth += currentGraphicsState.WordSpacing * 1000 / currentGraphicsState.FontSize;
						}
					}

					positions[2 * i] = x - corners[0].X;
					positions[2 * i + 1] = glyphWidth;

					// Boxes are built in unscaled text space with the baseline at y = 0, then
					// mapped to the device by pdfMatrix at the end of the loop.
					corners[0].X = ((x - corners[0].X) * factor) * currentGraphicsState.HorizontalScaling;
					corners[0].Y = 0;

					corners[1].X = corners[0].X + glyphWidth * factor * currentGraphicsState.HorizontalScaling;
					corners[1].Y = 0;

					corners[2].X = corners[1].X;
					corners[2].Y = ascent * factor;

					corners[3].X = corners[0].X;
					corners[3].Y = ascent * factor;

					typographicCorners[0].X = corners[0].X;
					typographicCorners[0].Y = descent * factor;

					typographicCorners[1].X = corners[1].X;
					typographicCorners[1].Y = descent * factor;

					typographicCorners[2].X = typographicCorners[1].X;
					typographicCorners[2].Y = ascent * factor;

					typographicCorners[3].X = typographicCorners[0].X;
					typographicCorners[3].Y = ascent * factor;

					x += glyphWidth + characterSpacing;
				}
				else
				{
					// The second branch stacks glyphs along y using the three values returned by
					// TestAction; the box is twice metrics[1] wide, centred on the pen, and the
					// incoming offset moves it in y.
					double[] metrics = fontMetrics.TestAction(glyphs[i].DisconnectFile);

					glyphWidth = metrics[1] * 2;

					positions[2 * i] = 0;
					positions[2 * i + 1] = glyphWidth;

					prevX = corners[0].X;

					corners[0].X = -metrics[1] * factor * currentGraphicsState.HorizontalScaling;
					corners[0].Y = (-metrics[2] + y - prevX) * factor;

					corners[1].X = corners[0].X + glyphWidth * factor * currentGraphicsState.HorizontalScaling;
					corners[1].Y = corners[0].Y;

					corners[2].X = corners[1].X;
					corners[2].Y = corners[1].Y + metrics[2] * factor;

					corners[3].X = corners[0].X;
					corners[3].Y = corners[0].Y + metrics[2] * factor;

					typographicCorners[0].X = corners[0].X;
					typographicCorners[0].Y = corners[0].Y + (metrics[0] + metrics[2]) * factor;

					typographicCorners[1].X = corners[1].X;
					typographicCorners[1].Y = corners[0].Y + (metrics[0] + metrics[2]) * factor;

					typographicCorners[2].X = typographicCorners[1].X;
					typographicCorners[2].Y = corners[2].Y;

					typographicCorners[3].X = typographicCorners[0].X;
					typographicCorners[3].Y = corners[3].Y;

					advance = metrics[0];

					// A zero metrics[0] falls back to -metrics[2] for the step in y.
					if (advance == 0)
					{
						advance = -metrics[2];
					}

					y += advance + characterSpacing;
				}

				// pdfMatrix combines the CTM, the line matrix Tlm and the text rise, so the
				// corners end up in device space.
				pdfMatrix.TransformPoints(corners);
				pdfMatrix.TransformPoints(typographicCorners);
			}

			double tx = 0;

			if (glyphs.Count > 0)
			{
				// The advance is the start of the last glyph plus its width, in glyph units.
				// Example: three 500-unit glyphs with no spacing give 1000 + 500 = 1500, and at
				// size 12 the line matrix moves 18 times the horizontal scaling. This uses all
				// glyphs, before any are removed by the region.
				tx = positions[positions.Length - 2] + positions[positions.Length - 1];
			}

			currentGraphicsState.Tlm.Translate(tx * factor * currentGraphicsState.HorizontalScaling, 0.0f);

			if (textExtractionContext != null)
			{
				if (textExtractionContext.ListPage != null)
				{
					// With a region set, glyphs outside it are removed from consideration and the
					// positions are rebased before spaces are detected.
					positions = RemoveOutOfBoundaryGlyphs(glyphs, textExtractionContext.ListPage, textExtractionContext.IncludePartialMatches, positions);
				}
			}

			System.Text.StringBuilder textContent = new System.Text.StringBuilder();
			List<int> spaceIndices = new List<int>();

			for (int i = 0; i < positions.Length; i += 2)
			{
				// A space is added when the gap between one glyph's end and the next glyph's start
				// is at least spaceWidth, and neither glyph is already a space. Example: a glyph
				// at 0 with width 500 followed by one at 800 leaves a gap of 300, which passes for
				// a space width of 250.
				if ((i != 0) && (positions[i] - (positions[i - 2] + positions[i - 1]) >= spaceWidth))
				{
					if (glyphs[i / 2].Text != " ")
					{
						if (glyphs[(i - 2) / 2].Text != " ")
						{
							textContent.Append(" ");
							spaceIndices.Add(i / 2);
						}
					}
				}

				textContent.Append(glyphs[i / 2].Text);
			}

			for (int j = 0; j < spaceIndices.Count; j++)
			{
				// Each earlier insertion shifts later indexes by one, hence the + j. Example:
				// spaces found before glyphs 2 and 5 are inserted at 2 and 6.
				AddSpaceGlyph(glyphs, spaceIndices[j] + j);
			}

			textFragment.Text = textContent.ToString();
		}

		/// <summary>
		/// Adds the space text glyph.
		/// </summary>
		/// <param name="glyphs">The glyphs.</param>
		/// <param name="index">The index.</param>
		private void AddSpaceGlyph(PdfTextGlyphCollection glyphs, int index)
		{
			// Builds a synthetic space glyph whose box fills the gap between its neighbours and
			// inserts it at index in the collection.
			PdfTextGlyph glyph = new PdfTextGlyph();

			glyph.DisposeMethod = true;
			glyph.Text = " ";
			glyph.DisconnectFile = 0;
			glyph.SelectTreeNode = 1;

			glyph.GlyphCorners = new PdfPoint[] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };

			// At the front, the box runs from x = 0 to the left edge of the first glyph, using
			// that glyph's heights.
			if (index == 0)
			{
				glyph.GlyphCorners[0].X = 0;
				glyph.GlyphCorners[0].Y = glyphs[0].GlyphCorners[0].Y;
				glyph.GlyphCorners[1].X = glyphs[0].GlyphCorners[0].X;
				glyph.GlyphCorners[1].Y = glyphs[0].GlyphCorners[0].Y;
				glyph.GlyphCorners[2].X = glyphs[0].GlyphCorners[3].X;
				glyph.GlyphCorners[2].Y = glyphs[0].GlyphCorners[3].Y;
				glyph.GlyphCorners[3].X = 0;
				glyph.GlyphCorners[3].Y = glyphs[0].GlyphCorners[3].Y;

				glyph.TypographicGlyphCorners[0].X = 0;
				glyph.TypographicGlyphCorners[0].Y = glyphs[0].TypographicGlyphCorners[0].Y;
				glyph.TypographicGlyphCorners[1].X = glyphs[0].TypographicGlyphCorners[0].X;
				glyph.TypographicGlyphCorners[1].Y = glyphs[0].TypographicGlyphCorners[0].Y;
				glyph.TypographicGlyphCorners[2].X = glyphs[0].TypographicGlyphCorners[3].X;
				glyph.TypographicGlyphCorners[2].Y = glyphs[0].TypographicGlyphCorners[3].Y;
				glyph.TypographicGlyphCorners[3].X = 0;
				glyph.TypographicGlyphCorners[3].Y = glyphs[0].TypographicGlyphCorners[3].Y;
			}
			else
			{
				// Otherwise, the box runs from the previous glyph's right edge (corners 1 and 2)
				// to the next glyph's left edge (corners 0 and 3), which already sits at index
				// before the insert.
				glyph.GlyphCorners[0].X = glyphs[index - 1].GlyphCorners[1].X;
				glyph.GlyphCorners[0].Y = glyphs[index - 1].GlyphCorners[1].Y;
				glyph.GlyphCorners[1].X = glyphs[index].GlyphCorners[0].X;
				glyph.GlyphCorners[1].Y = glyphs[index].GlyphCorners[0].Y;
				glyph.GlyphCorners[2].X = glyphs[index].GlyphCorners[3].X;
				glyph.GlyphCorners[2].Y = glyphs[index].GlyphCorners[3].Y;
				glyph.GlyphCorners[3].X = glyphs[index - 1].GlyphCorners[2].X;
				glyph.GlyphCorners[3].Y = glyphs[index - 1].GlyphCorners[2].Y;

				glyph.TypographicGlyphCorners[0].X = glyphs[index - 1].TypographicGlyphCorners[1].X;
				glyph.TypographicGlyphCorners[0].Y = glyphs[index - 1].TypographicGlyphCorners[1].Y;
				glyph.TypographicGlyphCorners[1].X = glyphs[index].TypographicGlyphCorners[0].X;
				glyph.TypographicGlyphCorners[1].Y = glyphs[index].TypographicGlyphCorners[0].Y;
				glyph.TypographicGlyphCorners[2].X = glyphs[index].TypographicGlyphCorners[3].X;
				glyph.TypographicGlyphCorners[2].Y = glyphs[index].TypographicGlyphCorners[3].Y;
				glyph.TypographicGlyphCorners[3].X = glyphs[index - 1].TypographicGlyphCorners[2].X;
				glyph.TypographicGlyphCorners[3].Y = glyphs[index - 1].TypographicGlyphCorners[2].Y;
			}

			glyphs.BatchBuildTeltanex(index, glyph);
		}

		/// <summary>
		/// Removes out of boundary glyphs.
		/// </summary>
		/// <param name="glyphs">Glyphs.</param>
		/// <param name="region">Extraction Region.</param>
		/// <param name="includePartialMatches">Include Partial Matches.</param>
		/// <param name="positions">Positions.</param>
		/// <returns>Positions.</returns>
		private double[] RemoveOutOfBoundaryGlyphs(PdfTextGlyphCollection glyphs, PdfStandardRectangle region, bool includePartialMatches, double[] positions)
		{
			// Keeps the position pairs of glyphs whose device-space corners fall in the region and
			// rebases them so the first kept glyph starts at 0.
			int i;
			int cornersInside = 0;
			List<double> result = new List<double>(positions.Length);

			// Walking from the last glyph and inserting each kept pair at the front keeps result
			// in the glyphs' original order.
			for (i = glyphs.Count - 1; i >= 0; i--)
			{
				cornersInside = 0;

				for (int j = 0; j < glyphs[i].GlyphCorners.Length; j++)
				{
					// With partial matches allowed, one corner inside is enough, so the scan stops
					// there; otherwise all four corners must be inside.
					if (region.IsPointInRectangle(glyphs[i].GlyphCorners[j]))
					{
						cornersInside++;

						if (includePartialMatches)
						{
							break;
						}
					}
				}

				if ((cornersInside == 4) || ((cornersInside > 0) && includePartialMatches))
				{
					result.Insert(0, positions[2 * i]);
					result.Insert(1, positions[2 * i + 1]);
				}
				else
				{
					// Glyphs that fail the test are passed to CloneDirectory by their index.
					glyphs.CloneDirectory(i);
				}
			}

			positions = result.ToArray();

			// Example: kept pairs [300, 500, 800, 500] become [0, 500, 500, 500], so the gap test
			// sees the same spacing starting from 0.
			if (positions.Length != 0)
			{
				double tx = positions[0];

				for (i = 0; i < positions.Length; i += 2)
				{
					positions[i] = positions[i] - tx;
				}
			}

			return positions;
		}

		#endregion Protected Methods
	}
}
