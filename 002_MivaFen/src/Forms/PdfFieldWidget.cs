/*
 * Exposes a form widget annotation as typed properties stored in its COS dictionary: colors and
 * rotation in /MK, border width and style in /BS, font and text color as a /DA string with the
 * font in /DR, visibility in /F, and focus and blur actions in /AA. Most setters write their entry
 * and then call GenerateAppearance, so the drawn appearance follows each change. Getters read the
 * dictionary back and fall back to defaults when an entry is missing. CreateBackgroundAppearance
 * and AddBorder are virtual drawing steps that paint the background and border into an appearance
 * stream; AddBorder returns the insets left for content. ZOrder reorders the widget among the
 * widgets on its page, and Flatten merges it into the page and detaches it from its field.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using MivaFen.Actions;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.LogicalStructure;
using MivaFen.NetCore;

namespace MivaFen.Forms {
    /// <summary>
    /// Represents a field widget annotation, the graphical representation of a form field on a page.
    /// </summary>
    public class PdfFieldWidget : PdfAnnotation {

        /// <summary>
        /// Owning field, set by PdfFieldWidgetCollection when the widget is inserted and cleared
        /// when it is removed.
        /// </summary>
        private PdfField field;
        /// <summary>
        /// Cached /AA /Fo action. LoadAdditionalActions fills it from an existing dictionary and
        /// the Focus setter updates it.
        /// </summary>
        private PdfAction focus;
        private PdfAction blur;
        /// <summary>
        /// Font named in /DA. It is written by the Font setter and rebuilt from /DA and /DR by
        /// GetExistingAppearance.
        /// </summary>
        private PdfFont font;
        protected PdfFont appearanceFont;

        /// <summary>
        /// A new widget starts with /Subtype /Widget and a /BS dictionary whose /W is 1, which
        /// matches the BorderWidth default.
        /// </summary>
        internal PdfFieldWidget() {
            CosAnnotation[PdfNames.Subtype] = PdfNames.Widget;
            PdfCosDictionary borderStyle = new PdfCosDictionary();
            borderStyle[PdfNames.S] = PdfNames.S;
            borderStyle[PdfNames.W] = new PdfCosNumber(1);
            CosAnnotation[PdfNames.BS] = borderStyle;
            annotationType = PdfAnnotationType.Widget;
        }

        /// <summary>
        /// Wraps an existing widget dictionary and loads its /Fo and /Bl actions right away, so
        /// Focus and Blur return them without further setup.
        /// </summary>
        internal PdfFieldWidget(PdfCosDictionary dictionary)
            : base(dictionary) {
            annotationType = PdfAnnotationType.Widget;
            LoadAdditionalActions();
        }

        internal override PdfStandardRectangle StandardRectangle {
            get { return base.StandardRectangle; }
            // A new rectangle changes the appearance size, so the appearance is rebuilt.
            set { base.StandardRectangle = value; GenerateAppearance(); }
        }

        /// <summary>
        /// Gets the field this widget belongs to.
        /// </summary>
        /// <value>The field.</value>
        public PdfField Field {
            get { return field; }
            internal set { field = value; }
        }

        /// <summary>
        /// Gets or sets the action executed when the widget receives the focus.
        /// </summary>
        /// <value>The focus action.</value>
        public PdfAction Focus {
            get { return focus; }
            set {
                focus = value;
                // Writes the action under /AA /Fo so the stored dictionary matches the cached
                // field.
                SetAdditionalAction("/Fo", focus);
            }
        }

        /// <summary>
        /// Gets or sets the action executed when the widget loses the focus.
        /// </summary>
        /// <value>The blur action.</value>
        public PdfAction Blur {
            get { return blur; }
            set {
                blur = value;
                SetAdditionalAction("/Bl", blur);
            }
        }

        /// <summary>
        /// Gets or sets the border color.
        /// </summary>
        /// <value>The border color.</value>
        public PdfColor BorderColor {
            get {
                PdfColor borderColor = null;
                // /BC is read from the /MK appearance-characteristics dictionary. The result is
                // null when /MK, /BC or a supported component count is missing.
                PdfCosDictionary appearanceCharacterstics = CosAnnotation[PdfNames.MK] as PdfCosDictionary;
                if (appearanceCharacterstics != null) {
                    PdfCosArray borderColorArray = appearanceCharacterstics.GetKeyValueAsArray("/BC", null);
                    if (borderColorArray != null) {
                        double[] borderColorDoubles = borderColorArray.ToDoubleArray();
                        // The component count selects the color space: 1 is gray, 3 is RGB and 4
                        // is CMYK. Any other length, including an empty array, leaves the result
                        // null.
                        switch (borderColorDoubles.Length) {
                            case 1:
                                borderColor = new PdfGrayColor(borderColorDoubles[0]);
                                break;
                            case 3:
                                // RGB components in 0..1 are scaled to bytes with rounding, so 0.5
                                // becomes (byte)128.0, which is 128, and 1 becomes (byte)255.5,
                                // which is 255.
                                borderColor = new PdfRgbColor((byte) ((borderColorDoubles[0]*255) + 0.5), (byte) ((borderColorDoubles[1]*255) + 0.5), (byte) ((borderColorDoubles[2]*255) + 0.5));
                                break;
                            case 4:
                                borderColor = new PdfCmykColor(borderColorDoubles[0], borderColorDoubles[1], borderColorDoubles[2], borderColorDoubles[3]);
                                break;
                        }
                    }
                }
                return borderColor;
            }
            set {
                if (value != null) {
                    // Only gray, RGB and CMYK can be expressed as a /BC array, so other color
                    // spaces are rejected before anything is written.
                    if ((value.ColorSpace.Type != PdfColorSpaceType.Gray) && 
                        (value.ColorSpace.Type != PdfColorSpaceType.Rgb) && 
                        (value.ColorSpace.Type != PdfColorSpaceType.Cmyk)) {
                        throw new ArgumentOutOfRangeException("BorderColor", "BorderColor must be Gray, RGB or CMYK.");
                    }
                    PdfCosDictionary appearanceCharacteristics = CosAnnotation[PdfNames.MK] as PdfCosDictionary;
                    if (appearanceCharacteristics == null) {
                        appearanceCharacteristics = new PdfCosDictionary();
                        CosAnnotation[PdfNames.MK] = appearanceCharacteristics;
                    }
                    // The color's components are written as the /BC array, and the getter maps
                    // their count back to a color space.
                    PdfCosArray borderColorArray = new PdfCosArray(value.Components);
                    appearanceCharacteristics[PdfNames.BC] = borderColorArray;
                }
                else {
                    // A null value deletes /BC. If that leaves /MK empty, /MK itself is removed so
                    // no empty dictionary stays behind.
                    PdfCosDictionary appearanceCharacteristics = CosAnnotation[PdfNames.MK] as PdfCosDictionary;
                    if (appearanceCharacteristics != null) {
                        appearanceCharacteristics[PdfNames.BC] = null;
                        if (appearanceCharacteristics.Count == 0) {
                            CosAnnotation[PdfNames.MK] = null;
                        }
                    }
                }
                // The appearance is regenerated for both set and clear, even when the value did
                // not change.
                GenerateAppearance();
            }
        }

        /// <summary>
        /// Gets or sets the border width.
        /// </summary>
        /// <value>The width.</value>
        public double BorderWidth {
            get {
                // When /BS or its /W entry is absent, the width is 1.
                double borderWidth = 1;
                PdfCosDictionary borderStyle = CosAnnotation[PdfNames.BS] as PdfCosDictionary;
                if (borderStyle != null) {
                    borderWidth = borderStyle.GetKeyValueAsNumber("/W", 1);
                }
                return borderWidth;
            }
            set {
                // Zero is allowed and makes AddBorder draw no border. Only negative widths throw.
                if (value < 0) {
                    throw new ArgumentOutOfRangeException("BorderWidth");
                }
                // An unchanged width leaves the dictionary alone and skips regenerating the
                // appearance.
                if (value != BorderWidth) {
                    PdfCosDictionary borderStyle = CosAnnotation[PdfNames.BS] as PdfCosDictionary;
                    if (borderStyle == null) {
                        borderStyle = new PdfCosDictionary();
                        CosAnnotation[PdfNames.BS] = borderStyle;
                        borderStyle[PdfNames.S] = PdfNames.S;
                    }
                    borderStyle[PdfNames.W] = new PdfCosNumber(value);
                    GenerateAppearance();
                }
            }
        }

        /// <summary>
        /// Gets or sets the border style (/BS /S); Solid when the widget has none.
        /// </summary>
        public PdfAnnotationBorderStyle BorderStyle {
            get {
                PdfAnnotationBorder border = AnnotationBorder;
                // With no border object, Solid is reported.
                return border != null ? border.Style : PdfAnnotationBorderStyle.Solid;
            }
            set {
                // Starts from the existing border so the dash pattern and other settings are kept,
                // then assigns it back so the change is stored.
                PdfAnnotationBorder border = AnnotationBorder ?? new PdfAnnotationBorder();
                border.Style = value;
                AnnotationBorder = border;
            }
        }

        /// <summary>
        /// Gets or sets the border dash pattern (/BS /D); null when the widget has none.
        /// </summary>
        public double[] BorderDashPattern {
            get {
                PdfAnnotationBorder border = AnnotationBorder;
                return border != null ? border.DashPattern : null;
            }
            set {
                // The existing border is reused in the same way as in BorderStyle, so only the
                // dash pattern changes.
                PdfAnnotationBorder border = AnnotationBorder ?? new PdfAnnotationBorder();
                border.DashPattern = value;
                AnnotationBorder = border;
            }
        }

        /// <summary>
        /// Gets or sets the background color.
        /// </summary>
        /// <value>The background color.</value>
        public PdfColor BackgroundColor {
            get {
                PdfColor backgroundColor = null;
                PdfCosDictionary appearanceCharacterstics = CosAnnotation[PdfNames.MK] as PdfCosDictionary;
                if (appearanceCharacterstics != null) {
                    PdfCosArray backgroundColorArray = appearanceCharacterstics.GetKeyValueAsArray("/BG", null);
                    if (backgroundColorArray != null) {
                        double[] backgroundColorDoubles = backgroundColorArray.ToDoubleArray();

                        switch (backgroundColorDoubles.Length) {
                            case 1:
                                backgroundColor = new PdfGrayColor(backgroundColorDoubles[0]);
                                break;
                            case 3:
                                backgroundColor = new PdfRgbColor((byte)((backgroundColorDoubles[0] * 255) + 0.5), (byte)((backgroundColorDoubles[1] * 255) + 0.5), (byte)((backgroundColorDoubles[2] * 255) + 0.5));
                                break;
                            case 4:
                                backgroundColor = new PdfCmykColor(backgroundColorDoubles[0], backgroundColorDoubles[1], backgroundColorDoubles[2], backgroundColorDoubles[3]);
                                break;
                        }
                    }
                }
                return backgroundColor;
            }
            set {
                if (value != null) {
                    if ((value.ColorSpace.Type != PdfColorSpaceType.Gray) && 
                        (value.ColorSpace.Type != PdfColorSpaceType.Rgb) && 
                        (value.ColorSpace.Type != PdfColorSpaceType.Cmyk)) {
                        throw new ArgumentOutOfRangeException("BackgroundColor", "BackgroundColor must be Gray, RGB or CMYK.");
                    }
                    PdfCosDictionary appearanceCharacteristics = CosAnnotation[PdfNames.MK] as PdfCosDictionary;
                    if (appearanceCharacteristics == null) {
                        appearanceCharacteristics = new PdfCosDictionary();
                        CosAnnotation[PdfNames.MK] = appearanceCharacteristics;
                    }
                    PdfCosArray backgroundColorArray = new PdfCosArray(value.Components);
                    appearanceCharacteristics[PdfNames.BG] = backgroundColorArray;
                }
                else {
                    PdfCosDictionary appearanceCharacteristics = CosAnnotation[PdfNames.MK] as PdfCosDictionary;
                    if (appearanceCharacteristics != null) {
                        appearanceCharacteristics[PdfNames.BG] = null;
                        if (appearanceCharacteristics.Count == 0) {
                            CosAnnotation[PdfNames.MK] = null;
                        }
                    }
                }
                GenerateAppearance();
            }
        }

        /// <summary>
        /// Gets or sets the text color.
        /// </summary>
        /// <value>The text color.</value>
        public PdfColor TextColor {
            get {
                PdfColor textColor = null;
                // The text color is taken from the last color operator in the /DA string. For
                // example, "N 12 Tf 0 0 1 rg" splits into seven tokens; "rg" at index 6 yields
                // b=1, g=0, r=0, which gives RGB (0,0,255).
                string DAContent = FormFieldHelper.GetDefaultAppearance(CosAnnotation);
                if (DAContent != "") {
                    // Unlike GetExistingAppearance, this split also breaks on CR and LF, so /DA
                    // strings spread over several lines still tokenize.
                    string[] operands = DAContent.Split(new char[] {' ', '\r', '\n'}, StringSplitOptions.RemoveEmptyEntries);
                    // The scan runs backwards so the color set last in /DA wins, and it stops at
                    // the first operator that produces a color.
                    for (int i = operands.Length - 1; i >= 0; i--) {
                        string op = operands[i];
                        switch (op) {
                            case "g":
                                // "g" takes one gray operand, "rg" takes three operands in r g b
                                // order and "k" takes four in c m y k order. Each operand is read
                                // from the tokens before the operator using the invariant culture.
                                textColor = new PdfGrayColor(double.Parse(operands[i - 1], NumberStyles.Float, CultureInfo.InvariantCulture));
                                break;
                            case "rg":
                                double b = double.Parse(operands[i - 1], NumberStyles.Float, CultureInfo.InvariantCulture);
                                double g = double.Parse(operands[i - 2], NumberStyles.Float, CultureInfo.InvariantCulture);
                                textColor = new PdfRgbColor((byte) ((double.Parse(operands[i - 3], NumberStyles.Float, CultureInfo.InvariantCulture)*255) + 0.5), (byte) ((g*255) + 0.5), (byte) ((b*255) + 0.5));
                                break;
                            case "k":
                                double y = double.Parse(operands[i - 1], NumberStyles.Float, CultureInfo.InvariantCulture);
                                double m = double.Parse(operands[i - 2], NumberStyles.Float, CultureInfo.InvariantCulture);
                                double c = double.Parse(operands[i - 3], NumberStyles.Float, CultureInfo.InvariantCulture);
                                textColor = new PdfCmykColor(double.Parse(operands[i - 4], NumberStyles.Float, CultureInfo.InvariantCulture), c, m, y);
                                break;
                            case "sc":
                                List<double> colorOperands = new List<double>();
                                // For "sc" the component count is not fixed. Preceding numeric
                                // tokens are collected until a non-number is reached. For example,
                                // "N 12 Tf 0.2 0.4 0.6 sc" stops at "Tf" and collects three
                                // values, which makes an RGB color.
                                for (int j = i - 1; j >= 0; j--) {
                                    double colorComponent = 0;
                                    if (!double.TryParse(operands[j], NumberStyles.Float, CultureInfo.InvariantCulture, out colorComponent)) {
                                        break;
                                    }
                                    colorOperands.Insert(0, colorComponent);
                                }
                                switch (colorOperands.Count) {
                                    case 1:
                                        textColor = new PdfGrayColor(colorOperands[0]);
                                        break;
                                    case 3:
                                        textColor = new PdfRgbColor((byte) ((colorOperands[0]*255) + 0.5), (byte) ((colorOperands[1]*255) + 0.5), (byte) ((colorOperands[2]*255) + 0.5));
                                        break;
                                    case 4:
                                        textColor = new PdfCmykColor(colorOperands[0], colorOperands[1], colorOperands[2], colorOperands[3]);
                                        break;
                                }
                                break;
                        }
                        // A color operator that produced nothing, such as "sc" with two operands,
                        // does not stop the scan, and earlier operators are tried.
                        if (textColor != null) {
                            break;
                        }
                    }
                }
                return textColor;
            }
            set {
                if (value != null) {
                    if ((value.ColorSpace.Type != PdfColorSpaceType.Gray) &&
                        (value.ColorSpace.Type != PdfColorSpaceType.Rgb) &&
                        (value.ColorSpace.Type != PdfColorSpaceType.Cmyk)) {
                        throw new ArgumentOutOfRangeException("TextColor", "TextColor must be Gray, RGB or CMYK.");
                    }
                }
                // The whole /DA string and /DR are rewritten from the cached font and the new
                // color. A null color leaves /DA with no color operator.
                SetDAContent(font, value);
                GenerateAppearance();
            }
        }

        /// <summary>
        /// Gets or sets the rotation.
        /// </summary>
        /// <value>The rotation.</value>
        public override int Rotation {
            get {
                int rotation = 0;
                // Rotation comes from /MK /R, not from the base annotation. It defaults to 0.
                PdfCosDictionary appearanceCharacterstics = CosAnnotation[PdfNames.MK] as PdfCosDictionary;
                if (appearanceCharacterstics != null) {
                    rotation = appearanceCharacterstics.GetKeyValueAsInteger("/R", 0);
                }
                return rotation;
            }
            set {
                // Only the four quarter turns are accepted.
                if ((value != 0) && (value != 90) && (value != 180) && (value != 270)) {
                    throw new ArgumentOutOfRangeException("Rotation");
                }
                // The /MK dictionary is created and the appearance regenerated only when the
                // rotation actually changes.
                if (value != Rotation) {
                    PdfCosDictionary appearanceCharacterstics = CosAnnotation[PdfNames.MK] as PdfCosDictionary;
                    if (appearanceCharacterstics == null) {
                        appearanceCharacterstics = new PdfCosDictionary();
                        CosAnnotation[PdfNames.MK] = appearanceCharacterstics;
                    }
                    appearanceCharacterstics[PdfNames.R] = new PdfCosNumber(value);
                    GenerateAppearance();
                }
            }
        }

        /// <summary>
        /// Gets or sets the font.
        /// </summary>
        /// <value>The font.</value>
        public PdfFont Font {
            get { return font; }
            set {
                // A TrueType font assigned here has Subset turned off before it is referenced
                // in /DA and /DR.
                font = value;
                PdfTrueTypeFont ttf = font as PdfTrueTypeFont;
                if (ttf != null) {
                    ttf.Subset = false;
                }
                // TextColor is read from the current /DA before SetDAContent rewrites it, so
                // changing the font keeps the existing text color.
                SetDAContent(font, TextColor);
                GenerateAppearance();
            }
        }

        /// <summary>
        /// Gets or sets the font of the automatically generated appearance.
        /// </summary>
        /// <value>The appearance font.</value>
        public PdfFont AppearanceFont {
            get { return appearanceFont; }
            // Unlike Font, this setter writes nothing to the dictionary and does not regenerate
            // the appearance.
            set { appearanceFont = value; }
        }

        /// <summary>
        /// Gets or sets the visibility of the widget.
        /// </summary>
        /// <value>The visibility.</value>
        public PdfFieldWidgetVisibility Visibility {
            get {
                PdfFieldWidgetVisibility visibility = PdfFieldWidgetVisibility.Visible;
                // The flags are checked in order of priority: Hidden first, then NoView, then
                // Print. A visible widget without the Print flag maps to VisibleNonPrintable.
                switch (Hidden ? 0 : (NoView ? 1 : (Print ? 3 : 2))) {
                    case 3:
                        visibility = PdfFieldWidgetVisibility.Visible;
                        break;
                    case 2:
                        visibility = PdfFieldWidgetVisibility.VisibleNonPrintable;
                        break;
                    case 1:
                        visibility = PdfFieldWidgetVisibility.HiddenPrintable;
                        break;
                    case 0:
                        visibility = PdfFieldWidgetVisibility.Hidden;
                        break;
                }
                return visibility;
            }
            set {
                // The enum's integer value replaces the whole /F entry, so any other annotation
                // flags that were set are overwritten.
                CosAnnotation[PdfNames.F] = new PdfCosNumber((int) value);
            }
        }

        /// <summary>
        /// Zero-based position of this widget among the widget annotations on its page; other
        /// annotation types are not counted. For example, with [Link, Widget A, Text, this] the
        /// count moves from -1 to 0 at A and to 1 here. Without a page it is -1.
        /// </summary>
        internal int ZOrder {
            get {
                int zOrder = -1;
                if (page != null) {
                    for (int i = 0; i < page.Annotations.Count; i++) {
                        if (page.Annotations[i].Type == PdfAnnotationType.Widget) {
                            zOrder++;
                        }
                        if (page.Annotations[i] == this) {
                            break;
                        }
                    }
                }
                return zOrder;
            }
            set {
                // Negative targets are clamped to 0, which moves the widget in front of every
                // other widget on the page.
                if (value < 0) {
                    value = 0;
                }
                int oldZOrder = ZOrder;
                if (oldZOrder != value) {
                    if (page != null) {
                        // delta is the number of widgets still to pass, and step counts every
                        // annotation passed, so other annotation types are skipped over without
                        // affecting the widget order.
                        int delta = value - oldZOrder;
                        int step = 0;
                        int indexInPage = page.Annotations.IndexOf(this);

                        if (delta < 0) //move to a lower index
                        {
                            // Moving down: in the example above, a target of 0 gives delta=-1. The
                            // Text annotation makes step -1, then Widget A makes step -2 and delta
                            // 0, so the widget moves two places and lands before A.
                            for (int i = indexInPage - 1; i >= 0; i--) {
                                step--;
                                if (page.Annotations[i].Type == PdfAnnotationType.Widget) {
                                    delta++;
                                }
                                if (delta == 0) {
                                    break;
                                }
                            }
                        }
                        else //move to an higher index
                        {
                            // Moving up stops after the required number of widgets have been
                            // passed. A target beyond the last widget lets the walk run to the end
                            // of the list.
                            for (int i = indexInPage + 1; i < page.Annotations.Count; i++) {
                                step++;
                                if (page.Annotations[i].Type == PdfAnnotationType.Widget) {
                                    delta--;
                                }
                                if (delta == 0) {
                                    break;
                                }
                            }
                        }
                        // The list is shifted by the number of annotations walked, not by the
                        // number of widgets.
                        page.Annotations.MoveAnnotation(this, step);
                    }
                }
            }
        }

        /// <summary>
        /// Flattens the annotation on it's associated page.
        /// </summary>
        /// <param name="structureElement">The structure element to associate with the annotation if it is tagged.</param>
        public override void Flatten(PdfStructureElement structureElement) {
            // The page is captured before base.Flatten and written back to the field afterwards,
            // so the removal below still runs while the widget refers to its page. It is cleared
            // once that is done.
            PdfPage originalPage = Page;
            base.Flatten(structureElement);
            page = originalPage;
            // When this is the field's only widget, the whole field leaves the page's field list.
            // Otherwise only this widget is taken out of the field's collection, whose RemoveItem
            // unlinks /Kids, /Parent and the page annotation.
            if (Field.Widgets.Count == 1) {
                originalPage.Fields.Remove(Field);
            }
            else {
                bool removed = Field.Widgets.Remove(this);
            }
            page = null;
        }

        /// <summary>
        /// Rebuilds the cached font from the existing /DA. The token two places before "Tf" is the
        /// font name and the token one place before is the size. For example, "N 12 Tf 0 g" gives
        /// name N and size 12.
        /// </summary>
        internal override void GetExistingAppearance() {
            base.GetExistingAppearance();
            string fontName = "";
            double fontSize = 0D;
            string daContent = FormFieldHelper.GetDefaultAppearance(CosAnnotation);
            if (daContent != "") {
                string[] operands = daContent.Split(new char[] {' '}, StringSplitOptions.RemoveEmptyEntries);
                // The loop does not stop at a match. With several Tf operators, the earliest one
                // in the string is assigned last and wins.
                for (int i = operands.Length - 1; i >= 0; i--) {
                    if (operands[i] == "Tf") {
                        if (i - 2 >= 0) {
                            fontName = operands[i - 2];
                        }
                        bool b = double.TryParse(operands[i - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out fontSize);
                    }
                }
            }
            if (fontName != "") {
                // The name from /DA is looked up as a font dictionary. If the lookup or the load
                // fails, the font stays as it was.
                PdfCosDictionary fontDictionary = FormFieldHelper.FindFontDictionary(CosAnnotation, fontName);
                if (fontDictionary != null) {
                    font = PdfFont.LoadFont(fontDictionary);
                    if (font != null) {
                        font.Size = fontSize;
                    }
                }
            }
        }

        /// <summary>
        /// Runs from the loading constructor after the base class has read its own /AA entries, and
        /// fills the focus and blur fields.
        /// </summary>
        internal override void LoadAdditionalActions() {
            base.LoadAdditionalActions();
            PdfCosDictionary additionalActions = CosAnnotation[PdfNames.AA] as PdfCosDictionary;
            if (additionalActions != null) {
                InitAdditionalAction(additionalActions, "/Fo", ref focus);
                InitAdditionalAction(additionalActions, "/Bl", ref blur);
            }
        }

        /// <summary>
        /// Builds the /DA text with the font part first and the color part second, each followed by
        /// a space. A font with TrimmedBaseFont N and size 12 plus RGB (1,0,0) gives "N 12 Tf 1 0 0
        /// rg ". Numbers are written with at most six decimals using the invariant culture.
        /// </summary>
        internal virtual string CreateDAContent(PdfFont f, PdfColor color) {
            string fContent = "";
            if (f != null) {
                fContent = string.Format(CultureInfo.InvariantCulture, "{0} {1:0.######} Tf ", f.TrimmedBaseFont, f.Size);
            }
            string cContent = "";
            if (color != null) {
                // The component count reported through doubleBuffer selects the operator: 1 gives
                // g, 3 gives rg and 4 gives k. Any other count writes no color. With no font and
                // no color the result is an empty string.
                switch (color.GetComponents(doubleBuffer, 0)) {
                    case 1:
                        cContent = string.Format(CultureInfo.InvariantCulture, "{0:0.######} g ", doubleBuffer[0]);
                        break;
                    case 3:
                        cContent = string.Format(CultureInfo.InvariantCulture, "{0:0.######} {1:0.######} {2:0.######} rg ", doubleBuffer[0], doubleBuffer[1], doubleBuffer[2]);
                        break;
                    case 4:
                        cContent = string.Format(CultureInfo.InvariantCulture, "{0:0.######} {1:0.######} {2:0.######} {3:0.######} k ", doubleBuffer[0], doubleBuffer[1], doubleBuffer[2], doubleBuffer[3]);
                        break;
                }
            }
            return fContent + cContent;
        }

        internal void SetDAContent(PdfFont font, PdfColor color) {
            string content = CreateDAContent(font, color);
            // /DA is always replaced, even with an empty string when both arguments are null.
            CosAnnotation[PdfNames.DA] = new PdfCosString(content);
            if (font != null) {
                PdfCosDictionary defaultResources = CosAnnotation[PdfNames.DR] as PdfCosDictionary;
                if (defaultResources == null) {
                    defaultResources = new PdfCosDictionary();
                    CosAnnotation[PdfNames.DR] = defaultResources;
                }
                // /DR /Font is replaced by a new dictionary holding only this font, keyed by the
                // same TrimmedBaseFont name that /DA uses, so fonts registered earlier are no
                // longer listed.
                PdfCosDictionary fonts = new PdfCosDictionary();
                fonts[font.TrimmedBaseFont] = font.FontDictionary;
                defaultResources[PdfNames.Font] = fonts;
            }
        }

        /// <summary>
        /// Fills the whole appearance box from (0,0) to (width,height) with the background color
        /// before anything else is drawn. Without a background color the stream is left unchanged.
        /// </summary>
        internal virtual void CreateBackgroundAppearance(PdfAnnotationAppearance appearance) {
            PdfColor backgroundColor = BackgroundColor;
            if (backgroundColor != null) {
                double w = appearance.Width;
                double h = appearance.Height;
                
                ContentOperatorWriter.MoveTo(appearance.Graphics.ContentStream.InternalStream, 0, 0);
                ContentOperatorWriter.LineTo(appearance.Graphics.ContentStream.InternalStream, w, 0);
                ContentOperatorWriter.LineTo(appearance.Graphics.ContentStream.InternalStream, w, h);
                ContentOperatorWriter.LineTo(appearance.Graphics.ContentStream.InternalStream, 0, h);
                ContentOperatorWriter.ClosePath(appearance.Graphics.ContentStream.InternalStream);

                // The color space is selected before the components are written, because the fill
                // color operands are interpreted in the current fill color space.
                ContentOperatorWriter.SetFillColorSpace(appearance.Graphics.ContentStream.InternalStream, backgroundColor.ColorSpace.Name);
                int count = backgroundColor.GetComponents(doubleBuffer, 0);
                ContentOperatorWriter.SetFillColor(appearance.Graphics.ContentStream.InternalStream, backgroundColor.ColorSpace, doubleBuffer, 0, count);
                ContentOperatorWriter.Fill(appearance.Graphics.ContentStream.InternalStream);
            }
        }

        /// <summary>
        /// Strokes the border and returns the insets [left, bottom, right, top] that content should
        /// keep free. The insets are all zero when there is no border color or the width is 0.
        /// </summary>
        internal virtual double[] AddBorder(PdfAnnotationAppearance appearance, bool forceDraw) {
            PdfColor borderColor = BorderColor;
            double borderWidth = BorderWidth;
            double left = 0;
            double bottom = 0;
            double right = 0;
            double top = 0;

            if (borderColor != null) {
                if (borderWidth > 0) {
                    double w = appearance.Width;
                    double h = appearance.Height;

                    // The stroke path is inset by half the line width so the whole stroke stays
                    // inside the box. For example, with w=100, h=20 and width 2, the rectangle
                    // runs from (1,1) to (99,19).
                    ContentOperatorWriter.MoveTo(appearance.Graphics.ContentStream.InternalStream, borderWidth/2, borderWidth/2);
                    ContentOperatorWriter.LineTo(appearance.Graphics.ContentStream.InternalStream, w - (borderWidth/2), borderWidth/2);
                    ContentOperatorWriter.LineTo(appearance.Graphics.ContentStream.InternalStream, w - (borderWidth/2), h - (borderWidth/2));
                    ContentOperatorWriter.LineTo(appearance.Graphics.ContentStream.InternalStream, borderWidth/2, h - (borderWidth/2));
                    ContentOperatorWriter.ClosePath(appearance.Graphics.ContentStream.InternalStream);

                    ContentOperatorWriter.SetStrokeColorSpace(appearance.Graphics.ContentStream.InternalStream, borderColor.ColorSpace.Name);
                    int count = borderColor.GetComponents(doubleBuffer, 0);
                    ContentOperatorWriter.SetStrokeColor(appearance.Graphics.ContentStream.InternalStream, borderColor.ColorSpace, doubleBuffer, 0, count);
                    ContentOperatorWriter.SetLineWidth(appearance.Graphics.ContentStream.InternalStream, borderWidth);
                    ContentOperatorWriter.Stroke(appearance.Graphics.ContentStream.InternalStream);

                    // Each side reserves the full border width, because the stroke covers from the
                    // edge to one full width inside it.
                    left = top = right = bottom = borderWidth;
                }
            }
            return new double[] {left, bottom, right, top};
        }
    }
}
