/*
 * Rebuilds a text box widget's normal appearance stream from its field's text, font, alignment and
 * layout flags. Align resolves the quadding value, inheriting it up the Parent chain, and a change
 * triggers ToggleAssembly. ToggleAssembly sizes the appearance to the widget rectangle and draws
 * the border and comb dividers. It then registers fonts in the form and appearance resources and
 * may auto-size a zero-size font. Finally it writes text positioning and glyph bytes straight into
 * the content stream between q and Q.
 */
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using System;
using MivaFen.Graphics.Text;
using MivaFen.Mono;

namespace MivaFen.Forms
{
	/// <summary>
	/// Represents text box form field widget.
	/// </summary>
	public class PdfTextBoxWidget : PdfFieldWidget
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PdfTextBoxWidget"/> class.
		/// </summary>
		public PdfTextBoxWidget()
		{
		}

		internal PdfTextBoxWidget(PdfCosDictionary cosDictionary, bool initialize)
			: base(cosDictionary, initialize)
		{
		}


		/// <summary>
		/// Null when the owning field is not a PdfTextBoxField; ToggleAssembly expects a text box
		/// field here.
		/// </summary>
		internal PdfTextBoxField ShowForm
		{
			get
			{
				return Field as PdfTextBoxField;
			}
		}

		/// <summary>
		/// Gets or sets the value of horizontal text alignment within text box.
		/// </summary>
		public PdfStringHorizontalAlign Align
		{
			get
			{
				PdfCosDictionary parentCosDictionary = DetachIcon[PdfNames.Parent as PdfCosName] as PdfCosDictionary;
				// -1 stands for no Q entry. The loop walks up the Parent chain, takes the first
				// inherited value, and stops when a dictionary names itself as parent. If Q is
				// absent everywhere, 0 (left) is used.
				int quadding = DetachIcon.ChangeConnection(PdfNames.Q, -1);

				while (quadding == -1 && parentCosDictionary != null)
				{
					quadding = parentCosDictionary.ChangeConnection(PdfNames.Q, -1);

                    if (parentCosDictionary == parentCosDictionary[PdfNames.Parent])
                    {
                        break;
                    }

					parentCosDictionary = parentCosDictionary[PdfNames.Parent] as PdfCosDictionary;
				}

				if (quadding == -1)
				{
					quadding = 0;
				}

				return (PdfStringHorizontalAlign)quadding;
			}
			set
			{
				if (value != Align)
				{
					// Q is written only on the widget dictionary, and the appearance is rebuilt
					// only when the resolved value actually changes.
					DetachIcon[PdfNames.Q] = new PdfCosNumber((int)value);
					ToggleAssembly(true);
				}
			}
		}

		internal override void ToggleAssembly(bool closeGraphics)
		{
			if (ResolveQueue.DeployDatabase)
			{
				return;
			}

			PdfStandardRectangle ah = ResolveQueue;
			int rotation = Rotation;

			double width = ah.Width;
			double height = ah.Height;

			// For a quarter turn the appearance is laid out in the rotated frame, so a 100 by 20
			// widget rotated 90 degrees gets a 20 by 100 appearance.
			if (rotation == 90 || rotation == 270 || rotation == -90 || rotation == -270)
			{
				double swapTemp = width;
				width = height;
				height = swapTemp;
			}

			NormalAppearance = new PdfAnnotationAppearance(width, height);
			hasStandardAppearance = true;
			NormalAppearance.Graphics.DeployDatabase();
			PdfCosArray matrix = ClearReference();
			appearance.ContentStreamContainer[PdfNames.Matrix] = matrix;
			ViewDomain(appearance);
			// borderMargins is read as left, bottom, right, top. The rectangle written next runs
			// from the left and bottom margins, with size width minus left and right and height
			// minus bottom and top.
			double[] borderMargins = FindDeployment(appearance, false);

			VectorLoader.CopyTreeNode(appearance.Graphics.SelectTreeNode.InternalStream, borderMargins[0], borderMargins[1], width - borderMargins[0] - borderMargins[2], height - borderMargins[1] - borderMargins[3], 0);
			VectorLoader.SortBuilder(appearance.Graphics.SelectTreeNode.InternalStream);

			double cellWidth = 0;

			if (ShowForm.Comb)
			{
				if (ShowForm.MaxLength > 0)
				{
					// Comb cells share the width equally. Width 100 with MaxLength 5 gives 20-wide
					// cells and dividers at x = 20, 40, 60 and 80. The dividers are drawn only
					// when the field has an Ff entry and a positive left margin.
					cellWidth = width / (double)ShowForm.MaxLength;

					if (ShowForm.FindPlugin[ClientSettings.CloneDirectory(PdfStringId.PdfName_Ff)] != null)
					{
						if (borderMargins[0] > 0)
						{
							PdfPen borderPen = new PdfPen(BorderColor, 1);
							int i = 1;

							while (i < ShowForm.MaxLength)
							{
								appearance.Graphics.DrawLine(borderPen, i * cellWidth, 0, i * cellWidth, height);
								i++;
							}
						}
					}
				}
			}

			if (Font != null)
			{
				PdfCosDictionary resources = DetachIcon[PdfNames.DR] as PdfCosDictionary;

				if (resources == null)
				{
					resources = new PdfCosDictionary();
					DetachIcon[PdfNames.DR] = resources;
				}

				// A new Font dictionary replaces any existing one in DR and holds only this
				// widget's font under its resource name. DA is rebuilt to reference that font.
				PdfCosDictionary fonts = new PdfCosDictionary();

				resources[PdfNames.Font] = fonts;
				fonts[Font.EnableToolbox] = Font.CosFont;

				string defaultAppearance = ChangeConnection(Font, Font.EnableToolbox, TextColor);

				DetachIcon[PdfNames.DA] = new PdfCosString(defaultAppearance);

				string fieldText = ShowForm.Text;

				if (fieldText == null)
				{
					fieldText = "";
				}

				PdfFont appearanceFont = this.appearanceFont;

				if (appearanceFont == null)
				{
					appearanceFont = Font;
					PdfTrueTypeFont trueTypeFont = appearanceFont as PdfTrueTypeFont;

					// A non-Unicode TrueType font that cannot encode the text is swapped for the
					// font from AllocateCondition. A font already set in appearanceFont is used as
					// is.
					if (trueTypeFont != null && !(trueTypeFont is PdfUnicodeTrueTypeFont))
					{
						if (!trueTypeFont.CopyTreeNode.ListBuilder(fieldText))
						{
							appearanceFont = trueTypeFont.AllocateCondition();
						}
					}
				}

				appearanceFont.CleanSolution(fieldText);

				NetworkScope scope = NetworkScope.FindPlugin(fieldText, appearanceFont, Field.TextDirection);

				appearance.ContentStreamContainer[PdfCustomNames.optionsLength] = PdfCustomNames.outputList;

				PdfCosDictionary appearanceResources = appearance.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;

				if (appearanceResources == null)
				{
					appearanceResources = new PdfCosDictionary();
					appearance.ContentStreamContainer[PdfNames.Resources] = appearanceResources;
				}

				PdfCosDictionary appearanceFonts = appearanceResources[PdfNames.Font] as PdfCosDictionary;

				if (appearanceFonts == null)
				{
					appearanceFonts = new PdfCosDictionary();
					appearanceResources[PdfNames.Font] = appearanceFonts;
				}

				// The appearance font key is a fixed name prefix followed by this widget's hash
				// code.
				string fontName = ClientSettings.CloneDirectory(PdfStringId.PdfName_R) + GetHashCode().ToString();

				appearanceFonts[fontName] = appearanceFont.CosFont;

				PdfCosArray procSet = new PdfCosArray();

				procSet.Add(PdfNames.PDF);
				procSet.Add(PdfNames.Text);
				procSet.Add(PdfNames.ImageC);
				procSet.Add(PdfNames.ImageB);
				procSet.Add(PdfNames.ImageI);

				appearanceResources[PdfNames.ProcSet] = procSet;

				BookmarkInvoker.CloneDirectory(appearance.Graphics.SelectTreeNode.InternalStream, ClientSettings.CloneDirectory(PdfStringId.PdfOperator_q));

				string fontAppearance = ChangeConnection(appearanceFont, fontName, TextColor);

				double lineSpace = (double)1.2f;

				PdfTextLineCollection lines = null;

				bool fontSizeZero = (Font.Size == 0);

				PdfStringLayoutOptions layoutOptions = new PdfStringLayoutOptions();

				// A font size of 0 means auto-size: start at 10 and shrink to fit.
				if (fontSizeZero)
				{
					appearanceFont.Size = 10;

					if (fieldText != "")
					{
						if (ShowForm.Multiline) // split text into lines
						{
							if (Field.Form == null || Field.Form.FormFillOptions.PaddingForMultilineTextBoxFields)
							{
								layoutOptions.Width = width - 4;
							}
							else
							{
								layoutOptions.Width = width - 4;
							}

							layoutOptions.ForceLongWordsWrap = true;

							bool finished = false;

							lines = scope.SelectTreeNode(layoutOptions);

							// Wrapped text shrinks in 0.25 steps until lines × size × 1.2 fits the
							// height, stopping at 4. With height 30 and three lines, size 10 needs
							// 36, so the loop ends at 8.25 (29.7) if wrapping still gives three
							// lines.
							while (lines.Count * appearanceFont.Size * lineSpace > height && !finished)
							{
								appearanceFont.Size = appearanceFont.Size - .25f;

								if (appearanceFont.Size <= 4)
								{
									appearanceFont.Size = 4;
									finished = true;
								}

								lines = scope.SelectTreeNode(layoutOptions);
							}
						}
						else
						{
							double textWidth = scope.DisposeMethod();
							// The measured text width at size 10 drives the scale so the text
							// fills width - 4: width 104 and text width 50 give size 20. The size
							// is floored at 4, then cut to 80% of the box height if the
							// bounding-box height reaches it.
							double fontSize = (width - 4) / textWidth;

							appearanceFont.Size = appearanceFont.Size * fontSize;

							if (appearanceFont.Size < 4)
							{
								appearanceFont.Size = 4;
							}

							double textHeight = (appearanceFont.Metrics.BoundingBox.URY - appearanceFont.Metrics.BoundingBox.LLY) * appearanceFont.Size / 1000;

							if (textHeight >= height)
							{
								appearanceFont.Size = appearanceFont.Size * (0.8 * height) / textHeight;
							}
						}
					}

					fontAppearance = ChangeConnection(appearanceFont, fontName, TextColor);
				}

				BookmarkInvoker.CloneDirectory(appearance.Graphics.SelectTreeNode.InternalStream, fontAppearance);
				BookmarkInvoker.CloneDirectory(appearance.Graphics.SelectTreeNode.InternalStream, ClientSettings.CloneDirectory(PdfStringId.PdfOperator_Tf));

				bool xfaForm = (Field.Form != null ? Field.Form.CosDictionary[PdfNames.XFA] : null) != null;

				double textRaise = 0;

				// textRaise is the first baseline measured from the bottom. Multiline text starts
				// near the top, one line height (size × 1.2) plus 2 down in padded mode.
				if (ShowForm.Multiline)
				{
					if (Field.Form == null || Field.Form.FormFillOptions.PaddingForMultilineTextBoxFields)
					{
						layoutOptions.Width = width - 4;
					}
					else
					{
						layoutOptions.Width = width - 4;
					}

					layoutOptions.ForceLongWordsWrap = true;

					if (!xfaForm)
					{
						if (Field.Form == null || (Field.Form.FormFillOptions.PaddingForMultilineTextBoxFields && !fontSizeZero))
						{
							textRaise = height - 2 - appearanceFont.Size * lineSpace;
						}
						else
						{
							textRaise = height - appearanceFont.Size;
						}
					}
					else
					{
						textRaise = height - 1 - appearanceFont.DisableDevice;
					}
				}
				else
				{
					layoutOptions.Width = 999999;
					// Single-line text is centred vertically, then raised to at least the descent
					// so descenders stay inside. If ascent plus descent exceed the height, the
					// baseline divides the height in their ratio. For example, size 10 with
					// descent -200 gives 2 and ascent 800 gives 8.
					textRaise = (height - appearanceFont.DisableDevice) / 2;

					if (appearanceFont.Metrics != null)
					{
						double descent = -appearanceFont.Size * appearanceFont.Metrics.Descent / 1000;
						
						if (descent > textRaise)
						{
							textRaise = descent;
							
							double ascent = appearanceFont.Size * appearanceFont.Metrics.Ascent / 1000;
							
							if (ascent + descent > height)
							{
								textRaise = height * descent / (ascent + descent);
							}
						}
					}
				}

				// Only multiline text with a positive layout width is wrapped; otherwise the whole
				// text becomes a single line.
				if (!(ShowForm.Multiline) || !(layoutOptions.Width > 0))
				{
					lines = new PdfTextLineCollection(new System.Collections.Generic.List<PdfTextLine>() { scope.UncheckNode() });
				}
				else
				{
					lines = scope.SelectTreeNode(layoutOptions);
				}

				// A negative baseline, which happens when the font is taller than the box, is
				// clamped to 1.
				if (textRaise < 0)
				{
					textRaise = 1;
				}

				double lineTextOffset = textRaise;

				double cellOffset = borderMargins[0] * 2;

				double prewOffset = 0;

				if (ShowForm.Comb && ShowForm.MaxLength > 0)
				{
					int j = 0;

					switch (Align)
					{
						case PdfStringHorizontalAlign.Left:

							j = 0;

							break;

						case PdfStringHorizontalAlign.Right:

							// Right-aligned comb text starts in cell MaxLength minus the text
							// length; every other alignment starts in cell 0.
							j = ShowForm.MaxLength - fieldText.Length;

							break;
					}

					double widthOffset = 0;

					for (int z = 0; z < fieldText.Length; z++)
					{
						string ch = ShowForm.Text.Substring(z, 1);

						double chWidth = appearanceFont.NavigatePage(ch);

						// Each character is centred in its cell. Moves are relative, so each is
						// the absolute offset minus the previous one, and only the first carries
						// the vertical offset. With cell 20 and character width 6 the offsets are
						// 7 and 27, written as moves of 7 and 20.
						double localOffset = (j + z) * cellWidth + (cellWidth - chWidth) / 2;

						double localWidthOffset = localOffset - widthOffset;

						BookmarkInvoker.Register(appearance.Graphics.SelectTreeNode.InternalStream, localWidthOffset, lineTextOffset);

						BookmarkInvoker.CloneDirectory(appearance.Graphics.SelectTreeNode.InternalStream, ClientSettings.CloneDirectory(PdfStringId.PdfOperator_Tj));

						byte[] chArr = appearanceFont.CloneReference(fieldText.Substring(z, 1), false);
						appearance.Graphics.SelectTreeNode.InternalStream.Write(chArr, 0, chArr.Length);

						BookmarkInvoker.CloneDirectory(appearance.Graphics.SelectTreeNode.InternalStream, ClientSettings.CloneDirectory(PdfStringId.PdfOperator_Quote));

						widthOffset = localOffset;
						lineTextOffset = 0;
					}
				}
				else
				{
					if (fontSizeZero && ShowForm.Multiline)
					{
						// If auto-sized wrapped lines still overflow, the size is scaled by height
						// over text height, and the font operator and first baseline are
						// rewritten.
						double textH = lines.Count * appearanceFont.Size * lineSpace;

						if (textH > height)
						{
							appearanceFont.Size = appearanceFont.Size * height / textH;

							fontAppearance = ChangeConnection(appearanceFont, fontName, TextColor);

							BookmarkInvoker.CloneDirectory(appearance.Graphics.SelectTreeNode.InternalStream, fontAppearance);
							BookmarkInvoker.CloneDirectory(appearance.Graphics.SelectTreeNode.InternalStream, ClientSettings.CloneDirectory(PdfStringId.PdfOperator_Tf));

							if (Field.Form == null || Field.Form.FormFillOptions.PaddingForMultilineTextBoxFields && !fontSizeZero)
							{
								lineTextOffset = height - 2 - appearanceFont.Size * lineSpace;
							}
							else
							{
								lineTextOffset = height - appearanceFont.Size;
							}
						}
					}

					for (int lineIndex = 0; lineIndex < lines.Count; lineIndex++)
					{
						switch (Align)
						{
							case PdfStringHorizontalAlign.Left:
							case PdfStringHorizontalAlign.Justified:

								// Left and justified lines start at twice the left margin, at
								// least 2. Centred lines start at half the spare width.
								// Right-aligned lines end the right margin plus 2 from the edge.
								cellOffset = Math.Max(borderMargins[0] * 2, 2);
								break;

							case PdfStringHorizontalAlign.Center:

								cellOffset = (width - lines[lineIndex].DisposeMethod) / 2;

								break;

							case PdfStringHorizontalAlign.Right:

								cellOffset = width - (borderMargins[2] + 2) - lines[lineIndex].DisposeMethod;

								break;
						}

						// The horizontal move is relative to the previous line's start; each line
						// after the first moves down one line height.
						BookmarkInvoker.Register(appearance.Graphics.SelectTreeNode.InternalStream, cellOffset - prewOffset, lineTextOffset);

						BookmarkInvoker.CloneDirectory(appearance.Graphics.SelectTreeNode.InternalStream, ClientSettings.CloneDirectory(PdfStringId.PdfOperator_Tj));

						lines[lineIndex].UncheckNode(appearance.Graphics.SelectTreeNode.InternalStream, appearance.Graphics.AddOutline, appearance.Graphics.ListPage, 0);
						prewOffset = cellOffset;
						lineTextOffset = -appearanceFont.Size * lineSpace;
					}
				}

				if (fontSizeZero)
				{
					// Setting the shared font back to 0 keeps auto-sizing for the next rebuild; a
					// substitute font keeps its computed size.
					if (Font == appearanceFont)
					{
						Font.Size = 0;
					}
				}

				// Q restores the graphics state saved by the q written before the font setup.
				BookmarkInvoker.CloneDirectory(appearance.Graphics.SelectTreeNode.InternalStream, ClientSettings.CloneDirectory(PdfStringId.PdfOperator_Q));

				// CompressAndClose is skipped when closeGraphics is false.
				if (closeGraphics)
				{
					appearance.Graphics.CompressAndClose();
				}
			}
		}
	}
}
