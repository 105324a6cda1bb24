/*
 * Builds the normal appearance stream of a combo box widget. It sizes the appearance to the widget
 * rectangle, draws the background and border, and, when a font is set and an item is selected,
 * writes the selected item's name as clipped text inside the border. Field data comes through
 * ComboBoxField and the field's TextDirection. The DR, DA and appearance Resources entries are
 * filled before the text operators are written, and the stream is closed last with
 * CompressAndClose.
 */
using System;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Annotations;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Forms
{
	/// <summary>
	/// Представляет widget annotation для интерактивного поля формы PdfComboBoxField.
	/// </summary>
	public class PdfComboBoxWidget : PdfFieldWidget
	{
		/// <summary>
		/// Инициализирует новый экземпляр класса PdfComboBoxWidget.
		/// </summary>
		public PdfComboBoxWidget()
		{ 

		}

		internal PdfComboBoxWidget(PdfCosDictionary widgetAnnotationDictionary, bool annotAnnotsItem)
			: base(widgetAnnotationDictionary, annotAnnotsItem)
		{ 

		}

		/// <summary>
		/// This is null when Field is not a PdfComboBoxField, because the value comes from an
		/// as-cast.
		/// </summary>
		internal PdfComboBoxField ComboBoxField
		{
			get
			{
				return Field as PdfComboBoxField;
			}
		}

		internal override void UpdateAssistant(bool annotAnnotsItem)
		{
			// When InsertOptions.ResolveServer is true, the existing appearance is kept and
			// nothing is rebuilt.
			if (InsertOptions.ResolveServer)
			{ 
				return; 
			}

			PdfStandardRectangle rect = InsertOptions;
			
			// обязательно прочитать до создания appearance
			int rotation = Rotation;

			double width = rect.Width;;
			double height = rect.Height;

			// For quarter turns the box is swapped so the appearance matches the rotated
			// orientation: a 100x20 rectangle rotated 90 gives a 20x100 appearance.
			if (rotation == 90 || rotation == 270 || rotation == -90 || rotation == -270)
			{
				double temp = width;
				width = height;
				height = temp;
			}

			NormalAppearance = new PdfAnnotationAppearance(width, height);

			hasStandardAppearance = true;
			NormalAppearance.Graphics.ResolveServer();

			// The Matrix entry of the appearance's content stream is set from TestForm before any
			// drawing.
			PdfCosArray m = TestForm();
			appearance.ContentStreamContainer[PdfNames.Matrix] = m;

			ResolveAssistant(appearance);
			// RegisterLine returns the border insets, which the next call uses as left, top, right
			// and bottom.
			double[] outerRect = RegisterLine(appearance, false);

			// The area passed is the box inside those insets: width 100 with a 1-point inset on
			// each side gives 98.
			FileManager.DeployEmulator(appearance.Graphics.Stream, outerRect[0], outerRect[1], width - outerRect[0] - outerRect[2], height - outerRect[1] - outerRect[3], 0);
			FileManager.ViewTreeNode(appearance.Graphics.Stream);

			// Without a font or a selected item, the appearance keeps only what was drawn above,
			// and no DA or text is written.
			if (Font == null || ComboBoxField.SelectedIndex == -1)
			{
				return;
			}

			PdfCosDictionary drs = OrderMenu[PdfNames.DR] as PdfCosDictionary;
			if (drs == null)
			{
				drs = new PdfCosDictionary();
				OrderMenu[PdfNames.DR] = drs;
			}

			// The Font subdictionary of DR is replaced on every call, so it holds only the current
			// Font.
			PdfCosDictionary fonts = new PdfCosDictionary();
			drs[PdfNames.Font] = fonts;
			fonts[Font.FreeToolbar] = Font.CosFont;

			string daText = ListActivator(Font, null, TextColor);

			OrderMenu[PdfNames.DA] = new PdfCosString(daText);

			string text = ComboBoxField.SelectedItem.Name;

			// An explicit appearanceFont is used as is. Otherwise Font is used, and a non-Unicode
			// TrueType font is swapped for the result of DeleteEmulator when the text has a
			// character above 255 or IncreaseProcess.ViewTreeNode rejects it.
			PdfFont appearanceFontCopy = appearanceFont;
			if (appearanceFontCopy == null)
			{
				appearanceFontCopy = Font;

				PdfTrueTypeFont ttf = appearanceFontCopy as PdfTrueTypeFont;
				if (ttf != null && ttf is PdfUnicodeTrueTypeFont == false)  //If TrueType font is not subset - draw text as usual
				{
					bool textContainsUnicodeCharacters = false;

					int length = text.Length;
					for (int i = 0; i < length; i++)
					{
						if (text[i] > 255)
						{
							textContainsUnicodeCharacters = true;
							break;
						}
					}

					if (textContainsUnicodeCharacters == true || ttf.IncreaseProcess.ViewTreeNode(text) == false)
					{
						appearanceFontCopy = ttf.DeleteEmulator();
					}
				}
			}

			appearanceFontCopy.DisposeServer(text);

			PdfCosDictionary resources = appearance.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
			if (resources == null)
			{
				resources = new PdfCosDictionary();
				appearance.ContentStreamContainer[PdfNames.Resources] = resources;
			}

			PdfCosDictionary resFonts = resources[PdfNames.Font] as PdfCosDictionary;
			if (resFonts == null)
			{
				resFonts = new PdfCosDictionary();
				resources[PdfNames.Font] = resFonts;
			}

			// The font actually used for drawing is registered in the appearance's own Resources,
			// and it may differ from the DR entry set above.
			resFonts[appearanceFontCopy.FreeToolbar] = appearanceFontCopy.CosFont;

			PdfCosArray procSet = new PdfCosArray();
			procSet.Add(PdfNames.PDF);
			procSet.Add(PdfNames.Text);
			procSet.Add(PdfNames.ImageC);
			procSet.Add(PdfNames.ImageB);
			procSet.Add(PdfNames.ImageI);
			resources[PdfNames.ProcSet] = procSet;

			// Opens the Tx marked-content sequence and saves the graphics state; both are closed
			// by the ET Q EMC line below.
			appearance.Graphics.Stream.NavigateProcess("/Tx BMC\nq");

			string dcaText = ListActivator(appearanceFontCopy, null, TextColor);
			// For a zero font size the font operator is built with size 10, then the font object
			// is set back to 0 so its own setting is kept.
			if (appearanceFontCopy.Size == 0)
			{
				appearanceFontCopy.Size = 10;
				dcaText = ListActivator(appearanceFontCopy, null, TextColor);
				appearanceFontCopy.Size = 0;
			}
			appearance.Graphics.Stream.NavigateProcess(dcaText);

			// W n clips all further painting to the current path.
			appearance.Graphics.Stream.NavigateProcess("W\nn");

			// Centres the text vertically: height 20 and ChangeResource 12 give y = 4, and a
			// negative result is raised to 1.
			double y = (height - appearanceFontCopy.ChangeResource) / 2;
			if (y < 0)
			{
				y = 1;
			}

			TextFileOptions lo = TextFileOptions.UpdateGroup(text, appearanceFontCopy, field.TextDirection);

			// Left-to-right text starts at twice the left inset but at least 2, so inset 3 gives
			// 6. Right-to-left text ends 2 points inside the right inset: width 100, inset 1 and
			// SplitBookmark 40 give 57.
			double startX = field.TextDirection == PdfTextDirection.LeftToRight  ? 
				Math.Max(outerRect[0] * 2, 2) : width - (outerRect[2] + 2) - lo.SplitBookmark();

			appearance.Graphics.Stream.DisconnectForm(startX, y);

			appearance.Graphics.Stream.NavigateProcess("BT");
			
			lo.UpdateOptions(appearance.Graphics.Stream, appearance.Graphics.EditAspect, appearance.Graphics.DeleteAddin, 0);

			appearance.Graphics.Stream.NavigateProcess("ET\nQ EMC");

			appearance.Graphics.CompressAndClose();
		}
	}
}
