/*
 * Maintains a PDF free-text annotation whose text is drawn directly into its own appearance
 * stream. Property setters write colors, border width and the default appearance (DA) string into
 * the annotation's COS dictionary, then call UpdateField. UpdateField rebuilds the normal
 * appearance in a fixed order: opacity state, border stroke, inner clip, interior fill, then the
 * text laid out line by line. The font and text color live in two places, m_pdfFont and the DA
 * string, so the Font and TextColor setters rewrite DA together through SaveDefaultAppearance.
 * Loading an existing dictionary recovers the font by parsing the Tf operator in DA. XFDF export
 * and import map interior color, border width, rotation and the DA/DS strings to XML attributes
 * and child elements.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Xml;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents a text annotation that displays text directly on the page. Unlike an ordinary pop-up text note,
    /// nothing appears when the mouse is moved over the annotation’s active area.
    /// </summary>
    public class PdfFreeTextAnnotation : PdfMarkupAnnotation
    {
        /// <summary>
        /// When not null, UpdateField draws the text with this font instead of Font and skips the
        /// Unicode fallback; setting it does not rebuild the appearance.
        /// </summary>
        protected PdfFont appearanceFont;
        /// <summary>
        /// Only read when UpdateField runs, so a new direction shows after the next regeneration.
        /// </summary>
        private PdfTextDirection m_textDirection;
        /// <summary>
        /// Font named in DA; set by the Font setter or recovered from DA and DR in LoadResources,
        /// and null when neither supplies one.
        /// </summary>
        private PdfFont m_pdfFont;

        /// <summary>
        /// Creates a new instance of the <see cref="PdfFreeTextAnnotation"/> class.
        /// </summary>
        public PdfFreeTextAnnotation()
            : base()
        {
            // Subtype and a literal DA are written before the setters below, because the Font
            // setter reads TextColor back out of DA: "0 0 0 rg" parses to RGB(0,0,0), so the
            // rewritten DA stays black. Each setter calls UpdateField, which returns early while
            // the rectangle is still empty.
            m_cosDictionary[PdfNames.Subtype] = PdfNames.FreeText;
            // create mandatory DA.
            m_cosDictionary[PdfNames.DA] = new PdfCosString(@"/Courier 12 Tf 0 0 0 rg");
            // Creates the BS dictionary. The following BorderWidth of 1.0 equals the getter's
            // default, so no W entry is written.
            BorderColor = new PdfRgbColor(0, 0, 0);
            BorderWidth = 1.0d;
            Font = new PdfStandardFont(PdfStandardFontFace.Courier, 12.0d);

            annotationType = PdfAnnotationType.FreeText;
        }

        /// <summary>
        /// Wraps an existing dictionary and rebuilds Font from its DA and DR entries; no appearance
        /// is regenerated here.
        /// </summary>
        internal PdfFreeTextAnnotation(PdfCosDictionary cosDictionary)
            : base(cosDictionary)
        {
            annotationType = PdfAnnotationType.FreeText;

            this.LoadResources();
        }

        /// <summary>
        /// Gets or sets the text contents of the annotation.
        /// </summary>
        public override string Contents
        {
            get
            {
                return base.Contents;
            }
            set
            {
                // An unchanged value skips both the dictionary write and the appearance rebuild;
                // null is stored as null under Contents.
                if (value != Contents)
                {
                    if (value != null)
                    {
                        m_cosDictionary[PdfNames.Contents] = new PdfCosString(value);
                    }
                    else
                    {
                        m_cosDictionary[PdfNames.Contents] = null;
                    }

                    // Regenerates the appearance so the drawn text matches the new contents.
                    UpdateField(true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the font of the appearance stream.
        /// </summary>
        public PdfFont AppearanceFont
        {
            get
            {
                return appearanceFont;
            }
            set
            {
                appearanceFont = value;
            }
        }

        ///<summary>
        ///Gets or sets the text direction for the text in the annotation. This is similar to page rotation or cell rotation. It affects text only.
        /// Annotation's Rect rotation need to be handled separatelly.
        /// Changes are applied next time annotation is saved or appearance is updated.
        ///</summary>
        public PdfTextDirection TextDirection
        {
            get
            {
                return m_textDirection;
            }
            set
            {
                m_textDirection = value;
            }
        }

        /// <summary>
        /// Gets or sets annotation interior color.
        /// </summary>
        public PdfColor InteriorColor
        {
            get
            {
                PdfColor result = null;
                // Reads the C array and picks the color space by component count: 1 is gray, 3 is
                // RGB scaled to bytes with rounding (0.5 gives 127.5 + 0.5 = 128), 4 is CMYK. Any
                // other length, or a missing array, returns null.
                PdfCosArray cosArray = m_cosDictionary[PdfNames.C] as PdfCosArray;
                if (cosArray != null)
                {
                    double[] value = cosArray.ToArray();
                    switch (value.Length)
                    {
                        case 1:
                            result = new PdfGrayColor(value[0]);
                            break;
                        case 3:
                            result = new PdfRgbColor((byte)(255 * value[0] + 0.5), (byte)(255 * value[1] + 0.5), (byte)(255 * value[2] + 0.5));
                            break;
                        case 4:
                            result = new PdfCmykColor(value[0], value[1], value[2], value[3]);
                            break;
                    }
                }

                return result;
            }
            set
            {
                // Only gray, RGB and CMYK are accepted; the components are stored unchanged.
                // Unlike Contents, this setter rebuilds the appearance even when the value is the
                // same.
                if (value != null)
                {
                    if (value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
                    {
                        throw new ArgumentOutOfRangeException("value", "ForegroundColor can be Gray, RGB or CMYK and it cannot be ");
                    }

                    double[] c = value.Components;
                    m_cosDictionary[PdfNames.C] = new PdfCosArray(c);
                }
                else
                {
                    m_cosDictionary[PdfNames.C] = null;
                }

                UpdateField(true);
            }
        }

        /// <summary>
        /// Gets or sets annotation border color.
        /// </summary>
        public PdfColor BorderColor
        {
            get
            {
                PdfColor result = null;
                // The border color sits in the BC entry of the BS dictionary; null when BS or BC
                // is absent.
                PdfCosDictionary border = m_cosDictionary[PdfNames.BS] as PdfCosDictionary;
                if (border != null)
                {
                    PdfCosArray strokeColor = border[PdfNames.BC] as PdfCosArray;
                    if (strokeColor != null)
                    {
                        double[] value = strokeColor.ToArray();
                        switch (value.Length)
                        {
                            case 1:
                                result = new PdfGrayColor(value[0]);
                                break;
                            case 3:
                                result = new PdfRgbColor((byte)(255 * value[0] + 0.5), (byte)(255 * value[1] + 0.5), (byte)(255 * value[2] + 0.5));
                                break;
                            case 4:
                                result = new PdfCmykColor(value[0], value[1], value[2], value[3]);
                                break;
                        }
                    }
                }

                return result;
            }
            set
            {
                // BS is created on demand with an S entry, and is the same dictionary that
                // BorderWidth writes W into.
                PdfCosDictionary border = m_cosDictionary[PdfNames.BS] as PdfCosDictionary;
                if (border == null)
                {
                    border = new PdfCosDictionary();
                    m_cosDictionary[PdfNames.BS] = border;

                    border[PdfNames.S] = PdfNames.S;
                }

                if (value != null)
                {
                    if (value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
                    {
                        throw new ArgumentOutOfRangeException("value", "BorderColor can be Gray, RGB or CMYK and it cannot be ");
                    }

                    double[] c = value.Components;
                    border[PdfNames.BC] = new PdfCosArray(c);
                }
                else
                {
                    // With no border color, RegisterLine strokes nothing and returns zero padding,
                    // so text and fill reach the form edge.
                    border[PdfNames.BC] = null;
                }

                UpdateField(true);
            }
        }

        /// <summary>
        /// Gets or sets the border width in points. If this value is 0, no border is drawn.
        /// </summary>
        public double BorderWidth
        {
            get
            {
                // 1.0 when BS is missing or has no W entry.
                double result = 1.0d;
                PdfCosDictionary border = m_cosDictionary[PdfNames.BS] as PdfCosDictionary;
                if (border != null)
                {
                    result = border.GetKeyValueAsDouble("W", 1.0);
                }

                return result;
            }
            set
            {
                // Negative widths throw. Zero is accepted and makes RegisterLine skip the border.
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("value");
                }

                // Compared with the current getter result, so setting the default 1.0 on an
                // annotation without W writes nothing and skips regeneration.
                if (value != BorderWidth)
                {
                    PdfCosDictionary border = m_cosDictionary[PdfNames.BS] as PdfCosDictionary;
                    if (border == null)
                    {
                        border = new PdfCosDictionary();
                        m_cosDictionary[PdfNames.BS] = border;

                        border[PdfNames.S] = PdfNames.S;
                    }

                    border[PdfNames.W] = new PdfCosNumber(value);

                    UpdateField(true);
                }
            }
        }

        /// <summary>
        /// Gets or sets preferred font to use in appearance stream. 
        /// </summary>
        public PdfFont Font
        {
            get
            {
                return m_pdfFont;
            }
            set
            {
                // Rewrites DA with the new font and the color parsed from the current DA,
                // registers the font in DR, then rebuilds the appearance. A null font leaves only
                // the color operator in DA and draws no text.
                m_pdfFont = value;

                SaveDefaultAppearance(m_pdfFont, TextColor);
                UpdateField(true);
            }
        }

        /// <summary>
        /// Gets or sets text color.
        /// </summary>
        public PdfColor TextColor
        {
            get
            {
                PdfColor result = null;
                // DA tokens are scanned from the end, so the rightmost color operator wins. For
                // "/Helv 12 Tf 0 0 1 rg", "rg" is at index 6 and the three tokens before it give
                // r=0, g=0, b=1, that is RGB(0,0,255).
                string defaultAppearance = PdfAnnotationHelper.GetDefaultAppearance(m_cosDictionary);

                if (defaultAppearance != "")
                {
                    string[] entries = defaultAppearance.Split((new[] { ' ', '\n', '\r' }), StringSplitOptions.RemoveEmptyEntries);
                    for (int i = entries.Length - 1; i >= 0; --i)
                    {
                        switch (entries[i])
                        {
                            // Gray uses only the single operand before "g".
                            case "g": // grayscale
                                double gray;
                                bool isGray = double.TryParse(entries[i - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out gray);

                                result = new PdfGrayColor(gray);
                                break;
                            case "rg": // rgb
                                double b, g, r;
                                bool isBlue = double.TryParse(entries[i - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out b);
                                bool isGreen = double.TryParse(entries[i - 2], NumberStyles.Float, CultureInfo.InvariantCulture, out g);
                                double.TryParse(entries[i - 3], NumberStyles.Float, CultureInfo.InvariantCulture, out r);

                                result = new PdfRgbColor((byte)(r * 255.0d + 0.5), (byte)(g * 255.0d + 0.5), (byte)(b * 255.0d + 0.5));
                                break;
                            case ("k"): // cmyk
                                double k, y, m, c;
                                bool isYellow = double.TryParse(entries[i - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out k);
                                bool isMagenta = double.TryParse(entries[i - 2], NumberStyles.Float, CultureInfo.InvariantCulture, out y);
                                bool isCyan = double.TryParse(entries[i - 3], NumberStyles.Float, CultureInfo.InvariantCulture, out m);
                                bool isKey = double.TryParse(entries[i - 4], NumberStyles.Float, CultureInfo.InvariantCulture, out c);

                                result = new PdfCmykColor(c, m, y, k);
                                break;
                            // Collects the run of numeric operands directly before "scn". For "0.2
                            // 0.4 0.6 scn" that is three values, giving RGB(51,102,153). A count
                            // other than 1, 3 or 4 leaves result null, and the scan keeps moving
                            // left.
                            case "scn": // this should fail with gray, rgb and cmyk as simple tryparse. In order parse scn properly we'll need colorspace which we don't have in this level.
                                // if there are more than one number we can asume that it in not gray. Odd number should be constructed with icc colorspace 3 should mean rgb ICC and 4 cmyk ICC
                                List<double> icc = new List<double>();
                                for (int j = (i - 1); j >= 0; --j)
                                {
                                    double component = 0;
                                    bool isICC = double.TryParse(entries[j], NumberStyles.Float, CultureInfo.InvariantCulture, out component);

                                    if (isICC == true)
                                    {
                                        // Inserting at the front while walking backward keeps the
                                        // operands in their written order.
                                        icc.Insert(0, component);
                                    }
                                    else
                                    {
                                        // exit imadeately on first non number.
                                        break;
                                    }
                                }

                                // icc result only exactly 1,3 or 4 founded components. 
                                switch (icc.Count)
                                {
                                    case 1:
                                        result = new PdfGrayColor(icc[0]);
                                        break;
                                    case 3:
                                        result = new PdfRgbColor((byte)(icc[0] * 255.0d + 0.5), (byte)(icc[1] * 255.0d + 0.5), (byte)(icc[2] * 255.0d + 0.5));
                                        break;
                                    case 4:
                                        result = new PdfCmykColor(icc[0], icc[1], icc[2], icc[3]);
                                        break;
                                }
                                break;
                        }

                        // Stops at the first operator, counted from the right, that yields a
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
                // Null is allowed and produces a DA holding only the Tf part.
                if (value != null)
                {
                    if (value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
                    {
                        throw new ArgumentOutOfRangeException("value", "TextColor can be Gray, RGB or CMYK and it cannot be ");
                    }
                }

                // Passes the current font so its Tf operator survives the rewrite.
                SaveDefaultAppearance(m_pdfFont, value);
                UpdateField(true);
            }
        }

        /// <summary>
        /// A new rectangle changes the form size, so the appearance is rebuilt.
        /// </summary>
        internal override PdfStandardRectangle Rect
        {
            get
            {
                return base.Rect;
            }
            set
            {
                base.Rect = value;
                UpdateField(true);
            }
        }

        /// <summary>
        /// Splits DA on spaces and slashes, so "/Helv 12 Tf" becomes "Helv", "12", "Tf", and the
        /// slash is restored to look the name up in DR. The loop never breaks, so when DA holds
        /// several Tf operators the leftmost one is kept. An unparsable size becomes 0.
        /// </summary>
        internal override void LoadResources()
        {
            base.LoadResources();

            // try to parse default appearance.
            string fontName = "";
            double fontSize = 0d;
            string defaultAppearance = PdfAnnotationHelper.GetDefaultAppearance(m_cosDictionary);
            if (defaultAppearance != "")
            {
                string[] entries = defaultAppearance.Split((new[] { ' ', '/' }), StringSplitOptions.RemoveEmptyEntries);
                for (int i = entries.Length - 1; i >= 0; --i)
                {
                    if (entries[i] == "Tf") // Tf operator.
                    {
                        if ((i - 2) >= 0)
                        {
                            fontName = '/' + entries[i - 2];
                        }

                        double.TryParse(entries[i - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out fontSize);
                    }
                }
            }

            // If the named resource is missing or fails to load, m_pdfFont stays null and
            // UpdateField draws border and fill only.
            if (fontName != "")
            {
                PdfCosDictionary cosFont = PdfAnnotationHelper.GetFontResource(m_cosDictionary, fontName);
                if (cosFont != null)
                {
                    m_pdfFont = PdfFont.Load(cosFont);
                    if (m_pdfFont != null)
                    {
                        // Applies the size from DA so that GetDA reproduces the same Tf operands.
                        m_pdfFont.Size = fontSize;
                    }

                }
            }
        }

        /// <summary>
        /// Writes DA, then replaces DR's Font dictionary with a new one holding only this font, so
        /// earlier DR font entries are dropped.
        /// </summary>
        private void SaveDefaultAppearance(PdfFont font, PdfColor color)
        {
            string defaultAppearance = GetDA(font, color);
            m_cosDictionary[PdfNames.DA] = new PdfCosString(defaultAppearance);

            if (font != null)
            {
                PdfCosDictionary dr = m_cosDictionary[PdfNames.DR] as PdfCosDictionary;
                if (dr == null)
                {
                    dr = new PdfCosDictionary();
                    m_cosDictionary[PdfNames.DR] = dr;
                }

                PdfCosDictionary drFont = new PdfCosDictionary();
                drFont[font.Name] = font.CosFont;
                dr[PdfNames.Font] = drFont;
            }

        }

        /// <summary>
        /// Builds "name size Tf " followed by one color operator chosen by component count: 1 gives
        /// "c g", 3 gives "c1 c2 c3 rg", 4 gives "c1 c2 c3 c4 k". Other counts add no color, and
        /// null font and color give an empty string.
        /// </summary>
        private string GetDA(PdfFont font, PdfColor color)
        {
            string daFont = "";
            if (font != null)
            {
                daFont = string.Format(CultureInfo.InvariantCulture, "{0} {1} Tf ", font.Name, font.Size);
            }

            string daColor = "";

            if (color != null)
            {
                double[] components = color.Components;
                switch (components.Length)
                {
                    case 1:
                        daColor = string.Format(CultureInfo.InvariantCulture, "{0} g", components[0]);
                        break;
                    case 3:
                        daColor = string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} rg", components[0], components[1], components[2]);
                        break;
                    case 4:
                        daColor = string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3} k", components[0], components[1], components[2], components[3]);
                        break;
                }
            }
            return daFont + daColor;
        }

        /// <summary>
        /// Rebuilds the normal appearance from the current properties. It returns early during
        /// initialization and while the rectangle is empty, which is why the constructor's setters
        /// do not draw.
        /// </summary>
        internal override void UpdateField(bool fileCreated)
        {
            if (isInitialization == true)
            {
                return;
            }

            if (Rect.IsEmpty == true)
            {
                return;
            }

            PdfStandardRectangle rect = Rect;
            int angle = Rotation;
            double width = rect.Width;
            double height = rect.Height;

            // The form is built in unrotated space: at 90 or 270 degrees a 200 by 50 rectangle
            // gives a form 50 wide and 200 high.
            switch (angle)
            {
                case 90:
                case 270:
                case -90:
                case -270:
                    double temp = width;
                    width = height;
                    height = temp;
                    break;
            }

            // A fresh form replaces the previous normal appearance, so each rebuild starts from an
            // empty content stream.
            NormalAppearance = new PdfAnnotationAppearance(width, height);
            NormalAppearance.Graphics.FinalizeInstance();

            // setup resources and font resources.
            PdfCosArray appearanceMatrix = GenerateMatrix();
            appearance.ContentStreamContainer[PdfNames.Matrix] = appearanceMatrix;

            PdfCosDictionary drAP = appearance.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
            if (drAP == null)
            {
                drAP = new PdfCosDictionary();
                appearance.ContentStreamContainer[PdfNames.Resources] = drAP;
            }

            // The ProcSet array is rewritten on every rebuild with the same five entries.
            PdfCosArray drAPProcSet = new PdfCosArray();
            drAPProcSet.Add(PdfNames.PDF);
            drAPProcSet.Add(PdfNames.Text);
            drAPProcSet.Add(PdfNames.ImageC);
            drAPProcSet.Add(PdfNames.ImageB);
            drAPProcSet.Add(PdfNames.ImageI);
            drAP[PdfNames.ProcSet] = drAPProcSet;

            // Only an opacity of at least 0 and below 1 adds the gsA0 state. CA and ca set stroke
            // and fill alpha, and "gs" is written before any drawing so border, fill and text are
            // all affected. At exactly 1.0 no state is added.
            if (Opacity < 1.0d && Opacity >= 0.0d)
            {
                PdfCosDictionaryContainer gs = new PdfCosDictionaryContainer();
                gs[PdfNames.Type] = PdfNames.ExtGState;
                gs[PdfNames.CA] = new PdfCosNumber(Opacity);
                gs[PdfNames.ca] = new PdfCosNumber(Opacity);

                PdfCosDictionary gsResource = new PdfCosDictionary();
                gsResource[@"gsA0"] = gs;

                drAP[PdfNames.ExtGState] = gsResource;

                // setup opacity for border and symbol.
                appearance.Graphics.ContentStream.InternalStream.Write(@"/gsA0 gs");
            }

            // setup border.
            double[] padding = RegisterLine(appearance, false);
            // The border is stroked first, then drawing is clipped to the rectangle inset by the
            // border width. A 200 by 50 form with width 1 clips to 198 by 48 starting at (1,1), so
            // the full-form interior fill and the text stay inside the border.
            appearance.Graphics.ContentStream.InternalStream.AppendRectangle(padding[0], padding[1], width - padding[0] - padding[2], height - padding[1] - padding[3], 0.0);
            appearance.Graphics.ContentStream.InternalStream.Clip();

            // setup interior color before transformation.
            PdfColor interior = InteriorColor;
            // The fill is painted before the text so the text lands on top.
            if (interior != null)
            {
                CopySymbol(appearance, interior);
            }

            // Without a font the appearance holds only opacity, border and fill.
            if (Font == null)
            {
                return;
            }

            // setup font from string.
            PdfCosDictionary dr = m_cosDictionary[PdfNames.DR] as PdfCosDictionary;
            // DR's Font entry is replaced with one holding the current Font, and DA is regenerated
            // from Font and the parsed TextColor, keeping the dictionary consistent with what is
            // drawn.
            if (dr == null)
            {
                dr = new PdfCosDictionary();
                m_cosDictionary[PdfNames.DR] = dr;
            }

            // set custom font resource.
            PdfCosDictionary drFont = new PdfCosDictionary();
            dr[PdfNames.Font] = drFont;
            drFont[Font.Name] = Font.CosFont;

            // setup font from string.
            string defaultAppearance = GetDA(Font, TextColor);
            m_cosDictionary[PdfNames.DA] = new PdfCosString(defaultAppearance);

            string text = Contents;

            // Drawing font: AppearanceFont if set. Otherwise Font, swapped for a Unicode version
            // only when it is a non-Unicode TrueType font whose encoding cannot encode the text.
            PdfFont reserve = appearanceFont;
            if (reserve == null)
            {
                reserve = Font;

                PdfTrueTypeFont font = reserve as PdfTrueTypeFont;
                if (font != null && !(font is PdfUnicodeTrueTypeFont))
                {
                    if (font.FontEncoding.CanEncode(text) == false)
                    {
                        reserve = font.CreateUnicodeFont();
                    }
                }
            }

            // Characters are registered before layout so the embedded font includes every glyph
            // the text uses.
            reserve.AddUsedCharacters(text);
            TextLayoutEngine layout = TextLayoutEngine.Create(text, reserve, TextDirection);

            // The drawing font is added to the form's own resources under its name, which can
            // differ from the DR font when the Unicode fallback was chosen.
            PdfCosDictionary apFontFont = drAP[PdfNames.Font] as PdfCosDictionary;
            if (apFontFont == null)
            {
                apFontFont = new PdfCosDictionary();
                drAP[PdfNames.Font] = apFontFont;
            }

            apFontFont[reserve.Name] = reserve.CosFont;

            // begin text.
            appearance.Graphics.ContentStream.InternalStream.Write(@"BT");

            // write font and color.
            string color = GetDA(reserve, TextColor);
            // Sets font and color inside BT using the drawing font's name and size.
            appearance.Graphics.ContentStream.InternalStream.Write(color);
            appearance.Graphics.ContentStream.InternalStream.Write(@"");

            // set start point.
            double topMargin = 0.0d;

            // Line spacing factor: each new baseline is 1.2 times the font size below the previous
            // one.
            double distance = 1.2f;

            PdfStringLayoutOptions pathOption = new PdfStringLayoutOptions
            {
                Width = width,
                TextDirection = TextDirection,
            };
            PdfTextLineCollection lines = layout.LayoutLines(pathOption);

            // The first baseline sits one font size below the top. Height 50 with size 12 gives
            // 38, and a font taller than the box starts at 1.
            topMargin = height - reserve.Size;
            if (topMargin < 0)
            {
                topMargin = 1;
            }

            double yv = topMargin;

            // start offset.
            double xOffset = padding[0] * 2;
            double yOffset = 0.0d;

            for (int i = 0; i < lines.Count; ++i)
            {
                xOffset = TextDirection == PdfTextDirection.LeftToRight ? Math.Max(padding[0] * 2, 2.0d) : width - (padding[2] + 2.0d) - lines[i].Width;
                appearance.Graphics.ContentStream.InternalStream.WriteOperands(new double[] { xOffset - yOffset, yv });

                appearance.Graphics.ContentStream.InternalStream.Write(@"Td");
                lines[i].WriteTo(appearance.Graphics.ContentStream.InternalStream, appearance.Graphics.CurrentState, appearance.Graphics.ResourceCache, 0);
                // After the first line, yv becomes a relative step. At size 12, every later Td
                // moves down 14.4.
                yOffset = xOffset;

                // vertical offset.
                yv = (-reserve.Size) * distance;
            }

            // end text.
            appearance.Graphics.ContentStream.InternalStream.Write(@"ET");

            // finialize form.
            appearance.Graphics.CompressAndClose();
        }

        /// <summary>
        /// Strokes a rectangle inset by half the line width so the stroke's outer edge meets the
        /// form edge. Returns padding as left, top, right, bottom, each equal to the border width,
        /// or all zero when there is no border color or the width is 0.
        /// </summary>
        private double[] RegisterLine(PdfAnnotationAppearance normalAp, bool isDown)
        {
            PdfColor colorB = BorderColor;
            double borderWidth = BorderWidth;
            double leftPadding = 0.0d, rightPadding = 0.0d, topPadding = 0.0d, bottomPadding = 0.0d;

            if (colorB != null && borderWidth > 0)
            {
                double width = normalAp.Width;
                double height = normalAp.Height;

                normalAp.Graphics.ContentStream.InternalStream.MoveTo(borderWidth / 2.0d, borderWidth / 2.0d);
                normalAp.Graphics.ContentStream.InternalStream.LineTo(width - borderWidth / 2.0d, borderWidth / 2.0d);
                normalAp.Graphics.ContentStream.InternalStream.LineTo(width - borderWidth / 2.0d, height - borderWidth / 2.0d);
                normalAp.Graphics.ContentStream.InternalStream.LineTo(borderWidth / 2.0d, height - borderWidth / 2.0d);
                normalAp.Graphics.ContentStream.InternalStream.ClosePath();

                normalAp.Graphics.ContentStream.InternalStream.SetStrokeColorSpace(colorB.ColorSpace.CosColorSpace);
                int components = colorB.CopyComponents(doubleBuffer, 0);

                normalAp.Graphics.ContentStream.InternalStream.SetStrokeColor(colorB.ColorSpace, doubleBuffer, 0, components);
                normalAp.Graphics.ContentStream.InternalStream.SetLineWidth(borderWidth);
                normalAp.Graphics.ContentStream.InternalStream.StrokePath();

                double p = borderWidth;
                bottomPadding = p;
                topPadding = p;
                rightPadding = p;
                leftPadding = p;
            }

            return new[] { leftPadding, topPadding, rightPadding, bottomPadding };
        }

        /// <summary>
        /// Fills the whole form with the given color; the clip set earlier in UpdateField keeps it
        /// inside the border.
        /// </summary>
        private void CopySymbol(PdfAnnotationAppearance normalAp, PdfColor color)
        {
            double width = normalAp.Width;
            double height = normalAp.Height;

            normalAp.Graphics.ContentStream.InternalStream.MoveTo(0.0d, 0.0d);
            normalAp.Graphics.ContentStream.InternalStream.LineTo(width, 0.0d);
            normalAp.Graphics.ContentStream.InternalStream.LineTo(width, height);
            normalAp.Graphics.ContentStream.InternalStream.LineTo(0.0d, height);

            normalAp.Graphics.ContentStream.InternalStream.ClosePath();

            normalAp.Graphics.ContentStream.InternalStream.SetFillColorSpace(color.ColorSpace.CosColorSpace);

            int components = color.CopyComponents(doubleBuffer, 0);
            normalAp.Graphics.ContentStream.InternalStream.SetFillColor(color.ColorSpace, doubleBuffer, 0, components);

            normalAp.Graphics.ContentStream.InternalStream.FillPath();
        }

        /// <summary>
        /// Returns true after opening the freetext element for this annotation's XFDF entry.
        /// </summary>
        protected override bool WriteXFDFStartElement(XmlWriter xtw)
        {
            xtw.WriteStartElement(@"freetext");
            return true;
        }

        /// <summary>
        /// The interior color is exported as RGB hex whatever its space, and the width uses the
        /// invariant culture so decimals always use a dot.
        /// </summary>
        protected override void WriteXFDFAttributes(XmlWriter xtw)
        {
            base.WriteXFDFAttributes(xtw);

            PdfColor color = InteriorColor;
            if (color != null)
            {
                xtw.WriteAttributeString(@"interior-color", color.ToRgbColor().ToHexString());
            }

            xtw.WriteAttributeString(@"width", string.Format(CultureInfo.InvariantCulture, @"{0}", BorderWidth));
            xtw.WriteAttributeString(@"rotation", Rotation.ToString());
        }

        /// <summary>
        /// DA and DS are written as child element text, or as empty elements when the entries are
        /// absent.
        /// </summary>
        protected override void WriteXFDFChildNodes(XmlWriter xtw, int pageNumber)
        {
            base.WriteXFDFChildNodes(xtw, pageNumber);

            xtw.WriteStartElement(@"defaultappearance");
            string default_appearance = m_cosDictionary.GetKeyValueAsString(PdfNames.DA, "");
            xtw.WriteString(default_appearance);
            xtw.WriteEndElement(); // defaultappearance

            xtw.WriteStartElement(@"defaultstyle");
            string default_style = m_cosDictionary.GetKeyValueAsString(PdfNames.DS, "");
            xtw.WriteString(default_style);
            xtw.WriteEndElement(); // defaultstyle
        }

        /// <summary>
        /// Values are applied through the property setters, so each one triggers a rebuild. An
        /// unparsable width or rotation becomes 0, and width 0 disables the border. DA and DS are
        /// stored directly, so Font is not re-derived from the imported DA here.
        /// </summary>
        internal override void ReadXFDF(MivaFen.Core.Xml.XmlNode node, XmlNameCache nameCache)
        {
            base.ReadXFDF(node, nameCache);

            string interior_color;
            if (node.Attributes.TryGetValue(nameCache.GetName(@"interior-color"), out interior_color) == true)
            {
                InteriorColor = PdfRgbColor.FromHexString(interior_color);
            }

            string width;
            if (node.Attributes.TryGetValue(nameCache.GetName(@"width"), out width) == true)
            {
                double borderWidth;
                bool isDouble = double.TryParse(width, NumberStyles.Float, CultureInfo.InvariantCulture, out borderWidth);

                BorderWidth = borderWidth;
            }

            string rotation;
            if (node.Attributes.TryGetValue(nameCache.GetName(@"rotation"), out rotation) == true)
            {
                int rottation;
                int.TryParse(rotation, NumberStyles.Float, CultureInfo.InvariantCulture, out rottation);

                Rotation = rottation;
            }

            for (int i = 0; i < node.ChildNodes.Count; ++i)
            {
                if (node.ChildNodes[i].Name.Value == @"defaultappearance")
                {
                    m_cosDictionary[PdfNames.DA] = new PdfCosString(node.ChildNodes[i].Content);
                }

                if (node.ChildNodes[i].Name.Value == @"defaultstyle")
                {
                    m_cosDictionary[PdfNames.DS] = new PdfCosString(node.ChildNodes[i].Content);
                }
            }
        }
    }
}
