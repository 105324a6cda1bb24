/*
 * Builds the normal appearance of a combo box widget. It sizes the appearance to the widget
 * rectangle, stores a matrix, and draws the background and border inside the computed insets. When
 * a font is set and an item is selected, it records default resources and a DA string on the
 * widget dictionary (GenerateTreeNode). It then writes the selected item's name into the content
 * stream of the `appearance` field, vertically centred and placed by text direction.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.Xamarin.Android;
namespace MivaFen.Forms
{
	public class PdfComboBoxWidget : PdfFieldWidget
	{
		public PdfComboBoxWidget() { }

		internal PdfComboBoxWidget(PdfCosDictionary versionCache, bool rootContainer)
			: base(versionCache, rootContainer)
		{
		}

		/// <summary>
		/// Null when Field is not a PdfComboBoxField.
		/// </summary>
		internal PdfComboBoxField UncheckToolbar
		{
			get { return Field as PdfComboBoxField; }
		}

		internal override void PublishPartition(bool versionCache)
		{
			// Nothing is built when NavigateControl.OrderMenuItem is true.
			if (NavigateControl.OrderMenuItem)
				return;

			PdfStandardRectangle rectangle = NavigateControl;
			int rotation = Rotation;
			double width = rectangle.Width;
			double height = rectangle.Height;
			// A quarter-turn rotation of either sign swaps the sides, so a 100 by 20 rectangle at
			// 90 gets a 20 by 100 appearance. 180 and any other value keep the rectangle's size.
			switch (rotation)
			{
				case 90:
				case 270:
				case -90:
				case -270:
					double swap = width;
					width = height;
					height = swap;
					break;
			}

			NormalAppearance = new PdfAnnotationAppearance(width, height);
			hasStandardAppearance = true;
			NormalAppearance.Graphics.OrderMenuItem();
			PdfCosArray matrix = PrintDevice();
			appearance.ContentStreamContainer[PdfNames.Matrix] = matrix;
			EnableSymbol(appearance);
			// The four insets are left, bottom, right and top. With a width of 100, a height of 20
			// and all insets at 1, the inner box starts at (1,1) and is 98 by 18.
			double[] borders = RebuildPath(appearance, false);
			ActivityContext.ConnectToolbar(appearance.Graphics.NavigateRegistry.InternalStream, borders[0], borders[1], width - borders[0] - borders[2], height - borders[1] - borders[3], 0d);
			ActivityContext.FreeConfig(appearance.Graphics.NavigateRegistry.InternalStream);

			// Without a font or a selection (index -1), only the background and border are drawn.
			if (Font == null || UncheckToolbar.SelectedIndex == -1)
				return;

			// An existing DR is reused, but its Font entry is replaced by a dictionary holding
			// only this widget's font.
			PdfCosDictionary defaultResources = GenerateTreeNode[PdfNames.DR] as PdfCosDictionary;
			if (defaultResources == null)
			{
				defaultResources = new PdfCosDictionary();
				GenerateTreeNode[PdfNames.DR] = defaultResources;
			}
			PdfCosDictionary defaultFonts = new PdfCosDictionary();
			defaultResources[PdfNames.Font] = defaultFonts;
			defaultFonts[Font.ReplacePath] = Font.CosFont;
			string defaultAppearance = BatchBuildCondition(Font, null, TextColor);
			GenerateTreeNode[PdfNames.DA] = new PdfCosString(defaultAppearance);

			string text = UncheckToolbar.SelectedItem.Name;
			PdfFont font = appearanceFont;
			// An explicit appearanceFont wins. Otherwise, a non-Unicode TrueType Font is replaced
			// by UpdateMethod's result when any character is above 255 or
			// ReduceAction.RegisterTreeNode rejects the text.
			if (font == null)
			{
				font = Font;
				PdfTrueTypeFont trueTypeFont = font as PdfTrueTypeFont;
				if (trueTypeFont != null && !(trueTypeFont is PdfUnicodeTrueTypeFont))
				{
					bool needsUnicode = false;
					int index = 0;
					while (index < text.Length)
					{
						if (text[index] > 255)
						{
							needsUnicode = true;
							break;
						}
						index++;
					}
					if (needsUnicode || !trueTypeFont.ReduceAction.RegisterTreeNode(text))
						font = trueTypeFont.UpdateMethod();
				}
			}
			font.FreeConfig(text);

			// Existing Resources and Font dictionaries are extended rather than replaced, so fonts
			// already listed stay.
			PdfCosDictionary resources = appearance.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
			if (resources == null)
			{
				resources = new PdfCosDictionary();
				appearance.ContentStreamContainer[PdfNames.Resources] = resources;
			}
			PdfCosDictionary fonts = resources[PdfNames.Font] as PdfCosDictionary;
			if (fonts == null)
			{
				fonts = new PdfCosDictionary();
				resources[PdfNames.Font] = fonts;
			}
			fonts[font.ReplacePath] = font.CosFont;

			PdfCosArray procSet = new PdfCosArray();
			procSet.Add(PdfNames.PDF);
			procSet.Add(PdfNames.Text);
			procSet.Add(PdfNames.ImageC);
			procSet.Add(PdfNames.ImageB);
			procSet.Add(PdfNames.ImageI);
			resources[PdfNames.ProcSet] = procSet;

			ActionDictionary.OpenNode(appearance.Graphics.NavigateRegistry.InternalStream, FunctionResolver.OpenNode(138186));
			string fontAppearance = BatchBuildCondition(font, null, TextColor);
			// A size of 0 is set to 10 only to build the operator string, then restored, so the
			// font object is left as it was.
			if (font.Size == 0d)
			{
				font.Size = 10d;
				fontAppearance = BatchBuildCondition(font, null, TextColor);
				font.Size = 0d;
			}
			ActionDictionary.OpenNode(appearance.Graphics.NavigateRegistry.InternalStream, fontAppearance);
			ActionDictionary.OpenNode(appearance.Graphics.NavigateRegistry.InternalStream, FunctionResolver.OpenNode(24582));

			// Centres the font height vertically; a height of 20 and AttachAspect of 12 give y =
			// 4. A font taller than the box gives y = 1.
			double y = (height - font.AttachAspect) / 2d;
			if (y < 0d)
				y = 1d;
			ActionSite textRun = ActionSite.SortContext(text, font, field.TextDirection);
			// Left to right, x is twice the left inset but at least 2; an inset of 3 gives 6.
			// Right to left, the text ends 2 units inside the right inset.
			double x = field.TextDirection == PdfTextDirection.LeftToRight
				? Math.Max(borders[0] * 2d, 2d)
				: width - (borders[2] + 2d) - textRun.RebuildToolbar();
			ActionDictionary.NavigateMenuItem(appearance.Graphics.NavigateRegistry.InternalStream, new double[] { x, y });
			ActionDictionary.OpenNode(appearance.Graphics.NavigateRegistry.InternalStream, FunctionResolver.OpenNode(24737));
			textRun.SplitTextFile(appearance.Graphics.NavigateRegistry.InternalStream, appearance.Graphics.QuoteSolution, appearance.Graphics.ExtractDisk, 0d);
			ActionDictionary.OpenNode(appearance.Graphics.NavigateRegistry.InternalStream, FunctionResolver.OpenNode(137424));
			// Called last, after all text operators are written.
			appearance.Graphics.CompressAndClose();
		}
	}
}
