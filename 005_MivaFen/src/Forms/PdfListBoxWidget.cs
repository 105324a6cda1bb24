/*
 * Draws the normal appearance stream of a list-box widget from the state of its owning
 * PdfListBoxField, reached through JoinMemory. UpdateAssistant sizes the appearance to the widget
 * rectangle, insets the content by four border offsets, registers the font in the form's default
 * resources and default appearance string, and then writes one window of item names with filled
 * rectangles behind the selected rows. The field's selection setters call UpdateAssistant on each
 * widget, so the drawing follows Items, SelectedIndex and SelectedIndexes.
 */
using System;
using System.IO;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Forms
{
	public class PdfListBoxWidget : PdfFieldWidget
	{
		#region Constructors

		public PdfListBoxWidget()
		{
		}

		internal PdfListBoxWidget(PdfCosDictionary widgetDictionary, bool flag) : base(widgetDictionary, flag)
		{
		}

		#endregion

		#region Properties

		internal PdfListBoxField JoinMemory
		{
			get => Field as PdfListBoxField;
		}

		#endregion

		#region Methods

		internal override void UpdateAssistant(bool refresh)
		{
			// Returns without drawing anything when the rectangle's ResolveServer check is true.
			if (InsertOptions.ResolveServer)
			{
                return;
			}

			var rectangle = InsertOptions;
			var rotation = Rotation;
			var width = rectangle.Width;
			var height = rectangle.Height;

			// For quarter turns the drawing space is transposed; a 100x20 widget rotated 90 draws
			// on a 20x100 appearance.
			if (rotation == 90 || rotation == 270 || rotation == -90 || rotation == -270)
			{
				var swap = width;
				width = height;
				height = swap;
			}

			NormalAppearance = new PdfAnnotationAppearance(width, height);
			hasStandardAppearance = true;
			NormalAppearance.Graphics.ResolveServer();
			PdfCosArray matrix = TestForm();
			appearance.ContentStreamContainer[PdfNames.Matrix] = matrix;
			ResolveAssistant(appearance);
			// By how they are used, offsets 0 and 2 are horizontal insets, 1 is the bottom inset
			// and 3 is the top inset.
			var borderOffsets = RegisterLine(appearance, false);

			// The inner area is passed as origin and size; a 100x40 widget with all offsets 1
			// gives 1, 1, 98, 38.
			FileManager.DeployEmulator(appearance.Graphics.ReplaceFile.InternalStream, borderOffsets[0], borderOffsets[1], width - borderOffsets[0] - borderOffsets[2], height - borderOffsets[1] - borderOffsets[3], 0);

			FileManager.ViewTreeNode(appearance.Graphics.ReplaceFile.InternalStream);

			// Without a font, only the border work above is done: no DR or DA entries are written
			// and no text is drawn.
			if (Font == null)
			{
				return;
			}

			var defaultResources = OrderMenu[PdfNames.DR] as PdfCosDictionary;
			if (defaultResources == null)
			{
				defaultResources = new PdfCosDictionary();
				OrderMenu[PdfNames.DR] = defaultResources;
			}

			var fontDictionary = new PdfCosDictionary();
			// A new Font dictionary replaces any existing DR Font entry, so afterwards it holds
			// only this font.
			defaultResources[PdfNames.Font] = fontDictionary;
			fontDictionary[Font.FreeToolbar] = Font.CosFont;

			string defaultAppearance = ListActivator(Font, null, TextColor);
			OrderMenu[PdfNames.DA] = new PdfCosString(defaultAppearance);

			// appearanceFont is used if set. Otherwise Font is used, except that for a non-Unicode
			// TrueType font any item name with a character above 255 switches to DeleteEmulator's
			// result. Setting i to Count ends the outer loop after the first such character.
			var strFont = appearanceFont;
			if (strFont == null)
			{
				strFont = Font;

				if (strFont is PdfTrueTypeFont f && !(f is PdfUnicodeTrueTypeFont))
				{
					for (var i = 0; i < JoinMemory.Items.Count; i++)
					{
						var item = JoinMemory.Items[i];
						var value = item.Name;
						for (var j = 0; j < value.Length; j++)
						{
							if (value[j] > 255)
							{
								strFont = f.DeleteEmulator();
								i = JoinMemory.Items.Count;
								break;
							}
						}
					}
				}
			}

			// Unlike DR, the appearance's existing Resources and Font dictionaries are reused, so
			// other fonts stay registered there.
			if (!(appearance.ContentStreamContainer[PdfNames.Resources] is PdfCosDictionary resources))
			{
				resources = new PdfCosDictionary();
				appearance.ContentStreamContainer[PdfNames.Resources] = resources;
			}

			if (!(resources[PdfNames.Font] is PdfCosDictionary appFonts))
			{
				appFonts = new PdfCosDictionary();
				resources[PdfNames.Font] = appFonts;
			}

			appFonts[strFont.FreeToolbar] = strFont.CosFont;

			var procSet = new PdfCosArray();
			procSet.Add(PdfNames.PDF);
			procSet.Add(PdfNames.Text);
			procSet.Add(PdfNames.ImageC);
			procSet.Add(PdfNames.ImageB);
			procSet.Add(PdfNames.ImageI);

			resources[PdfNames.ProcSet] = procSet;

			// Rows are 1.2 times the font size apart; size 10 gives a step of 12 and a first
			// baseline at height minus top offset minus 10.
			var lineHeight = (float)1.2;
			var step = Font.Size * lineHeight;
			var start = height - borderOffsets[3] - Font.Size;

			if (start < 0)
			{
				start = 1;
			}

			// Full rows that fit between the insets; height 40 with insets of 1 gives 38 / 12 = 3
			// rows.
			var itemsCanDisplay = (int)((height - borderOffsets[1] - borderOffsets[3]) / step);
			var startIndex = 0;
			var endIndex = JoinMemory.Items.Count - 1;

			// The window scrolls only far enough to show SelectedIndex. With 10 items and 3 rows,
			// selection 7 shows items 5 to 7, and selection 1 or no selection shows items 0 to 2.
			if (itemsCanDisplay < JoinMemory.Items.Count)
			{
				if (JoinMemory.SelectedIndex != -1)
				{
					if (JoinMemory.SelectedIndex >= itemsCanDisplay)
					{
						endIndex = JoinMemory.SelectedIndex;
						startIndex = endIndex - itemsCanDisplay + 1;
					}
					else
					{
						endIndex = itemsCanDisplay - 1;
					}
				}
				else
				{
					endIndex = itemsCanDisplay - 1;
				}
			}

			NodeEditor.NavigateProcess(appearance.Graphics.ReplaceFile.InternalStream, SelectionResolver.NavigateProcess(137407));
			var selIndexes = JoinMemory.SelectedIndexes;
			// Falls back to the single SelectedIndex when the field has no index array.
			if (selIndexes == null)
			{
				if (JoinMemory.SelectedIndex != -1)
				{
					selIndexes = new int[] { JoinMemory.SelectedIndex };
				}
			}

			if (selIndexes != null)
			{
				for (var i = 0; i < selIndexes.Length; i++)
				{
					// Row position counts from startIndex. With height 40, top inset 1, step 12
					// and row 1: 40 - 2 - 12 - 12 = 14. Each highlight spans the full width.
					var tmpIndex = selIndexes[i] - startIndex;
					var rectY = height - borderOffsets[3] * 2 - step - tmpIndex * step;
					var brush = new PdfBrush(new PdfRgbColor(0, 0, 224));
					appearance.Graphics.DrawRectangle(brush, 0, rectY, width, step);
				}
			}

			NodeEditor.NavigateProcess(appearance.Graphics.ReplaceFile.InternalStream, SelectionResolver.NavigateProcess(25342));

			var textAppearance = ListActivator(strFont, null, TextColor);
			NodeEditor.NavigateProcess(appearance.Graphics.ReplaceFile.InternalStream, textAppearance);

			NodeEditor.NavigateProcess(appearance.Graphics.ReplaceFile.InternalStream, SelectionResolver.NavigateProcess(25235));

			// x starts as the first baseline and currentX at twice the left inset, at least 2.
			// After the first row the pair becomes 0 and one line height down, so each later call
			// passes a one-line offset.
			double x = start;
			double currentX = Math.Max(borderOffsets[0] * 2, 2);
			for (var i = startIndex; i <= endIndex; i++)
			{
				var textLine = TextFileOptions.UpdateGroup(JoinMemory.Items[i].Name, strFont, field.TextDirection);
				NodeEditor.DisconnectForm((Stream)appearance.Graphics.ReplaceFile.InternalStream, new double[] { currentX, x });
				NodeEditor.NavigateProcess(appearance.Graphics.ReplaceFile.InternalStream, SelectionResolver.NavigateProcess(25390));

				// A second positioning step by the negative SplitBookmark amount is written only
				// when UpdateOptions reports true.
				if (textLine.UpdateOptions(appearance.Graphics.ReplaceFile.InternalStream, appearance.Graphics.EditAspect, appearance.Graphics.DeleteAddin, 0))
				{
					var borderOffset = textLine.SplitBookmark();
					NodeEditor.DisconnectForm((Stream)appearance.Graphics.ReplaceFile.InternalStream, new double[] { -borderOffset, 0 });
					NodeEditor.NavigateProcess(appearance.Graphics.ReplaceFile.InternalStream, SelectionResolver.NavigateProcess(25390));
				}

				currentX = 0;
				x = -Font.Size * lineHeight;
			}

			NodeEditor.NavigateProcess(appearance.Graphics.ReplaceFile.InternalStream, SelectionResolver.NavigateProcess(137424));

			// Finishes the appearance stream, so nothing may be written to it after this call.
			appearance.Graphics.CompressAndClose();
		}

		#endregion Methods
	}
}
