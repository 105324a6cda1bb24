/*
 * Builds the normal appearance stream of a list box widget. The appearance box is sized from the
 * widget rectangle, with width and height swapped for quarter-turn rotations. It gets a background
 * from the base class and, when a font is set, the field's DR and DA entries. The visible item
 * names are then drawn inside a marked text block, with selected rows highlighted and the visible
 * window scrolled to keep the selected item in view. ConnectPartition supplies the items and
 * selection that drive the drawing.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Xamarin.Android;

namespace MivaFen.Forms
{
    /// <summary>
    /// Represents the widget annotation of the list box form field.
    /// </summary>
    public class PdfListBoxWidget : PdfFieldWidget
    {
        #region public PdfListBoxWidget()

        /// <summary>
        /// Initializes a new instance of the PdfListBoxWidget class.
        /// </summary>
        public PdfListBoxWidget()
            : base()
        {
        }

        #endregion

        /// <summary>
        /// Hands the existing dictionary and the flag straight to the base widget constructor.
        /// </summary>
        internal PdfListBoxWidget(PdfCosDictionary versionCache, bool rootContainer)
            : base(versionCache, rootContainer)
        { 
        }

        #region internal PdfListBoxField ConnectPartition { get; }

        /// <summary>
        /// The list box field this widget belongs to, or null when Field is not a PdfListBoxField.
        /// </summary>
        internal PdfListBoxField ConnectPartition
        {
            get
            {
                return Field as PdfListBoxField;
            }
        }

        #endregion

        #region internal override void PublishPartition()

        /// <summary>
        /// Writes the appearance stream in order: box, background, resources, selection highlight,
        /// then text.
        /// </summary>
        internal override void PublishPartition(bool versionCache)
        {
            // No appearance is built when the widget rectangle's OrderMenuItem flag is set.
            if (NavigateControl.OrderMenuItem)
            {
                return;
            }

            PdfStandardRectangle ringRectangle = NavigateControl;
            int rotation = Rotation;
            double width = ringRectangle.Width;
            double height = ringRectangle.Height;

            // For quarter turns the content is laid out in rotated space. For example, a 100 x 20
            // widget at 90 degrees gets a 20 x 100 appearance box.
            if (rotation == 90 || rotation == 270 || rotation == -90 || rotation == -270)
            {
                // swap width and height
                double buffer = width;
                width = height;
                height = buffer;
            }

            PdfCosArray matrix;

            NormalAppearance = new Annotations.PdfAnnotationAppearance(width, height);
            hasStandardAppearance = true;
            NormalAppearance.Graphics.OrderMenuItem();

            // The matrix from PrintDevice becomes the form's /Matrix, mapping the possibly swapped
            // box back onto the page rectangle.
            matrix = PrintDevice();
            appearance.ContentStreamContainer[PdfNames.Matrix] = matrix;

            EnableSymbol(appearance);

            // The four values act as left, bottom, right and top insets, as the clip arithmetic
            // below shows.
            double[] rectangle = RebuildPath(appearance, false);

            ActivityContext.ConnectToolbar(appearance.Graphics.NavigateRegistry.InternalStream,
                rectangle[0], rectangle[1], width - rectangle[0] - rectangle[2],
                height - rectangle[1] - rectangle[3], 0);
            ActivityContext.FreeConfig(appearance.Graphics.NavigateRegistry.InternalStream);


            // Without a font only the background is produced, and DR and DA are left untouched.
            if (Font == null)
                return;

            // font resources

            PdfCosDictionary drResources = GenerateTreeNode[PdfNames.DR] as PdfCosDictionary;

            if (drResources == null)
            {
                drResources = new PdfCosDictionary();
                GenerateTreeNode[PdfNames.DR] = drResources;
            }

            // A new Font subdictionary replaces any existing one in DR, so it lists only this
            // field's font.
            PdfCosDictionary drFonts = new PdfCosDictionary();
            drResources[PdfNames.Font] = drFonts;

            drFonts[Font.ReplacePath] = Font.CosFont;

            string da = BatchBuildCondition(Font, null, TextColor);
            GenerateTreeNode[PdfNames.DA] = new PdfCosString(da);

            PdfFont appearanceFont = this.appearanceFont;

            // With no explicit appearance font, Font is used. If Font is a non-Unicode TrueType
            // font and any item name has a character code above 255, the UpdateMethod result is
            // used instead. Setting i to Count ends the outer loop after the inner break.
            if(appearanceFont == null)
            {
                appearanceFont = Font;
                PdfTrueTypeFont trueTypeFont = appearanceFont as PdfTrueTypeFont;
                
                if(trueTypeFont != null && !(trueTypeFont is PdfUnicodeTrueTypeFont))
                {
                    for (int i = 0; i < ConnectPartition.Items.Count; i++)
                    {
                        string text = ConnectPartition.Items[i].Name;

                        for (int c = 0; c < text.Length; c++)
                        {
                            if (text[c] > 255)
                            {
                                appearanceFont = trueTypeFont.UpdateMethod();
                                i = ConnectPartition.Items.Count;
                                break;
                            }
                        }
                    }
                }
            }  

            // normal appearance looks

            PdfCosDictionary resourcesDictionary = appearance.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;

            if (resourcesDictionary == null)
            {
                resourcesDictionary = new PdfCosDictionary();
                appearance.ContentStreamContainer[PdfNames.Resources] = resourcesDictionary;
            }

            PdfCosDictionary fonts = resourcesDictionary[PdfNames.Font] as PdfCosDictionary;

            if (fonts == null)
            {
                fonts = new PdfCosDictionary();
                resourcesDictionary[PdfNames.Font] = fonts;
            }

            // The appearance stream's own resources name appearanceFont, which may differ from the
            // Font placed in DR.
            fonts[appearanceFont.ReplacePath] = (appearanceFont.CosFont);

            PdfCosArray mark = new PdfCosArray();
            mark.Add(PdfNames.PDF);
            mark.Add(PdfNames.Text);
            mark.Add(PdfNames.ImageC);
            mark.Add(PdfNames.ImageB);
            mark.Add(PdfNames.ImageI);
            resourcesDictionary[PdfNames.ProcSet] = mark;

            PdfStandardColor color = TextColor;
            double gapSpace = 1.2f;

            // Rows are 1.2 times the font size. For a 10-point font that is 12 units, and the
            // first baseline sits 10 units below the top inset.
            double itemHeight = Font.Size * gapSpace;
            double y = height - rectangle[3] - Font.Size;

            if (y < 0)
            {
                y = 1; // avoid starting outside of the clip box
            }

            // Counts the whole rows that fit between the insets. For a height of 50 with insets of
            // 1, that is 48 / 12 = 4 rows.
            int fillSpace = (int)((height - rectangle[1] - rectangle[3]) / itemHeight);
            int startIndex = 0;
            int i1 = ConnectPartition.Items.Count - 1;

            // When items overflow, the window ends on the selected item if it lies beyond the
            // first page. For example, with 4 rows and selection 6, rows 3 to 6 are drawn.
            // Otherwise the first rows that fit are drawn.
            if (fillSpace < ConnectPartition.Items.Count)
            {
                if (ConnectPartition.SelectedIndex != -1)
                {
                    if (ConnectPartition.SelectedIndex >= fillSpace)
                    {
                        i1 = ConnectPartition.SelectedIndex;
                        startIndex = i1 - fillSpace + 1;
                    }
                    else
                    {
                        i1 = fillSpace - 1;
                    }
                }
                else
                {
                    i1 = fillSpace - 1;
                }
            }
   
            ActionDictionary.OpenNode(appearance.Graphics.NavigateRegistry.InternalStream, "/Tx BMC ");

            int[] selectedIndexes = ConnectPartition.SelectedIndexes;

            // Falls back to the single SelectedIndex when no multi-selection array is set.
            if (selectedIndexes == null)
            {
                if (ConnectPartition.SelectedIndex != -1)
                {
                    selectedIndexes = new int[] { ConnectPartition.SelectedIndex };
                }
            }

            if (selectedIndexes != null)
            {
                for (int i = 0; i < selectedIndexes.Length; i++)
                {
                    // Each highlight is placed relative to the first visible row. With height 50,
                    // a top inset of 1 and 12-unit rows, relative row 1 starts at 50 - 2 - 12 - 12
                    // = 24.
                    int selectedItem = selectedIndexes[i] - startIndex;

                    double selectedY = height - rectangle[3] * 2 - itemHeight;

                    selectedY -= selectedItem * itemHeight;

                    // Highlights are full-width blue bars drawn before BT, so the text is painted
                    // over them.
                    PdfBrush selectedBrush = new PdfBrush(new PdfRgbColor(0, 0, 224));
                    appearance.Graphics.DrawRectangle(selectedBrush, 0, selectedY, width, itemHeight);
                }
            }
   
            ActionDictionary.OpenNode(appearance.Graphics.NavigateRegistry.InternalStream, "BT ");
   
            string colorLine = BatchBuildCondition(appearanceFont, null, color);

            ActionDictionary.OpenNode(appearance.Graphics.NavigateRegistry.InternalStream, colorLine);
            ActionDictionary.OpenNode(appearance.Graphics.NavigateRegistry.InternalStream, " ");

            // The first text offset keeps at least 2 units from the left edge, or twice the left
            // inset if that is larger.
            double x = Math.Max(rectangle[0] * 2, 2);
            for (int i = startIndex; i <= i1; i++)
            {
                ActionSite line = ActionSite.SortContext(ConnectPartition.Items[i].Name, appearanceFont, @field.TextDirection);

                // Td moves are relative to the previous line start, so the first move goes to (x,
                // y) and later ones go down one row.
                ActionDictionary.NavigateMenuItem(appearance.Graphics.NavigateRegistry.InternalStream, new double[] { x, y });
                ActionDictionary.OpenNode(appearance.Graphics.NavigateRegistry.InternalStream, "Td ");

                bool result = line.SplitTextFile(appearance.Graphics.NavigateRegistry.InternalStream,
                    appearance.Graphics.QuoteSolution, appearance.Graphics.ExtractDisk, 0);

                // When the write returns true, the line origin is shifted left by the width
                // RebuildToolbar returns before the next relative move.
                if (result)
                {
                    double resultWidth = line.RebuildToolbar();
                    ActionDictionary.NavigateMenuItem(appearance.Graphics.NavigateRegistry.InternalStream, new double[] { -resultWidth, 0 });
                    ActionDictionary.OpenNode(appearance.Graphics.NavigateRegistry.InternalStream, "Td ");
                }
                // After the first row, x is zero and y becomes a fixed step of one row height
                // downward.
                x = 0;
                y = -Font.Size * gapSpace;
            }

            // Closes the text object and the marked content opened earlier, then finishes the
            // appearance stream.
            ActionDictionary.OpenNode(appearance.Graphics.NavigateRegistry.InternalStream, "ET EMC ");
            appearance.Graphics.CompressAndClose();
        }

        #endregion
    }
}
