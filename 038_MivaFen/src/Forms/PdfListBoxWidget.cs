/*
 * Draws the normal appearance of a list box widget: the visible run of item names inside the
 * widget rectangle, with selected rows highlighted. UnregisterAddin sizes an appearance stream to
 * the widget, swapping width and height for quarter turns. It then registers the font in the
 * field's default resources and default appearance string and in the stream's own resources. Next
 * it chooses which items fit, fills a band behind each selected row and writes each item's text.
 * PdfListField calls it on every widget when the selection changes, and ListAddin supplies the
 * owning field's items and selection.
 */
using System;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Core.Cos;
using MivaFen.Xamarin.Mac;
using MivaFen.Annotations;

namespace MivaFen.Forms
{
    public class PdfListBoxWidget : PdfFieldWidget
    {
		public PdfListBoxWidget()
		{
		}

		internal PdfListBoxWidget(PdfCosDictionary dictionary, bool loaded)
			: base(dictionary, loaded)
		{
		}

	    /// <summary>
	    /// Null when the owning field is not a PdfListBoxField, because of the as cast.
	    /// </summary>
	    internal PdfListBoxField ListAddin
        {
        get { return Field as PdfListBoxField; }
        }

	    internal override void UnregisterAddin(bool refresh)
        {			
            // Nothing is drawn when the JoinPlugin check on the widget rectangle is true.
            if (LoadDialog.JoinPlugin)
			{
                return;
            }

            PdfStandardRectangle widgetContainer = LoadDialog;

            int rotation = Rotation;

            double width = widgetContainer.Width;

            double height = widgetContainer.Height;

            // A 100 by 40 rectangle at 90 or -270 degrees yields a 40 by 100 appearance; other
            // angles keep the size.
            switch (rotation)
            {
                case 90:
                case 270:
                case -90:
                case -270:
                    double temp = width;
                    width = height;
                    height = temp;
                    break;
                default:                    
                    break;
            }

			NormalAppearance = new PdfAnnotationAppearance(width, height);

			hasStandardAppearance = true;
			
            NormalAppearance.Graphics.JoinPlugin();
			
            PdfCosArray matrix = DisableAddin();
			
            appearance.ContentStreamContainer[MivaFen.Core.PdfNames.Matrix] = matrix;

			EditActivator(appearance);
			
            double[] padding = BuildSolution(appearance, false);
			
            // padding[0] and padding[2] reduce the width and padding[1] and padding[3] reduce the
            // height, so the inner box starts at (padding[0], padding[1]).
            DirectoryDictionary.TestAssistant(appearance.Graphics.ProcessLine.InternalStream, padding[0], padding[1], width - padding[0] - padding[2], height - padding[1] - padding[3], 0);

			DirectoryDictionary.ReduceMenu(appearance.Graphics.ProcessLine.InternalStream);

			// All text drawing, including the final CompressAndClose, runs only when a font is
			// set.
			if (Font != null)
			{
				PdfCosDictionary defaultResources = DetachDialog[MivaFen.Core.PdfNames.DR] as PdfCosDictionary;

				if (defaultResources == null)
				{
					defaultResources = new PdfCosDictionary();
					DetachDialog[MivaFen.Core.PdfNames.DR] = defaultResources;
				}

				// A new font dictionary replaces any existing one under DR, so afterwards it holds
				// only this widget's font.
				PdfCosDictionary fontResources = new PdfCosDictionary();

				defaultResources[MivaFen.Core.PdfNames.Font] = fontResources;

				fontResources[Font.FormatConfig] = Font.CosFont;

				string defaultAppearance = OrderStub(Font, null, TextColor);

				DetachDialog[MivaFen.Core.PdfNames.DA] = new PdfCosString(defaultAppearance);

                // An explicit appearance font wins. Otherwise Font is used, but a TrueType font
                // that is not the Unicode kind is swapped for the font returned by
                // UnregisterXmlFile as soon as any item name contains a character above 255.
                PdfFont drawFont = appearanceFont;

                if (drawFont == null)
                {
                    drawFont = Font;
                    
                    PdfTrueTypeFont trueTypeFont = drawFont as PdfTrueTypeFont;

                    if (trueTypeFont != null && !(trueTypeFont is PdfUnicodeTrueTypeFont))
                    {
                        for (int i = 0; i < ListAddin.Items.Count; i++)
                        {
                            string itemName = ListAddin.Items[i].Name;

                            for (int j = 0; j < itemName.Length; j++)
                            {
                                if (itemName[j] > 255)
                                {
                                    drawFont = trueTypeFont.UnregisterXmlFile();
                                    // Setting i to Count also ends the outer loop after the first
                                    // such character.
                                    i = ListAddin.Items.Count;
                                    break;
                                }
                            }
                        }
                    }
                }

                PdfCosDictionary resources = appearance.ContentStreamContainer[MivaFen.Core.PdfNames.Resources] as PdfCosDictionary;

                if (resources == null)
                {
                    resources = new PdfCosDictionary();
                    appearance.ContentStreamContainer[MivaFen.Core.PdfNames.Resources] = resources;
                }

                PdfCosDictionary fonts = resources[MivaFen.Core.PdfNames.Font] as PdfCosDictionary;

                if (fonts == null)
                {
                    fonts = new PdfCosDictionary();
                    resources[MivaFen.Core.PdfNames.Font] = fonts;
                }

                // The stream's own resources must list the font under the same key that the text
                // operators use.
                fonts[drawFont.FormatConfig] = drawFont.CosFont;

                PdfCosArray procSet = new PdfCosArray();
                procSet.Add(MivaFen.Core.PdfNames.PDF);
                procSet.Add(MivaFen.Core.PdfNames.Text);
                procSet.Add(MivaFen.Core.PdfNames.ImageC);
                procSet.Add(MivaFen.Core.PdfNames.ImageB);
                procSet.Add(MivaFen.Core.PdfNames.ImageI);

                resources[MivaFen.Core.PdfNames.ProcSet] = procSet;

                double lineSpacing = 1.2f;

                // lineHeight is 1.2 times the font size, so a 10-point font gives 12.
                double lineHeight = Font.Size * lineSpacing;

				double firstLineY = height - padding[3] - Font.Size;
			
				if (firstLineY < 0)
			    {
				    firstLineY = 1;
			    }

                // Worked case: a height of 100, vertical padding of 2 and 2 and a 10-point font
                // give (100 - 4) / 12 = 8 visible lines, truncated toward zero.
                int visibleLines = (int)((height - padding[1] - padding[3]) / lineHeight);
			
                int firstItem = 0;

				int lastItem = ListAddin.Items.Count - 1;
			
                // When the items overflow, the window scrolls so that the selected index is its
                // last row; otherwise it shows the first visibleLines items. With 8 visible lines
                // and 20 items, SelectedIndex 12 shows items 5 to 12, while SelectedIndex 3 or -1
                // shows items 0 to 7.
                if (visibleLines < ListAddin.Items.Count)
                {
                    if (ListAddin.SelectedIndex != -1 && ListAddin.SelectedIndex >= visibleLines)
					{
						lastItem = ListAddin.SelectedIndex;
						firstItem = lastItem - visibleLines + 1;
					}
					else
					{
						lastItem = visibleLines - 1;
					}
				}

				Resource.DetachQueue(appearance.Graphics.ProcessLine.InternalStream, FileCollection.DetachQueue(137407));

				// Without a multiple selection, only the single SelectedIndex is highlighted.
				int[] selection = ListAddin.SelectedIndexes;

                if (selection == null)
                {
                    if (ListAddin.SelectedIndex != -1)
                    {
                        selection = new int[] { ListAddin.SelectedIndex };
                    }
                }

				if (selection != null)
				{
					for (int i = 0; i < selection.Length; i++)
					{
						// Rows are counted from firstItem, so with firstItem 5, item 7 is row 2.
						// With a height of 100, top padding of 2 and lineHeight of 12, its band
						// starts at y = 100 - 4 - 12 - 24 = 60.
						int row = selection[i] - firstItem;
				
                        double y = height - padding[3] * 2 - lineHeight - row * lineHeight;
				
                        // Selected rows are filled with RGB (0, 0, 224) across the full width.
                        PdfBrush brush = new PdfBrush(new PdfRgbColor(0, 0, 224));
				
                        appearance.Graphics.DrawRectangle(brush, 0, y, width, lineHeight);
					}
				}

				Resource.DetachQueue(appearance.Graphics.ProcessLine.InternalStream, FileCollection.DetachQueue(25342));

                string fontOperator = OrderStub(drawFont, null, TextColor);

				Resource.DetachQueue(appearance.Graphics.ProcessLine.InternalStream, fontOperator);

				Resource.DetachQueue(appearance.Graphics.ProcessLine.InternalStream, FileCollection.DetachQueue(25235));

				// The first line starts at the height minus the top padding minus the font size
				// (88 in the worked case), or at 1 if that would be negative. Its x offset is
				// twice the left padding, but at least 2.
				double offsetY = firstLineY;
			
				double offsetX = Math.Max(padding[0] * 2, 2);

				for (int i = firstItem; i <= lastItem; i++)
				{
					DialogType line = DialogType.ToggleForm(ListAddin.Items[i].Name, drawFont, field.TextDirection);

					Resource.ExtractWindow(appearance.Graphics.ProcessLine.InternalStream, new double[] { offsetX, offsetY });

					Resource.DetachQueue(appearance.Graphics.ProcessLine.InternalStream, FileCollection.DetachQueue(25390));

					// When DisconnectCommand returns true, an offset of minus the line's width is
					// written and the same operator fragment is emitted again.
					if (line.DisconnectCommand(appearance.Graphics.ProcessLine.InternalStream, appearance.Graphics.PrintDockingPane, appearance.Graphics.ChangeNode, 0))
					{
						double lineWidth = line.ConnectActivity();
						Resource.ExtractWindow(appearance.Graphics.ProcessLine.InternalStream, new double[] { -lineWidth, 0 });
						Resource.DetachQueue(appearance.Graphics.ProcessLine.InternalStream, FileCollection.DetachQueue(25390));
					}

					// Every item after the first is written with the offset pair (0, -Font.Size *
					// 1.2).
					offsetX = 0;

					offsetY = -Font.Size * lineSpacing;
				}

				Resource.DetachQueue(appearance.Graphics.ProcessLine.InternalStream, FileCollection.DetachQueue(137424));

	            // The stream is finished only on this path; with no font, the appearance is left
	            // as created.
	            appearance.Graphics.CompressAndClose();			
			}
        }
    }
}
