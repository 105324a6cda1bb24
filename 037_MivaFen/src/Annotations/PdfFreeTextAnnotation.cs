/*
 * Keeps a free-text annotation's settings in its annotation dictionary (SearchConnection) and
 * rebuilds its normal appearance stream from them. Contents, interior color and border live
 * directly in dictionary entries. The text font and color are stored together in the DA string,
 * and the font object is also registered under DR. Most setters end with ShowNode, which draws the
 * border, the interior fill and the laid-out text lines. A dictionary loaded from a file goes
 * through AddQueue, which recovers the font from DA and DR. The XFDF methods write and read back
 * the interior color, border width, rotation, DA and DS.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Xml;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Internal;
using MivaFen.Resources;
using MivaFen.Wpf;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents free text annotation that display text directly on the page.
    /// </summary>
    public class PdfFreeTextAnnotation : PdfMarkupAnnotation
    {
        /// <summary>
        /// Gets or sets the contents text that attaches to annotation.
        /// </summary>
        public override string Contents
        {
            get
            {
                return base.Contents;
            }
            set
            {
                // Only a changed value rewrites the entry and rebuilds the appearance, so
                // assigning the same string again costs nothing.
                if (value != Contents)
                {
                    // A null value stores null under Contents rather than an empty PDF string.
                    if (value != null)
                    {
                        SearchConnection[PdfNames.Contents] = new PdfCosString(value);
                    }
                    else
                    {
                        SearchConnection[PdfNames.Contents] = null;
                    }

                    // Rebuilding here keeps the drawn text in step with Contents, because ShowNode
                    // lays out whatever Contents returns at the time it runs.
                    ShowNode(true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the font used for drawing the appearance text.
        /// If this property is null the annotation font is used.
        /// </summary>
        public PdfFont AppearanceFont
        {
            get
            {
                return this.appearanceFont;
            }
            set
            {
                // Setting this does not rebuild the appearance. ShowNode only reads the field, so
                // the change shows on the next rebuild triggered by another setter.
                this.appearanceFont = value;
            }
        }

        /// <summary>
        /// Gets or sets the direction of the text, default direction is left to right with top start.
        /// </summary>
        public PdfTextDirection TextDirection
        {
            get
            {
                return this.direction;
            }
            set
            {
                // Like AppearanceFont, this is only read by ShowNode for layout and line
                // alignment, so no rebuild happens here.
                this.direction = value;
            }
        }

        /// <summary>
        /// Gets or sets the interior color of annotation, if not set or value is null no interior painting is applied.
        /// </summary>
        public PdfColor InteriorColor
        {
            get
            {
                PdfColor color = null;

                // The component count of the C array picks the color space, because the array
                // itself carries no color-space name.
                PdfCosArray colorArray = SearchConnection[PdfNames.C] as PdfCosArray;
                if (colorArray != null)
                {
                    double[] rgx = colorArray.CloneView();

                    switch (rgx.Length)
                    {
                        case 1:
                            color = new PdfGrayColor(rgx[0]);
                            break;

                        case 3:
                            // RGB components are scaled from 0..1 to bytes with rounding, e.g. [1,
                            // 0.5, 0] gives 255, 128 (0.5*255+0.5 = 128), 0. An array of any
                            // length other than 1, 3 or 4 leaves the result null.
                            color = new PdfRgbColor((byte)(rgx[0] * 255 + 0.5), (byte)(rgx[1] * 255 + 0.5), (byte)(rgx[2] * 255 + 0.5));
                            break;

                        case 4:
                            color = new PdfCmykColor(rgx[0], rgx[1], rgx[2], rgx[3]);
                            break;
                    }
                }

                return color;
            }
            set
            {
                if (value != null)
                {
                    // Only gray, RGB and CMYK are accepted, because the getter can map back only
                    // 1, 3 or 4 components.
                    if (value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
                    {
                        throw new ArgumentOutOfRangeException("value", ExceptionMessages.PdfFreeTextAnnotationInteriorColorColorSpaceInvalid);
                    }

                    // The doubles returned by HideDialog are stored as the C array, and their
                    // count is what the getter later uses to choose the color space.
                    double[] values = value.HideDialog;
                    SearchConnection[PdfNames.C] = new PdfCosArray(values);
                }
                else
                {
                    SearchConnection[PdfNames.C] = null;
                }

                // Unlike Contents, this setter rebuilds even when the value has not changed.
                ShowNode(true);
            }
        }

        /// <summary>
        /// Gets or sets the color of the border, if not set default value there is no border painting (null).
        /// </summary>
        public PdfColor BorderColor
        {
            get
            {
                PdfColor color = null;

                // The border color is nested in the BS dictionary under BC, not stored on the
                // annotation itself.
                PdfCosDictionary bs = SearchConnection[PdfNames.BS] as PdfCosDictionary;
                if (bs != null)
                {
                    PdfCosArray colorArray = bs[PdfNames.BC] as PdfCosArray;
                    if (colorArray != null)
                    {
                        double[] rgx = colorArray.CloneView();

                        switch (rgx.Length)
                        {
                            case 1:
                                color = new PdfGrayColor(rgx[0]);
                                break;

                            case 3:
                                color = new PdfRgbColor((byte)(rgx[0] * 255 + 0.5), (byte)(rgx[1] * 255 + 0.5), (byte)(rgx[2] * 255 + 0.5));
                                break;

                            case 4:
                                color = new PdfCmykColor(rgx[0], rgx[1], rgx[2], rgx[3]);
                                break;
                        }
                    }
                }

                return color;
            }
            set
            {
                // BS is created even when null is being assigned, so clearing the color still
                // leaves a BS dictionary with its S entry.
                PdfCosDictionary bs = SearchConnection[PdfNames.BS] as PdfCosDictionary;
                if (bs == null)
                {
                    bs = new PdfCosDictionary();
                    SearchConnection[PdfNames.BS] = bs;
                    bs[PdfNames.S] = PdfNames.S;
                }

                if (value != null)
                {
                    if (value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
                    {
                        throw new ArgumentOutOfRangeException("value", ExceptionMessages.PdfFreeTextAnnotationTextColorColorSpaceInvalid);
                    }

                    double[] values = value.HideDialog;
                    bs[PdfNames.BC] = new PdfCosArray(values);
                }
                else
                {
                    bs[PdfNames.BC] = null;
                }

                ShowNode(true);
            }
        }

        /// <summary>
        /// Gets or sets the width of the border, if not set default value is 1.
        /// </summary>
        public double BorderWidth
        {
            get
            {
                // 1 is the value used when there is no BS dictionary, and it is also passed to
                // OrderView as the fallback for W.
                double width = 1;

                PdfCosDictionary bs = SearchConnection[PdfNames.BS] as PdfCosDictionary;
                if (bs != null)
                {
                    width = bs.OrderView(PdfNames.W, 1);
                }

                return width;
            }
            set
            {
                // Negative widths are rejected before any comparison. Zero is allowed, and
                // DrawBorder then strokes nothing and reserves no inset.
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException(ExceptionMessages.PdfFreeTextAnnotationBorderWidthInvalid);
                }

                // When the new width equals the current one, nothing is written and the appearance
                // is not rebuilt.
                if (value != BorderWidth)
                {
                    PdfCosDictionary bs = SearchConnection[PdfNames.BS] as PdfCosDictionary;
                    if (bs == null)
                    {
                        bs = new PdfCosDictionary();
                        SearchConnection[PdfNames.BS] = bs;
                        bs[PdfNames.S] = PdfNames.S;
                    }

                    // Only W is replaced, so a border color already stored in the same BS
                    // dictionary is kept.
                    bs[PdfNames.W] = new PdfCosNumber(value);

                    ShowNode(true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the font used for drawing annotation text.
        /// </summary>
        public PdfFont Font
        {
            get
            {
                return this.font;
            }
            set
            {
                this.font = value;

                // change drawing font info on the dictionary.
                SetupDrawingFont(this.font, TextColor);

                // SetupDrawingFont has just rewritten DA with this font and the color read back
                // from the old DA, so the text color survives a font change.
                ShowNode(true);
            }
        }

        /// <summary>
        /// Gets or sets the text color, default value is null.
        /// </summary>
        public PdfColor TextColor
        {
            get
            {
                PdfColor color = null;

                // The color is not stored anywhere else. It is parsed back from the DA string,
                // which holds operands followed by their operators.
                string da = RegistryDictionary.GenerateIcon(SearchConnection);
                if (da != "")
                {
                    string[] members = da.Split(new[] { ' ', '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
                    // Scanning from the end means the last color operator in DA wins, and the loop
                    // stops at the first one it recognizes.
                    for (int i = members.Length - 1; i >= 0; i--)
                    {
                        string mem = members[i];
                        if (mem == PdfOperatorsHelper.SetGrayNonStrokeColorSpace)
                        {
                            double grn;
                            // Operands come before their operator, so the gray value is the token
                            // just before it. If a token fails to parse, TryParse leaves 0.
                            bool s = double.TryParse(members[i - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out grn);

                            color = new PdfGrayColor(grn);

                            break;
                        }
                        else if (mem == PdfOperatorsHelper.SetRgbNonStrokeColorSpace)
                        {
                            // The three tokens before the RGB operator are read in reverse: for
                            // tokens "0 0.5 1 <op>", b=1, g=0.5, r=0, which gives bytes 0, 128,
                            // 255.
                            double b;
                            bool x = double.TryParse(members[i - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out b);
                            double g;
                            bool z = double.TryParse(members[i - 2], NumberStyles.Float, CultureInfo.InvariantCulture, out g);
                            double r;
                            bool w = double.TryParse(members[i - 3], NumberStyles.Float, CultureInfo.InvariantCulture, out r);

                            color = new PdfRgbColor((byte)(r * 255 + 0.5), (byte)(g * 255 + 0.5), (byte)(b * 255 + 0.5));

                            break;
                        }
                        else if (mem == PdfOperatorsHelper.SetCmykNonStrokeColorSpace)
                        {
                            // The CMYK operands are read right to left: k is nearest the operator
                            // and c is four tokens back.
                            double k;
                            bool h = double.TryParse(members[i - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out k);
                            double y;
                            bool l = double.TryParse(members[i - 2], NumberStyles.Float, CultureInfo.InvariantCulture, out y);
                            double m;
                            double.TryParse(members[i - 3], NumberStyles.Float, CultureInfo.InvariantCulture, out m);
                            double c;
                            double.TryParse(members[i - 4], NumberStyles.Float, CultureInfo.InvariantCulture, out c);

                            color = new PdfCmykColor(c, m, y, k);

                            break;
                        }
                        else if (mem == PdfOperatorsHelper.SetColorSpaceNonStrokeColor)
                        {
                            // For the generic set-color operator, numeric tokens just before it
                            // are collected until the first non-number. Their count, 1, 3 or 4,
                            // picks gray, RGB or CMYK.
                            List<double> val = new List<double>();
                            for (int si = i - 1; si >= 0; si--)
                            {
                                double sv = 0;
                                if (!double.TryParse(members[si], NumberStyles.Float, CultureInfo.InvariantCulture, out sv))
                                {
                                    break;
                                }

                                val.Insert(0, sv);
                            }

                            switch (val.Count)
                            {
                                case 1:
                                    color = new PdfGrayColor(val[0]);
                                    break;

                                case 3:
                                    color = new PdfRgbColor((byte)(val[0] * 255 + 0.5), (byte)(val[1] * 255 + 0.5), (byte)(val[2] * 255 + 0.5));
                                    break;

                                case 4:
                                    color = new PdfCmykColor(val[0], val[1], val[2], val[3]);
                                    break;
                            }

                            // Any other operand count leaves color null, and the scan goes on to
                            // earlier tokens instead of stopping.
                            if (color != null)
                            {
                                break;
                            }
                        }
                    }
                }

                return color;
            }
            set
            {
                // Null is allowed and produces a DA string with no color part, so the getter then
                // returns null.
                if (value != null)
                {
                    if (value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
                    {
                        throw new ArgumentOutOfRangeException("value", ExceptionMessages.PdfFreeTextAnnotationTextColorColorSpaceInvalid);
                    }
                }

                //// change drawing font info on the dictionary.
                SetupDrawingFont(this.font, value);

                //// rebuild appearance with new font color.
                ShowNode(true);
            }
        }

        /// <summary>
        /// The appearance box size comes from this rectangle, so each change to it rebuilds the
        /// appearance.
        /// </summary>
        internal override PdfStandardRectangle RemoveContext
        {
            get
            {
                return base.RemoveContext;
            }
            set
            {
                base.RemoveContext = value;
                ShowNode(true);
            }
        }

        /// <summary>
        /// The defaults are applied through the property setters, so each one also updates the
        /// dictionary. DA is seeded first, so the Font setter's TextColor read parses the default
        /// string and keeps its color in the new DA.
        /// </summary>
        public PdfFreeTextAnnotation()
        {
            SearchConnection[PdfNames.Subtype] = PdfNames.FreeText;

            SearchConnection[PdfNames.DA] = new PdfCosString(PdfOperatorsHelper.DefaultTextColor);

            BorderColor = new PdfRgbColor(0, 0, 0);
            BorderWidth = 1;
            Font = new PdfStandardFont(PdfStandardFontFace.Courier, 12);

            annotationType = PdfAnnotationType.FreeText;
        }

        /// <summary>
        /// When loading an existing dictionary, nothing is rebuilt. The font field is recovered by
        /// AddQueue from the stored DA and DR.
        /// </summary>
        internal PdfFreeTextAnnotation(PdfCosDictionary dict)
            : base(dict)
        {
            annotationType = PdfAnnotationType.FreeText;

            AddQueue();
        }

        /// <summary>
        /// The font name and size come from the font operator in DA, and the font object comes from
        /// the matching resource.
        /// </summary>
        internal override void AddQueue()
        {
            base.AddQueue();

            string fString = "";
            double fSize = 0;

            //// extract font and size from DA
            string daValue = RegistryDictionary.GenerateIcon(SearchConnection);
            if (daValue != "")
            {
                // Splitting on '/' strips the name prefix: "/Helv 12 Tf" becomes "Helv", "12",
                // "Tf", and the prefix is added back below before the lookup.
                string[] members = daValue.Split(new[] { ' ', '/' }, StringSplitOptions.RemoveEmptyEntries);
                // There is no break, so when DA has several font operators, the leftmost one,
                // reached last in this backward scan, sets the values kept.
                for (int i = members.Length - 1; i >= 0; i--)
                {
                    if (members[i] == PdfOperatorsHelper.SelectFont)
                    {
                        if (i - 2 >= 0)
                        {
                            fString = "/" + members[i - 2];
                        }

                        // The size is the token just before the operator. An unparsable size
                        // leaves fSize at 0.
                        double.TryParse(members[i - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out fSize);
                    }
                }
            }

            // With no font operator found, the font field keeps its current value.
            if (fString != "")
            {
                //// extract from DR.Font
                PdfCosDictionary da = RegistryDictionary.AttachEmulator(SearchConnection, fString);
                if (da != null)
                {
                    this.font = PdfFont.AddBookmark(da);
                    if (this.font != null)
                    {
                        // The size from DA is applied to the font built from the resource
                        // dictionary.
                        this.font.Size = fSize;
                    }
                }
            }
        }

        //// writes the font and color into the DA entry and the font into DR.
        private void SetupDrawingFont(PdfFont font, PdfColor color)
        {
            // DA is rebuilt from scratch out of the font and color only, so any other operators in
            // the previous DA are dropped.
            string da = GetDaOperator(font, color);

            SearchConnection[PdfNames.DA] = new PdfCosString(da);

            // add font to DR.
            if (font != null)
            {
                PdfCosDictionary dr = SearchConnection[PdfNames.DR] as PdfCosDictionary;
                if (dr == null)
                {
                    dr = new PdfCosDictionary();
                    SearchConnection[PdfNames.DR] = dr;
                }

                // DR's Font entry is replaced by a dictionary holding just this font, so earlier
                // font entries under DR are not kept.
                PdfCosDictionary fontResource = new PdfCosDictionary();
                fontResource[font.SelectStore] = font.CosFont;

                dr[PdfNames.Font] = fontResource;
            }
        }

        /// <summary>
        /// Builds the DA fragment with invariant formatting. For size 12 and RGB components 1, 0, 0
        /// it gives "&lt;SelectStore&gt; 12 Tf 1 0 0 rg ", with a trailing space. With both
        /// arguments null it gives an empty string.
        /// </summary>
        private string GetDaOperator(PdfFont font, PdfColor color)
        {
            string daFont = "";
            if (font != null)
            {
                daFont = string.Format(CultureInfo.InvariantCulture, "{0} {1} Tf ", font.SelectStore, font.Size);
            }

            string daColor = "";
            if (color != null)
            {
                double[] values = color.HideDialog;
                // The operator follows the component count: 1 gives g, 3 gives rg, 4 gives k. Any
                // other count adds no color part.
                switch (values.Length)
                {
                    case 1:
                        daColor = string.Format(CultureInfo.InvariantCulture, "{0} g ", values[0]);
                        break;

                    case 3:
                        daColor = string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} rg ", values[0], values[1], values[2]);
                        break;

                    case 4:
                        daColor = string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3} k ", values[0], values[1], values[2], values[3]);
                        break;
                }
            }

            return daFont + daColor;
        }

        /// <summary>
        /// Rebuilds the normal appearance in this order: box size, matrix, resources, optional
        /// opacity, border, interior fill, then text. Each call replaces the previous appearance.
        /// </summary>
        internal override void ShowNode(bool forAnnotationUsage)
        {
            // While isInitialization is set, every setter's rebuild request is ignored.
            if (isInitialization)
            {
                return;
            }

            // No appearance is built when the rectangle's AttachEmulator flag is set.
            if (RemoveContext.AttachEmulator)
            {
                return;
            }

            //// create appearance and initialize all required objects

            PdfStandardRectangle rect = RemoveContext;

            int rotate = Rotation;

            double width = rect.Width, height = rect.Height;
            // For quarter-turn rotations, the box is built with width and height swapped: a 200x50
            // rectangle at 90 degrees gives a 50-wide, 200-high appearance. The Matrix entry comes
            // from CleanConfig.
            if (rotate == 90 || rotate == 270 || rotate == -90 || rotate == -270)
            {
                double temp = width;
                width = height;
                height = temp;
            }

            NormalAppearance = new PdfAnnotationAppearance(width, height);
            NormalAppearance.Graphics.AttachEmulator();

            // set the matrix (transformation)
            PdfCosArray m = CleanConfig();
            this.appearance.ContentStreamContainer[PdfNames.Matrix] = m;

            // add needed resources for annotation appearance
            PdfCosDictionary res = this.appearance.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
            if (res == null)
            {
                res = new PdfCosDictionary();
                this.appearance.ContentStreamContainer[PdfNames.Resources] = res;
            }

            // The ProcSet array is written fresh on every rebuild.
            PdfCosArray procSets = new PdfCosArray();
            procSets.Add(PdfNames.PDF);
            procSets.Add(PdfNames.Text);
            procSets.Add(PdfNames.ImageC);
            procSets.Add(PdfNames.ImageB);
            procSets.Add(PdfNames.ImageI);

            res[PdfNames.ProcSet] = procSets;

            // set opacity
            if (Opacity < 1.0 && Opacity >= 0)
            {
                PdfCosDictionaryContainer opacity = new PdfCosDictionaryContainer();
                opacity[PdfNames.Type] = PdfNames.ExtGState;
                opacity[PdfNames.CA] = new PdfCosNumber(Opacity);
                opacity[PdfNames.ca] = new PdfCosNumber(Opacity);

                PdfCosDictionary extGState = new PdfCosDictionary();
                extGState["op1"] = opacity;

                res[PdfNames.ExtGState] = extGState;

                PackageInvoker.BatchBuildMethod(this.appearance.Graphics.CloseConnection.InternalStream, "/op1 gs\n");
            }

            // draw border
            double[] borderInset = DrawBorder(this.appearance, false);
            // The rectangle starts inside the border insets: a 100x40 box with a border width of 2
            // gives x=2, y=2, width 96, height 36.
            PathManager.BuildRegistry(this.appearance.Graphics.CloseConnection.InternalStream, borderInset[0], borderInset[1], (width - borderInset[0] - borderInset[2]), (height - borderInset[1] - borderInset[3]), 0);
            PathManager.EnableContext(this.appearance.Graphics.CloseConnection.InternalStream);

            PdfColor intColor = InteriorColor;
            if (intColor != null)
            {
                FillInterior(this.appearance, intColor);
            }

            // Without a font, the appearance holds only the border and fill, and DA and DR are
            // left unchanged.
            if (this.font == null)
            {
                return; ////there is nothing else to do return
            }

            //// add appearance font to document resources
            PdfCosDictionary dr = SearchConnection[PdfNames.DR] as PdfCosDictionary;
            if (dr == null)
            {
                dr = new PdfCosDictionary();
                SearchConnection[PdfNames.DR] = dr;
            }

            // As in SetupDrawingFont, DR's Font entry is replaced by a dictionary with just this
            // font.
            PdfCosDictionary fontResource = new PdfCosDictionary();
            dr[PdfNames.Font] = fontResource;
            fontResource[this.font.SelectStore] = this.font.CosFont;

            // update DA
            string daOperator = GetDaOperator(this.font, TextColor);
            SearchConnection[PdfNames.DA] = new PdfCosString(daOperator);

            // create appearance font and active document text layout.
            string text = Contents;

            // AppearanceFont, when set, is used only for drawing, while DA and DR keep referring
            // to the annotation font.
            PdfFont appFont = this.appearanceFont;
            if (appFont == null)
            {
                appFont = this.font;

                PdfTrueTypeFont ttFont = appFont as PdfTrueTypeFont;
                // A simple TrueType font that can't encode every character of the text is swapped
                // for the font returned by ViewTeltanex.
                if (ttFont != null && !(ttFont is PdfUnicodeTrueTypeFont))
                {
                    if (!ttFont.SelectFunction.CloneDevice(text))
                    {
                        appFont = ttFont.ViewTeltanex();
                    }
                }
            }

            // appFont receives the full text before layout begins.
            appFont.BatchBuildXmlFile(text);

            //// measure and layout text
            EmulatorDictionary layout = EmulatorDictionary.OpenDevice(text, appFont, this.direction);

            // update font resources
            PdfCosDictionary resFont = res[PdfNames.Font] as PdfCosDictionary;
            if (resFont == null)
            {
                resFont = new PdfCosDictionary();
                res[PdfNames.Font] = resFont;
            }

            // The appearance resources register appFont, which can differ from the DA font when
            // AppearanceFont or the TrueType fallback replaced it.
            resFont[appFont.SelectStore] = appFont.CosFont;

            // build the text
            PackageInvoker.BatchBuildMethod(this.appearance.Graphics.CloseConnection.InternalStream, "BT\n");
            // The Tf in the stream names appFont, so it matches the font just added to the
            // appearance's own resources.
            string textTag = GetDaOperator(appFont, TextColor);
            PackageInvoker.BatchBuildMethod(this.appearance.Graphics.CloseConnection.InternalStream, textTag);

            PackageInvoker.BatchBuildMethod(this.appearance.Graphics.CloseConnection.InternalStream, "0 Tc\n"); // do not apply character spacing

            double y = 0;
            // Each line after the first moves down by size times 1.2, e.g. 14.4 for a 12-point
            // font.
            double vertSpacingRatio = 1.2f;

            PdfStringLayoutOptions textoptions = new PdfStringLayoutOptions();
            // Lines are wrapped to the full box width, not the width left inside the border.
            textoptions.Width = width;
            textoptions.TextDirection = this.direction;

            PdfTextLineCollection lines = layout.CloseConnection(textoptions);

            // The first baseline sits one font size below the top: a height of 50 with size 12
            // gives 38. A box shorter than the font size uses 1 instead.
            y = height - appFont.Size;
            if (y < 0)
            {
                y = 1;
            }

            double my = y;
            double doffsetX = borderInset[0] * 2;
            double prevTextWidth = 0;

            for (int i = 0; i < lines.Count; i++)
            {
                double offsetX = doffsetX;

                // Left-to-right lines start at twice the left inset, but at least 2. Other
                // directions are right-aligned: width 200, right inset 1 and a CheckBuilder of 80
                // give 200 - 3 - 80 = 117.
                offsetX = this.direction == PdfTextDirection.LeftRight ? Math.Max(borderInset[0] * 2, 2) : width - (borderInset[2] + 2) - lines[i].CheckBuilder;

                // Td moves relative to the previous line start, so x is the difference between
                // offsets. For example, 117 followed by 97 emits -20. y is absolute only for the
                // first line.
                PackageInvoker.GenerateIcon(this.appearance.Graphics.CloseConnection.InternalStream, new double[] { offsetX - prevTextWidth, my });
                PackageInvoker.BatchBuildMethod(this.appearance.Graphics.CloseConnection.InternalStream, " Td ");

                lines[i].SelectAssistant(this.appearance.Graphics.CloseConnection.InternalStream, this.appearance.Graphics.LoadDisk, this.appearance.Graphics.ConnectPath, 0);

                // prevTextWidth actually holds the previous line's start offset, which the next Td
                // subtracts.
                prevTextWidth = offsetX;
                my = -appFont.Size * vertSpacingRatio; // new Td export [ dy = -Size * Ratio ]
            }

            PackageInvoker.BatchBuildMethod(this.appearance.Graphics.CloseConnection.InternalStream, " ET\n");

            // close appearance
            this.appearance.Graphics.CompressAndClose();
        }

        /// <summary>
        /// Strokes the border half a width in from each edge, so the whole stroke stays inside the
        /// box. With a width of 2, the path runs at 1 and the outer edge touches 0.
        /// </summary>
        private double[] DrawBorder(PdfAnnotationAppearance appearance, bool forMarkupAnnotation)
        {
            PdfColor borderColor = BorderColor;
            double borderWidth = BorderWidth;

            double bl = 0, bb = 0, br = 0, bt = 0;

            if (borderColor != null)
            {
                if (borderWidth > 0)
                {
                    double insetOrLine = borderWidth / 2;
                    double appWidth = appearance.Width;
                    double appHeight = appearance.Height;

                    PathManager.ListActivator(appearance.Graphics.CloseConnection.InternalStream, insetOrLine, insetOrLine);
                    PathManager.CopyEmulator(appearance.Graphics.CloseConnection.InternalStream, appWidth - insetOrLine, insetOrLine);
                    PathManager.CopyEmulator(appearance.Graphics.CloseConnection.InternalStream, appWidth - insetOrLine, appHeight - insetOrLine);
                    PathManager.CopyEmulator(appearance.Graphics.CloseConnection.InternalStream, insetOrLine, appHeight - insetOrLine);

                    PathManager.SortConnection(appearance.Graphics.CloseConnection.InternalStream);

                    PathManager.ChangeEditor(appearance.Graphics.CloseConnection.InternalStream, borderColor.ColorSpace.CopyDevice);

                    // ToggleAspect writes the color components into doubleBuffer and returns how
                    // many it wrote. That count bounds what ReduceDisk reads.
                    int count = borderColor.ToggleAspect(doubleBuffer, 0);
                    PathManager.ReduceDisk(appearance.Graphics.CloseConnection.InternalStream, borderColor.ColorSpace, doubleBuffer, 0, count);

                    PathManager.OpenDevice(appearance.Graphics.CloseConnection.InternalStream, borderWidth);
                    PathManager.SelectStore(appearance.Graphics.CloseConnection.InternalStream);

                    // The full border width is reported as the inset on every side, in the order
                    // left, bottom, right, top. It stays 0 when there is no color or the width is
                    // 0.
                    double offset = borderWidth;

                    br = offset;
                    bb = offset;
                    bl = offset;
                    bt = offset;
                }
            }

            return new double[] { bl, bb, br, bt };
        }

        /// <summary>
        /// Fills the whole appearance box from 0,0 to width,height with the interior color, without
        /// reducing it by the border insets.
        /// </summary>
        private void FillInterior(PdfAnnotationAppearance appearance, PdfColor interiorColor)
        {
            double width = appearance.Width;
            double height = appearance.Height;

            // set the filling color.
            PathManager.ListActivator(appearance.Graphics.CloseConnection.InternalStream, 0, 0);
            PathManager.CopyEmulator(appearance.Graphics.CloseConnection.InternalStream, width, 0);
            PathManager.CopyEmulator(appearance.Graphics.CloseConnection.InternalStream, width, height);
            PathManager.CopyEmulator(appearance.Graphics.CloseConnection.InternalStream, 0, height);
            PathManager.SortConnection(appearance.Graphics.CloseConnection.InternalStream);

            PathManager.ToggleSelection(appearance.Graphics.CloseConnection.InternalStream, interiorColor.ColorSpace.CopyDevice);

            int count = interiorColor.ToggleAspect(doubleBuffer, 0);
            PathManager.UnregisterTreeNode(appearance.Graphics.CloseConnection.InternalStream, interiorColor.ColorSpace, doubleBuffer, 0, count);
            PathManager.UncheckDirectory(appearance.Graphics.CloseConnection.InternalStream);
        }

        protected override bool WriteXFDFStartElement(XmlWriter xtw)
        {
            // Returning true tells the base writer that a freetext element has been opened.
            xtw.WriteStartElement("freetext");
            return true;
        }

        protected override void WriteXFDFAttributes(XmlWriter xtw)
        {
            base.WriteXFDFAttributes(xtw);

            PdfColor interiorColor = InteriorColor;
            if (interiorColor != null)
            {
                // The interior color is always converted to RGB for XFDF, whatever color space it
                // is stored in.
                xtw.WriteAttributeString("interior-color", interiorColor.ToRgbColor().ToggleQueue());
            }

            // The width is written even when it is the default 1, so a read-back always assigns
            // BorderWidth.
            xtw.WriteAttributeString("width", string.Format(CultureInfo.InvariantCulture, "{0}", BorderWidth));
            xtw.WriteAttributeString("rotation", this.Rotation.ToString());
        }

        protected override void WriteXFDFChildNodes(XmlWriter xtw, int pageNumber)
        {
            base.WriteXFDFChildNodes(xtw, pageNumber);

            // write da
            xtw.WriteStartElement("defaultappearance");
            // DA and DS are written as child elements, using an empty string when the entry is
            // missing.
            string da = SearchConnection.GetKeyValueAsString(PdfNames.DA, "");
            xtw.WriteString(da);
            xtw.WriteEndElement();

            // write default style
            xtw.WriteStartElement("defaultstyle");
            string style = SearchConnection.GetKeyValueAsString(PdfNames.DS, "");
            xtw.WriteString(style);
            xtw.WriteEndElement();
        }

        /// <summary>
        /// Initializes a free text markup annotation from an XML node.
        /// </summary>
        /// <param name="node">
        /// XmlNode that represents a free text markup annotation.
        /// </param>
        /// <param name="names">
        /// XmlNameCache with XmlNames for this markup annotation and its children.
        /// </param>
        internal override void SplitPartition(MivaFen.Core.Xml.XmlNode node, XmlNameCache names)
        {
            // Reading goes through the property setters, so each attribute found can trigger its
            // own appearance rebuild.
            base.SplitPartition(node, names);

            string intColor;
            if (node.Attributes.TryGetValue(names.GetName("interior-color"), out intColor))
            {
                this.InteriorColor = PdfRgbColor.EnableContext(intColor);
            }

            string w;
            double width;
            if (node.Attributes.TryGetValue(names.GetName("width"), out w))
            {
                // An unparsable width leaves 0, and that 0 is still assigned, leaving a border
                // width of 0.
                double.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out width);
                this.BorderWidth = width;
            }

            string rotation;
            int rot;
            if (node.Attributes.TryGetValue(names.GetName("rotation"), out rotation))
            {
                // An unparsable rotation leaves 0, which is assigned as the rotation.
                int.TryParse(rotation, NumberStyles.Float, CultureInfo.InvariantCulture, out rot);
                this.Rotation = rot;
            }

            for (int i = 0; i < node.ChildNodes.Count; i++)
            {
                // extra node names: defaultstyle, defaultappearance
                if (node.ChildNodes[i].Name.Value == "defaultappearance")
                {
                    // DA and DS are stored exactly as given. The cached font field is not re-read
                    // from the new DA here.
                    SearchConnection[PdfNames.DA] = new PdfCosString(node.ChildNodes[i].Content);
                }

                if (node.ChildNodes[i].Name.Value == "defaultstyle")
                {
                    SearchConnection[PdfNames.DS] = new PdfCosString(node.ChildNodes[i].Content);
                }
            }
        }

        #region Fields

        /// <summary>
        /// When null, ShowNode draws with the annotation font, or with the TrueType fallback font.
        /// </summary>
        protected PdfFont appearanceFont;

        /// <summary>
        /// Read by ShowNode both for line layout and for choosing left or right alignment.
        /// </summary>
        private PdfTextDirection direction;
        /// <summary>
        /// Set by the Font property or recovered by AddQueue. While it is null, ShowNode draws no
        /// text.
        /// </summary>
        private PdfFont font;

        #endregion
    }
}
