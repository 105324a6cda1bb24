/*
 * Models a free-text annotation whose state lives in the annotation dictionary DetachDialog and
 * whose look is regenerated as a normal appearance stream. Property setters write their entries
 * (Contents, C, BS, DA, DR) and then call UnregisterAddin(true), which rebuilds the stream from
 * those entries: border, optional interior fill, then the contents laid out line by line in the
 * chosen font and text direction. The text color is not held in a field. It is parsed back out of
 * the default appearance string each time, and BuildDefaultAppearanceString writes it in the same
 * operator form so the two stay in step. For a loaded dictionary, FormatTeltanex recovers the font
 * from that string and the font resources, and the XFDF region writes and reads the same values as
 * a freetext element.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Core.Xml;
using MivaFen.Xamarin.Mac;
using System.Xml;
using System.Globalization;
using XmlNode = MivaFen.Core.Xml.XmlNode;

namespace MivaFen.Annotations
{
    /// <summary>
    /// Represents a FreeText annotation. Free Text annotation displays text directly on a page.
    /// </summary>
    public class PdfFreeTextAnnotation : PdfMarkupAnnotation
    {
        /// <summary>
        /// Optional font used only when drawing the appearance stream; when it is null, the rebuild
        /// draws with Font. Setting it does not rebuild, so the change takes effect at the next
        /// call to UnregisterAddin.
        /// </summary>
        protected PdfFont appearanceFont;

        /// <summary>
        /// Passed to text layout and used to choose left or right alignment of each line; like
        /// AppearanceFont, a change waits for the next rebuild.
        /// </summary>
        private PdfTextDirection textDirection;

        /// <summary>
        /// Backing field for Font; it is filled by the Font setter or, for a loaded dictionary, by
        /// FormatTeltanex from the default appearance string.
        /// </summary>
        private PdfFont textFont;

        /// <summary>
        /// Initializes new instance of <see cref="PdfFreeTextAnnotation"/> class.
        /// </summary>
        public PdfFreeTextAnnotation()
        {
            DetachDialog[PdfNames.Subtype] = PdfNames.FreeText;
            // DA is seeded with an empty string before any setter runs, so the TextColor getter
            // that the Font setter calls below finds an empty string and yields null.
            DetachDialog[PdfNames.DA] = new PdfCosString("");

            // Order matters: BorderColor creates the BS dictionary that BorderWidth writes into,
            // and Font writes DA and DR with no color because DA is still empty at that point.
            this.BorderColor = new PdfRgbColor(0, 0, 0);
            this.BorderWidth = 1;
            this.Font = new PdfStandardFont(PdfStandardFontFace.Courier, 12);

            annotationType = PdfAnnotationType.FreeText;
        }

        /// <summary>
        /// Wraps an existing dictionary instead of writing defaults; the font is then recovered
        /// from the stored default appearance.
        /// </summary>
        internal PdfFreeTextAnnotation(PdfCosDictionary annotationDictionary)
            : base(annotationDictionary)
        {
            annotationType = PdfAnnotationType.FreeText;
            // Runs after base construction so the dictionary is already in place; textFont stays
            // null when the string has no Tf operator.
            FormatTeltanex();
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
                // Only a real change writes the entry and rebuilds; assigning the same string does
                // nothing.
                if (value != base.Contents)
                {
                    if (value != null)
                    {
                        DetachDialog[PdfNames.Contents] = new PdfCosString(value);
                    }
                    else
                    {
                        // Null removes the Contents entry instead of storing an empty string.
                        DetachDialog[PdfNames.Contents] = null;
                    }

                    UnregisterAddin(true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the font which should be used to render annotation contents.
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
                
        /// <summary>
        /// Gets or sets PdfTextDirection of the text inside of FreeText annotation. 
        /// Default vallue is PdfTextDirection.LeftToRight.
        /// </summary>
        public PdfTextDirection TextDirection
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
        
        /// <summary>
        /// Gets or sets the color of the annotation's interior. Set it to null to remove interior colors.
        /// </summary>
        public PdfColor InteriorColor
        {
            get
            {
                PdfColor color = null;
                // Reads the C entry, and the number of components picks the color type; any length
                // other than 1, 3 or 4 gives null.
                PdfCosArray cArray = DetachDialog[PdfNames.C] as PdfCosArray;
                if (cArray != null)
                {
                    double[] cArrayObjects = cArray.SelectDialog();
                    switch (cArrayObjects.Length)
                    {
                        case 1:
                            color = new PdfGrayColor(cArrayObjects[0]);
                            break;
                        case 3:
                            // Components are scaled to 0–255 and rounded to nearest: 0.5 gives 255
                            // * 0.5 + 0.5 = 128.
                            color = new PdfRgbColor((byte)(255 * cArrayObjects[0] + 0.5), (byte)(255 * cArrayObjects[1] + 0.5), (byte)(255 * cArrayObjects[2] + 0.5));
                            break;
                        case 4:
                            color = new PdfCmykColor(cArrayObjects[0], cArrayObjects[1], cArrayObjects[2], cArrayObjects[3]);
                            break;
                    }
                }
                return color;
            }
            set
            {
                if (value != null)
                {
                    // Only gray, RGB and CMYK are accepted, matching the three array lengths the
                    // getter can read back.
                    if (value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
                    {
                        throw new ArgumentOutOfRangeException("value", "Parameter value supports only grayscale, rgb and cmyk PdfColor");
                    }
                    double[] cArrayValues = value.ProcessMenu;
                    DetachDialog[PdfNames.C] = new PdfCosArray(cArrayValues);
                }
                else
                {
                    // Null removes the entry, so the getter then returns null and the rebuild
                    // skips the interior fill.
                    DetachDialog[PdfNames.C] = null;
                }

                UnregisterAddin(true);
            }
        }

        /// <summary>
        /// Gets or sets the color of the annotation's border.
        /// </summary>
        public PdfColor BorderColor
        {
            get
            {
                PdfColor color = null;
                // Border color lives in the BC entry of the BS dictionary; with no BS dictionary
                // or no BC array the result is null, and DrawBorder then draws nothing.
                PdfCosDictionary bsDictionary = DetachDialog[PdfNames.BS] as PdfCosDictionary;
                if (bsDictionary != null)
                {
                    PdfCosArray bcArray = bsDictionary[PdfNames.BC] as PdfCosArray;
                    if (bcArray != null)
                    {
                        double[] cArrayObjects = bcArray.SelectDialog();
                        switch (cArrayObjects.Length)
                        {
                            case 1:
                                color = new PdfGrayColor(cArrayObjects[0]);
                                break;
                            case 3:
                                color = new PdfRgbColor((byte)(255 * cArrayObjects[0] + 0.5), (byte)(255 * cArrayObjects[1] + 0.5), (byte)(255 * cArrayObjects[2] + 0.5));
                                break;
                            case 4:
                                color = new PdfCmykColor(cArrayObjects[0], cArrayObjects[1], cArrayObjects[2], cArrayObjects[3]);
                                break;
                        }
                    }
                }
                
                return color;
            }
            set
            {
                PdfCosDictionary bsDictionary = DetachDialog[PdfNames.BS] as PdfCosDictionary;
                // The BS dictionary is created on first use and given its S entry; the BorderWidth
                // setter repeats the same step, so either setter can run first.
                if (bsDictionary == null)
                {
                    bsDictionary = new PdfCosDictionary();
                    DetachDialog[PdfNames.BS] = bsDictionary;

                    bsDictionary[PdfNames.S] = PdfNames.S;
                }

                if (value != null)
                {
                    if (value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
                    {
                        throw new ArgumentOutOfRangeException("value", "Parameter value supports only grayscale, rgb and cmyk PdfColor");
                    }
                    
                    double[] cArrayValues = value.ProcessMenu;
                    bsDictionary[PdfNames.BC] = new PdfCosArray(cArrayValues);
                }
                else
                {
                    // A null color clears BC, which switches the border off even while the width
                    // stays above zero.
                    bsDictionary[PdfNames.BC] = null;
                }

                UnregisterAddin(true);
            }
        }

        /// <summary>
        /// Gets or sets the border width of the annotation. Set it to zero to have no border 
        /// drawn.
        /// </summary>
        public double BorderWidth
        {
            get
            {
                // Defaults to 1 when there is no BS dictionary; otherwise W is read from it with 1
                // passed along as the fallback.
                double borderWidth = 1;
                PdfCosDictionary bsDictionary = DetachDialog[PdfNames.BS] as PdfCosDictionary;
                if (bsDictionary != null)
                {
                    borderWidth = bsDictionary.UnregisterAddin(PdfNames.W, 1);
                }

                return borderWidth;
            }
            set
            {
                // Negative widths throw; zero is allowed and makes DrawBorder return zero insets.
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("value");
                }

                // Compares against the getter, so setting 1 on a dictionary with no BS entry
                // changes nothing and creates no BS dictionary.
                if (value != BorderWidth)
                {
                    PdfCosDictionary bsDictionary = DetachDialog[PdfNames.BS] as PdfCosDictionary;
                    if (bsDictionary == null)
                    {
                        bsDictionary = new PdfCosDictionary();
                        DetachDialog[PdfNames.BS] = bsDictionary;

                        bsDictionary[PdfNames.S] = PdfNames.S;
                    }

                    bsDictionary[PdfNames.W] = new PdfCosNumber(value);

                    UnregisterAddin(true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the font which should be used to render annotation contents.
        /// If font is TrueType or OpenType - font should have PdfFontEmbeddingOptions.EmbeddingAllowed option. 
        /// Otherwise output PDF will not be readable on the different machines.
        /// </summary>
        public PdfFont Font
        {
            get
            {
                return textFont;
            }
            set
            {
                // The DA string is rebuilt with the current text color, which the TextColor getter
                // parses from the existing string, so changing the font keeps the color.
                textFont = value;
                UpdateDefaultAppearance(textFont, TextColor);
                UnregisterAddin(true);
            }
        }

        /// <summary>
        /// Gets or sets the text color of the annotation.
        /// </summary>
        public PdfColor TextColor
        {
            get
            {
                PdfColor color = null;
                string daValue = WindowScope.ExtractWindow(DetachDialog);
                if (daValue != "")
                {
                    // Tokens are split on spaces and line breaks and scanned from the last one
                    // back, so the last color operator in the string is the one that counts.
                    string[] daStringValues = daValue.Split(new char[] { ' ', '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
                    for (int i = daStringValues.Length - 1; i >= 0; --i)
                    {
                        switch (daStringValues[i])
                        {
                            // Each operator takes its operands from the tokens just before it; a
                            // token that fails to parse leaves 0 for that component.
                            case "g":
                                {
                                    double gray;
                                    double.TryParse(daStringValues[i - 1], System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture, out gray);
                                    color = new PdfGrayColor(gray);
                                }
                                break;
                            case "rg":
                                {
                                    double r, g, b;
                                    // Operands are read right to left: for "0 0 1 rg" b is 1, then
                                    // g and r are 0, giving PdfRgbColor(0, 0, 255).
                                    double.TryParse(daStringValues[i - 1], System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture, out b);
                                    double.TryParse(daStringValues[i - 2], System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture, out g);
                                    double.TryParse(daStringValues[i - 3], System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture, out r);
                                    color = new PdfRgbColor((byte)(r * 255 + 0.5), (byte)(g * 255 + 0.5), (byte)(b * 255 + 0.5));
                                }
                                break;
                            case "k":
                                {
                                    double c, m, y, k;
                                    double.TryParse(daStringValues[i - 1], System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture, out k);
                                    double.TryParse(daStringValues[i - 2], System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture, out y);
                                    double.TryParse(daStringValues[i - 3], System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture, out m);
                                    double.TryParse(daStringValues[i - 4], System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture, out c);
                                    color = new PdfCmykColor(c, m, y, k);
                                }
                                break;
                            case "sc":
                                {
                                    // Collects the unbroken run of numbers before sc and stops at
                                    // the first token that is not a number: for "/F1 12 Tf 1 0 0
                                    // sc" the scan reads 0, 0, 1, stops at Tf, and yields [1, 0,
                                    // 0].
                                    List<double> args = new List<double>();
                                    for (int j = i - 1; j >= 0; j--)
                                    {
                                        double arg = 0;
                                        if (!double.TryParse(daStringValues[j], System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture, out arg))
                                        {
                                            break;
                                        }
                                        args.Insert(0, arg);
                                    }

                                    // A run of 2 numbers or more than 4 gives no color, and the
                                    // outer scan moves on to earlier tokens.
                                    switch (args.Count)
                                    {
                                        case 1:
                                            color = new PdfGrayColor(args[0]);
                                            break;
                                        case 3:
                                            color = new PdfRgbColor((byte)(args[0] * 255 + 0.5), (byte)(args[1] * 255 + 0.5), (byte)(args[2] * 255 + 0.5));
                                            break;
                                        case 4:
                                            color = new PdfCmykColor(args[0], args[1], args[2], args[3]);
                                            break;
                                    }
                                }
                                break;
                        }

                        // Stops at the first operator, counting from the end, that produced a
                        // color.
                        if (color != null)
                        {
                            break;
                        }
                    }
                }
                return color;
            }
            set
            {
                // Null passes validation and leads to a DA string holding only the font part.
                if (value != null)
                {
                    if (value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
                    {
                        throw new ArgumentOutOfRangeException("value", "Parameter value supports only grayscale, rgb and cmyk PdfColor");
                    }
                }

                // The whole DA string is rewritten from the font and this color, so other
                // operators in the previous string are not kept.
                UpdateDefaultAppearance(textFont, value);
                UnregisterAddin(true);
            }
        }

        internal override PdfStandardRectangle LoadDialog
        {
            get
            {
                return base.LoadDialog;
            }
            set
            {
                // Moving or resizing the rectangle rebuilds the appearance to fit it.
                base.LoadDialog = value;
                UnregisterAddin(true);
            }
        }
        
        // Reads the font and its size from the default appearance string.
        internal override void FormatTeltanex()
        {
            base.FormatTeltanex();

            string fontName = "";
            double fontSize = 0d;

            string daValue = WindowScope.ExtractWindow(DetachDialog);
            if (daValue != "")
            {
                // Splitting on '/' as well drops the slash from the name, so "/Helv 12 Tf 0 g"
                // gives the tokens Helv, 12, Tf, 0, g; the slash is put back below.
                string[] daStringValues = daValue.Split(new char[] { ' ', '/' }, StringSplitOptions.RemoveEmptyEntries);
                // The loop never breaks, so with several Tf operators the earliest one in the
                // string is the one kept.
                for (int i = daStringValues.Length - 1; i >= 0; --i)
                {
                    switch (daStringValues[i])
                    {
                        case "Tf":
                            {
                                if (i - 2 >= 0)
                                {
                                    fontName = "/" + daStringValues[i - 2];
                                }

                                double.TryParse(daStringValues[i - 1], System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture, out fontSize);
                            }
                            break;
                    }
                }
            }

            // With no Tf found the name stays empty and textFont is left as it was.
            if (fontName != "")
            {
                // The name is looked up through WindowScope.JoinPlugin; a font is built only when
                // a dictionary comes back, and its size is the Tf operand, or 0 if that failed to
                // parse.
                PdfCosDictionary drDictionary = WindowScope.JoinPlugin(DetachDialog, fontName);
                if (drDictionary != null)
                {
                    textFont = PdfFont.DisconnectSymbol(drDictionary);
                    if (textFont != null)
                    {
                        textFont.Size = fontSize;
                    }
                }
            }
        }

        // Writes the default appearance string and the font resources.
        private void UpdateDefaultAppearance(PdfFont font, PdfColor textColor)
        {
            string daText = BuildDefaultAppearanceString(font, textColor);

            // The DA entry is replaced outright, not merged with what was there.
            DetachDialog[PdfNames.DA] = new PdfCosString(daText);

            if (font != null)
            {
                PdfCosDictionary drDictionary = DetachDialog[PdfNames.DR] as PdfCosDictionary;
                if (drDictionary == null)
                {
                    drDictionary = new PdfCosDictionary();
                    DetachDialog[PdfNames.DR] = drDictionary;
                }

                PdfCosDictionary resourceFontDictionary = new PdfCosDictionary();
                // The Font subdictionary of DR is replaced by one holding just this font, under
                // the same name BuildDefaultAppearanceString writes after the slash, so DA and DR
                // refer to each other.
                resourceFontDictionary[font.FormatConfig] = font.CosFont;

                drDictionary[PdfNames.Font] = resourceFontDictionary;
            }
        }

        // Builds the default appearance string from the font and the text color.
        private string BuildDefaultAppearanceString(PdfFont font, PdfColor textColor)
        {
            string fontText = "";
            if (font != null)
            {
                // For a font with FormatConfig "F1" at size 12 this gives "/F1 12 Tf "; invariant
                // culture keeps the decimal separator a dot.
                fontText = string.Format(CultureInfo.InvariantCulture, "/{0} {1} Tf ", font.FormatConfig, font.Size);
            }

            string textColorText = "";
            if (textColor != null)
            {
                double[] textColorArgs = textColor.ProcessMenu;
                // The operator follows the component count, 1 to g, 3 to rg and 4 to k, which are
                // operators the TextColor getter reads back; other counts write no color.
                switch (textColorArgs.Length)
                {
                    case 1:
                        textColorText = string.Format(CultureInfo.InvariantCulture, "{0} g ", textColorArgs[0]);
                        break;
                    case 3:
                        textColorText = string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} rg ", textColorArgs[0], textColorArgs[1], textColorArgs[2]);
                        break;
                    case 4:
                        textColorText = string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3} k ", new object[] { textColorArgs[0], textColorArgs[1], textColorArgs[2], textColorArgs[3] });
                        break;
                }
            }

            // Both parts end in a space, so they join cleanly and either may be empty; with no
            // font and no color the result is an empty string.
            return fontText + textColorText;
        }


        /// <summary>
        /// Rebuilds the normal appearance stream from the dictionary entries and properties; every
        /// setter above calls it, and the refresh argument is not read here. It returns early
        /// during initialization or when LoadDialog.JoinPlugin is true.
        /// </summary>
        internal override void UnregisterAddin(bool refresh)
        {
            //if in inialization mode
            if (isInitialization)
            {
                return;
            }

            if (LoadDialog.JoinPlugin)
            {
                return;
            }

            PdfStandardRectangle normalRectangleIntenal = LoadDialog;
            int rotation = Rotation;

            double width = normalRectangleIntenal.Width;
            double height = normalRectangleIntenal.Height;


            // For quarter-turn rotations the box is built in the unrotated frame, so a 100 by 50
            // rectangle at 90 gives a 50 by 100 appearance; the Matrix entry set below comes from
            // DisableAddin.
            switch (rotation)
            {
                case 90:
                case 270:
                case -90:
                case -270:
                    {
                        //rotate 90 deg, swith sizes.
                        double tmp = width;
                        width = height;
                        height = tmp;
                    }
                    break;
            }


            // A new appearance replaces the previous one on each rebuild, so nothing drawn into an
            // earlier stream is kept.
            NormalAppearance = new PdfAnnotationAppearance(width, height);
            NormalAppearance.Graphics.JoinPlugin();

            PdfCosArray matrixArray = DisableAddin();
            appearance.ContentStreamContainer[PdfNames.Matrix] = matrixArray;

            PdfCosDictionary resourcesDictionary = appearance.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
            if (resourcesDictionary == null)
            {
                resourcesDictionary = new PdfCosDictionary();
                appearance.ContentStreamContainer[PdfNames.Resources] = resourcesDictionary;
            }

            // ProcSet is overwritten on every rebuild with the same five names.
            PdfCosArray procSetArray = new PdfCosArray();
            procSetArray.Add(PdfNames.PDF);
            procSetArray.Add(PdfNames.Text);
            procSetArray.Add(PdfNames.ImageC);
            procSetArray.Add(PdfNames.ImageB);
            procSetArray.Add(PdfNames.ImageI);
            resourcesDictionary[PdfNames.ProcSet] = procSetArray;
            
            // An opacity strictly below 1 and not negative adds an ExtGState named GS with CA and
            // ca both set to it; "/GS gs" is written before any drawing, so border, fill and text
            // all use it.
            if (this.Opacity < 1d && Opacity >= 0d)
            {
                PdfCosDictionaryContainer extGStateDictionary = new PdfCosDictionaryContainer();
                extGStateDictionary[PdfNames.Type] = PdfNames.ExtGState;
                extGStateDictionary[PdfNames.CA] = new PdfCosNumber(this.Opacity);
                extGStateDictionary[PdfNames.ca] = new PdfCosNumber(this.Opacity);

                PdfCosDictionary resourceExtGStateDictionary = new PdfCosDictionary();
                resourceExtGStateDictionary["GS"] = extGStateDictionary;
                resourcesDictionary[PdfNames.ExtGState] = resourceExtGStateDictionary;
                
                
                appearance.Graphics.ProcessLine.InternalStream.DetachQueue("/GS gs\r\n");
            }


            // The border is drawn first, and its returned widths, ordered left, bottom, right,
            // top, become the insets for the next call.
            double[] resultedBorderWidtn = DrawBorder(appearance, false);
                            
            // With a 1-point border on a 100 by 50 box this passes (1, 1, 98, 48).
            appearance.Graphics.ProcessLine.InternalStream.TestAssistant(resultedBorderWidtn[0], resultedBorderWidtn[1], width - resultedBorderWidtn[0] - resultedBorderWidtn[2], height - resultedBorderWidtn[1] - resultedBorderWidtn[3], 0d);
            appearance.Graphics.ProcessLine.InternalStream.ReduceMenu();
            // The interior is drawn after the border, in the color from the C entry.
            PdfColor fillColor = InteriorColor;
            if (fillColor != null)
            {
                FillInterior(appearance, fillColor);
            }

            // Without a font the stream ends with border and fill only, and DR and DA are left as
            // they were.
            if (this.Font == null)
            {
                return;
            }

            PdfCosDictionary drDictionary = DetachDialog[PdfNames.DR] as PdfCosDictionary;
            if (drDictionary == null)
            {
                drDictionary = new PdfCosDictionary();
                DetachDialog[PdfNames.DR] = drDictionary;
            }
            PdfCosDictionary resourceFontDictionaryRoot = new PdfCosDictionary();
            // The DR font subdictionary is replaced as in UpdateDefaultAppearance, and DA is
            // rebuilt from Font and the color parsed from the current DA, so the color carries
            // over.
            drDictionary[PdfNames.Font] = resourceFontDictionaryRoot;
            resourceFontDictionaryRoot[this.Font.FormatConfig] = this.Font.CosFont;

            string daText = BuildDefaultAppearanceString(this.Font, TextColor);
            DetachDialog[PdfNames.DA] = new PdfCosString(daText);

            string daValue = this.Contents;
            // AppearanceFont takes precedence over Font for drawing only; DR and DA above still
            // name Font.
            PdfFont usedFont = appearanceFont;
            if (usedFont == null)
            {
                usedFont = this.Font;
                PdfTrueTypeFont trueTypeFont = usedFont as PdfTrueTypeFont;
                // The check on the contents runs only for a TrueType font that is not the Unicode
                // subclass; when it fails, the font from UnregisterXmlFile is drawn instead.
                if (trueTypeFont != null && !(trueTypeFont is PdfUnicodeTrueTypeFont) && !trueTypeFont.ResolveControl.ProcessMenu(daValue))
                {
                    // Embedded non-unicode font EncodingOptions.CustomEncoding must be set to PdfFontEncoding
                    // in order to properly display output on different machines.
                    // And application must call one of the following methods PdfTrueTypeFont.SetCustomEncoding or PdfOpenTypeFont.SetCustomEncoding 
                    // to properly set PdfFontEncoding.

                    // We cannot just throw new ArgumentException since without embedded fonts: (both custom and standart PdfStandardFont) 
                    // free text annotations may be used with fonts that don't support unicode.
                    usedFont = trueTypeFont.UnregisterXmlFile();
                }
            }

            // The chosen font is handed the text before layout.
            usedFont.ReduceMenu(daValue);

            DialogType textProvider = DialogType.ToggleForm(daValue, usedFont, textDirection);

            PdfCosDictionary resourceFontDictionary = resourcesDictionary[PdfNames.Font] as PdfCosDictionary;
            if (resourceFontDictionary == null)
            {
                resourceFontDictionary = new PdfCosDictionary();
                resourcesDictionary[PdfNames.Font] = resourceFontDictionary;
            }
            // Adds the drawing font to the stream's own resources without removing other entries,
            // so the name in the Tf operator written below resolves there.
            resourceFontDictionary[usedFont.FormatConfig] = usedFont.CosFont;

            // Text goes inside a /Tx marked-content block, with q and Q saving and restoring
            // graphics state around it; the DA-style string written next sets font and color for
            // the lines.
            appearance.Graphics.ProcessLine.InternalStream.DetachQueue("/Tx BMC\r\nq\r\n");
            string resourceGsState = BuildDefaultAppearanceString(usedFont, TextColor);
            appearance.Graphics.ProcessLine.InternalStream.DetachQueue(resourceGsState);


            appearance.Graphics.ProcessLine.InternalStream.DetachQueue("\r\n");

            double currentTextPosition = 0;
            // Line spacing factor: each line after the first moves down by font size times 1.2,
            // for example 14.4 for size 12.
            double lineStep = 1.2f;

            //default
            PdfStringLayoutOptions textOptions = new PdfStringLayoutOptions();
            // Lines are wrapped to the full appearance width, not to the area inside the border.
            textOptions.Width = width;
            textOptions.TextDirection = textDirection;

            PdfTextLineCollection lines = textProvider.ProcessLine(textOptions);


            //top
            currentTextPosition = height - usedFont.Size;
            // The first baseline sits one font size below the top, so height 50 and size 12 give
            // 38; a box shorter than the font is clamped to 1.
            if (currentTextPosition < 0)
            {
                currentTextPosition = 1;
            }
            // Td moves are relative to the previous line start, so the horizontal value written is
            // this line's x minus lastCurrentTextPosition.
            double lastOffsetx = resultedBorderWidtn[0] * 2;
            double lastCurrentTextPosition = 0;
            for (int i = 0; i < lines.Count; ++i)
            {
                if (textDirection == PdfTextDirection.LeftToRight)
                {
                    // Left-to-right lines start at twice the left border width but never below 2,
                    // so border 0 or 1 gives 2 and border 3 gives 6; after the first line the
                    // horizontal move is therefore 0.
                    lastOffsetx = Math.Max(resultedBorderWidtn[0] * 2, 2);
                }
                else
                {
                    // Right-to-left lines end 2 points inside the right border: width 100, right
                    // border 1 and a line ConnectActivity of 40 give 57.
                    lastOffsetx = width - (resultedBorderWidtn[2] + 2) - lines[i].ConnectActivity;
                }
                appearance.Graphics.ProcessLine.InternalStream.ExtractWindow(lastOffsetx - lastCurrentTextPosition, currentTextPosition);
                appearance.Graphics.ProcessLine.InternalStream.DetachQueue(" Td ");
                lines[i].BuildActivity(appearance.Graphics.ProcessLine.InternalStream, appearance.Graphics.PrintDockingPane, appearance.Graphics.ChangeNode, 0);
                lastCurrentTextPosition = lastOffsetx;
                // From the second line on the vertical move is this fixed negative step, relative
                // to the line before, not an absolute height.
                currentTextPosition = -usedFont.Size * lineStep;
            }

            // Closes the saved state and marked content opened above before the stream is
            // finalized.
            appearance.Graphics.ProcessLine.InternalStream.DetachQueue("Q\r\nEMC");
            appearance.Graphics.CompressAndClose();
        }

        // Draws the border and returns its widths on the left, bottom, right and top sides.
        private double[] DrawBorder(PdfAnnotationAppearance appearance, bool useBorder)
        {
            // Returns zero insets, and draws nothing, when the color is null or the width is 0.
            PdfColor borderColorLocal = BorderColor;
            double borderWidthLocal = BorderWidth;

            double left = 0;
            double bottom = 0;
            double right = 0;
            double top = 0;

            if (borderColorLocal != null && borderWidthLocal > 0)
            {

                double width = appearance.Width;
                double height = appearance.Height;

                // The path is inset by half the width so the stroke stays inside the box: width 2
                // on 100 by 50 gives corners (1, 1), (99, 1), (99, 49) and (1, 49).
                appearance.Graphics.ProcessLine.InternalStream.ViewMemory(borderWidthLocal / 2, borderWidthLocal / 2);
                appearance.Graphics.ProcessLine.InternalStream.DisposeXmlFile(width - borderWidthLocal / 2, borderWidthLocal / 2);
                appearance.Graphics.ProcessLine.InternalStream.DisposeXmlFile(width - borderWidthLocal / 2, height - borderWidthLocal / 2);
                appearance.Graphics.ProcessLine.InternalStream.DisposeXmlFile(borderWidthLocal / 2, height - borderWidthLocal / 2);

                appearance.Graphics.ProcessLine.InternalStream.QuoteNode();
                appearance.Graphics.ProcessLine.InternalStream.LoadImage(borderColorLocal.ColorSpace.BatchBuildTemplate);
                // The color components are placed in doubleBuffer, and the count returned is
                // passed on with them.
                int bcArrayRef = borderColorLocal.AllocateReference(doubleBuffer, 0);
                appearance.Graphics.ProcessLine.InternalStream.OpenStream(borderColorLocal.ColorSpace, doubleBuffer, 0, bcArrayRef);
                appearance.Graphics.ProcessLine.InternalStream.ToggleForm(borderWidthLocal);
                appearance.Graphics.ProcessLine.InternalStream.ToggleXmlFile();

                // The full width, not the half used for the path, is reported as the inset on each
                // side.
                left = borderWidthLocal;
                bottom = borderWidthLocal;
                right = borderWidthLocal;
                top = borderWidthLocal;
            }


            return new double[] { left, bottom, right, top };

        }

        /// <summary>
        /// Fills a rectangle covering the whole appearance, from (0, 0) to its width and height,
        /// with the given color.
        /// </summary>
        private void FillInterior(PdfAnnotationAppearance appearance, PdfColor color)
        {
            double width = appearance.Width;
            double height = appearance.Height;

            appearance.Graphics.ProcessLine.InternalStream.ViewMemory(0f, 0f);
            appearance.Graphics.ProcessLine.InternalStream.DisposeXmlFile(width, 0f);
            appearance.Graphics.ProcessLine.InternalStream.DisposeXmlFile(width, height);
            appearance.Graphics.ProcessLine.InternalStream.DisposeXmlFile(0, height);

            appearance.Graphics.ProcessLine.InternalStream.QuoteNode();
            appearance.Graphics.ProcessLine.InternalStream.CheckDatabase(color.ColorSpace.BatchBuildTemplate);
            int fillColorRef = color.AllocateReference(doubleBuffer, 0);
            appearance.Graphics.ProcessLine.InternalStream.QuoteImage(color.ColorSpace, doubleBuffer, 0, fillColorRef);
            appearance.Graphics.ProcessLine.InternalStream.RegisterCondition();
        }

        #region XFDF

        /// <summary>
        /// Writes the XFDF start element.
        /// </summary>
        /// <param name="xtw">The XTW.</param>
        protected override bool WriteXFDFStartElement(XmlWriter xtw)
        {
            // Returning true reports that a start element was written.
            xtw.WriteStartElement("freetext");

            return true;
        }

        /// <summary>
        /// Writes the XFDF attributes.
        /// </summary>
        /// <param name="xtw">The XTW.</param>
        protected override void WriteXFDFAttributes(XmlWriter xtw)
        {
            base.WriteXFDFAttributes(xtw);


            PdfColor fillColor = InteriorColor;
            if (fillColor != null)
            {
                // The interior color is written converted to RGB whatever its own color space, so
                // a gray or CMYK color reads back as RGB.
                xtw.WriteAttributeString("color", fillColor.ToRgbColor().EnableMemory());
            }

            // The width is written even with no BS dictionary, and then it is the getter's default
            // of 1.
            xtw.WriteAttributeString("width", string.Format(CultureInfo.InvariantCulture, "{0}", this.BorderWidth));
            // Rotation is formatted with the current culture.
            xtw.WriteAttributeString("rotation", this.Rotation.ToString());
        }

        protected override void WriteXFDFChildNodes(XmlWriter xtw, int pageNumber)
        {
            base.WriteXFDFChildNodes(xtw, pageNumber);

            // Both elements are written even when the entries are missing, as empty strings.
            xtw.WriteStartElement("defaultappearance");
            string defaultAppearance = DetachDialog.GetKeyValueAsString(PdfNames.DA, "");
            xtw.WriteString(defaultAppearance);
            xtw.WriteEndElement();

            xtw.WriteStartElement("defaultstyle");
            string defaultStyle = DetachDialog.GetKeyValueAsString(PdfNames.DS, "");
            xtw.WriteString(defaultStyle);
            xtw.WriteEndElement();
        }


        internal override void InsertDatabase(XmlNode node, XmlNameCache xmlNameCache)
        {
            base.InsertDatabase(node, xmlNameCache);

            string colorValue;
            // Each attribute goes through its property setter, so each one present triggers a
            // rebuild.
            if (node.Attributes.TryGetValue(xmlNameCache.GetName("color"), out colorValue))
            {
                this.InteriorColor = PdfRgbColor.CloseResource(colorValue);
            }

            string widthValue;
            if (node.Attributes.TryGetValue(xmlNameCache.GetName("width"), out widthValue))
            {
                double result;
                // An unparsable width becomes 0, which turns the border off; a negative number
                // makes the setter throw.
                double.TryParse(widthValue, NumberStyles.Float, CultureInfo.InvariantCulture, out result);
                this.BorderWidth = result;
            }

            string rotationValue;
            if (node.Attributes.TryGetValue(xmlNameCache.GetName("rotation"), out rotationValue))
            {
                int rotationRes;
                // An unparsable rotation becomes 0.
                int.TryParse(rotationValue, NumberStyles.Float, CultureInfo.InvariantCulture, out rotationRes);
                this.Rotation = rotationRes;
            }

            for (int i = 0; i < node.ChildNodes.Count; ++i)
            {
                // DA and DS are stored straight into the dictionary, with no rebuild and without
                // rereading Font; with repeated elements the last one wins.
                if (node.ChildNodes[i].Name.Value == "defaultappearance")
                {
                    DetachDialog[PdfNames.DA] = new PdfCosString(node.ChildNodes[i].Content);
                }
                if (node.ChildNodes[i].Name.Value == "defaultstyle")
                {
                    DetachDialog[PdfNames.DS] = new PdfCosString(node.ChildNodes[i].Content);
                }
            }
            
        }

        #endregion
    }
}
