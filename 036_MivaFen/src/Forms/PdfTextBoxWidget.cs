/*
 * Builds the normal appearance stream of a text box widget from its parent field's text, flags and
 * MaxLength and from the widget's font, color and alignment. ToggleStream sizes a new appearance
 * to the widget rectangle, swapping width and height for quarter-turn rotations. It calls
 * ListCondition and UpdatePane, clips to the inset box and registers the font in the widget's DR
 * and in the appearance resources. It then picks a font size and writes the text either one comb
 * cell at a time or line by line. The Align setter and the field's SetFieldValue call
 * ToggleStream(true), so each change of value or alignment rebuilds the appearance.
 */
using System;
using System.Collections.Generic;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Handlers;
using MivaFen.Win;

namespace MivaFen.Forms
{
	/// <summary>
	/// Represent text box field widget.
	/// </summary>
	public class PdfTextBoxWidget : PdfFieldWidget
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PdfTextBoxWidget"/> class.
		/// </summary>
		public PdfTextBoxWidget()
		{
		}

		#region Internal constructors

		internal PdfTextBoxWidget(PdfCosDictionary dictionary, bool isParsed) : base(dictionary, isParsed)
		{
		}

		#endregion

		#region Internal properties

		/// <summary>
		/// Hides the base property with the parent field cast to PdfTextBoxField, and is null for
		/// any other field type; ToggleStream reads Comb, Multiline, MaxLength and Text through it.
		/// </summary>
		internal new PdfTextBoxField ClonePackage
		{
			get { return Field as PdfTextBoxField; }
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Gets or sets field text horizontal alignment relative to field widget bounding box.
		/// </summary>
		public PdfStringHorizontalAlign Align
		{
			get
			{
				// Q is looked up on the widget first and then up the Parent chain until some
				// dictionary supplies it; -1 marks "not found" and becomes 0 if no dictionary has
				// Q.
				PdfCosDictionary standardRectangle = UnregisterOutline[PdfNames.Parent] as PdfCosDictionary;

				int header = (int)UnregisterOutline.SplitCommand(PdfNames.Q, -1);

				while (header == -1 && standardRectangle != null)
				{
					header = (int)standardRectangle.SplitCommand(PdfNames.Q, -1);

					// A dictionary whose Parent is itself would otherwise make this walk loop
					// forever.
					if ((object)standardRectangle == (object)standardRectangle[PdfNames.Parent])
					{
						break;
					}

					standardRectangle = standardRectangle[PdfNames.Parent] as PdfCosDictionary;
				}

				if (header == -1) header = 0;

				return (PdfStringHorizontalAlign)header;
			}

			set
			{
				// Nothing is written when the effective, possibly inherited value already matches;
				// otherwise Q is stored on the widget itself, overriding any parent value, and the
				// appearance is rebuilt.
				if (value != Align)
				{
					UnregisterOutline[PdfNames.Q] = new PdfCosNumber((int)value);

					ToggleStream(true);
				}
			}
		}

		#endregion

		#region Internal methods

		internal override void ToggleStream(bool compress)
		{
			if (DeleteToolbox.OrderDockingPane)
			{
				return;
			}

			PdfStandardRectangle rectangle = DeleteToolbox;

			int rotation = Rotation;

			double width = rectangle.Width;

			double height = rectangle.Height;

			// With a quarter turn, a 100 x 20 rectangle gives a 20 wide, 100 high appearance; the
			// matrix from UnregisterFunction is then stored on the appearance.
			if (rotation == 90 || rotation == 270 || rotation == -90 || rotation == -270)
			{
				double swap = width;

				width = height;

				height = swap;
			}

			NormalAppearance = new PdfAnnotationAppearance(width, height);

			hasStandardAppearance = true;

			NormalAppearance.Graphics.OrderDockingPane();

			PdfCosArray normalAppearance = UnregisterFunction();

			appearance.ContentStreamContainer[PdfNames.Matrix] = normalAppearance;

			ListCondition(appearance);

			// The four values returned by UpdatePane serve as left, bottom, right and top insets:
			// with width 100 and insets 1, 1, 1, 1 the clip starts at x 1 and is 98 wide.
			double[] insertChild = UpdatePane(appearance, false);

			PluginFactory.SortBookmark(appearance.Graphics.SelectDisk.InternalStream, insertChild[0], insertChild[1], width - insertChild[0] - insertChild[2], height - insertChild[1] - insertChild[3], 0);

			PluginFactory.RegisterGroup(appearance.Graphics.SelectDisk.InternalStream);

			double characterWidth = 0;
			int i;
			// Each comb cell is width / MaxLength wide, e.g. 100 / 5 = 20. Dividers at 20, 40, 60
			// and 80 are drawn only when the field dictionary has the looked-up entry and the left
			// inset is positive.
			if (ClonePackage.Comb && ClonePackage.MaxLength > 0)
			{
				characterWidth = width / ClonePackage.MaxLength;

				if (ClonePackage.IncreaseSelection[ActivatorEditor.ConnectActivity(171176)] != null && insertChild[0] > 0)
				{
					PdfPen fixPen = new PdfPen(BorderColor, 1);

					i = 1;

					while (i < ClonePackage.MaxLength)
					{
						appearance.Graphics.DrawLine(fixPen, i * characterWidth, 0, i * characterWidth, height);

						i++;
					}
				}
			}

			// Without a widget font the appearance keeps only what has been drawn so far.
			if (Font == null) return;


			PdfCosDictionary defaultResources = UnregisterOutline[PdfNames.DR] as PdfCosDictionary;

			if (defaultResources == null)
			{
				defaultResources = new PdfCosDictionary();

				UnregisterOutline[PdfNames.DR] = defaultResources;
			}

			// A new Font dictionary replaces any existing one in DR, so DR holds only the widget
			// font under its SelectToolbar name, and DA is rebuilt from that font, that name and
			// TextColor.
			PdfCosDictionary fonts = new PdfCosDictionary();

			defaultResources[PdfNames.Font] = fonts;

			fonts[Font.SelectToolbar] = Font.CosFont;

			string defaultAppearance = SplitCommand(Font, Font.SelectToolbar, TextColor);

			UnregisterOutline[PdfNames.DA] = new PdfCosString(defaultAppearance);


			string text = ClonePackage.Text ?? "";

			PdfFont customDefaultAppearanceFont = appearanceFont;

			// A set appearanceFont is used as it is. Otherwise the widget font is used, except
			// that a non-Unicode TrueType font whose FreeFile.FindSolution rejects the text is
			// replaced by the font from SearchMenu.
			if (customDefaultAppearanceFont == null)
			{
				customDefaultAppearanceFont = Font;

				PdfTrueTypeFont font = customDefaultAppearanceFont as PdfTrueTypeFont;

				if (font != null && !(font is PdfUnicodeTrueTypeFont))
				{
					if (!font.FreeFile.FindSolution(text))
					{
						customDefaultAppearanceFont = font.SearchMenu();
					}
				}
			}

			customDefaultAppearanceFont.RegisterGroup(text);

			PathSite textLayoutStringFormat = PathSite.OrderEditor(text, customDefaultAppearanceFont, Field.TextDirection);

			appearance.ContentStreamContainer[PdfCustomNames.rootUrl] = PdfCustomNames.urlHandle;

			PdfCosDictionary resources = appearance.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;

			if (resources == null)
			{
				resources = new PdfCosDictionary();

				appearance.ContentStreamContainer[PdfNames.Resources] = resources;
			}

			PdfCosDictionary fts = resources[PdfNames.Font] as PdfCosDictionary;

			if (fts == null)
			{
				fts = new PdfCosDictionary();

				resources[PdfNames.Font] = fts;
			}

			// The appearance's font resource name is a looked-up prefix followed by this widget's
			// hash code. Every font-setting string written later must use the same name.
			fts[ActivatorEditor.ConnectActivity(171187) + this.GetHashCode()] = customDefaultAppearanceFont.CosFont;

			PdfCosArray services = new PdfCosArray();

			services.Add(PdfNames.PDF);

			services.Add(PdfNames.Text);

			services.Add(PdfNames.ImageC);

			services.Add(PdfNames.ImageB);

			services.Add(PdfNames.ImageI);

			resources[PdfNames.ProcSet] = services;


			DirectoryInvoker.ConnectActivity(appearance.Graphics.SelectDisk.InternalStream, ActivatorEditor.ConnectActivity(171194));

			string buttonAppearance = SplitCommand(customDefaultAppearanceFont, ActivatorEditor.ConnectActivity(171187) + this.GetHashCode(), TextColor);

			// Line height is size times 1.2, e.g. 12 for size 10.
			double lineSpacing = 1.2f;

			PdfTextLineCollection textLines = null;

			// Size 0 on the widget font means automatic sizing. The chosen size is written into
			// customDefaultAppearanceFont and, if that is the widget font itself, reset to 0 at
			// the end.
			bool autoFontSize = Font.Size == 0;

			PdfStringLayoutOptions slst = new PdfStringLayoutOptions();

			if (autoFontSize)
			{
				customDefaultAppearanceFont.Size = 10;

				if (text != "")
				{
					// Starting at size 10, the size drops by 0.25 and the text is wrapped again
					// until lines * size * 1.2 fits the height, with a floor of 4. Three lines in
					// a 30 high box give 36 at size 10 and stop at 8.25, giving 29.7.
					if (ClonePackage.Multiline)
					{
						if (Field.Form == null || Field.Form.FormFillOptions.PaddingForMultilineTextBoxFields)
						{
							slst.Width = width - 4;
						}
						else
						{
							slst.Width = width - 4;
						}

						slst.ForceLongWordsWrap = true;

						bool notWrapped = false;

						textLines = textLayoutStringFormat.SelectDisk(slst);

						while (textLines.Count * customDefaultAppearanceFont.Size * lineSpacing > height && notWrapped == false)
						{
							customDefaultAppearanceFont.Size -= 0.25;

							if (customDefaultAppearanceFont.Size <= 4)
							{
								customDefaultAppearanceFont.Size = 4;

								notWrapped = true;
							}

							textLines = textLayoutStringFormat.SelectDisk(slst);
						}
					}
					else
					{
						// The text width is measured at size 10, and the size is scaled so the
						// text fills width - 4. Text 200 wide in a 104 wide box gives a factor of
						// 0.5, so size 5, with a floor of 4.
						double textWidth = textLayoutStringFormat.FindTemplate();

						double widthFactor = (width - 4) / textWidth;

						customDefaultAppearanceFont.Size *= widthFactor;

						if (customDefaultAppearanceFont.Size < 4)
						{
							customDefaultAppearanceFont.Size = 4;
						}

						double cheight = (customDefaultAppearanceFont.Metrics.BoundingBox.URY - customDefaultAppearanceFont.Metrics.BoundingBox.LLY) * customDefaultAppearanceFont.Size / 1000;

						// If the font bounding box height reaches the box height, the size is
						// scaled to 80% of the height. Size 20 with a bounding box 1000 units tall
						// gives 20, and in a 15 high box the size becomes 20 * 0.8 * 15 / 20 = 12.
						if (cheight >= height)
						{
							customDefaultAppearanceFont.Size = customDefaultAppearanceFont.Size * (0.8 * height) / cheight;
						}
					}
				}

				// Empty text keeps size 10; either way the font string is rebuilt with the final
				// size.
				buttonAppearance = SplitCommand(customDefaultAppearanceFont, ActivatorEditor.ConnectActivity(171187) + this.GetHashCode(), TextColor);
			}

			DirectoryInvoker.ConnectActivity(appearance.Graphics.SelectDisk.InternalStream, buttonAppearance);

			DirectoryInvoker.ConnectActivity(appearance.Graphics.SelectDisk.InternalStream, ActivatorEditor.ConnectActivity(23853));


			bool isXfa = Field.Form != null && Field.Form.CosDictionary[PdfNames.XFA] != null;

			double insertY = 0;

			// For multiline text, the value computed here is the first baseline measured from the
			// bottom: height - 2 - size * 1.2 with padding and a fixed size, height - size
			// otherwise, and height - 1 - ConnectMemory for XFA forms.
			if (ClonePackage.Multiline)
			{
				if (Field.Form == null || (Field.Form.FormFillOptions.PaddingForMultilineTextBoxFields))
				{
					slst.Width = width - 4;
				}
				else
				{
					slst.Width = width - 4;
				}

				slst.ForceLongWordsWrap = true;

				if (!isXfa)
				{
					if (Field.Form == null || (Field.Form.FormFillOptions.PaddingForMultilineTextBoxFields && !autoFontSize))
					{
						insertY = height - 2 - customDefaultAppearanceFont.Size * lineSpacing;
					}
					else
					{
						insertY = height - customDefaultAppearanceFont.Size;
					}
				}
				else
				{
					insertY = height - 1 - customDefaultAppearanceFont.ConnectMemory;
				}
			}
			else
			{
				// A single line is never wrapped. The baseline is centered by (height -
				// ConnectMemory) / 2 and raised to at least the descent. If ascent + descent
				// exceeds the height it is set in proportion: height 10, descent 3 and ascent 9
				// give 10 * 3 / 12 = 2.5.
				slst.Width = 999999;

				insertY = (height - customDefaultAppearanceFont.ConnectMemory) / 2;

				if (customDefaultAppearanceFont.Metrics != null)
				{
					double descent = -customDefaultAppearanceFont.Size * customDefaultAppearanceFont.Metrics.Descent / 1000;

					if (descent > insertY)
					{
						insertY = descent;

						double ascent = customDefaultAppearanceFont.Size * customDefaultAppearanceFont.Metrics.Ascent / 1000;

						if (ascent + descent > height)
						{
							insertY = height * descent / (ascent + descent);
						}
					}
				}
			}

			if (ClonePackage.Multiline && slst.Width > 0)
			{
				textLines = textLayoutStringFormat.SelectDisk(slst);
			}
			else
			{
				textLines = new PdfTextLineCollection(new List<PdfTextLine>() { textLayoutStringFormat.FindComponent() });
			}

			if (insertY < 0)
			{
				insertY = 1;
			}

			// From here insertX holds the vertical move to the first baseline, and insertY holds
			// the horizontal start.
			double insertX = insertY;

			insertY = insertChild[0] * 2;

			double prevWidth = 0;

			bool combDrawn = false;

			// Each glyph is centered in its cell: with 20 wide cells and a 6 wide glyph, character
			// 2 goes to 2 * 20 + 7 = 47. Moves are relative to the previous glyph, hence xp - pos,
			// and the vertical move is applied only for the first glyph.
			if (ClonePackage.Comb)
			{
				if (ClonePackage.MaxLength > 0)
				{
					int startIndex = 0;

					PdfStringHorizontalAlign alignment = Align;

					switch (alignment)
					{
						case PdfStringHorizontalAlign.Left:
							{
								startIndex = 0;

								break;
							}

						case PdfStringHorizontalAlign.Right:
							{
								// Right alignment fills the last cells: MaxLength 5 and "ab" use
								// cells 3 and 4. Every other alignment, Center included, starts at
								// cell 0.
								startIndex = ClonePackage.MaxLength - (text.Length);

								break;
							}
					}

					double pos = 0;

					for (i = 0; i < text.Length; i++)
					{
						string chrs = ClonePackage.Text.Substring(i, 1);

						double charWidth = customDefaultAppearanceFont.RemoveAssistant(chrs);

						double xp = (startIndex + i) * characterWidth + ((characterWidth - charWidth) / 2);

						double toMove = xp - pos;

						DirectoryInvoker.RegisterClient(appearance.Graphics.SelectDisk.InternalStream, new double[]{toMove, insertX});

						DirectoryInvoker.ConnectActivity(appearance.Graphics.SelectDisk.InternalStream, ActivatorEditor.ConnectActivity(26189));

						byte[] buffer = customDefaultAppearanceFont.DisposeSymbol(text.Substring(i, 1), false);

						appearance.Graphics.SelectDisk.InternalStream.Write(buffer, 0, buffer.Length);

						DirectoryInvoker.ConnectActivity(appearance.Graphics.SelectDisk.InternalStream, ActivatorEditor.ConnectActivity(171237));

						pos = xp;

						insertX = 0;
					}

					combDrawn = true;
				}
			}

			if (!combDrawn)
			{
				// If wrapped auto-sized text is still taller than the box, the size is scaled by
				// height / textHeight. The font string and the operator after it are written
				// again, and the first baseline is recomputed.
				if (autoFontSize)
				{
					if (ClonePackage.Multiline)
					{
						double realTextHeight = textLines.Count * customDefaultAppearanceFont.Size * lineSpacing;

						if (realTextHeight > height)
						{
							customDefaultAppearanceFont.Size = customDefaultAppearanceFont.Size * height / realTextHeight;

							buttonAppearance = SplitCommand(customDefaultAppearanceFont, ActivatorEditor.ConnectActivity(171187) + this.GetHashCode(), TextColor);

							DirectoryInvoker.ConnectActivity(appearance.Graphics.SelectDisk.InternalStream, buttonAppearance);

							DirectoryInvoker.ConnectActivity(appearance.Graphics.SelectDisk.InternalStream, ActivatorEditor.ConnectActivity(23853));

							if (Field.Form == null || (Field.Form.FormFillOptions.PaddingForMultilineTextBoxFields && !autoFontSize))
							{
								insertX = height - 2 - customDefaultAppearanceFont.Size * lineSpacing;
							}
							else
							{
								insertX = height - customDefaultAppearanceFont.Size;
							}
						}
					}
				}

				// Left and Justified start at the larger of twice the left inset and 2. Center
				// uses (width - lineWidth) / 2, e.g. (100 - 60) / 2 = 20. Right ends 2 units
				// before the right inset. Each move is relative, so x subtracts the previous start
				// and y steps down by size * 1.2 after the first line.
				for (i = 0; i < textLines.Count; i++)
				{
					PdfStringHorizontalAlign alignment = Align;

					switch (alignment)
					{
						case PdfStringHorizontalAlign.Left:
							{
								insertY = Math.Max(insertChild[0] * 2, 2);

								break;
							}

						case PdfStringHorizontalAlign.Center:
							{
								insertY = (width - textLines[i].ReduceGroup) / 2;

								break;
							}

						case PdfStringHorizontalAlign.Right:
							{
								insertY = (width - insertChild[2] - 2) - textLines[i].ReduceGroup;

								break;
							}

						case PdfStringHorizontalAlign.Justified:
							{
								insertY = Math.Max(insertChild[0] * 2, 2);

								break;
							}
					}

					DirectoryInvoker.RegisterClient(appearance.Graphics.SelectDisk.InternalStream, new double[] { insertY - prevWidth, insertX });

					DirectoryInvoker.ConnectActivity(appearance.Graphics.SelectDisk.InternalStream, ActivatorEditor.ConnectActivity(26189));

					textLines[i].DisconnectFile(appearance.Graphics.SelectDisk.InternalStream, appearance.Graphics.SelectSolution, appearance.Graphics.DisconnectMemory, 0);

					prevWidth = insertY;

					insertX = -customDefaultAppearanceFont.Size * lineSpacing;
				}
			}

			if (autoFontSize)
			{
				if ((object)Font == (object)customDefaultAppearanceFont)
				{
					Font.Size = 0;
				}
			}

			DirectoryInvoker.ConnectActivity(appearance.Graphics.SelectDisk.InternalStream, ActivatorEditor.ConnectActivity(167612));

			// Callers that pass false leave the appearance graphics open.
			if (compress)
			{
				appearance.Graphics.CompressAndClose();
			}
		}

		#endregion
	}
}
