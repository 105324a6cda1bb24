/*
 * Draws the normal appearance of a list-box widget: a box sized to the widget rectangle, the
 * visible slice of item names, and filled bars under the selected rows. ShowNode reads items and
 * selection from the owning PdfListBoxField through BuildTeltanex, and PdfListField calls it on
 * every widget after the selection changes. It also writes the font into the widget's DR and DA
 * entries and into the appearance stream's own resources. Content goes straight into the
 * appearance stream in a fixed order, and the stream is compressed and closed at the end.
 */
using System;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Wpf;



namespace MivaFen.Forms
{
	public class PdfListBoxWidget : PdfFieldWidget
	{
		public PdfListBoxWidget()
			: base()
		{
		}

		internal PdfListBoxWidget(PdfCosDictionary widgetDictionary, bool loaded)
			: base(widgetDictionary, loaded)
		{
		}

		/// <summary>
		/// Null when the widget's field is not a list box; ShowNode dereferences it without a
		/// check.
		/// </summary>
		internal PdfListBoxField BuildTeltanex
		{
			get { return this.Field as PdfListBoxField; }
		}

		internal override void ShowNode(bool update)
		{
			// Nothing is drawn while the rectangle's AttachEmulator flag is set.
			if (this.RemoveContext.AttachEmulator)
			{
				return;
			}
			PdfStandardRectangle bounds = this.RemoveContext;
			int rotation = this.Rotation;
			double boxWidth = bounds.Width;
			double boxHeight = bounds.Height;
			// For a quarter-turn rotation, width and height swap, so a 100 by 40 rectangle at 90
			// degrees is drawn as a 40 by 100 box; the matrix from CleanConfig is then stored on
			// the stream.
			if (rotation == 90 || rotation == 270 || rotation == -90 || rotation == -270)
			{
				double temp = boxWidth;
				boxWidth = boxHeight;
				boxHeight = temp;
			}

			this.NormalAppearance = new PdfAnnotationAppearance(boxWidth, boxHeight);
			this.hasStandardAppearance = true;
			this.NormalAppearance.Graphics.AttachEmulator();

			PdfCosArray matrix = this.CleanConfig();

			this.appearance.ContentStreamContainer[PdfNames.Matrix] = matrix;

			this.HideVector(this.appearance);

			// margins holds four insets: indexes 0 and 2 are horizontal and 1 and 3 are vertical,
			// as the clip rectangle below uses them.
			double[] margins = this.BuildMethod(this.appearance, false);

			PathManager.BuildRegistry(this.appearance.Graphics.CloseConnection.InternalStream, margins[0],
				margins[1],
				boxWidth - margins[0] - margins[2],
				boxHeight - margins[1] - margins[3], 0);

			PathManager.EnableContext(this.appearance.Graphics.CloseConnection.InternalStream);

			// Without a font the method returns after the frame and clip, before any text or
			// selection is written.
			if (this.Font == null)
			{
				return;
			}

			// DR gets the field font under its resource name, and DA is rebuilt from the font and
			// text colour.
			PdfCosDictionary defaultResources = this.SearchConnection[PdfNames.DR] as PdfCosDictionary;
			if (defaultResources == null)
			{
				defaultResources = new PdfCosDictionary();
				this.SearchConnection[PdfNames.DR] = defaultResources;
			}

			PdfCosDictionary fontResources = new PdfCosDictionary();
			defaultResources[PdfNames.Font] = fontResources;
			fontResources[this.Font.SelectStore] = this.Font.CosFont;
			string defaultAppearance = this.DetachIcon(this.Font, null, this.TextColor);
			this.SearchConnection[PdfNames.DA] = new PdfCosString(defaultAppearance);

			// A non-Unicode TrueType font cannot show characters above 255, so if any item name
			// has one, the font from ViewTeltanex is used for the text instead; setting i to Count
			// also ends the outer loop at the first such character.
			PdfFont textFont = this.appearanceFont;
			if (textFont == null)
			{
				textFont = this.Font;
				PdfTrueTypeFont trueTypeFont = textFont as PdfTrueTypeFont;

				if (trueTypeFont != null && !(trueTypeFont is PdfUnicodeTrueTypeFont))
				{
					for (int i = 0; i < this.BuildTeltanex.Items.Count; i++)
					{
						string itemName = this.BuildTeltanex.Items[i].Name;
						for (int j = 0; j < itemName.Length; j++)
						{
							if (itemName[j] > Byte.MaxValue)
							{
								textFont = trueTypeFont.ViewTeltanex();
								i = this.BuildTeltanex.Items.Count;
								break;
							}
						}
					}
				}
			}

			// The text font must also be listed in the stream's own Font resources under its
			// SelectStore name, because the text operators refer to it by that name.
			PdfCosDictionary resources = this.appearance.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
			if (resources == null)
			{
				resources = new PdfCosDictionary();
				this.appearance.ContentStreamContainer[PdfNames.Resources] = resources;
			}

			PdfCosDictionary appearanceFonts = resources[PdfNames.Font] as PdfCosDictionary;
			if (appearanceFonts == null)
			{
				appearanceFonts = new PdfCosDictionary();
				resources[PdfNames.Font] = appearanceFonts;
			}

			appearanceFonts[textFont.SelectStore] = textFont.CosFont;

			PdfCosArray procSet = new PdfCosArray();
			procSet.Add(PdfNames.PDF);
			procSet.Add(PdfNames.Text);
			procSet.Add(PdfNames.ImageC);
			procSet.Add(PdfNames.ImageB);
			procSet.Add(PdfNames.ImageI);
			resources[PdfNames.ProcSet] = procSet;

			// Rows are 1.2 times the font size. At size 10 a row is 12 units, so a box 60 high
			// with vertical margins of 2 shows (60 - 2 - 2) / 12 = 4 rows after truncation.
			double lineSpacing = 1.2f;
			double lineHeight = this.Font.Size*lineSpacing;

			// The first baseline sits one font size below the top inset; a box too short for that
			// puts the baseline at 1.
			double startHeight = boxHeight - margins[3] - this.Font.Size;

			if (startHeight < 0)
			{
				startHeight = 1;
			}
			int visibleCount =
				(int)((boxHeight - margins[1] - margins[3]) / lineHeight);
			int firstVisible = 0;

			int lastVisible = this.BuildTeltanex.Items.Count - 1;
			// With more items than rows, the window scrolls so that a selection past the first
			// page becomes the last visible row. Example: 10 items, 4 rows and SelectedIndex 6
			// show rows 3 to 6; with no such selection, rows 0 to 3 are shown.
			if (visibleCount < this.BuildTeltanex.Items.Count)
			{
				if (this.BuildTeltanex.SelectedIndex != -1 &&
					this.BuildTeltanex.SelectedIndex >= visibleCount)
				{
					lastVisible = this.BuildTeltanex.SelectedIndex;
					firstVisible = lastVisible - visibleCount + 1;
				}
				else
				{
					lastVisible = visibleCount - 1;
				}
			}

			PackageInvoker.BatchBuildMethod(this.appearance.Graphics.CloseConnection.InternalStream, MemoryInfo.BatchBuildMethod(137681));
			// SelectedIndexes takes precedence; when it is null, a lone SelectedIndex is still
			// highlighted.
			int[] selection = this.BuildTeltanex.SelectedIndexes;
			if (selection == null)
			{
				if (this.BuildTeltanex.SelectedIndex != -1)
				{
					selection = new int[] { this.BuildTeltanex.SelectedIndex };
				}
			}

			if (selection != null)
			{
				for (int i = 0; i < selection.Length; i++)
				{
					// Each bar is one row high and placed by the selected index relative to
					// firstVisible; a selected index outside the window yields a bar outside the
					// box.
					int index = selection[i] - firstVisible;
					double selectionY = boxHeight - margins[3]*2 - lineHeight - index*lineHeight;
					PdfBrush brush = new PdfBrush(new PdfRgbColor(0, 0, 224));
					this.appearance.Graphics.DrawRectangle(brush, 0, selectionY, boxWidth,
						lineHeight);
				}
			}

			PackageInvoker.BatchBuildMethod(this.appearance.Graphics.CloseConnection.InternalStream, MemoryInfo.BatchBuildMethod(24689));
			// The text state uses the possibly substituted text font, not this.Font.
			string textAppearance = this.DetachIcon(textFont, null, this.TextColor);

			PackageInvoker.BatchBuildMethod(this.appearance.Graphics.CloseConnection.InternalStream, textAppearance);
			PackageInvoker.BatchBuildMethod(this.appearance.Graphics.CloseConnection.InternalStream, MemoryInfo.BatchBuildMethod(24582));

			double offsetY = startHeight;

			// The first line starts at twice the left inset, at least 2. After each line, posX is
			// set to 0 and offsetY to minus one line height, so every later GenerateIcon moves
			// relative to the previous line.
			double posX = Math.Max(margins[0]*2, 2);
			for (int i = firstVisible; i <= lastVisible; i++)
			{
				EmulatorDictionary textRun = EmulatorDictionary.OpenDevice(this.BuildTeltanex.Items[i].Name, textFont,
					this.field.TextDirection);
				PackageInvoker.GenerateIcon(this.appearance.Graphics.CloseConnection.InternalStream, new[] { posX, offsetY });
				PackageInvoker.BatchBuildMethod(this.appearance.Graphics.CloseConnection.InternalStream, MemoryInfo.BatchBuildMethod(24737));
				// When ReplaceFile returns true, the position is moved back by the run's width
				// from CheckBuilder.
				if (textRun.ReplaceFile(this.appearance.Graphics.CloseConnection.InternalStream, this.appearance.Graphics.LoadDisk,
					this.appearance.Graphics.ConnectPath, 0))
				{
					double textWidth = textRun.CheckBuilder();
					PackageInvoker.GenerateIcon(this.appearance.Graphics.CloseConnection.InternalStream, new[] { -textWidth, 0 });
					PackageInvoker.BatchBuildMethod(this.appearance.Graphics.CloseConnection.InternalStream, MemoryInfo.BatchBuildMethod(24737));
				}
				posX = 0;
				offsetY = -this.Font.Size * lineSpacing;
			}
			PackageInvoker.BatchBuildMethod(this.appearance.Graphics.CloseConnection.InternalStream, MemoryInfo.BatchBuildMethod(134982));
			this.appearance.Graphics.CompressAndClose();

		}
	}
}
