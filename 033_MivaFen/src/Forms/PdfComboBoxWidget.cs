/*
 * Rebuilds the normal appearance stream of a combo box widget, drawing the selected item's text
 * into it. CleanContext sizes the appearance from the widget rectangle and rotation, then draws
 * the frame inside the margins from SaveConfig. When a font and a selection exist, it records the
 * font in the form's DR dictionary and a DA string on the widget. It then picks a font able to
 * show the text and writes it into the appearance resources. Last, it emits the text as a
 * marked-content block and closes the graphics.
 */
using System;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Uwp;

namespace MivaFen.Forms
{
	/// <summary>
	/// Represents a widget of the combo box.
	/// </summary>
	public class PdfComboBoxWidget : PdfFieldWidget
	{
		/// <summary>
		/// Initializes new instance of PdfComboBoxWidget class.
		/// </summary>
		public PdfComboBoxWidget()
		{ }

		#region internal constructors

		/// <summary>
		/// Initializes new instance of the PdfComboBoxWidget class with specified dictionary.
		/// </summary>
		/// <param name="dictionary">Dictionary that holds this object information.</param>
		/// <param name="flag">Flag passed to the base widget.</param>
		internal PdfComboBoxWidget(PdfCosDictionary dictionary, bool flag)
			: base(dictionary, flag)
		{ }

		#endregion

		#region internal properties

		/// <summary>
		/// Returns null when the owning field is not a PdfComboBoxField; CleanContext uses it
		/// without a null check after the Font test.
		/// </summary>
		internal PdfComboBoxField SelectCommand
		{
			get
			{
				return Field as PdfComboBoxField;
			}
		}

		#endregion

		#region internal methods

		internal override void CleanContext(bool flag)
		{
			if (AllocateView.ToggleView)
			{
				return;
			}

			PdfStandardRectangle markup = AllocateView;
			int rotation = Rotation;
			double markupWidth = markup.Width;
			double markupHeight = markup.Height;
			// Rotations of 90 or 270 degrees, either way, swap the sizes: a 100 by 20 rectangle
			// rotated 90 gets a 20 by 100 appearance. Other values, 180 among them, keep them.
			switch (rotation)
			{
				case 90:
				case 270:
				case -90:
				case -270:
					double t = markupWidth;
					markupWidth = markupHeight;
					markupHeight = t;
					break;
			}

			NormalAppearance = new PdfAnnotationAppearance(markupWidth, markupHeight);

			hasStandardAppearance = true;
			NormalAppearance.Graphics.CloseConnection();

			PdfCosArray matrix = ExitAssistant();
			appearance.ContentStreamContainer[PdfNames.Matrix] = matrix;

			ProcessDirectory(appearance);

			double[] margins = SaveConfig(appearance, false);
			// The inner box is the markup shrunk by the margins: margins[0] and margins[2] come
			// off the width, margins[1] and margins[3] off the height.
			SolutionCollection.CheckEditor(appearance.Graphics.Allocate.InternalStream, margins[0], margins[1], markupWidth - margins[0] - margins[2], markupHeight - margins[1] - margins[3], 0);

			SolutionCollection.EnableXmlFile(appearance.Graphics.Allocate.InternalStream);

			// With no font, or a selected index of -1, the method returns here, so no DA string,
			// font resources or text are written.
			if (Font == null || SelectCommand.SelectedIndex == -1)
			{
				return;
			}

			//update resources.
			PdfCosDictionary formResources = UpdateQueue[PdfNames.DR] as PdfCosDictionary;
			if (formResources == null)
			{
				formResources = new PdfCosDictionary();
				UpdateQueue[PdfNames.DR] = formResources;
			}

			// A fresh font dictionary replaces any existing one in DR, so it then holds only this
			// widget's font.
			PdfCosDictionary fonts = new PdfCosDictionary();
			formResources[PdfNames.Font] = fonts;
			fonts[Font.SortWindow] = Font.CosFont;

			string DA = HideIcon(Font, null, TextColor);
			UpdateQueue[PdfNames.DA] = new PdfCosString(DA);

			//update appearance stream.
			string text = SelectCommand.SelectedItem.Name;


			PdfFont appearanceFont = this.appearanceFont;

			// With no preset appearance font, a TrueType font that is not Unicode is swapped for
			// the result of UncheckConnection when a character is above 255 or SplitAssistant
			// rejects the text.
			if (appearanceFont == null)
			{
				appearanceFont = Font;
				PdfTrueTypeFont ttFont = appearanceFont as PdfTrueTypeFont;
				if (ttFont != null && !(ttFont is PdfUnicodeTrueTypeFont))
				{
					bool hasUnicode = false;
					for (int counter = 0; counter < text.Length; counter++)
					{
						if (text[counter] > 255)
						{
							hasUnicode = true;

							break;
						}
					}

					if (hasUnicode || !ttFont.SplitAssistant.GenerateServer(text))
					{
						appearanceFont = ttFont.UncheckConnection();
					}
				}
			}

			appearanceFont.EditToolbar(text);

			#region update resources

			PdfCosDictionary resources = appearance.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
			if (resources == null)
			{
				resources = new PdfCosDictionary();
				appearance.ContentStreamContainer[PdfNames.Resources] = resources;
			}

			PdfCosDictionary fonts1 = resources[PdfNames.Font] as PdfCosDictionary;
			if (fonts1 == null)
			{
				fonts1 = new PdfCosDictionary();
				resources[PdfNames.Font] = fonts1;
			}

			fonts1[appearanceFont.SortWindow] = appearanceFont.CosFont;

			PdfCosArray procSet = new PdfCosArray();
			procSet.Add(PdfNames.PDF);
			procSet.Add(PdfNames.Text);
			procSet.Add(PdfNames.ImageC);
			procSet.Add(PdfNames.ImageB);
			procSet.Add(PdfNames.ImageI);
			resources[PdfNames.ProcSet] = procSet;

			#endregion

			// The text sits inside a /Tx marked-content block with a BT..ET text object, closed at
			// the end.
			ControlFactory.UnregisterClient(appearance.Graphics.Allocate.InternalStream, "/Tx BMC\nBT\n");
			string textData = HideIcon(appearanceFont, null, TextColor);
			//choice field should have default size 10.
			if (appearanceFont.Size == 0)
			{
				appearanceFont.Size = 10;
				textData = HideIcon(appearanceFont, null, TextColor);
				appearanceFont.Size = 0;
			}
			ControlFactory.UnregisterClient(appearance.Graphics.Allocate.InternalStream, textData);
			ControlFactory.UnregisterClient(appearance.Graphics.Allocate.InternalStream, "\n");

			// Centers the font's UncheckAssembly value vertically: a height of 20 and a value of
			// 12 give 4. A negative result falls back to 1.
			double textMargin = (markupHeight - appearanceFont.UncheckAssembly) / 2.0;
			if (textMargin < 0)
			{
				textMargin = 1d;
			}

			VectorDictionary twoDTextMetrics = VectorDictionary.ReduceComponent(text, appearanceFont, this.field.TextDirection);

			// Left-to-right text starts at twice the left margin but at least 2, so margin 1 gives
			// 2 and margin 3 gives 6. Otherwise the text ends 2 units inside the right margin,
			// using the measured text width.
			double x = this.field.TextDirection == PdfTextDirection.LeftToRight ? Math.Max(margins[0] * 2, 2) : markupWidth - (margins[2] + 2) - twoDTextMetrics.ExtractResource();

			ControlFactory.EnableClient(appearance.Graphics.Allocate.InternalStream, new double[] { x, textMargin });
			ControlFactory.UnregisterClient(appearance.Graphics.Allocate.InternalStream, "Td\n");

			bool wordSpacingApplied = twoDTextMetrics.ClearStub(appearance.Graphics.Allocate.InternalStream, appearance.Graphics.HideRegistry, appearance.Graphics.RebuildActivity, 0);

			ControlFactory.UnregisterClient(appearance.Graphics.Allocate.InternalStream, "ET\nEMC\n");

			appearance.Graphics.CompressAndClose();
		}

		#endregion
	}
}
