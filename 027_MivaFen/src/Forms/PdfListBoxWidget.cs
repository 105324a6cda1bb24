/*
 * Builds the normal appearance stream of a list box widget. It sizes a form to the widget box,
 * swapping the sides for quarter turns, and registers the font both in the field's DR and DA
 * entries and in the form's own resources. It then paints a bar behind each selected row and
 * writes the text of the visible items row by row. The visible rows are the ones that fit in lines
 * of Font.Size × 1.2 inside the margins, scrolled so the selected index stays in view.
 * PdfListField's CurrentIndex and SelectedIndexes setters call ToggleAssembly on each widget, so
 * the drawing follows those selection changes.
 */
using System;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Annotations;
using MivaFen.Core;

namespace MivaFen.Forms
{
	/// <summary>
	/// Represents a widget annotation of a list box field.
	/// </summary>
	public class PdfListBoxWidget : PdfFieldWidget
	{
		/// <summary>
		/// Initializes a new instance of the PdfListBoxWidget class.
		/// </summary>
		public PdfListBoxWidget() : base()
		{
		}        

		internal PdfListBoxWidget(PdfCosDictionary dictionary, bool loaded) : base(dictionary, loaded)
		{
		}

		/// <summary>
		/// Yields null when the owning field is not a PdfListBoxField; ToggleAssembly dereferences
		/// it without a check.
		/// </summary>
		internal PdfListBoxField ListBoxField
		{
            get { return this.Field as PdfListBoxField; }
		}

		internal override void ToggleAssembly(bool refresh)
		{
			// When the ResolveQueue box reports DeployDatabase, the method returns and the
			// existing appearance is kept unchanged.
			if (this.ResolveQueue.DeployDatabase)
			{                
				return;
			}
			
			PdfStandardRectangle appearanceBox = this.ResolveQueue;
			int rotation = this.Rotation;

			double width = appearanceBox.Width;
			double height = appearanceBox.Height;

			// For quarter turns the form is built with swapped sides; for example, a 100 × 20 box
			// at rotation 90 gives a 20 × 100 form.
			if (rotation == 90 || rotation == 270 || rotation == -90 || rotation == -270)
			{
				double tempNumber = width;
				width = height;
				height = tempNumber;
			}

            // The previous normal appearance is replaced on every call, not updated.
            this.NormalAppearance = new PdfAnnotationAppearance(width, height);
            this.hasStandardAppearance = true;

			this.NormalAppearance.Graphics.DeployDatabase();

            PdfCosArray matrixArr = this.ClearReference();
            this.appearance.ContentStreamContainer[PdfNames.Matrix] = matrixArr;

            this.ViewDomain(this.appearance);

            // The four margins are used as left, bottom, right and top offsets from the box edges.
            double[] margins = this.FindDeployment(this.appearance, false);

            // The inner rectangle is the box minus the margins; for example, a 100 × 50 box with
            // margins of 2 gives (2, 2) with size 96 × 46.
            MivaFen.Mono.VectorLoader.CopyTreeNode(this.appearance.Graphics.SelectTreeNode.InternalStream, margins[0], margins[1], width - margins[0] - margins[2], height - margins[1] - margins[3], 0);
            MivaFen.Mono.VectorLoader.SortBuilder(this.appearance.Graphics.SelectTreeNode.InternalStream);

			////
			// render text
			////

            if (this.Font == null) // nothing to do, no text will be rendered
            {
                // Without a Font, only the box part drawn above is written, and no DR, DA or font
                // resources are touched.
                return ;
            }

            // add font to the document dictionary
            PdfCosDictionary drArr = this.DetachIcon[PdfNames.DR] as PdfCosDictionary;

            if (drArr == null)
            {
                drArr = new PdfCosDictionary();
                this.DetachIcon[PdfNames.DR] = drArr;
            }

            // The DR Font entry is replaced by a new dictionary holding only this font, so any
            // fonts listed there before are dropped.
            PdfCosDictionary fontDictionary = new PdfCosDictionary();
            drArr[PdfNames.Font] = fontDictionary;
            fontDictionary[this.Font.EnableToolbox] = this.Font.CosFont;

            string fontResource = this.ChangeConnection(this.Font, null, this.TextColor);

            // DA is built from Font and TextColor, even when a different font is chosen below for
            // the stream itself.
            this.DetachIcon[PdfNames.DA] = new PdfCosString(fontResource);
            // appearanceFont wins when set. Otherwise Font is used, except that a non-Unicode
            // TrueType font is swapped for the font that AllocateCondition returns when any item
            // name has a character above 255. For example, "Zürich" (ü is 252) keeps the font, but
            // "Ω" (937) causes the swap.
            PdfFont fontToUse = this.appearanceFont;

            if (fontToUse == null)
            {
                fontToUse = this.Font;

                if (fontToUse is PdfTrueTypeFont)
                {
                    if (fontToUse is PdfUnicodeTrueTypeFont == false)
                    {
                        PdfTrueTypeFont trueTypeFont = fontToUse as PdfTrueTypeFont;

                        for (int itemIndex = 0; itemIndex < this.ListBoxField.Items.Count; itemIndex++)
                        {
                            string itemText = this.ListBoxField.Items[itemIndex].Name;

                            for (int charIndex = 0; charIndex < itemText.Length; charIndex++)
                            {
                                if (itemText[charIndex] > 255)
                                {
                                    fontToUse = trueTypeFont.AllocateCondition();
                                    // Setting itemIndex to Count ends the outer loop once break
                                    // ends the inner one, so the swap is made at most once.
                                    itemIndex = this.ListBoxField.Items.Count;
                                    break;
                                }
                            }
                        }
                    }
                }
            }            
                        
            PdfCosDictionary resArr = this.appearance.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;

            if (resArr == null)
            {
                resArr = new PdfCosDictionary();
                this.appearance.ContentStreamContainer[PdfNames.Resources] = resArr;
            }

            PdfCosDictionary fontsDictionary = resArr[PdfNames.Font] as PdfCosDictionary;

            if (fontsDictionary == null)
            {
                fontsDictionary = new PdfCosDictionary();
                resArr[PdfNames.Font] = fontsDictionary;                
            }

            // The form's resources get fontToUse under its EnableToolbox key, which is the font
            // the text below is actually written with.
            fontsDictionary[fontToUse.EnableToolbox] = fontToUse.CosFont;

            // ProcSet is replaced, not merged, on each rebuild.
            PdfCosArray procSetArr = new PdfCosArray();
            procSetArr.Add(PdfNames.PDF);
            procSetArr.Add(PdfNames.Text);
            procSetArr.Add(PdfNames.ImageC);
            procSetArr.Add(PdfNames.ImageB);
            procSetArr.Add(PdfNames.ImageI);
            
            resArr[PdfNames.ProcSet] = procSetArr;

            // The float literal 1.2f widens to about 1.2000000477, so a 10 pt font gives a
            // lineHeight just over 12.
            double lineSpacingFactor = 1.2f;
            double lineHeight = this.Font.Size * lineSpacingFactor;
            // y2 is the first row's y position: the top of the box minus the top margin and one
            // font size. For example, height 50, margin 2 and size 10 give 38. A box shorter than
            // that falls back to 1.
            double y2 = height - margins[3] - this.Font.Size;

            if (y2 < 0)
            {
                    y2 = 1;
            }

            // The count of whole rows that fit is truncated; for example (50 − 2 − 2) / 12 ≈ 3.83
            // gives 3.
            int showItems = (int)((height - margins[1] - margins[3]) / lineHeight);
			// f and l are the first and last item indexes drawn; by default every item is drawn,
			// and with no items l is −1 so no text row runs.
			int f = 0, l = this.ListBoxField.Items.Count - 1;

			// The window is narrowed only when the items don't fit. With showItems 3 and
			// SelectedIndex 5 it becomes rows 3 to 5; with no selection, or a selection below 3,
			// it shows rows 0 to 2.
			if (showItems < this.ListBoxField.Items.Count)
			{
				if (this.ListBoxField.SelectedIndex != -1)
				{
					if (this.ListBoxField.SelectedIndex >= showItems)
					{
						l = this.ListBoxField.SelectedIndex;
						f = l - showItems + 1;
					}
					else
					{
						l = showItems - 1;
					}
				}
				else
				{
					l = showItems - 1;
				}
			}

            MivaFen.Mono.BookmarkInvoker.CloneDirectory(this.appearance.Graphics.SelectTreeNode.InternalStream, MivaFen.Mono.ClientSettings.CloneDirectory(137503));

            // When SelectedIndexes is null but SelectedIndex is set, that one index alone is
            // painted.
            int[] selectedIndexes = this.ListBoxField.SelectedIndexes;

            if (selectedIndexes == null)
            {
				if (this.ListBoxField.SelectedIndex != -1)
				{
					selectedIndexes = new int[] { this.ListBoxField.SelectedIndex };
				}
            }

			if (selectedIndexes != null)
			{
				////
				// render selection
				////
				for (int s = 0; s < selectedIndexes.Length; s++)
				{
					// Rows are placed relative to the first visible index f. With height 50, top
					// margin 2 and lineHeight 12, row 0's bar starts at y = 34 and row 1's at y =
					// 22, each spanning the full width.
					int onScreenIndex = selectedIndexes[s] - f;

					double tempY = height - margins[3] * 2 - lineHeight - onScreenIndex * lineHeight;
					PdfBrush brush = new PdfBrush(new PdfRgbColor(0, 0, 224));
					this.appearance.Graphics.DrawRectangle(brush, 0, tempY, width, lineHeight);
				}
			}

            MivaFen.Mono.BookmarkInvoker.CloneDirectory(this.appearance.Graphics.SelectTreeNode.InternalStream, MivaFen.Mono.ClientSettings.CloneDirectory(25200));
			// The text section uses fontToUse, which may be the swapped font, so its string can
			// differ from the DA value set above.
			string fontResource2 = this.ChangeConnection(fontToUse, null, this.TextColor);
			MivaFen.Mono.BookmarkInvoker.CloneDirectory(this.appearance.Graphics.SelectTreeNode.InternalStream, fontResource2);
            MivaFen.Mono.BookmarkInvoker.CloneDirectory(this.appearance.Graphics.SelectTreeNode.InternalStream, MivaFen.Mono.ClientSettings.CloneDirectory(25093));
            
            double y = y2;
            // x is twice the left margin but never below 2; for example, a margin of 1 gives 2 and
            // a margin of 3 gives 6.
            double x = Math.Max(margins[0] * 2, 2);

            for (int i = f; i <= l; i++)
            {
				// Each item name is encoded with the chosen font and the field's TextDirection.
				MivaFen.Mono.NetworkScope textEncoder = MivaFen.Mono.NetworkScope.FindPlugin(this.ListBoxField.Items[i].Name, fontToUse, this.field.TextDirection);

                MivaFen.Mono.BookmarkInvoker.Register(this.appearance.Graphics.SelectTreeNode.InternalStream, new double[] { x, y });
                MivaFen.Mono.BookmarkInvoker.CloneDirectory(this.appearance.Graphics.SelectTreeNode.InternalStream, MivaFen.Mono.ClientSettings.CloneDirectory(25248));

                // Only when DeleteNode reports true is the item's width measured and the pair
                // (−textWidth, 0) written after its text.
                if (textEncoder.DeleteNode(this.appearance.Graphics.SelectTreeNode.InternalStream, this.appearance.Graphics.AddOutline, this.appearance.Graphics.ListPage, 0))
                {
                    double textWidth = textEncoder.DisposeMethod();
                                        
                    MivaFen.Mono.BookmarkInvoker.Register(this.appearance.Graphics.SelectTreeNode.InternalStream, new double[] { -textWidth, 0 });
                    MivaFen.Mono.BookmarkInvoker.CloneDirectory(this.appearance.Graphics.SelectTreeNode.InternalStream, MivaFen.Mono.ClientSettings.CloneDirectory(25248));
                }

                // After the first row, the pair written before each row is (0, −Font.Size × 1.2)
                // instead of (x, y2).
                x = 0;
                y = -this.Font.Size * lineSpacingFactor;
            }

            MivaFen.Mono.BookmarkInvoker.CloneDirectory(this.appearance.Graphics.SelectTreeNode.InternalStream, MivaFen.Mono.ClientSettings.CloneDirectory(137520));

            // CompressAndClose finishes the stream; the early return for a missing Font above
            // returns before this call.
            this.appearance.Graphics.CompressAndClose();
		}
	}
}
