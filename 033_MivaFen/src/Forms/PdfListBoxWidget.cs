/*
 * Draws the normal appearance of a list-box widget: a border box sized to the widget, highlight
 * bars for the selected rows, and one text line per visible item. The owning PdfListField calls
 * CleanContext whenever the selection changes. It swaps width and height for rotated widgets and
 * lets the inherited helpers write the matrix, background and border. It then publishes the font
 * in the field's DR and DA entries and writes the text section straight into the content stream
 * through ControlFactory. When the list is taller than the box, the visible window of items is
 * chosen so that the selected item stays on screen.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Uwp;

namespace MivaFen.Forms
{
    /// <summary>
    /// Represents form field widget of list box type
    /// </summary>
    public class PdfListBoxWidget : PdfFieldWidget
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfListBoxWidget"/> class
        /// </summary>
        public PdfListBoxWidget()
        {
        }

        internal PdfListBoxWidget(PdfCosDictionary widgetDictionary, Boolean loadAppearance)
            : base(widgetDictionary, loadAppearance)
        {
        }

        internal PdfListBoxField ListBoxField
        {
            get
            {
                // Null when Field is not a PdfListBoxField.
                return Field as PdfListBoxField;
            }
        }

        internal override void CleanContext(Boolean regenerate)
        {
            // When AllocateView's ToggleView is true, the method returns before any appearance is
            // created, leaving the current one in place.
            if (AllocateView.ToggleView)
            {
                return;
            }
            PdfStandardRectangle rect = AllocateView;

            double width = rect.Width;
            double height = rect.Height;
            int actualRotation = Rotation;
            // A quarter-turn rotation draws in the widget's turned frame, so a 100x20 rectangle at
            // Rotation 90 gets a 20x100 appearance.
            if (actualRotation == 90 || actualRotation == 270 || actualRotation == -90 || actualRotation == -270)
            {
                double tmp = width;
                width = height;
                height = tmp;
            }

            NormalAppearance = new Annotations.PdfAnnotationAppearance(width, height);
            hasStandardAppearance = true;
            NormalAppearance.Graphics.CloseConnection();

            PdfCosArray matrix = ExitAssistant();

            appearance.ContentStreamContainer[PdfNames.Matrix] = matrix;

            ProcessDirectory(appearance);

            // The four returned margins act as left, bottom, right and top: the first two offset
            // the inner box passed to CheckEditor, and the last two are trimmed from the far
            // edges.
            Double[] appearanceBorderMargins = SaveConfig(appearance, false);

            SolutionCollection.CheckEditor(appearance.Graphics.Allocate.InternalStream, appearanceBorderMargins[0], appearanceBorderMargins[1], width - appearanceBorderMargins[0] - appearanceBorderMargins[2], height - appearanceBorderMargins[1] - appearanceBorderMargins[3], 0);

            SolutionCollection.EnableXmlFile(appearance.Graphics.Allocate.InternalStream);

            // Without a font, only the border and background are written and the text section is
            // skipped entirely.
            if (Font == null)
            {
                return;
            }

            PdfCosDictionary defaultResources = UpdateQueue[PdfNames.DR] as PdfCosDictionary;

            if (defaultResources == null)
            {
                defaultResources = new PdfCosDictionary();
                UpdateQueue[PdfNames.DR] = defaultResources;
            }

            // The DR font dictionary is replaced rather than merged, so it ends up holding just
            // this widget's font.
            PdfCosDictionary fontDictionary = new PdfCosDictionary();
            defaultResources[PdfNames.Font] = fontDictionary;
            fontDictionary[Font.SortWindow] = Font.CosFont;

            String defaultAppearance = HideIcon(Font, null, TextColor);

            UpdateQueue[PdfNames.DA] = new PdfCosString(defaultAppearance);

            PdfFont appearanceFont = this.appearanceFont;

            // For a non-Unicode TrueType font, any item name with a character above 0xFF switches
            // drawing to the font returned by UncheckConnection; setting i to Items.Count ends the
            // outer loop after the first such character.
            if (appearanceFont == null)
            {
                appearanceFont = Font;

                PdfTrueTypeFont ttFont = appearanceFont as PdfTrueTypeFont;
                if ((ttFont != null) && !(ttFont is PdfUnicodeTrueTypeFont))
                {
                    for (int i = 0; i < ListBoxField.Items.Count; i++)
                    {
                        String itemName = ListBoxField.Items[i].Name;

                        for (int j = 0; j < itemName.Length; j++)
                        {
                            if (itemName[j] > 0xFF)
                            {
                                appearanceFont = ttFont.UncheckConnection();
                                i = ListBoxField.Items.Count;
                                break;
                            }
                        }
                    }
                }
            }

            PdfCosDictionary applyResources = appearance.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;

            if (applyResources == null)
            {
                applyResources = new PdfCosDictionary();
                appearance.ContentStreamContainer[PdfNames.Resources] = applyResources;
            }

            PdfCosDictionary fontResources = applyResources[PdfNames.Font] as PdfCosDictionary;

            if (fontResources == null)
            {
                fontResources = new PdfCosDictionary();
                applyResources[PdfNames.Font] = fontResources;
            }

            fontResources[appearanceFont.SortWindow] = appearanceFont.CosFont;

            PdfCosArray procSets = new PdfCosArray();
            procSets.Add(PdfNames.PDF);
            procSets.Add(PdfNames.Text);
            procSets.Add(PdfNames.ImageC);
            procSets.Add(PdfNames.ImageB);
            procSets.Add(PdfNames.ImageI);
            applyResources[PdfNames.ProcSet] = procSets;

            // Rows are 1.2 times the font size apart (1.2F widened to double). textOffset puts the
            // first baseline one font size below the top margin, and falls back to 1.0 when the
            // box is shorter than that.
            Double lineHeightScalingFactor = 1.2F;

            Double actualTextLineOffset = Font.Size * lineHeightScalingFactor;

            Double textOffset = height - appearanceBorderMargins[3] - Font.Size;

            if (textOffset < 0)
            {
                textOffset = 1.0;
            }

            // Example: with height 50, all margins 1 and a 10-point font, rows are 12 apart,
            // (50-1-1)/12 gives 4 visible rows, and the first baseline sits at 50-1-10 = 39.
            Int32 visibleItemsCount = (Int32)((height - appearanceBorderMargins[1] - appearanceBorderMargins[3]) / actualTextLineOffset);

            Int32 firstVisibleIndex = 0;
            Int32 lastVisibleIndex = ListBoxField.Items.Count - 1;

            // With more items than rows, the window ends at the selected item when that item lies
            // beyond the first rows; for example, 10 items, 4 rows and SelectedIndex 6 show items
            // 3 to 6. Otherwise items 0 to 3 are shown.
            if (visibleItemsCount < ListBoxField.Items.Count)
            {
                if (ListBoxField.SelectedIndex != -1)
                {
                    if (ListBoxField.SelectedIndex >= visibleItemsCount)
                    {
                        lastVisibleIndex = ListBoxField.SelectedIndex;
                        firstVisibleIndex = lastVisibleIndex - visibleItemsCount + 1;
                    }
                    else
                    {
                        lastVisibleIndex = visibleItemsCount - 1;
                    }
                }
                else
                {
                    lastVisibleIndex = visibleItemsCount - 1;
                }
            }

            // markup operator
            ControlFactory.UnregisterClient(appearance.Graphics.Allocate.InternalStream, "/Tx BMC\n");

            // SelectedIndexes can be null while SelectedIndex is set, as PopulateField leaves it
            // for a single V string, so the single index is used as a one-element selection.
            Int32[] actualSelectedIndexes = ListBoxField.SelectedIndexes;
            if (actualSelectedIndexes == null)
            {
                if (ListBoxField.SelectedIndex != -1)
                {
                    actualSelectedIndexes = new Int32[] { ListBoxField.SelectedIndex };
                }
            }

            if (actualSelectedIndexes != null)
            {
                for (Int32 i = 0; i < actualSelectedIndexes.Length; i++)
                {
                    // Row offsets are relative to firstVisibleIndex; in the example above, a
                    // selection in the first visible row gets a bar from y = 50 - 2 - 12 = 36, 12
                    // units tall.
                    Int32 selectedIndex = actualSelectedIndexes[i] - firstVisibleIndex;
                    Double textYOffset = height - (appearanceBorderMargins[3] * 2) - actualTextLineOffset - (selectedIndex * actualTextLineOffset);
                    PdfBrush highlightBrush = new PdfBrush(new PdfRgbColor(0, 0, 0xE0));
                    appearance.Graphics.DrawRectangle(highlightBrush, 0, textYOffset, width, actualTextLineOffset);
                }
            }

            // The highlight bars are drawn before BT so the item text is painted over them.
            ControlFactory.UnregisterClient(appearance.Graphics.Allocate.InternalStream, "BT\n");

            String fontDA = HideIcon(appearanceFont, null, TextColor);

            ControlFactory.UnregisterClient(appearance.Graphics.Allocate.InternalStream, fontDA);

            ControlFactory.UnregisterClient(appearance.Graphics.Allocate.InternalStream, "\n");

            Double textY = textOffset;
            // The first Td uses absolute coordinates; textX and textY are then reset so each later
            // Td moves down one row, for example (2, 39) then (0, -12).
            Double textX = Math.Max(appearanceBorderMargins[0] * 2, 2);

            for (Int32 i = firstVisibleIndex; i <= lastVisibleIndex; i++)
            {
                VectorDictionary stringRenderer = VectorDictionary.ReduceComponent(ListBoxField.Items[i].Name, appearanceFont, field.TextDirection);

                ControlFactory.EnableClient(appearance.Graphics.Allocate.InternalStream, new Double[] { textX, textY });

                // Td operator
                ControlFactory.UnregisterClient(appearance.Graphics.Allocate.InternalStream, "Td\n");

                // When ClearStub returns true, an extra Td by the negative of ExtractResource's
                // width is written after the item text.
                if (stringRenderer.ClearStub(appearance.Graphics.Allocate.InternalStream, appearance.Graphics.HideRegistry, appearance.Graphics.RebuildActivity, 0))
                {
                    Double stringWidth = stringRenderer.ExtractResource();

                    ControlFactory.EnableClient(appearance.Graphics.Allocate.InternalStream, new Double[] { -stringWidth, 0 });
                    // Td operator
                    ControlFactory.UnregisterClient(appearance.Graphics.Allocate.InternalStream, "Td\n");
                }

                textX = 0;

                textY = -Font.Size * lineHeightScalingFactor;
            }
            // markup operator
            ControlFactory.UnregisterClient(appearance.Graphics.Allocate.InternalStream, "ET\nEMC\n");
            // ET and EMC close the text section and balance the BT and /Tx BMC written earlier,
            // before the graphics are finished with CompressAndClose.
            appearance.Graphics.CompressAndClose();
        }
    }
}
