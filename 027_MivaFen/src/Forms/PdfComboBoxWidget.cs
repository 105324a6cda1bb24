/*
 * Builds the normal appearance stream of a combo box widget from its current selection.
 * ToggleAssembly sizes the appearance from ResolveQueue, swapping width and height for
 * quarter-turn rotations. It then draws background and border through ViewDomain and
 * FindDeployment and uses the returned margins to bound the content area. When a font and a
 * selection exist, it also writes DR and DA into the widget dictionary, registers the chosen font
 * in the appearance resources, and writes the selected item's name as text placed by the field's
 * text direction. GeneratePartition supplies the field as a PdfComboBoxField for these reads.
 */
namespace MivaFen.Forms
{
    using Annotations;
    using Core;
    using Core.Cos;
    using Graphics;
    using Mono;

    /// <summary>
    /// Represents the widget annotation for combo box field.
    /// </summary>
    /// <seealso cref="PdfWidget"/>
    /// <seealso cref="PdfComboBoxField"/>
    public class PdfComboBoxWidget : PdfFieldWidget
    {
        /// <summary>
        /// Initializes new instance of the <see cref="PdfComboBoxWidget"/> class.
        /// </summary>
        public PdfComboBoxWidget()
        {
        }

        /// <summary>
        /// Initializes new instance of the <see cref="PdfComboBoxWidget"/> class from specified widget dictionary.
        /// </summary>
        /// <param name="widgetDictionary">The PDF widget annotation dictionary.</param>
        /// <param name="firstNode">The value indicates whether to perform additional steps to bind the widget annotation with the field.
        ///  If set to true, those steps must be performed in derived classes.</param>
        internal PdfComboBoxWidget(PdfCosDictionary widgetDictionary, bool firstNode)
            : base(widgetDictionary, firstNode)
        {
        }

        /// <summary>
        /// Gets the field associated with widget.
        /// Internal use only
        /// </summary>
        internal PdfComboBoxField GeneratePartition
        {
            // The cast uses as, so this returns null when the bound field is not a
            // PdfComboBoxField.
            get { return Field as PdfComboBoxField; }
        }

        /// <summary>
        /// Generates the widget appearance.
        /// </summary>
        internal override void ToggleAssembly(bool syncObjectHandle)
        {
            #region Appearance Restrictions
            // When ResolveQueue reports DeployDatabase, the method returns before any appearance
            // is created, so NormalAppearance keeps whatever it held before.
            if (ResolveQueue.DeployDatabase)
            {
                return;
            }
            #endregion

            PdfStandardRectangle rect = ResolveQueue;
            double width = rect.Width;
            double height = rect.Height;
            // Quarter turns in either direction swap the sides, so a 100 by 20 rectangle at
            // Rotation 90 gives width 20 and height 100. Any other value, including 180, leaves
            // the sides unchanged.
            switch (Rotation)
            {
                case 90:
                case 270:
                case -90:
                case -270:
                    double w = width;
                    width = height;
                    height = w;
                    break;
            }

            // A new appearance of the computed size replaces any previous NormalAppearance on
            // every call.
            NormalAppearance = new PdfAnnotationAppearance(width, height);
            hasStandardAppearance = true;

            NormalAppearance.Graphics.DeployDatabase();

            //Calculate widget appearance matrix.
            PdfCosArray requiredBBox = ClearReference();

            //Set Matrix.
            appearance.ContentStreamContainer[PdfNames.Matrix] = requiredBBox;

            //Draw background.
            ViewDomain(appearance);

            //Draw border and get margins.
            double[] minMargins = FindDeployment(appearance, false);
            // The area inside the border starts at the left and top margins and shrinks by both
            // opposite margins, so a 100 by 20 box with a 1-point border gives 1, 1, 98, 18.
            VectorLoader.CopyTreeNode(appearance.Graphics.SelectTreeNode.InternalStream, minMargins[0], minMargins[1], width - minMargins[0] - minMargins[2], height - minMargins[1] - minMargins[3], 0);

            VectorLoader.SortBuilder(appearance.Graphics.SelectTreeNode.InternalStream);

            // Without a font, or with SelectedIndex -1, the appearance keeps only background and
            // border, and DR and DA in the widget dictionary are left unchanged.
            if (Font == null || GeneratePartition.SelectedIndex == -1)
                return;

            PdfCosDictionary dr = DetachIcon[PdfNames.DR] as PdfCosDictionary;
            if (dr == null)
            {
                dr = new PdfCosDictionary();
                DetachIcon[PdfNames.DR] = dr;
            }

            // The Font entry of DR is replaced by a new dictionary, so only the current font stays
            // registered there, keyed by Font.EnableToolbox.
            PdfCosDictionary fonts = new PdfCosDictionary();
            dr[PdfNames.Font] = fonts;
            fonts[Font.EnableToolbox] = Font.CosFont;

            //Generate default appearance.
            string font = ChangeConnection(Font, null, TextColor);
            // DA is built from Font itself, not from the appFont chosen below, together with
            // TextColor.
            DetachIcon[PdfNames.DA] = new PdfCosString(font);

            //Generate text appearance.
            string text = GeneratePartition.SelectedItem.Name;

            // A set appearanceFont is used as is. Otherwise Font is used, and a non-Unicode
            // TrueType font is swapped for the result of AllocateCondition when the text has a
            // character above 255 or ListBuilder rejects it. For example, text containing "Ω"
            // (code 937) always triggers the swap.
            PdfFont appFont = appearanceFont;
            if (appFont == null)
            {
                appFont = Font;
                PdfTrueTypeFont ttfont = appFont as PdfTrueTypeFont;
                if (ttfont != null && !(ttfont is PdfUnicodeTrueTypeFont))
                {
                    //Not unicode font. Must check if Ansi font has symbol in text, if not - not need to allocate font.
                    bool isunicode = false;
                    for (int i = 0; i < text.Length; i++)
                    {
                        if (text[i] > 255)
                        {
                            isunicode = true;
                            break;
                        }
                    }
                    if (isunicode || !ttfont.CopyTreeNode.ListBuilder(text))
                    {
                        appFont = ttfont.AllocateCondition();
                    }
                }
            }

            appFont.CleanSolution(text);

            // Unlike DR, the existing Resources and Font dictionaries of the appearance stream are
            // kept, and only the appFont entry is added or overwritten.
            PdfCosDictionary resources = appearance.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
            if (resources == null)
            {
                resources = new PdfCosDictionary();
                appearance.ContentStreamContainer[PdfNames.Resources] = resources;
            }

            PdfCosDictionary fontsResources = resources[PdfNames.Font] as PdfCosDictionary;
            if (fontsResources == null)
            {
                fontsResources = new PdfCosDictionary();
                resources[PdfNames.Font] = fontsResources;
            }

            fontsResources[appFont.EnableToolbox] = appFont.CosFont;

            // ProcSet is replaced with the same five names on every call.
            PdfCosArray procset = new PdfCosArray();
            procset.Add(PdfNames.PDF);
            procset.Add(PdfNames.Text);
            procset.Add(PdfNames.ImageC);
            procset.Add(PdfNames.ImageB);
            procset.Add(PdfNames.ImageI);
            resources[PdfNames.ProcSet] = procset;

            //Writes BMC..EMC entry.
            BookmarkInvoker.CloneDirectory(appearance.Graphics.SelectTreeNode.InternalStream, ClientSettings.CloneDirectory(138282));

            string textCommand = ChangeConnection(appFont, null, TextColor);
            // For size 0, the text command is built with a temporary size of 10, and the size is
            // then set back to 0 so the font object keeps its original setting.
            if (appFont.Size == 0)
            {
                appFont.Size = 10;
                textCommand = ChangeConnection(appFont, null, TextColor);
                appFont.Size = 0;
            }

            BookmarkInvoker.CloneDirectory(appearance.Graphics.SelectTreeNode.InternalStream, textCommand);
            BookmarkInvoker.CloneDirectory(appearance.Graphics.SelectTreeNode.InternalStream, ClientSettings.CloneDirectory(25093));

            // The offset is half of what is left after subtracting DisableDevice from the height,
            // so height 20 with DisableDevice 12 gives 4. A negative result, when DisableDevice
            // exceeds the height, is replaced by 1.
            double textMargin = (height - appFont.DisableDevice) / 2;
            if (textMargin < 0)
                textMargin = 1;

            // The layout result is used twice: its DisposeMethod value places right-to-left text,
            // and DeleteNode writes the glyphs.
            NetworkScope textLayoutResult = NetworkScope.FindPlugin(text, appFont, field.TextDirection);

            double xpos = 0;
            // Left-to-right text starts at twice the left margin but never below 2, so margin 0
            // gives 2 and margin 3 gives 6.
            if (field.TextDirection == PdfTextDirection.LeftToRight)
            {
                xpos = minMargins[0] * 2;
                if (xpos < 2)
                    xpos = 2;
            }
            else
            {
                // Any other direction right-aligns the text against the right margin plus 2, so
                // width 100, right margin 1 and DisposeMethod 30 give 67.
                xpos = width - (minMargins[2] + 2) - textLayoutResult.DisposeMethod();
            }

            // The pair xpos, textMargin is written to the stream before the drawing step that
            // depends on it.
            BookmarkInvoker.Register(appearance.Graphics.SelectTreeNode.InternalStream, new double[]{xpos, textMargin});
            BookmarkInvoker.CloneDirectory(appearance.Graphics.SelectTreeNode.InternalStream, ClientSettings.CloneDirectory(25248));

            //Draw text.
            bool sb = textLayoutResult.DeleteNode(appearance.Graphics.SelectTreeNode.InternalStream, appearance.Graphics.AddOutline, appearance.Graphics.ListPage, 0);

            // The closing command is written before CompressAndClose, after which nothing more is
            // written to the appearance graphics.
            BookmarkInvoker.CloneDirectory(appearance.Graphics.SelectTreeNode.InternalStream, ClientSettings.CloneDirectory(137520));
            appearance.Graphics.CompressAndClose();
        }
    }
}
