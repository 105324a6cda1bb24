/*
 * Wraps a FreeText annotation dictionary and rebuilds its normal appearance stream when a property
 * that affects drawing changes. Colors and the border live in the dictionary itself (the C array,
 * the BS dictionary and the DA string), so the getters parse them back out on each read. The font
 * is cached in a field and mirrored into DA and DR. Most setters end by calling
 * GenerateAppearance, which writes opacity state, the border, a clip, the background and then the
 * laid-out text lines, in that order. For a dictionary read from a file, GetExistingAppearance
 * recovers the font from DA and DR.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.NetCore;

namespace MivaFen.Annotations
{
    // /FreeText
    public class PdfFreeTextAnnotation : PdfMarkupAnnotation
    {
        /// <summary>
        /// Font used only for drawing the text; when null, GenerateAppearance falls back to Font,
        /// or to its subset. Setting it through AppearanceFont does not regenerate, so it takes
        /// effect from the next GenerateAppearance call.
        /// </summary>
        protected PdfFont appearanceFont = null;

        /// <summary>
        /// Font named in DA and DR. It is assigned by the Font setter or loaded from DR by
        /// GetExistingAppearance. While it is null, GenerateAppearance writes no text.
        /// </summary>
        private PdfFont font = null;

        /// <summary>
        /// Order matters here: DA is written first so that the Font setter, which reads TextColor
        /// back from DA, finds black (0 0 0 rg) and keeps it in the rebuilt DA. BorderWidth 1.0
        /// equals the getter's default when BS has no W, so that assignment writes nothing and does
        /// not regenerate.
        /// </summary>
        public PdfFreeTextAnnotation()
        {
            CosAnnotation[PdfNames.Subtype] = PdfNames.FreeText;
            CosAnnotation[PdfNames.DA] = new PdfCosString("/Courier 12 Tf 0 0 0 rg");
            BorderColor = new PdfRgbColor(0, 0, 0);
            BorderWidth = 1.0;
            Font = new PdfStandardFont(PdfStandardFontFace.Courier, 12);
            annotationType = PdfAnnotationType.FreeText;
        }

        /// <summary>
        /// Used for an existing dictionary. GetExistingAppearance recovers the font and size from the
        /// stored DA and DR instead of resetting them to defaults.
        /// </summary>
        internal PdfFreeTextAnnotation(PdfCosDictionary dictionary)
            : base(dictionary)
        {
            annotationType = PdfAnnotationType.FreeText;
            GetExistingAppearance();
        }

        public override string Contents
        {
            get
            {
                return base.Contents;
            }
            set
            {
                // Because the value is compared with the current one first, assigning identical
                // text neither rewrites the entry nor regenerates the appearance.
                if (value != this.Contents)
                {
                    if (value != null)
                    {
                        CosAnnotation[PdfNames.Contents] = new PdfCosString(value);
                    }
                    else
                    {
                        // A null value stores null under Contents instead of a string.
                        CosAnnotation[PdfNames.Contents] = null;
                    }
                    // The text drives line breaking, so the whole appearance is redrawn.
                    GenerateAppearance();
                }
            }
        }

        public PdfFont AppearanceFont
        {
            get
            {
                return this.appearanceFont;
            }
            set
            {
                this.appearanceFont = value;
            }
        }

        private MivaFen.Graphics.Text.PdfTextDirection textDirection;

        /// <summary>
        /// Gets or sets text direction for the annotation.
        /// </summary>
        public MivaFen.Graphics.Text.PdfTextDirection TextDirection
        {
            get
            {
                return textDirection;
            }
            set
            {
                textDirection = value;
            }
        }

        public PdfColor InteriorColor
        {
            get
            {
                PdfColor result = null;
                // Interior color is kept in the dictionary's C array. Its length picks the color
                // space: 1 gives gray, 3 RGB and 4 CMYK; any other length yields null.
                PdfCosArray cPDF = CosAnnotation[PdfNames.C] as PdfCosArray;
                if (cPDF != null)
                {
                    double[] dbs = cPDF.ToDoubleArray();
                    switch (dbs.Length)
                    {
                        case 1: result = new PdfGrayColor(dbs[0]); break;
                        // RGB components in 0..1 are scaled to bytes with rounding: 0.5 gives 255
                        // × 0.5 + 0.5 = 128.
                        case 3: result = new PdfRgbColor((byte)(255.0 * dbs[0] + 0.5), (byte)(255.0 * dbs[1] + 0.5), (byte)(255.0 * dbs[2] + 0.5)); break;
                        case 4: result = new PdfCmykColor(dbs[0], dbs[1], dbs[2], dbs[3]); break;
                    }
                }
                return result;
            }
            set
            {
                if (value != null)
                {
                    // The getter maps only component counts 1, 3 and 4 back to gray, RGB and CMYK,
                    // so any other space is rejected before anything is stored.
                    if (value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
                    {
                        throw new ArgumentOutOfRangeException("InteriorColor", "InteriorColor must be Gray, RGB or CMYK.");
                    }
                    double[] dbs = value.Components;
                    CosAnnotation[PdfNames.C] = new PdfCosArray(dbs);
                }
                else
                {
                    CosAnnotation[PdfNames.C] = null;
                }
                // No comparison is made, so this redraws even when the color is unchanged.
                GenerateAppearance();
            }
        }

        public PdfColor BorderColor
        {
            get
            {
                PdfColor result = null;
                // Border color sits in BC inside the BS dictionary. A missing BS or BC gives null,
                // and then DrawBorder draws no border.
                PdfCosDictionary bSPDF = CosAnnotation[PdfNames.BS] as PdfCosDictionary;
                if (bSPDF != null)
                {
                    PdfCosArray bCPDF = bSPDF[PdfNames.BC] as PdfCosArray;
                    if (bCPDF != null)
                    {
                        double[] dbs = bCPDF.ToDoubleArray();
                        switch (dbs.Length)
                        {
                            case 1: result = new PdfGrayColor(dbs[0]); break;
                            case 3: result = new PdfRgbColor((byte)(255.0 * dbs[0] + 0.5), (byte)(255.0 * dbs[1] + 0.5), (byte)(255.0 * dbs[2] + 0.5)); break;
                            case 4: result = new PdfCmykColor(dbs[0], dbs[1], dbs[2], dbs[3]); break;
                        }
                    }
                }
                return result;
            }
            set
            {
                PdfCosDictionary bSPDF = CosAnnotation[PdfNames.BS] as PdfCosDictionary;
                // BS is created on demand so that BC can be stored on an annotation that had no
                // border style yet.
                if (bSPDF == null)
                {
                    bSPDF = new PdfCosDictionary();
                    CosAnnotation[PdfNames.BS] = bSPDF;
                    bSPDF[PdfNames.S] = PdfNames.S;
                }
                if (value != null)
                {
                    if (value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
                    {
                        throw new ArgumentOutOfRangeException("BorderColor", "BorderColor must be Gray, RGB or CMYK.");
                    }
                    double[] dbs = value.Components;
                    bSPDF[PdfNames.BC] = new PdfCosArray(dbs);
                }
                else
                {
                    bSPDF[PdfNames.BC] = null;
                }
                GenerateAppearance();
            }
        }

        public double BorderWidth
        {
            get
            {
                double result = 1.0;
                PdfCosDictionary bSPDF = CosAnnotation[PdfNames.BS] as PdfCosDictionary;
                if (bSPDF != null)
                {
                    // A missing BS or a missing W both read as width 1.0.
                    result = bSPDF.GetKeyValueAsNumber("/W", 1.0);
                }
                return result;
            }
            set
            {
                // Zero is allowed; DrawBorder then strokes nothing and returns zero insets.
                if (value < 0.0)
                {
                    throw new ArgumentOutOfRangeException("BorderWidth");
                }
                // An unchanged width skips both the write and the redraw. For example, setting 1.0
                // on an annotation without BS leaves the dictionary untouched.
                if (value != this.BorderWidth)
                {
                    PdfCosDictionary bSPDF = CosAnnotation[PdfNames.BS] as PdfCosDictionary;
                    if (bSPDF == null)
                    {
                        bSPDF = new PdfCosDictionary();
                        CosAnnotation[PdfNames.BS] = bSPDF;
                        bSPDF[PdfNames.S] = PdfNames.S;
                    }
                    bSPDF[PdfNames.W] = new PdfCosNumber(value);
                    GenerateAppearance();
                }
            }
        }

        /// <summary>
        /// Setting Font rewrites DA with the font plus the current text color. It also replaces
        /// DR's Font dictionary with one holding only this font, then redraws.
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
                // TextColor is parsed from the existing DA before DA is overwritten, so the color
                // survives a font change.
                SetDefaultAppearance(this.font, this.TextColor);
                GenerateAppearance();
            }
        }

        public PdfColor TextColor
        {
            get
            {
                PdfColor result = null;
                // Text color is not stored separately; it is parsed from the DA string on every
                // read, and an empty DA gives null.
                string da = FormFieldHelper.GetDefaultAppearance(CosAnnotation);
                if (da != "")
                {
                    string[] toks = da.Split(new char[] { ' ', '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
                    // Tokens are scanned from the end, so the last color operator in DA wins, and
                    // each operator takes its operands from the tokens just before it. For
                    // "/Courier 12 Tf 0 0 0 rg", the rg at index 6 reads r, g and b from indices
                    // 3, 4 and 5.
                    for (int index = toks.Length - 1; index >= 0; index--)
                    {
                        string opName = toks[index];
                        switch (opName)
                        {
                            case "g":
                                {
                                    double value;
                                    // An operand that fails to parse leaves that component at 0,
                                    // because TryParse outputs 0 on failure.
                                    bool flag = Double.TryParse(toks[index - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out value);
                                    result = new PdfGrayColor(value);
                                }
                                break;
                            case "rg":
                                {
                                    double b;
                                    bool flag1 = Double.TryParse(toks[index - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out b);
                                    double g;
                                    Double.TryParse(toks[index - 2], NumberStyles.Float, CultureInfo.InvariantCulture, out g);
                                    double r;
                                    bool flag3 = Double.TryParse(toks[index - 3], NumberStyles.Float, CultureInfo.InvariantCulture, out r);
                                    result = new PdfRgbColor((byte)(r * 255.0 + 0.5), (byte)(g * 255.0 + 0.5), (byte)(b * 255.0 + 0.5));
                                }
                                break;
                            case "k":
                                {
                                    double k;
                                    Double.TryParse(toks[index - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out k);
                                    double y;
                                    bool flag2 = Double.TryParse(toks[index - 2], NumberStyles.Float, CultureInfo.InvariantCulture, out y);
                                    double m;
                                    bool flag5 = Double.TryParse(toks[index - 3], NumberStyles.Float, CultureInfo.InvariantCulture, out m);
                                    double c;
                                    bool flag4 = Double.TryParse(toks[index - 4], NumberStyles.Float, CultureInfo.InvariantCulture, out c);
                                    result = new PdfCmykColor(c, m, y, k);
                                }
                                break;
                            case "sc":
                                {
                                    // For sc the operand count is not fixed. Numeric tokens are
                                    // gathered backwards until the first non-number and inserted
                                    // at the front to keep their order; "/F 12 Tf 0.2 0.4 0.6 sc"
                                    // collects three values and stops at Tf.
                                    List<double> dbs = new List<double>();
                                    for (int i = index - 1; i >= 0; i--)
                                    {
                                        double value = 0;
                                        if (!double.TryParse(toks[i], NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                                            break;
                                        dbs.Insert(0, value);
                                    }
                                    // Counts other than 1, 3 or 4 leave result null, so the scan
                                    // goes on toward earlier tokens.
                                    switch (dbs.Count)
                                    {
                                        case 1: result = new PdfGrayColor(dbs[0]); break;
                                        case 3: result = new PdfRgbColor((byte)(dbs[0] * 255.0 + 0.5), (byte)(dbs[1] * 255.0 + 0.5), (byte)(dbs[2] * 255.0 + 0.5)); break;
                                        case 4: result = new PdfCmykColor(dbs[0], dbs[1], dbs[2], dbs[3]); break;
                                    }
                                }
                                break;
                        }
                        // Stops at the first operator, counted from the end, that produced a
                        // color.
                        if (result != null)
                        {
                            break;
                        }
                    }
                }
                return result;
            }
            set
            {
                // Null is allowed and produces a DA with no color operator. Other spaces are
                // rejected because BuildDefaultAppearance writes only g, rg or k, chosen by a
                // component count of 1, 3 or 4.
                if (value != null)
                {
                    if (value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
                    {
                        throw new ArgumentOutOfRangeException("TextColor", "TextColor must be Gray, RGB or CMYK.");
                    }
                }
                // The cached font is kept. Only the color part of DA changes, and DR's font entry
                // is rebuilt when a font is set.
                SetDefaultAppearance(this.font, value);
                GenerateAppearance();
            }
        }

        internal override PdfStandardRectangle StandardRectangle
        {
            get
            {
                return base.StandardRectangle;
            }
            set
            {
                // A new rectangle changes the appearance size, so the appearance is redrawn.
                base.StandardRectangle = value;
                GenerateAppearance();
            }
        }

        internal override void GetExistingAppearance()
        {
            base.GetExistingAppearance();
            // An empty name and size 0 mean no Tf was found. With no name, the cached font is left
            // unchanged.
            string font = "";
            double fontSize = 0;

            string da = FormFieldHelper.GetDefaultAppearance(CosAnnotation);
            if (da != "")
            {
                // Slash is a separator here, so a name like /Helv becomes the token Helv and the
                // slash is added back below. "/Helv 10 Tf 0 g" yields font "/Helv" and size 10.
                string[] toks = da.Split(new char[] { ' ', '/', '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
                for (int index = toks.Length - 1; index >= 0; index--)
                {
                    // The loop has no break, so when DA holds several Tf operators, the earliest
                    // one in the string is the one kept.
                    if (toks[index] == "Tf")
                    {
                        if (index - 2 >= 0)
                        {
                            // The name is taken only when two tokens precede Tf; otherwise only
                            // the size is parsed.
                            font = "/" + toks[index - 2];
                        }
                        Double.TryParse(toks[index - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out fontSize);
                    }
                }
            }

            if (font != "")
            {
                // The font resource is looked up by name among DR's fonts. If it is not found, the
                // cached font is not changed.
                PdfCosDictionary dRPDF = FormFieldHelper.FindFontDictionary(CosAnnotation, font);
                if (dRPDF != null)
                {
                    this.font = PdfFont.LoadFont(dRPDF);
                    if (this.font != null)
                    {
                        // The size from Tf overrides whatever size the loaded font had; a size
                        // that failed to parse is 0.
                        this.font.Size = fontSize;
                    }
                }
            }
        }

        // Create a font and color definition for appearance stream.
        private void SetDefaultAppearance(PdfFont font, PdfColor color)
        {
            // DA is always replaced. When both font and color are null, this yields an empty DA
            // string.
            string da = BuildDefaultAppearance(font, color);
            CosAnnotation[PdfNames.DA] = new PdfCosString(da);

            if (font != null)
            {
                PdfCosDictionary dRPDF = CosAnnotation[PdfNames.DR] as PdfCosDictionary;
                if (dRPDF == null)
                {
                    dRPDF = new PdfCosDictionary();
                    CosAnnotation[PdfNames.DR] = dRPDF;
                }

                // A fresh Font dictionary replaces any existing one in DR, so after this call DR
                // lists this single font under its trimmed base name.
                PdfCosDictionary dRFontPDF = new PdfCosDictionary();
                dRFontPDF[font.TrimmedBaseFont] = font.FontDictionary;
                dRPDF[PdfNames.Font] = dRFontPDF;
            }
        }

        // Create a da Tf and color value.
        private string BuildDefaultAppearance(PdfFont font, PdfColor color)
        {
            // Builds the font part "name size Tf " followed by the color operator, each part
            // ending in a space. A 12 point font with RGB black gives a string ending in "12 Tf 0
            // 0 0 rg ".
            string daFont = "";
            if (font != null)
            {
                // Invariant culture and the 0.###### format keep a dot as the decimal separator
                // and drop trailing zeros: 10.5 prints as 10.5 and 12 as 12.
                daFont = string.Format(CultureInfo.InvariantCulture, "{0} {1:0.######} Tf ", font.TrimmedBaseFont, font.Size);
            }

            string daColor = "";
            if (color != null)
            {
                // The operator is chosen by component count: 1 gives g, 3 gives rg and 4 gives k;
                // any other count writes no color.
                double[] cs = color.Components;
                switch (cs.Length)
                {
                    case 1:
                        daColor = string.Format(CultureInfo.InvariantCulture, "{0:0.######} g ", cs[0]);
                        break;
                    case 3:
                        daColor = string.Format(CultureInfo.InvariantCulture, "{0:0.######} {1:0.######} {2:0.######} rg ", cs[0], cs[1], cs[2]);
                        break;
                    case 4:
                        daColor = string.Format(CultureInfo.InvariantCulture, "{0:0.######} {1:0.######} {2:0.######} {3:0.######} k ", cs[0], cs[1], cs[2], cs[3]);
                        break;
                }
            }

            return daFont + daColor;
        }

        // Loads appearance stream data based on annotation properties.
        internal override void GenerateAppearance()
        {
            // Nothing is drawn while the rectangle is empty.
            if (this.StandardRectangle.IsEmpty)
            {
                return;
            }

            PdfStandardRectangle rectangle = this.StandardRectangle;
            int rotate = this.Rotation;
            double width = rectangle.Width;
            double height = rectangle.Height;
            // For a quarter-turn rotation the appearance box is sized with width and height
            // swapped. A 200 × 50 rectangle at 90 degrees gets a 50 × 200 box.
            if (rotate == 90 || rotate == 270 || rotate == -90 || rotate == -270)
            {
                double temp = width;
                width = height;
                height = temp;
            }
            // A new appearance is created on each call and its content cleared, so every
            // regeneration draws from scratch.
            NormalAppearance = new PdfAnnotationAppearance(width, height);
            NormalAppearance.Graphics.ClearContent();

            // The matrix from GetRotationMatrix is stored as the appearance stream's Matrix entry.
            PdfCosArray matrix = GetRotationMatrix();
            this.appearance.ContentStreamContainer[PdfNames.Matrix] = matrix;

            PdfCosDictionary resources = this.appearance.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
            if (resources == null)
            {
                resources = new PdfCosDictionary();
                this.appearance.ContentStreamContainer[PdfNames.Resources] = resources;
            }
            // The ProcSet array is rebuilt on every call, replacing any earlier one.
            PdfCosArray procSet = new PdfCosArray();
            procSet.Add(PdfNames.PDF);
            procSet.Add(PdfNames.Text);
            procSet.Add(PdfNames.ImageC);
            procSet.Add(PdfNames.ImageB);
            procSet.Add(PdfNames.ImageI);
            resources[PdfNames.ProcSet] = procSet;

            // Opacity
            if (this.Opacity < 1.0 && this.Opacity >= 0.0)
            {
                // Opacity below 1 and at least 0 adds a graphics state resource named /Opacity,
                // with the same value for stroking (CA) and non-stroking (ca). An opacity of
                // exactly 1.0 writes nothing.
                PdfCosDictionaryContainer extGStateInfo = new PdfCosDictionaryContainer();
                extGStateInfo[PdfNames.Type] = PdfNames.ExtGState;
                extGStateInfo[PdfNames.CA] = new PdfCosNumber(this.Opacity);
                extGStateInfo[PdfNames.ca] = new PdfCosNumber(this.Opacity);

                PdfCosDictionary extGStateResource = new PdfCosDictionary();
                extGStateResource["/Opacity"] = extGStateInfo;
                resources[PdfNames.ExtGState] = extGStateResource;

                // The gs operator is written before any drawing, so border, background and text
                // all use it.
                ContentStreamWriter.WriteText(this.appearance.Graphics.ContentStream.InternalStream, "/Opacity gs\r\n"); // set opacity
            }

            // The border is stroked first and its insets are returned. With width 1 on a 100 × 50
            // box, the clip rectangle starts at (1, 1) and measures 98 × 48.
            double[] fourSides = DrawBorder(this.appearance, false);
            ContentOperatorWriter.Rectangle(this.appearance.Graphics.ContentStream.InternalStream, fourSides[0], fourSides[1], (width - fourSides[0] - fourSides[2]), (height - fourSides[1] - fourSides[3]), 0);
            // Draws clipping path.
            ContentOperatorWriter.Clip(this.appearance.Graphics.ContentStream.InternalStream);

            // The background is filled over the whole box, but only after the clip path is set, so
            // the fill is limited to the clip rectangle.
            PdfColor interiorColor = this.InteriorColor;
            if (interiorColor != null)
            {
                FillBackground(this.appearance, interiorColor);
            }

            // With no font, only opacity, border and background are written, and CompressAndClose
            // is not called.
            if (this.Font != null)
            {
                // DR is rewritten on each redraw, so it always names the current Font, and only
                // that font.
                PdfCosDictionary dRPDF = CosAnnotation[PdfNames.DR] as PdfCosDictionary;
                if (dRPDF == null)
                {
                    dRPDF = new PdfCosDictionary();
                    CosAnnotation[PdfNames.DR] = dRPDF;
                }
                PdfCosDictionary dRFontPDF = new PdfCosDictionary();
                dRPDF[PdfNames.Font] = dRFontPDF;
                dRFontPDF[this.Font.TrimmedBaseFont] = this.Font.FontDictionary;

                // TextColor is parsed from DA before DA is replaced, so the color carries over
                // unchanged.
                string da = BuildDefaultAppearance(this.Font, this.TextColor);
                CosAnnotation[PdfNames.DA] = new PdfCosString(da);
                string value = this.Contents;

                // If no appearance font is set, a TrueType Font is swapped for the CreateSubset
                // result when the text has a character above 255 or the font's CanEncode check
                // fails. CollectText is called only on this TrueType path or for an explicit
                // appearance font.
                PdfFont drawFont = this.appearanceFont;
                // An explicit AppearanceFont is used as is. Otherwise, a TrueType Font is checked
                // against the text and replaced by its subset when needed.
                if (drawFont == null)
                {
                    drawFont = this.Font;
                    PdfTrueTypeFont font = drawFont as PdfTrueTypeFont;
                    if (font != null)
                    {
                        bool found = false;
                        for (int i = 0; i < value.Length; i++)
                        {
                            if (value[i] > 255)
                            {
                                found = true;
                                break;
                            }
                        }
                        // Text containing any character above 255 forces the subset, even when the
                        // encoding check would pass.
                        if (found || !font.Encoding.CanEncode(value))
                        {
                            drawFont = font.CreateSubset();
                        }
                        // CollectText is called on whichever font will draw, the subset or the
                        // original; fonts that are not TrueType skip it when no AppearanceFont is
                        // set.
                        drawFont.CollectText(value);
                    }
                }
                else
                {
                    drawFont.CollectText(value);
                }

                // Existing font entries in the stream's resources are kept; only the entry under
                // drawFont's name is added or replaced.
                PdfCosDictionary resFont = resources[PdfNames.Font] as PdfCosDictionary;
                if (resFont == null)
                {
                    resFont = new PdfCosDictionary();
                    resources[PdfNames.Font] = resFont;
                }
                resFont[drawFont.TrimmedBaseFont] = drawFont.FontDictionary;

                // The text sits in a /Tx marked-content section between BT and ET, closed by the
                // matching EMC below.
                ContentStreamWriter.WriteText(this.appearance.Graphics.ContentStream.InternalStream, "/Tx BMC\nBT\n"); // begin text

                // The in-stream font and color come from drawFont, which may be the subset,
                // whereas DA names Font.
                string fontString = BuildDefaultAppearance(drawFont, this.TextColor);
                ContentStreamWriter.WriteText(this.appearance.Graphics.ContentStream.InternalStream, fontString);
                ContentStreamWriter.WriteText(this.appearance.Graphics.ContentStream.InternalStream, "\n");

                List<string> richText = null;
                double y = 0.0;
                // Line spacing is 1.2 times the font size; with size 12, each following line moves
                // down 14.4 units.
                double rowOffset = 1.2f;
                PdfStringLayoutOptions layoutOptions = new PdfStringLayoutOptions();
                layoutOptions.Width = width;
                // Lines are broken to the full box width, not to the width inside the border.
                richText = TextLayoutHelper.SplitTextIntoLines(value, drawFont, layoutOptions);
                // The first baseline sits one font size below the top: height 50 and size 12 give
                // 38. A box shorter than the font size puts it at 1 instead.
                y = height - drawFont.Size;
                if (y < 0.0)
                {
                    y = 1.0;
                }
                double yPos = y;

                double dx = fourSides[0] * 2.0;
                double prevDx = 0.0;
                for (int i = 0; i < richText.Count; i++)
                {
                    // The left margin is twice the border width but at least 2: a width of 1 or 0
                    // gives 2, and a width of 3 gives 6.
                    dx = Math.Max(fourSides[0] * 2.0, 2.0);

                    // Td moves relative to the previous line start. The first line moves by (dx,
                    // y); later lines move by (0, -size × 1.2), because dx - prevDx is then 0.
                    ContentStreamWriter.WriteNumbers(this.appearance.Graphics.ContentStream.InternalStream, new double[] { dx - prevDx, yPos });
                    ContentStreamWriter.WriteText(this.appearance.Graphics.ContentStream.InternalStream, "Td\n");

                    // Trailing CR and LF are stripped before encoding, and the encoded bytes are
                    // written to the stream as they are, followed by Tj.
                    byte[] rawValue = drawFont.EncodeText(richText[i].TrimEnd('\r', '\n'), false);
                    appearance.Graphics.ContentStream.InternalStream.Write(rawValue, 0, rawValue.Length);

                    ContentStreamWriter.WriteText(this.appearance.Graphics.ContentStream.InternalStream, " Tj\n");

                    prevDx = dx;
                    // From here on, yPos holds a relative downward step, not an absolute position.
                    yPos = -drawFont.Size * rowOffset;
                }

                // Closes the BT and marked-content blocks opened above.
                ContentStreamWriter.WriteText(this.appearance.Graphics.ContentStream.InternalStream, "ET\nEMC\n"); // end text

                // Called after every operator has been written, since it closes the content
                // stream.
                this.appearance.Graphics.CompressAndClose();
            }
        }

        // Draws the border and returns its insets (left, top, right, bottom).
        private double[] DrawBorder(PdfAnnotationAppearance appearance, bool reserved)
        {
            // A border is drawn only when there is a border color and a positive width. Otherwise
            // all four insets are 0 and nothing is written.
            PdfColor borderColor = this.BorderColor;
            double borderThickness = this.BorderWidth;
            double left = 0.0;
            double right = 0.0;
            double top = 0.0;
            double bottom = 0.0;

            if (borderColor != null)
            {
                if (borderThickness > 0)
                {
                    // The path runs along the stroke's center line, half the width in from each
                    // edge, so the stroke lies wholly inside the box. Width 2 on a 100 × 50 box
                    // runs from (1, 1) to (99, 49).
                    double width = appearance.Width;
                    double height = appearance.Height;

                    // Draws the path.
                    ContentOperatorWriter.MoveTo(appearance.Graphics.ContentStream.InternalStream, borderThickness / 2.0, borderThickness / 2.0);
                    ContentOperatorWriter.LineTo(appearance.Graphics.ContentStream.InternalStream, width - borderThickness / 2.0, borderThickness / 2.0);
                    ContentOperatorWriter.LineTo(appearance.Graphics.ContentStream.InternalStream, width - borderThickness / 2.0, height - borderThickness / 2.0);
                    ContentOperatorWriter.LineTo(appearance.Graphics.ContentStream.InternalStream, borderThickness / 2.0, height - borderThickness / 2.0);
                    ContentOperatorWriter.ClosePath(appearance.Graphics.ContentStream.InternalStream);

                    // The color space is set before the components. GetComponents copies the
                    // components into the shared doubleBuffer and returns their count.
                    ContentOperatorWriter.SetStrokeColorSpace(appearance.Graphics.ContentStream.InternalStream, borderColor.ColorSpace.Name);
                    int length = borderColor.GetComponents(this.doubleBuffer, 0);
                    ContentOperatorWriter.SetStrokeColor(appearance.Graphics.ContentStream.InternalStream, borderColor.ColorSpace, this.doubleBuffer, 0, length);
                    ContentOperatorWriter.SetLineWidth(appearance.Graphics.ContentStream.InternalStream, borderThickness);
                    ContentOperatorWriter.Stroke(appearance.Graphics.ContentStream.InternalStream);

                    // Each inset is the full stroke width, which is exactly the stroke's inner
                    // edge.
                    right = left = top = bottom = borderThickness;
                }
            }
            // The order is left, top, right, bottom, matching how GenerateAppearance reads indices
            // 0 to 3.
            return new double[] { left, top, right, bottom };
        }

        // Fill rectangle with background color.
        private void FillBackground(PdfAnnotationAppearance appearance, PdfColor color)
        {
            // Covers the whole appearance box from (0, 0) to its width and height, border area
            // included.
            double width = appearance.Width;
            double height = appearance.Height;

            // Draws the path.
            ContentOperatorWriter.MoveTo(appearance.Graphics.ContentStream.InternalStream, 0, 0);
            ContentOperatorWriter.LineTo(appearance.Graphics.ContentStream.InternalStream, width, 0);
            ContentOperatorWriter.LineTo(appearance.Graphics.ContentStream.InternalStream, width, height);
            ContentOperatorWriter.LineTo(appearance.Graphics.ContentStream.InternalStream, 0, height);
            ContentOperatorWriter.ClosePath(appearance.Graphics.ContentStream.InternalStream);

            // The fill color space and components come from the color, using the same shared
            // buffer as DrawBorder.
            ContentOperatorWriter.SetFillColorSpace(appearance.Graphics.ContentStream.InternalStream, color.ColorSpace.Name);
            int length = color.GetComponents(this.doubleBuffer, 0);
            ContentOperatorWriter.SetFillColor(appearance.Graphics.ContentStream.InternalStream, color.ColorSpace, this.doubleBuffer, 0, length);
            ContentOperatorWriter.Fill(appearance.Graphics.ContentStream.InternalStream);
        }
    }
}
