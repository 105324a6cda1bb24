/*
 * Walks the operators of a PDF content stream, keeping a stack of graphics states, and extracts
 * the text shown by it in one of two modes chosen by ResolveControl.EnableExtendedInformation on
 * the shared NetworkSettings context. In plain mode each shown string is decoded and appended to
 * ExtractedText; in extended mode each one becomes a PdfTextFragment whose glyph quads are laid
 * out by ComputeTextGlyphCorners and stored in TextFragments. Font decoders and font metrics are
 * cached per font dictionary in that shared context, so every nested parser reuses them. Form
 * XObjects are parsed by a nested DirectoryHelper with the form as the current resources, and
 * their results are merged back; an ancestor set stops cycles. Marked-content operators track the
 * active MCID and a Span's ActualText, which replaces the text of the next shown string.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Operators;
using MivaFen.Graphics.Text;

namespace MivaFen.Uwp
{
	/// <summary>
	/// Represents class that is used to extract text from the content stream.
	/// </summary>
	internal class TreeNode : PdfContentParser
	{
		#region Fields

		/// <summary>
		/// Positioned fragments, filled only when extended information is enabled.
		/// </summary>
		protected List<PdfTextFragment> _textFragments;
		/// <summary>
		/// One decoded string per text-showing operator, filled only in plain mode.
		/// </summary>
		protected List<string> _extractedText;
		/// <summary>
		/// ActualText of the most recent /Span marked-content sequence; consumed and cleared by the
		/// next shown string.
		/// </summary>
		private string _actualText;
		private PdfContentStreamOperatorType _previousOp;
		/// <summary>
		/// MCID stamped on new fragments; -1 means no marked content is active.
		/// </summary>
		private int _activeSpanId;
		/// <summary>
		/// Depth of marked-content sequences opened while an MCID is active; when it drops back to
		/// zero the MCID is cleared.
		/// </summary>
		private int _nestedLevel;

		#endregion

		#region Constructor

		public TreeNode(byte[] buffer) : base(null, buffer)
		{
			_textFragments = new List<PdfTextFragment>();
			_extractedText = new List<string>();
			_previousOp = PdfContentStreamOperatorType.Stroke;
			_activeSpanId = -1;
			_nestedLevel = 0;
		}

		/// <summary>
		/// Used for nested form parsing so that text inside a form inherits the MCID active where
		/// the form was drawn.
		/// </summary>
		internal TreeNode(PdfContentStreamContainer contentStreamContainer, PdfGraphicsState contentState, int activeMarkedContentID, byte[] textExtractionContext) : base(contentStreamContainer, contentState, textExtractionContext)
		{
			_textFragments = new List<PdfTextFragment>();
			_extractedText = new List<string>();
			_previousOp = PdfContentStreamOperatorType.Stroke;
			_activeSpanId = activeMarkedContentID;
			_nestedLevel = 0;
		}

		#endregion

		#region Properties


		internal List<PdfTextFragment> TextFragments
		{
			get
			{
				return _textFragments;
			}
		}

		internal List<string> ExtractedText
		{
			get
			{
				return _extractedText;
			}
		}

		#endregion

		#region Methods

		internal void SetActiveSpanID(int cmid)
		{
			_activeSpanId = cmid;
		}

		/// <summary>
		/// The container set here is handed to each new PdfTextFragment, so fragments record which
		/// content they came from.
		/// </summary>
		internal void SetContentStreamContainer(PdfContentStreamContainer contentStreamContainer)
		{
			this.contentStreamContainer = contentStreamContainer;
		}

		public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands, HashSet<PdfCosDictionary> ancestors)
		{
			if (!IsValidOperator(op, doubleOperands, objectOperands))
			{
				return;
			}

			// Holds the flags and the font caches shared by this parser and any nested form
			// parsers; the fallback branch at the end also reads its flags.
			NetworkSettings textExtractionContext = context as NetworkSettings;

			// Text and font operators below modify this top-of-stack state in place.
			PdfGraphicsState currentState = graphicsState.Peek();

			if (op == PdfContentStreamOperatorType.SaveGraphicsState)
			{
				// q pushes a state built from the current one, so changes made until the matching
				// Q are discarded when it is popped.
				PdfGraphicsState newState = new PdfGraphicsState();
				newState.UpdateFromGraphicsState(currentState);
				graphicsState.Push(newState);
			}
			else if (op == PdfContentStreamOperatorType.RestoreGraphicsState)
			{
				// The bottom state is never popped, so Peek keeps working when a stream has more Q
				// than q operators.
				if (graphicsState.Count > 1)
				{
					graphicsState.Pop();
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginImage)
			{
				HandleInlineImage(new PdfContentStreamContainer(textExtractionContext.InsertActivity as PdfCosDictionaryContainer), null, false, null);
			}
			else if (op == PdfContentStreamOperatorType.DisplayXObject)
			{
				textExtractionContext = context as NetworkSettings;

				PdfCosDictionary resources = textExtractionContext.InsertActivity;

				PdfCosName xObjectName = objectOperands[0] as PdfCosName;

				PdfCosStream stream = PdfContentStreamContainer.ViewView(resources, PdfNames.XObject, xObjectName) as PdfCosStream;

				if (stream != null)
				{
					// Only Form XObjects carry content operators; other XObject subtypes are
					// skipped.
					if (stream.DeployWindow("/Subtype", "") == "/Form")
					{
						//prevent caught in a loop
						if (ancestors.Contains(stream))
						{
							return;
						}

						// The form stays in the ancestor set only while it is being parsed and is
						// removed afterwards, so the same form drawn twice side by side is still
						// parsed both times.
						bool added = ancestors.Add(stream);

						PdfCosArray matrixArray = stream[PdfNames.Matrix] as PdfCosArray;
						DirectoryHelper cstp;

						if (matrixArray != null)
						{
							// The form's Matrix is multiplied into the CTM of the state created
							// from the current one, and that state seeds the nested parser.
							PdfMatrix streamMatrix = new PdfMatrix(matrixArray.ShowGroup());
							currentState = PdfGraphicsState.Create(currentState);
							currentState.CTM.Multiply(streamMatrix);
						}

						cstp = new DirectoryHelper(new PdfFormXObject(stream), currentState, _activeSpanId, workBuffer);
						// While the form is parsed its Parent points at the enclosing resources
						// and the shared context uses the form as its resources; both are reset
						// afterwards so later operators resolve names against the outer resources
						// again.
						stream[PdfNames.Parent] = resources;
						textExtractionContext.InsertActivity = stream;
						cstp.Context = textExtractionContext;
						cstp.ParseContent(stream.DecodedStream, true, true, ancestors);

						stream[PdfNames.Parent] = null;

						textExtractionContext.InsertActivity = resources;

						// The nested parser fills only the list matching the mode, so only that
						// list is merged.
						if (textExtractionContext.ResolveControl.EnableExtendedInformation)
						{
							for (int fg = 0; fg<cstp.TextFragments.Count; fg++)
							{
								_textFragments.Add(cstp.TextFragments[fg]);
							}
						}
						else
						{
							_extractedText.AddRange(cstp.ExtractedText);
						}

						ancestors.Remove(stream);
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.SetTextFontAndSize)
			{
				textExtractionContext = context as NetworkSettings;
				// Tf operands are a font resource name followed by the size.
				currentState.FontSize = doubleOperands[1];
				PdfCosName resourceFontDictionaryName = objectOperands[0] as PdfCosName;
				currentState.FontDictionaryID = ((resourceFontDictionaryName != null) ? resourceFontDictionaryName.Value : "");
				currentState.FontDictionary = PdfContentStreamContainer.ViewView(textExtractionContext.InsertActivity, PdfNames.Font, resourceFontDictionaryName) as PdfCosDictionary;

				//implied Helvetica font with winansi encoding
				if (currentState.FontDictionary == null)
				{
					currentState.FontDictionary = new PdfCosDictionaryContainer();
					currentState.FontDictionary[PdfNames.Type] = PdfNames.Font;
					currentState.FontDictionary[PdfNames.Subtype] = PdfNames.Type1;
					currentState.FontDictionary[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
					currentState.FontDictionary[PdfNames.BaseFont] = new PdfCosName("/Helvetica");
				}

				// A decoder is built once per font dictionary and reused by every later Tf and
				// text operator that uses it.
				if (!textExtractionContext.CopyDevice.ContainsKey(currentState.FontDictionary))
				{
					textExtractionContext.CopyDevice[currentState.FontDictionary] = new ToolbarInfo(currentState.FontDictionary, textExtractionContext.EnableControl);
				}

				if (textExtractionContext.ResolveControl.EnableExtendedInformation)
				{

					// Metrics are only needed for glyph positions; a null result is not cached, so
					// the lookup is tried again at the next Tf.
					if (!textExtractionContext.FormatMemory.ContainsKey(currentState.FontDictionary))
					{
						PdfFontMetrics textFontMetrics = PdfFontMetrics.ResolveControl(currentState.FontDictionary, textExtractionContext.CopyDevice[currentState.FontDictionary].Disable);
						if (textFontMetrics != null)
						{
							textExtractionContext.FormatMemory[currentState.FontDictionary] = textFontMetrics;
						}
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.ShowText)
			{
				PdfCosString cosString = objectOperands[0] as PdfCosString;
				ShowTextPart(currentState, context as NetworkSettings, cosString, op, _activeSpanId);
			}
			else if (op == PdfContentStreamOperatorType.ShowText3)
			{
				HandleMoveStartNextTextLine(currentState);
				PdfCosString cosString = objectOperands[0] as PdfCosString;
				ShowTextPart(currentState, context as NetworkSettings, cosString, op, _activeSpanId);
			}
			else if (op == PdfContentStreamOperatorType.ShowText4)
			{
				// The " operator sets word spacing and character spacing, moves to the next line,
				// then shows its string like Tj.
				currentState.WordSpacing = doubleOperands[0];
				currentState.CharacterSpacing = doubleOperands[1];
				HandleMoveStartNextTextLine(currentState);
				PdfCosString cosString = objectOperands[0] as PdfCosString;
				ShowTextPart(currentState, context as NetworkSettings, cosString, op, _activeSpanId);
			}
			else if (op == PdfContentStreamOperatorType.ShowText2)
			{
				// TJ takes an array mixing strings and numeric adjustments in thousandths of text
				// space; nothing is emitted if no font is set or no decoder is cached for it.
				PdfCosArray stringAdjArray = objectOperands[0] as PdfCosArray;
				textExtractionContext = context as NetworkSettings;

				if (currentState.FontDictionary != null)
				{
					if (textExtractionContext.CopyDevice.ContainsKey(currentState.FontDictionary))
					{
						ToolbarInfo toolbarInfo = textExtractionContext.CopyDevice[currentState.FontDictionary];

						if (textExtractionContext.ResolveControl.EnableExtendedInformation)
						{
							List<PdfTextGlyph> allGlyphs = new List<PdfTextGlyph>();
							double lineIndent = 0;
							double lastIndent = 0;

							// Every glyph of a string gets the sum of the adjustments before it in
							// its first-corner X, which ComputeTextGlyphCorners subtracts from the
							// running position. For [(A) -120 (B)], B's glyphs carry -120, so B
							// starts at A's width plus 120, that is, further right.
							for (int i = 0; i < stringAdjArray.Length; i++)
							{
								PdfCosString cosString = (stringAdjArray[i] as PdfCosString);
								if (cosString != null)
								{
									List<PdfTextGlyph> glyphs = toolbarInfo.ResolveSymbol(cosString.BinaryValue);
									for (int ft = 0; ft<glyphs.Count; ft++)
									{
										glyphs[ft].GlyphCorners[0].X = lineIndent;
									}
									// lastIndent keeps only the adjustments after the last string,
									// which are not included in the glyph advance.
									lastIndent = 0;
									allGlyphs.AddRange(glyphs);
								}
								else
								{
									PdfCosNumber cosNumber = (stringAdjArray[i] as PdfCosNumber);
									if (cosNumber != null)
									{
										lineIndent += cosNumber.Value;
										lastIndent += cosNumber.Value;
									}
								}

							}
							double width;
							double height;

							PdfMatrix transformationMatrix = new PdfMatrix(currentState.CTM);
							transformationMatrix.Multiply(currentState.Tm);
							transformationMatrix.GetScaleFactor(out width, out height);

							// One fragment covers the whole TJ array, so ActualText and the MCID
							// apply to all of its strings at once.
							PdfTextFragment textFragment = new PdfTextFragment(contentStreamContainer);
							textFragment.FontSize = currentState.FontSize;
							textFragment.PostScriptFontName = currentState.IncreaseDevice();
							textFragment.InsertActivity = currentState.FontDictionary;
							textFragment.Glyphs = new PdfTextGlyphCollection(allGlyphs);
							textFragment.MarkedContentIdentifier = _activeSpanId;
							_textFragments.Add(textFragment);
							ComputeTextFragmentBoundingBox(textFragment, currentState);

							// Without cached metrics the fragment keeps its decoded glyphs, but no
							// corners or text are computed and the text line matrix is not
							// advanced.
							if (textExtractionContext.FormatMemory.ContainsKey(currentState.FontDictionary))
							{
								PdfFontMetrics textFontMetrics = textExtractionContext.FormatMemory[currentState.FontDictionary];
								double blankWidth = textFontMetrics.SpaceWidth;

								if (blankWidth == 0)
								{
									// 128 glyph units is the fallback gap threshold when the font
									// reports no space width.
									blankWidth = 128;
								}
								textFragment.IncreaseXmlFile(currentState.FontSize * height, blankWidth);
								ComputeTextGlyphCorners(textFragment, currentState, textFontMetrics, blankWidth, textExtractionContext.ResolveControl);
							}

							if (lastIndent != 0)
							{
								// Trailing adjustments move the line matrix after the advance made
								// by ComputeTextGlyphCorners. For [(AB) -250] at size 10 the
								// translation is +2.5.
								currentState.Tlm.Translate((-lastIndent * currentState.FontSize) / 1000, 0);
							}

							if (textExtractionContext.ResolveControl.UseActualTextIfAvailable && _actualText != null)
							{
								// Replaces the decoded text of the whole fragment; a single glyph
								// also gets it, since there is no way to split it across several.
								textFragment.Text = _actualText;
								if (textFragment.Glyphs.Count == 1)
								{
									textFragment.Glyphs[0].Text = _actualText;
								}
								_actualText = null;
							}
						}
						else
						{
							// In plain mode ActualText replaces the entire TJ; otherwise the
							// decoded strings are joined, numbers are ignored, and one entry is
							// added per TJ.
							if (textExtractionContext.ResolveControl.UseActualTextIfAvailable && _actualText != null)
							{
								_extractedText.Add(_actualText);
								_actualText = null;
							}
							else
							{
								StringBuilder extractedText = new StringBuilder();
								for (int i = 0; i < stringAdjArray.Length; i++)
								{
									PdfCosString cosString = (stringAdjArray[i] as PdfCosString);
									if (cosString != null)
									{
										string text = toolbarInfo.CheckLine(cosString.BinaryValue);
										extractedText.Append(text);
									}
								}
								_extractedText.Add(extractedText.ToString());
							}
						}
					}
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginMarkedContentPropertyList)
			{
				// BDC: a /Span tag enables ActualText capture, and an MCID is taken only if none
				// is already active, so an outer MCID wins over inner ones.
				bool isSpan = false;
				if (objectOperands.Count > 0)
				{
					PdfCosName cosName = (objectOperands[0] as PdfCosName);
					if (cosName != null)
					{
						isSpan = (cosName.Value == "/Span");
					}
				}
				if (objectOperands.Count > 1)
				{
					PdfCosDictionary propertyList = (objectOperands[1] as PdfCosDictionary);
					if (propertyList != null)
					{
						int mcid = propertyList.JoinMenu(PdfNames.MCID, -1);
						if (mcid != -1 && _activeSpanId == -1)
						{
							_activeSpanId = mcid;
						}
						if (isSpan)
						{
							_actualText = propertyList.GetKeyValueAsString(PdfNames.ActualText, null);
						}
					}
				}
				// Example: BDC /P <</MCID 3>> gives id 3 and level 1, BMC gives 2, EMC gives 1,
				// and a second EMC gives 0, which clears the id to -1.
				if (_activeSpanId != -1)
				{
					++_nestedLevel;
				}
			}
			else if (op == PdfContentStreamOperatorType.BeginMarkedContent)
			{
				// BMC only counts toward the depth when it is opened inside an active MCID
				// sequence, so its EMC is matched.
				if (_nestedLevel > 0)
				{
					++_nestedLevel;
				}
			}
			else if (op == PdfContentStreamOperatorType.EndMarkedContent)
			{
				if (_nestedLevel > 0)
				{
					--_nestedLevel;
				}
				// An EMC at depth zero also clears an MCID inherited through the constructor.
				if (_nestedLevel == 0)
				{
					_activeSpanId = -1;
				}
			}
			else
			{
				// The remaining text and matrix operators only affect positions, so plain mode
				// ignores them.
				if (textExtractionContext.ResolveControl.EnableExtendedInformation)
				{
					if (op == PdfContentStreamOperatorType.ConcatenateMatrix)
					{
						HandleConcatenateMatrix(currentState, doubleOperands);
					}
					else if (op == PdfContentStreamOperatorType.BeginText)
					{
						HandleBeginText(currentState);
					}
					else if (op == PdfContentStreamOperatorType.SetTextMatrix)
					{
						HandleSetTextMatrix(currentState, doubleOperands);
					}
					else if (op == PdfContentStreamOperatorType.MoveTextPosition)
					{
						HandleMoveTextPosition(currentState, doubleOperands);
					}
					else if (op == PdfContentStreamOperatorType.MoveTextPositionSetLeading)
					{
						HandleMoveTextPositionSetLeading(currentState, doubleOperands);
					}
					else if (op == PdfContentStreamOperatorType.MoveStartNextTextLine)
					{
						HandleMoveStartNextTextLine(currentState);
					}
					else if (op == PdfContentStreamOperatorType.SetCharacterSpacing)
					{
						HandleSetCharacterSpacing(currentState, doubleOperands);
					}
					else if (op == PdfContentStreamOperatorType.SetWordSpacing)
					{
						HandleSetWordSpacing(currentState, doubleOperands);
					}
					else if (op == PdfContentStreamOperatorType.SetTextHorizontalScaling)
					{
						HandleSetTextHorizontalScaling(currentState, doubleOperands);
					}
					else if (op == PdfContentStreamOperatorType.SetTextLeading)
					{
						HandleSetTextLeading(currentState, doubleOperands);
					}
					else if (op == PdfContentStreamOperatorType.SetTextRendering)
					{
						HandleSetTextRendering(currentState, doubleOperands);
					}
					else if (op == PdfContentStreamOperatorType.SetTextRise)
					{
						HandleSetTextRise(currentState, doubleOperands);
					}
				}
			}

			_previousOp = op;
		}

		/// <summary>
		/// Shared by Tj, ' and "; the caller has already applied any line move or spacing. Nothing
		/// is emitted when no font is set or no decoder is cached for it.
		/// </summary>
		protected internal virtual void ShowTextPart(PdfGraphicsState currentState, NetworkSettings textExtractionContext, PdfCosString cosString, PdfContentStreamOperatorType op, int activeMarkedContentID)
		{
			var buf = cosString.BinaryValue;

			if (currentState.FontDictionary != null)
			{
				if (textExtractionContext.CopyDevice.ContainsKey(currentState.FontDictionary))
				{
					ToolbarInfo toolbarInfo = textExtractionContext.CopyDevice[currentState.FontDictionary];

					if (textExtractionContext.ResolveControl.EnableExtendedInformation)
					{
						List<PdfTextGlyph> glyphs = toolbarInfo.ResolveSymbol(buf);
						PdfMatrix transformationMatrix = new PdfMatrix(currentState.CTM);
						transformationMatrix.Multiply(currentState.Tm);
						double width;
						double height;
						transformationMatrix.GetScaleFactor(out width, out height);

						PdfTextFragment textFragment = new PdfTextFragment(contentStreamContainer);
						textFragment.FontSize = currentState.FontSize;
						textFragment.PostScriptFontName = currentState.IncreaseDevice();
						textFragment.InsertActivity = currentState.FontDictionary;
						textFragment.Glyphs = new PdfTextGlyphCollection(glyphs);
						textFragment.MarkedContentIdentifier = activeMarkedContentID;
						_textFragments.Add(textFragment);
						ComputeTextFragmentBoundingBox(textFragment, currentState);

						if (textExtractionContext.FormatMemory.ContainsKey(currentState.FontDictionary))
						{
							PdfFontMetrics textFontMetrics = textExtractionContext.FormatMemory[currentState.FontDictionary];
							double blankWidth = textFontMetrics.SpaceWidth;

							// Invisible text (no fill, no stroke) always uses the 128-unit gap
							// threshold rather than the font's space width.
							if (blankWidth == 0 || currentState.TextRenderingMode == PdfTextRenderingMode.NoFillNoStrokeText)
							{
								blankWidth = 128;
							}
							textFragment.IncreaseXmlFile(currentState.FontSize * height, blankWidth);
							ComputeTextGlyphCorners(textFragment, currentState, textFontMetrics, blankWidth, textExtractionContext.ResolveControl);
						}
						if (textExtractionContext.ResolveControl.UseActualTextIfAvailable && _actualText != null)
						{
							textFragment.Text = _actualText;
							if (textFragment.Glyphs.Count == 1)
							{
								textFragment.Glyphs[0].Text = _actualText;
							}
							_actualText = null;
						}
					}
					else
					{
						if (textExtractionContext.ResolveControl.UseActualTextIfAvailable && _actualText != null)
						{
							_extractedText.Add(_actualText);
							_actualText = null;
							// Return so the decoded string is not added as well as the ActualText.
							return;
						}
						string text = toolbarInfo.CheckLine(buf);
						_extractedText.Add(text);
					}
				}
			}
		}

		/// <summary>
		/// Does nothing here; derived classes can override it to fill in the fragment's bounds
		/// before the glyph corners are computed.
		/// </summary>
		protected virtual void ComputeTextFragmentBoundingBox(PdfTextFragment textFragment, PdfGraphicsState currentState)
		{

		}

		/// <summary>
		/// Lays out glyphs in 1/1000 text-space units starting from 0, builds two quads per glyph
		/// in user space, advances the text line matrix past the run, optionally drops glyphs
		/// outside a rectangle, and builds the fragment text with blanks inserted at wide gaps.
		/// Every glyph is expected to already have four-point GlyphCorners and
		/// TypographicGlyphCorners, and the first-corner X of GlyphCorners must hold the TJ
		/// adjustment (0 for Tj).
		/// </summary>
		protected void ComputeTextGlyphCorners(PdfTextFragment textFragment, PdfGraphicsState currentState, PdfFontMetrics textFontMetrics, double blankWidth, PdfTextExtractionContext textExtractionContext)
		{
			textFragment.FontMetrics = textFontMetrics;
			PdfTextGlyphCollection glyphs = textFragment.Glyphs;
			double x = 0;
			double referenceVerticalOffset = 0;


			double w = 0;
			double descent;
			// Ascent defaults to 750 when the font gives 1 or less, then is kept between CapHeight
			// and twice CapHeight. For example, Ascent 900 with CapHeight 400 exceeds 800 and
			// becomes 480.
			double ascent = (textFontMetrics.Ascent > 1 ? textFontMetrics.Ascent : 750);
			if (textFontMetrics.CapHeight > 0)
			{
				if (ascent < textFontMetrics.CapHeight)
				{
					ascent = textFontMetrics.CapHeight;
				}
				if (ascent > 2 * textFontMetrics.CapHeight)
				{
					ascent = textFontMetrics.CapHeight * 1.2;
				}
			}

			// A missing or positive descent becomes -0.15 × ascent, which is -112.5 for an ascent
			// of 750; so does one deeper than the ascent is tall.
			descent = textFontMetrics.Descent < 0 ? textFontMetrics.Descent : -0.15 * ascent;
			if (descent < -ascent)
			{
				descent = -0.15 * ascent;
			}

			double fontSizeNorm = currentState.FontSize / 1000;
			// Holds pairs of (start, width) per glyph in glyph units; the gap test and the
			// line-matrix advance both read it.
			double[] advance1 = new double[glyphs.Count * 2];

			// Quads are placed relative to the text line matrix, which this method itself advances
			// after each run, and then lifted by the text rise.
			PdfMatrix tm = new PdfMatrix(currentState.CTM);
			tm.Multiply(currentState.Tlm);
			tm.Translate(0, currentState.TextRise);

			bool isType3Font = textFontMetrics.CopyDevice;

			textFragment.CopyDevice = isType3Font;
			double glyphOffset = 0;
			double hp = 0;
			// Character spacing converted to glyph units; Tc 0.5 at size 10 gives 50 per glyph. It
			// is 0 when the size is 0 so the division is avoided.
			double ha = currentState.FontSize != 0 ? (currentState.CharacterSpacing * 1000) / currentState.FontSize : 0;

			PdfPoint[] _tmpArray1;
			PdfPoint[] _tmpArray2;
			double w0;
			for (int i = 0; i < glyphs.Count; i++)
			{
				_tmpArray1 = (glyphs[i]).GlyphCorners;
				_tmpArray2 = (glyphs[i]).TypographicGlyphCorners;

				if (!isType3Font)
				{
					w = textFontMetrics.FormatMemory((glyphs[i]).PublishFile);
					// Word spacing applies only to code 32 when it decodes to a single space.
					if ((glyphs[i]).PublishFile == 32)
					{
						if ((glyphs[i]).Text == " ")
						{
							w += (currentState.WordSpacing * 1000) / currentState.FontSize;
						}
					}

					// Start equals the running position minus the stored TJ adjustment.
					advance1[2 * i] = x - _tmpArray1[0].X;
					advance1[2 * i + 1] = w;
					// GlyphCorners run from baseline to ascent, and TypographicGlyphCorners from
					// descent to ascent, both in text-space units before the transform.
					_tmpArray1[0].X = (x - _tmpArray1[0].X) * fontSizeNorm * currentState.HorizontalScaling;
					_tmpArray1[0].Y = 0;
					_tmpArray1[1].X = _tmpArray1[0].X + w * fontSizeNorm * currentState.HorizontalScaling;
					_tmpArray1[1].Y = 0;
					_tmpArray1[2].X = _tmpArray1[1].X;
					_tmpArray1[2].Y = ascent * fontSizeNorm;
					_tmpArray1[3].X = _tmpArray1[0].X;
					_tmpArray1[3].Y = ascent * fontSizeNorm;
					_tmpArray2[0].X = _tmpArray1[0].X;
					_tmpArray2[0].Y = descent * fontSizeNorm;
					_tmpArray2[1].X = _tmpArray1[1].X;
					_tmpArray2[1].Y = descent * fontSizeNorm;
					_tmpArray2[2].X = _tmpArray2[1].X;
					_tmpArray2[2].Y = ascent * fontSizeNorm;
					_tmpArray2[3].X = _tmpArray2[0].X;
					_tmpArray2[3].Y = ascent * fontSizeNorm;
					x = x + w + ha;
				}
				else
				{
					// Type3 glyphs are centred on the origin with width 2 × box[1] and stacked
					// vertically through referenceVerticalOffset; every start is recorded as 0.
					double[] type3Box = textFontMetrics.EnableControl((glyphs[i]).PublishFile);
					w = type3Box[1] * 2;
					advance1[2 * i] = 0;
					advance1[2 * i + 1] = w;
					glyphOffset = _tmpArray1[0].X;
					_tmpArray1[0].X = -1 * type3Box[1] * fontSizeNorm * currentState.HorizontalScaling;
					_tmpArray1[0].Y = (-type3Box[2] + referenceVerticalOffset - glyphOffset) * fontSizeNorm;
					_tmpArray1[1].X = _tmpArray1[0].X + w * fontSizeNorm * currentState.HorizontalScaling;
					_tmpArray1[1].Y = _tmpArray1[0].Y;
					_tmpArray1[2].X = _tmpArray1[1].X;
					_tmpArray1[2].Y = _tmpArray1[1].Y + type3Box[2] * fontSizeNorm;
					_tmpArray1[3].X = _tmpArray1[0].X;
					_tmpArray1[3].Y = _tmpArray1[0].Y + type3Box[2] * fontSizeNorm;
					_tmpArray2[0].X = _tmpArray1[0].X;
					_tmpArray2[0].Y = _tmpArray1[0].Y + (type3Box[0] + type3Box[2]) * fontSizeNorm;
					_tmpArray2[1].X = _tmpArray1[1].X;
					_tmpArray2[1].Y = _tmpArray1[0].Y + (type3Box[0] + type3Box[2]) * fontSizeNorm;
					_tmpArray2[2].X = _tmpArray2[1].X;
					_tmpArray2[2].Y = _tmpArray1[2].Y;
					_tmpArray2[3].X = _tmpArray2[0].X;
					_tmpArray2[3].Y = _tmpArray1[3].Y;


					w0 = type3Box[0];
					if (w0 == 0)
					{
						w0 = -type3Box[2];
					}
					// The vertical offset grows by box[0], or by -box[2] when box[0] is 0, plus
					// the character spacing.
					referenceVerticalOffset = referenceVerticalOffset + w0 + ha;
				}
				tm.TransformPoints(_tmpArray1);
				tm.TransformPoints(_tmpArray2);
			}

			hp = 0;
			if (glyphs.Count > 0)
			{
				// The advance reaches the end of the last glyph; a last start of 1200 with width
				// 500 at size 12 and scaling 1 moves the line matrix 20.4 units. With no glyphs it
				// does not move.
				hp = advance1[advance1.Length - 2] + advance1[advance1.Length - 1];
			}
			currentState.Tlm.Translate(hp * fontSizeNorm * currentState.HorizontalScaling, 0);

			if (textExtractionContext != null)
			{
				if (textExtractionContext.ExitAssembly != null)
				{
					// Filtering happens after the line-matrix advance, so dropped glyphs still
					// take up space in the run.
					advance1 = FilterGlyphs(glyphs, textExtractionContext.ExitAssembly, textExtractionContext.IncludePartialMatches, advance1);
				}
			}

			StringBuilder text = new StringBuilder();
			List<int> _tempInts = new List<int>();
			//insert blanks
			for (int i = 0; i < advance1.Length; i += 2)
			{
				if (i != 0) //start not needed
				{
					if (advance1[i] - (advance1[i - 2] + advance1[i - 1]) >= blankWidth)
					{
						if (glyphs[i / 2].Text != " ") //not if blank is present
						{
							if (glyphs[(i - 2) / 2].Text != " ") //not after blank
							{
								text.Append(" ");
								_tempInts.Add(i / 2);
							}
						}
					}
				}
				text.Append(glyphs[i / 2].Text);
			}

			for (int i = 0; i < _tempInts.Count; i++)
			{
				// Adding i places each blank after the blanks already added ahead of it. Gaps
				// before glyphs 2 and 5 give positions 2 and then 6.
				AddBlankGlyph(glyphs, _tempInts[i] + i);
			}

			textFragment.Text = text.ToString();
		}

		/// <summary>
		/// Builds a space glyph whose quads fill the gap between the right edge of the previous
		/// glyph and the left edge of the next one; at index 0 it spans from x 0 to the first
		/// glyph. Its code is 0, and TypographicGlyphCorners is expected to be already allocated.
		/// </summary>
		private void AddBlankGlyph(PdfTextGlyphCollection glyphs, int index)
		{
			PdfTextGlyph glyph = new PdfTextGlyph();
			glyph.ShowCommand = true;
			glyph.Text = " ";
			glyph.PublishFile = 0;
			glyph.PrintActivity = 1;
			glyph.GlyphCorners = new PdfPoint[]
			{
				new PdfPoint(),
				new PdfPoint(),
				new PdfPoint(),
				new PdfPoint(),
			};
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

			glyphs.ConnectPlugin(index, glyph);
		}

		/// <summary>
		/// Walks glyphs from last to first and keeps one when all four GlyphCorners lie in bbox, or
		/// with partial matches when any one does; failing glyphs are passed to Disable. Walking
		/// backwards keeps each remaining index i pointing at the glyph whose advances are read.
		/// </summary>
		private double[] FilterGlyphs(PdfTextGlyphCollection glyphs, PdfStandardRectangle bbox, bool textWithPartialMatchIncluded, double[] advances)
		{


			int count = 0;
			int i = glyphs.Count - 1;
			int j = 0;
			List<double> result = new List<double>(advances.Length);

			while (i >= 0)
			{
				count = 0;
				j = 0;

				while (j < glyphs[i].GlyphCorners.Length)
				{
					if ((bbox.IsPointInRectangle(glyphs[i].GlyphCorners[j])))
					{
						++count;
						if (textWithPartialMatchIncluded)
						{
							break;
						}
					}
					++j;
				}

				if ((count == 4) || ((count > 0) && textWithPartialMatchIncluded))
				{
					// Inserting the pair at the front keeps the surviving advances in glyph order.
					result.Insert(0, advances[2 * i]);
					result.Insert(1, advances[2 * i + 1]);
				}
				else
				{
					glyphs.Disable(i);
				}
				--i;
			}

			advances = result.ToArray();

			// Starts are shifted so the first kept glyph begins at 0, for example 300 and 800
			// become 0 and 500; widths are unchanged.
			if (advances.Length != 0)
			{
				double dx = advances[0];
				for (i = 0; i < advances.Length; i += 2)
				{
					advances[i] = advances[i] - dx;
				}
			}

			return advances;
		}

		#endregion
	}
}
