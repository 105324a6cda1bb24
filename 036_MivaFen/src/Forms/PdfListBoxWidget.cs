/*
 * Generates the normal appearance stream of a list box widget from its field's items and
 * selection. The appearance is sized from the widget rectangle, with the sides swapped for
 * quarter-turn rotations, and background and border are drawn first. If a font is set, the code
 * records it in DR, DA and the appearance resources. It then picks the run of items that fits the
 * box so the selected item stays visible, paints highlight bars behind selected rows and writes
 * one text line per visible item. Item text is taken through ListBoxField, so drawing text needs
 * the widget to belong to a PdfListBoxField.
 */
using System;
using MivaFen;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Win;

namespace MivaFen.Forms
{
    /// <summary>
    /// Represent widget that is used to represent annotation for PdfListBoxField.
    /// </summary>
    public class PdfListBoxWidget : PdfFieldWidget
	{
        /// <summary>
        /// Creates new instance of PdfListBoxWidget class.
        /// </summary>
        public PdfListBoxWidget() { }

        /// <summary>
        /// Method used by PdfFormsAcroForm class to create list boxes from PDF file.
        /// </summary>
        internal PdfListBoxWidget(PdfCosDictionary widgetXfa, bool parsingInProgress)
            : base(widgetXfa, parsingInProgress)
        {
        }

        /// <summary>
        /// Gets PdfListBoxWidget specific field.
        /// </summary>
        internal PdfListBoxField ListBoxField
        {
            // Returns null when Field is not a PdfListBoxField; ToggleStream dereferences it for
            // items and selection.
            get { return Field as PdfListBoxField; }
        }

        /// <summary>
        /// Generates APPs.N stream for current widget instance.
        /// </summary>
        /// <param name="refreshStream">Specifies whether to refresh stream or not, even if it exists already.</param>
        internal override void ToggleStream(bool refreshStream)
        {
            // When DeleteToolbox.OrderDockingPane is true, no stream is built and the existing
            // appearance is left as it is.
            if (DeleteToolbox.OrderDockingPane)
            {
                return;
            }
            
            PdfStandardRectangle rect = DeleteToolbox;

            int rotation = Rotation;

            double width = rect.Width;
            double height = rect.Height;

            // Quarter turns swap the sides: a 100 by 20 rectangle rotated 90 gives an appearance
            // 20 wide and 100 high.
            if ((rotation == 90) || (rotation == 270) || (rotation == -90) || (rotation == -270))
            {
                double temp = width;
                width = height;
                height = temp;
            }

            NormalAppearance = new PdfAnnotationAppearance(width, height);
            hasStandardAppearance = true;


            NormalAppearance.Graphics.OrderDockingPane();

            // The matrix from UnregisterFunction becomes the stream's Matrix entry and is set
            // before any drawing.
            PdfCosArray matrix = UnregisterFunction();
            appearance.ContentStreamContainer[PdfNames.Matrix] = matrix;

            ListCondition(appearance);

            // The lines below read borderWidths as left, bottom, right, top. For example, width
            // 100, height 60 and 1 on every side give an inner box at (1, 1) of 98 by 58.
            double[] borderWidths = UpdatePane(appearance, false);

            PluginFactory.SortBookmark(appearance.Graphics.SelectDisk.InternalStream, borderWidths[0], borderWidths[1], width - borderWidths[0] - borderWidths[2], height - borderWidths[1] - borderWidths[3], 0);

            PluginFactory.RegisterGroup(appearance.Graphics.SelectDisk.InternalStream);

            // Without a font, only background and border are drawn; no DR, DA or item text is
            // written.
            if (Font == null)
            {
                return;
            }

            PdfCosDictionary dr = UnregisterOutline[PdfNames.DR] as PdfCosDictionary;
            if (dr == null)
            {
                dr = new PdfCosDictionary();
                UnregisterOutline[PdfNames.DR] = dr;
            }

            // A new font dictionary replaces any earlier DR Font entry, so DR lists only the
            // current Font, keyed by its SelectToolbar name.
            PdfCosDictionary dr_Font = new PdfCosDictionary();
            dr[PdfNames.Font] = dr_Font;
            dr_Font[Font.SelectToolbar] = Font.CosFont;

            string fontCommand = SplitCommand(Font, null, TextColor);
            UnregisterOutline[PdfNames.DA] = new PdfCosString(fontCommand);

            // Item text uses appearanceFont when it is set. Otherwise it uses Font, except that a
            // TrueType font that is not a PdfUnicodeTrueTypeFont is swapped for
            // invoker.SearchMenu() as soon as any item name holds a character above 255.
            PdfFont itemsFont = appearanceFont;

            if (itemsFont == null)
            {
                itemsFont = Font;

                PdfTrueTypeFont invoker = itemsFont as PdfTrueTypeFont;

                if (invoker != null && !(invoker is PdfUnicodeTrueTypeFont))
                {
                    for (int itemIndex = 0; itemIndex < ListBoxField.Items.Count; itemIndex++)
                    {
                        string itemName = ListBoxField.Items[itemIndex].Name;

                        for (int charIndex = 0; charIndex < itemName.Length; charIndex++)
                        {
                            if (itemName[charIndex] > 255)
                            {
                                itemsFont = invoker.SearchMenu();
                                // Setting itemIndex to Count and breaking leaves both loops at the
                                // first such character.
                                itemIndex = ListBoxField.Items.Count;
                                break;
                            }
                        }
                    }
                }
            }

            // The items font is added to the appearance's own resources, creating the Resources
            // and Font dictionaries as needed, so the stream's font operator can be resolved.
            PdfCosDictionary resources = appearance.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
            if (resources == null)
            {
                resources = new PdfCosDictionary();
                appearance.ContentStreamContainer[PdfNames.Resources] = resources;
            }

            PdfCosDictionary resourcesFont = resources[PdfNames.Font] as PdfCosDictionary;
            if (resourcesFont == null)
            {
                resourcesFont = new PdfCosDictionary();
                resources[PdfNames.Font] = resourcesFont;
            }

            resourcesFont[itemsFont.SelectToolbar] = itemsFont.CosFont;

            PdfCosArray procSet = new PdfCosArray();
            procSet.Add(PdfNames.PDF);
            procSet.Add(PdfNames.Text);
            procSet.Add(PdfNames.ImageC);
            procSet.Add(PdfNames.ImageB);
            procSet.Add(PdfNames.ImageI);

            resources[PdfNames.ProcSet] = procSet;

            // Rows are 1.2 times the font size, so size 10 gives 12 points per row. The first
            // baseline sits one font size below the top border; for example, height 60 and top
            // border 1 give 49, and a negative result is clamped to 1.
            double lineDistance = 1.2f;
            double fontSize2 = Font.Size * lineDistance;
            double pos1 = height - borderWidths[3] - Font.Size;

            if (pos1 < 0)
            {
                pos1 = 1;
            }

            // The number of rows that fit between the bottom and top borders, truncated: (60 - 1 -
            // 1) / 12 = 4.83 gives 4.
            int visibleItemsCount = (int)((height - borderWidths[1] - borderWidths[3]) / fontSize2);

            int startIndex = 0;
            int endIndex = ListBoxField.Items.Count - 1;


            // With more items than rows, a window of visibleItemsCount items is shown. For
            // example, with 10 items and 4 rows, selected index 6 shows items 3 to 6, while
            // selected index 2 or no selection shows items 0 to 3.
            if (visibleItemsCount < ListBoxField.Items.Count)
            {
                if (ListBoxField.SelectedIndex != -1)
                {
                    if (ListBoxField.SelectedIndex >= visibleItemsCount)
                    {
                        endIndex = ListBoxField.SelectedIndex;
                        startIndex = (endIndex - visibleItemsCount) + 1;
                    }
                    else
                    {
                        endIndex = visibleItemsCount - 1;
                    }
                }
                else
                {
                    endIndex = visibleItemsCount - 1;
                }
            }

            DirectoryInvoker.ConnectActivity(appearance.Graphics.SelectDisk.InternalStream, ActivatorEditor.ConnectActivity(170311));

            int[] selectedIndexes = ListBoxField.SelectedIndexes;

            // Falls back to SelectedIndex when no index array exists, so a single selection is
            // still highlighted.
            if (selectedIndexes == null)
            {
                if (ListBoxField.SelectedIndex != -1)
                {
                    selectedIndexes = new int[] {ListBoxField.SelectedIndex };
                }
            }

            if (selectedIndexes != null)
            {
                for (int selectedIndexesCounter = 0; selectedIndexesCounter < selectedIndexes.Length; selectedIndexesCounter++)
                {
                    // Rows are counted from startIndex. With height 60, top border 1 and row
                    // height 12, row 0 gets a bar from y 46 to 58 spanning the full width.
                    int index = selectedIndexes[selectedIndexesCounter] - startIndex;

                    double posY = height - (borderWidths[3] * 2) - fontSize2 - (index * fontSize2);

                    PdfBrush highlightColor = new PdfBrush(new Graphics.PdfRgbColor(0, 0, 224));

                    appearance.Graphics.DrawRectangle(highlightColor, 0, posY, width, fontSize2);
                }
            }

            DirectoryInvoker.ConnectActivity(appearance.Graphics.SelectDisk.InternalStream, ActivatorEditor.ConnectActivity(26141));

            string startCommand = SplitCommand(itemsFont, null, TextColor);
            DirectoryInvoker.ConnectActivity(appearance.Graphics.SelectDisk.InternalStream, startCommand);

            DirectoryInvoker.ConnectActivity(appearance.Graphics.SelectDisk.InternalStream, ActivatorEditor.ConnectActivity(23853));

            double posY2 = pos1;
            // The first item is placed at (posX, pos1), where posX is the larger of 2 and twice
            // the left border.
            double posX = System.Math.Max(borderWidths[0] * 2, 2);

            for (int i = startIndex; i <= endIndex; i++)
            {
                PathSite textObject = PathSite.OrderEditor(ListBoxField.Items[i].Name, itemsFont, this.@field.TextDirection);

                DirectoryInvoker.RegisterClient(appearance.Graphics.SelectDisk.InternalStream, new double[] { posX, posY2 });
                DirectoryInvoker.ConnectActivity(appearance.Graphics.SelectDisk.InternalStream, ActivatorEditor.ConnectActivity(26189));

                // When ReduceGroup returns true, an extra horizontal offset of minus the
                // FindTemplate width is written before the next item.
                if (textObject.ReduceGroup(appearance.Graphics.SelectDisk.InternalStream, appearance.Graphics.SelectSolution, appearance.Graphics.DisconnectMemory, 0) == true)
                {
                    double textWidth = textObject.FindTemplate();

                    DirectoryInvoker.RegisterClient(appearance.Graphics.SelectDisk.InternalStream, new double[] {-textWidth, 0});
                    DirectoryInvoker.ConnectActivity(appearance.Graphics.SelectDisk.InternalStream, ActivatorEditor.ConnectActivity(26189));
                }

                // After the first item the offsets turn relative, with x 0 and y minus one row
                // height, so each item is placed one row below the previous one.
                posX = 0;
                posY2 = -Font.Size * lineDistance;
            }

            DirectoryInvoker.ConnectActivity(appearance.Graphics.SelectDisk.InternalStream, ActivatorEditor.ConnectActivity(167612));

            // CompressAndClose is the last step and finishes the stream built above.
            appearance.Graphics.CompressAndClose();
        }
    }
}
