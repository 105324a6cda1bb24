/*
 * Models a form field's widget annotation: it reads and writes the widget's dictionary entries for
 * border (BS), appearance characteristics (MK) and default appearance (DA/DR), and exposes them as
 * typed properties. Most setters edit the dictionary and then call UpdateAppearance(true), so the
 * visible appearance is rebuilt after each style change. Text color and font both come from one DA
 * string: the getters parse its operators, and the setters rebuild the whole string through
 * BuildDefaultAppearance. When a widget is loaded from an existing dictionary, the font and the
 * focus/blur actions are read once at construction. DrawBackground and DrawBorder are the drawing
 * steps that appearance builders call; DrawBorder returns the insets that are left for the
 * content.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using MivaFen.Actions;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Internal;
using MivaFen.LogicalStructure;

namespace MivaFen.Forms
{
    /// <summary>
    /// Represents an annotation that represents the appearance of field.
    /// </summary>
    public class PdfFieldWidget : PdfAnnotation
    {
        /// <summary>
        /// Owning field; Flatten uses it to detach this widget, either by removing the whole field
        /// from the page when this is its single widget or by removing only this widget.
        /// </summary>
        protected PdfField field;

        /// <summary>
        /// Cached focus and blur actions, filled from the AA dictionary on load and replaced by the
        /// Focus and Blur setters.
        /// </summary>
        PdfAction _focus;
        PdfAction _blur;

        /// <summary>
        /// Font parsed from or written to the DA string, with its Size taken from the Tf operand;
        /// null when DA names no font or the font is not found.
        /// </summary>
        PdfFont _font;
        /// <summary>
        /// Separate font held for subclasses; it is set only through AppearanceFont, and nothing in
        /// this class reads it.
        /// </summary>
        protected PdfFont appearanceFont;

        /// <summary>
        /// New widget: marks the dictionary as a Widget subtype and gives it a solid 1-point
        /// border, which matches the defaults the BorderStyle and BorderWidth getters report.
        /// </summary>
        internal PdfFieldWidget()
        {
            _base.Dict[PdfNames.Subtype] = PdfNames.Widget;
            PdfCosDictionary BS = new PdfCosDictionary();
            BS[PdfNames.S] = PdfNames.S;
            BS[PdfNames.W] = new PdfCosNumber(1);
            _base.Dict[PdfNames.BS] = BS;
            annotationType = PdfAnnotationType.Widget;
            hasStandardAppearance = true;
        }

        /// <summary>
        /// Loading path: the font is read from DA and the Focus/Blur actions from AA here, so the
        /// Font, Focus and Blur getters return cached values instead of reparsing the dictionary.
        /// </summary>
        internal PdfFieldWidget(PdfCosDictionary dict, bool directDictionary) : base(dict, directDictionary)
        {
            annotationType = PdfAnnotationType.Widget;
            LoadFont();
            LoadAdditionalActions();
        }

        internal override PdfStandardRectangle StandardRectangle
        {
            get
            {
                return base.StandardRectangle;
            }

            set
            {
                // The rectangle is stored first so that the rebuilt appearance uses the new size.
                base.StandardRectangle = value;
                UpdateAppearance(true);
            }
        }

        /// <summary>
        /// Gets a value indicating the field that is associated with the annotation.
        /// </summary>
        public PdfField Field
        {
            get
            {
                return field;
            }
            internal set
            {
                field = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the focus action.
        /// </summary>
        public PdfAction Focus
        {
            get
            {
                return _focus;
            }
            set
            {
                _focus = value;
                // The action is written to the dictionary through SetAction under the Focus key,
                // so the cached field and the saved document stay in step.
                SetAction(PdfNames.Focus, _focus);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the blur action.
        /// </summary>
        public PdfAction Blur
        {
            get
            {
                return _blur;
            }
            set
            {
                _blur = value;
                // Same as Focus, but under the Blur key.
                SetAction(PdfNames.Blur, _blur);
            }
        }

        /// <summary>
        /// Gets or sets border color of the field.
        /// </summary>
        public PdfColor BorderColor
        {
            get
            {
                // Stays null when MK or BC is missing or BC has a component count other than 1, 3
                // or 4.
                PdfColor color = null;

                // get PdfCosDictionary MK
                PdfCosDictionary MK = _base.Dict[PdfNames.MK] as PdfCosDictionary;

                if (MK != null)
                {
                    // get PdfCosArray BC
                    PdfCosArray BC = MK.ResolveArray(PdfNames.BC, null);

                    if (BC != null)
                    {
                        double[] components = BC.ToDoubleArray();

                        // Color space is chosen by component count. RGB components are scaled and
                        // rounded to bytes, so 0.5 gives 255*0.5+0.5 = 128.
                        switch (components.Length)
                        {
                            case 1: color = new PdfGrayColor(components[0]); break;
                            case 3: color = new PdfRgbColor((byte)((255 * components[0]) + 0.5), (byte)((255 * components[1]) + 0.5), (byte)((255 * components[2]) + 0.5)); break;
                            case 4: color = new PdfCmykColor(components[0], components[1], components[2], components[3]); break;
                            default: break;
                        }
                    }
                }

                return color;
            }

            set
            {
                // check if color is null, if yes then remove
                if (value != null)
                {
                    // check if color space is unsupported color space, if yes throw exception
                    if ((value.ColorSpace.Type != PdfColorSpaceType.Gray) && (value.ColorSpace.Type != PdfColorSpaceType.Rgb) && (value.ColorSpace.Type != PdfColorSpaceType.Cmyk))
                    {
                        throw new ArgumentOutOfRangeException("value", "Unknown or unsupported color space specified.");
                    }

                    // get PdfCosDictionary MK
                    PdfCosDictionary MK = _base.Dict[PdfNames.MK] as PdfCosDictionary;

                    // check if MK is null, if yes then add
                    if (MK == null)
                    {
                        MK = new PdfCosDictionary();
                        _base.Dict[PdfNames.MK] = MK;
                    }

                    // get double[] color components
                    double[] components = value.Components;

                    // convert components to PdfCosArray
                    PdfCosArray BC = new PdfCosArray(components);

                    // set BC border color in MK
                    MK[PdfNames.BC] = BC;
                }
                else
                {
                    // get PdfCosDictionary MK
                    PdfCosDictionary MK = _base.Dict[PdfNames.MK] as PdfCosDictionary;

                    // check if MK not null, if yes then remove
                    if (MK != null)
                    {
                        // remove from MK BC border color
                        MK[PdfNames.BC] = null;

                        if (MK.Count == 0)
                        {
                            // remove from _base.Dict MK
                            _base.Dict[PdfNames.MK] = null;
                        }
                    }
                }

                UpdateAppearance(true);
            }
        }

        /// <summary>
        /// Gets or sets the border width.
        /// </summary>
        public double BorderWidth
        {
            get
            {
                // Default of 1.0 when BS or its W entry is missing, matching the width the
                // constructor writes.
                double width = 1.0;

                // try to get PdfCosDictionary BS
                PdfCosDictionary BS = _base.Dict[PdfNames.BS] as PdfCosDictionary;

                // if have BS
                if (BS != null)
                {
                    // get width from BS, if W is not present the default value is 1.0
                    width = BS.GetKeyValueAsDouble(PdfNames.W, 1.0);
                }

                // return width
                return width;
            }

            set
            {
                // if value is less than 0 throw exception
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("value");
                }

                // check if value is different from current
                if (value != BorderWidth)
                {
                    // try to get PdfCosDictionary BS
                    PdfCosDictionary BS = _base.Dict[PdfNames.BS] as PdfCosDictionary;

                    // check if BS is null, if yes then create PdfDictionary BS and add to _base.Dict and set S
                    if (BS == null)
                    {
                        // A BS created here also gets the solid style, like the one made by the
                        // constructor.
                        BS = new PdfCosDictionary();
                        _base.Dict[PdfNames.BS] = BS;
                        BS[PdfNames.S] = PdfNames.S;
                    }

                    // set BS W
                    BS[PdfNames.W] = new PdfCosNumber(value);

                    // publish field value
                    UpdateAppearance(true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the border style.
        /// </summary>
        public PdfAnnotationBorderStyle BorderStyle
        {
            get
            {
                // A missing BS, or an S value other than the five known letters, reads back as
                // Solid.
                PdfAnnotationBorderStyle style = PdfAnnotationBorderStyle.Solid;

                PdfCosDictionary BS = _base.Dict[PdfNames.BS] as PdfCosDictionary;

                if (BS != null)
                {
                    string S = BS.GetKeyValueAsString(PdfNames.S, "");

                    switch (S)
                    {
                        case "S": style = PdfAnnotationBorderStyle.Solid; break;
                        case "D": style = PdfAnnotationBorderStyle.Dashed; break;
                        case "B": style = PdfAnnotationBorderStyle.Beveled; break;
                        case "I": style = PdfAnnotationBorderStyle.Inset; break;
                        case "U": style = PdfAnnotationBorderStyle.Underline; break;
                        default: break;
                    }
                }

                return style;
            }

            set
            {
                // An enum value outside the five cases falls through and is written as "S"
                // (solid).
                string style = "S";

                switch (value)
                {
                    case PdfAnnotationBorderStyle.Solid: style = "S"; break;
                    case PdfAnnotationBorderStyle.Dashed: style = "D"; break;
                    case PdfAnnotationBorderStyle.Beveled: style = "B"; break;
                    case PdfAnnotationBorderStyle.Inset: style = "I"; break;
                    case PdfAnnotationBorderStyle.Underline: style = "U"; break;
                    default: break;
                }

                PdfCosDictionary border = _base.Dict[PdfNames.BS] as PdfCosDictionary;

                if (border == null)
                {
                    border = new PdfCosDictionary();
                    _base.Dict[PdfNames.BS] = border;
                }

                // Only S is replaced; any W or D entry already in BS is kept.
                border[PdfNames.S] = new PdfCosName(style);

                UpdateAppearance(true);
            }
        }

        /// <summary>
        /// Gets or sets the border dash pattern.
        /// </summary>
        public double[] BorderDashPattern
        {
            get
            {
                // Null when BS has no D array; DrawBorder then falls back to a dash pattern
                // derived from the width.
                double[] dashPattern = null;

                PdfCosDictionary BS = _base.Dict[PdfNames.BS] as PdfCosDictionary;

                if (BS != null)
                {
                    PdfCosArray D = BS[PdfNames.D] as PdfCosArray;

                    if (D != null)
                    {
                        dashPattern = D.ToDoubleArray();
                    }
                }

                return dashPattern;
            }

            set
            {
                PdfCosDictionary border = _base.Dict[PdfNames.BS] as PdfCosDictionary;

                if (border == null)
                {
                    border = new PdfCosDictionary();
                    _base.Dict[PdfNames.BS] = border;
                }

                // Unlike the other border setters, this one does not call UpdateAppearance, so a
                // new pattern shows up only when another change or call rebuilds the appearance.
                if (value != null)
                {
                    border[PdfNames.D] = new PdfCosArray(value);
                }
                else
                {
                    border.Remove("D");
                }
            }
        }

        /// <summary>
        /// Gets or sets the background color.
        /// </summary>
        public PdfColor BackgroundColor
        {
            get
            {
                // Read the same way as BorderColor, but from MK's BG entry.
                PdfColor color = null;

                // get PdfCosDictionary MK
                PdfCosDictionary MK = _base.Dict[PdfNames.MK] as PdfCosDictionary;

                if (MK != null)
                {
                    // get PdfCosArray BG
                    PdfCosArray BG = MK.ResolveArray(PdfNames.BG, null);

                    if (BG != null)
                    {
                        double[] components = BG.ToDoubleArray();

                        switch (components.Length)
                        {
                            case 1: color = new PdfGrayColor(components[0]); break;
                            case 3: color = new PdfRgbColor((byte)((255 * components[0]) + 0.5), (byte)((255 * components[1]) + 0.5), (byte)((255 * components[2]) + 0.5)); break;
                            case 4: color = new PdfCmykColor(components[0], components[1], components[2], components[3]); break;
                            default: break;
                        }
                    }
                }

                return color;
            }

            set
            {
                // check if color is null, if yes then remove
                if (value != null)
                {
                    // check if color space is unsupported color space, if yes throw exception
                    if ((value.ColorSpace.Type != PdfColorSpaceType.Gray) && (value.ColorSpace.Type != PdfColorSpaceType.Rgb) && (value.ColorSpace.Type != PdfColorSpaceType.Cmyk))
                    {
                        throw new ArgumentOutOfRangeException("value", "Unknown or unsupported color space specified.");
                    }

                    // get PdfCosDictionary MK
                    PdfCosDictionary MK = _base.Dict[PdfNames.MK] as PdfCosDictionary;

                    // check if MK is null, if yes then add
                    if (MK == null)
                    {
                        MK = new PdfCosDictionary();
                        _base.Dict[PdfNames.MK] = MK;
                    }

                    // get double[] color components
                    double[] components = value.Components;

                    // convert components to PdfCosArray
                    PdfCosArray BC = new PdfCosArray(components);

                    // set BG background color in MK
                    MK[PdfNames.BG] = BC;
                }
                else
                {
                    // get PdfCosDictionary MK
                    PdfCosDictionary MK = _base.Dict[PdfNames.MK] as PdfCosDictionary;

                    // check if MK not null, if yes then remove
                    if (MK != null)
                    {
                        // remove from MK BG background color
                        MK[PdfNames.BG] = null;

                        if (MK.Count == 0)
                        {
                            // remove from _base.Dict MK
                            _base.Dict[PdfNames.MK] = null;
                        }
                    }
                }

                UpdateAppearance(true);
            }
        }

        /// <summary>
        /// Gets or sets text color.
        /// </summary>
        public PdfColor TextColor
        {
            get
            {
                // Null when DA is empty or has no color operator that can be read.
                PdfColor color = null;
                string DA = FormHelper.GetDefaultAppearance(_base.Dict);

                if (DA != "")
                {
                    string[] parts = DA.Split(new char[] { ' ', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);

                    // Tokens are scanned from the end, so the last color operator in DA decides.
                    // For "/Helv 12 Tf 0 0 1 rg" the scan stops at "rg" and reads RGB(0,0,255).
                    for (int i = parts.Length - 1; i >= 0; --i)
                    {
                        string v = parts[i];

                        if (v == "g")
                        {
                            double g = double.Parse(parts[i - 1], NumberStyles.Float, CultureInfo.InvariantCulture);
                            color = new PdfGrayColor(g);
                            break;
                        }
                        else if (v == "rg")
                        {
                            // The names run backward: r holds the operand nearest "rg". The
                            // constructor call below therefore passes the operands in the order
                            // they are written.
                            double r = double.Parse(parts[i - 1], NumberStyles.Float, CultureInfo.InvariantCulture);
                            double g = double.Parse(parts[i - 2], NumberStyles.Float, CultureInfo.InvariantCulture);
                            double b = double.Parse(parts[i - 3], NumberStyles.Float, CultureInfo.InvariantCulture);
                            color = new PdfRgbColor((byte)((255 * b) + 0.5), (byte)((255 * g) + 0.5), (byte)((255 * r) + 0.5));
                            break;
                        }
                        else if (v == "k")
                        {
                            // As with rg, c holds the last operand before "k", and the arguments
                            // to PdfCmykColor come out in the order they are written.
                            double c = double.Parse(parts[i - 1], NumberStyles.Float, CultureInfo.InvariantCulture);
                            double m = double.Parse(parts[i - 2], NumberStyles.Float, CultureInfo.InvariantCulture);
                            double y = double.Parse(parts[i - 3], NumberStyles.Float, CultureInfo.InvariantCulture);
                            double k = double.Parse(parts[i - 4], NumberStyles.Float, CultureInfo.InvariantCulture);
                            color = new PdfCmykColor(k, y, m, c);
                            break;
                        }
                        else if (v == "sc")
                        {
                            List<double> components = new List<double>();

                            // Numeric operands are collected backward until the first token that
                            // is not a number, and each is inserted at the front to keep the
                            // written order. For "0.2 0.4 0.6 sc" the count is 3, which gives RGB.
                            for (int j = i - 1; j >= 0; --j)
                            {
                                double component = 0;

                                if (double.TryParse(parts[j], NumberStyles.Float, CultureInfo.InvariantCulture, out component))
                                {
                                    components.Insert(0, component);
                                }
                                else
                                {
                                    break;
                                }
                            }

                            switch (components.Count)
                            {
                                case 1: color = new PdfGrayColor(components[0]); break;
                                case 3: color = new PdfRgbColor((byte)((255 * components[0]) + 0.5), (byte)((255 * components[1]) + 0.5), (byte)((255 * components[2]) + 0.5)); break;
                                case 4: color = new PdfCmykColor(components[0], components[1], components[2], components[3]); break;
                                default: break;
                            }
                        }

                        // An "sc" whose operand count is not 1, 3 or 4 leaves color null, so the
                        // scan goes on toward earlier tokens.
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
                // check if color space is unsupported color space, if yes throw exception
                if (value != null)
                {
                    if ((value.ColorSpace.Type != PdfColorSpaceType.Gray) && (value.ColorSpace.Type != PdfColorSpaceType.Rgb) && (value.ColorSpace.Type != PdfColorSpaceType.Cmyk))
                    {
                        throw new ArgumentOutOfRangeException("value", "Unknown or unsupported color space specified.");
                    }
                }

                // DA is rebuilt from the cached font plus the new color, because
                // BuildDefaultAppearance always writes the whole string.
                UpdateDefaultAppearance(_font, value);
                UpdateAppearance(true);
            }
        }

        /// <summary>
        /// Gets or sets rotation of the widget.
        /// </summary>
        public override int Rotation
        {
            get
            {
                int rotation = 0;
                PdfCosDictionary MK = _base.Dict[PdfNames.MK] as PdfCosDictionary;

                if (MK != null)
                {
                    rotation = MK.GetKeyValueAsInt(PdfNames.R, 0);
                }

                return rotation;
            }

            // Only the quarter turns 0, 90, 180 and 270 are accepted. A value equal to the current
            // rotation leaves both MK and the appearance untouched.
            set
            {
                if (value != 0)
                {
                    switch (value)
                    {
                        case 90:
                        case 180:
                        case 270:
                            break;
                        default: throw new ArgumentOutOfRangeException("value");
                    }
                }

                if (value != Rotation)
                {
                    PdfCosDictionary MK = _base.Dict[PdfNames.MK] as PdfCosDictionary;

                    if (MK == null)
                    {
                        MK = new PdfCosDictionary();
                        _base.Dict[PdfNames.MK] = MK;
                    }

                    MK[PdfNames.R] = new PdfCosNumber(value);
                    UpdateAppearance(true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the font.
        /// </summary>
        public PdfFont Font
        {
            get
            {
                return _font;
            }

            set
            {
                // TrueType fonts are set to embed fully, because form text can later use any
                // glyph, not only those already drawn.
                _font = value;

                PdfTrueTypeFont ttf = _font as PdfTrueTypeFont;

                if (ttf != null)
                {
                    // disable font subsetting, because we need all characters of the font
                    ttf.EnableFontSubset = false;
                }

                // TextColor is read from the old DA before UpdateDefaultAppearance overwrites it,
                // so the current text color is kept in the new string.
                UpdateDefaultAppearance(_font, TextColor);
                UpdateAppearance(true);
            }
        }

        /// <summary>
        /// Gets appearance font of the widget.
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
        /// Gets or sets field widget visibility.
        /// </summary>
        public PdfFieldWidgetVisibility Visibility
        {
            get
            {
                // Flags are checked in priority order: Hidden, then NoView, then Print. Hidden
                // gives Hidden, NoView gives HiddenPrintable, Print gives Visible, and no flag
                // gives VisibleNonPrintable.
                PdfFieldWidgetVisibility visibility = PdfFieldWidgetVisibility.Visible;

                int state = 3;

                if (Hidden == true)
                {
                    state = 0;
                }
                else if (NoView == true)
                {
                    state = 1;
                }
                else if (Print == true)
                {
                    state = 3;
                }
                else
                {
                    state = 2;
                }

                switch (state)
                {
                    case 3: visibility = PdfFieldWidgetVisibility.Visible; break;
                    case 2: visibility = PdfFieldWidgetVisibility.VisibleNonPrintable; break;
                    case 1: visibility = PdfFieldWidgetVisibility.HiddenPrintable; break;
                    case 0: visibility = PdfFieldWidgetVisibility.Hidden; break;
                }

                return visibility;
            }

            set
            {
                // The enum's numeric value is written straight into the annotation flags entry F,
                // replacing any other flag bits set there.
                _base.Dict[PdfNames.F] = new PdfCosNumber((int)value);
            }
        }

        /// <summary>
        /// Zero-based position of this widget among the widgets on its page, in annotation order;
        /// -1 when the widget is not on a page.
        /// </summary>
        public int TabOrder
        {
            get
            {
                int order = -1;

                if (page != null)
                {
                    // Counts widgets up to and including this one, so with [widget, link, this]
                    // the order is 1. Annotations that are not widgets are skipped in the count.
                    for (int i = 0; i < page.Annotations.Count; ++i)
                    {
                        if (page.Annotations[i].Type == PdfAnnotationType.Widget)
                        {
                            order++;
                        }

                        if (page.Annotations[i] == this)
                        {
                            break;
                        }
                    }
                }

                return order;
            }

            set
            {
                // Negative values are clamped to 0, so the widget is moved to the first widget
                // position.
                if (value < 0)
                {
                    value = 0;
                }

                int order = TabOrder;

                if (order != value)
                {
                    // get page
                    if (page != null)
                    {
                        // set max
                        int max = value - order;
                        // Counts every annotation stepped over, widget or not. The move offset is
                        // therefore given in raw annotation positions, not in widget positions.
                        int idx = 0;

                        // get index of item
                        int itemIdx = page.Annotations.IndexOf(this);

                        // if max < 0 look below, else look above
                        if (max < 0)
                        {
                            // Example: [W, link, W, this] with order 2 set to 0 gives max -2. The
                            // steps meet a W (max -1), the link, then a W (max 0), so idx is -3.
                            for (int i = itemIdx - 1; i >= 0; --i)
                            {
                                idx -= 1;

                                if (page.Annotations[i].Type == PdfAnnotationType.Widget)
                                {
                                    max += 1;
                                }

                                if (max == 0)
                                {
                                    break;
                                }
                            }
                        }
                        else
                        {
                            for (int i = itemIdx + 1; i < page.Annotations.Count; ++i)
                            {
                                idx += 1;

                                if (page.Annotations[i].Type == PdfAnnotationType.Widget)
                                {
                                    max -= 1;
                                }

                                if (max == 0)
                                {
                                    break;
                                }
                            }
                        }

                        // The annotation collection receives the offset computed above. If fewer
                        // widgets exist than requested, idx reaches the end of the list.
                        page.Annotations.MoveAnnotation(this, idx);
                    }
                }
            }
        }

        /// <summary>
        /// Creates flatten version of the current widget. Result flatten version is added to page content.
        /// </summary>
        public override void Flatten(PdfStructureElement structureElement)
        {
            // save current page
            PdfPage savedPage = Page;

            // flatten widget
            base.Flatten(structureElement);

            // remove widget from page.
            page = savedPage;

            // The last widget takes the whole field off the page. Otherwise only this widget is
            // detached, and the field stays with its remaining widgets.
            if (Field.Widgets.Count == 1)
            {
                savedPage.Fields.Remove(Field);
            }
            else
            {
                Field.Widgets.Remove(this);
            }

            page = null;
        }

        internal override void PrepareForSave()
        {
            base.PrepareForSave();
        }

        /// <summary>
        /// Reads the font name and size from the Tf operator in DA and resolves the name to a font
        /// dictionary through FormHelper.FindFont.
        /// </summary>
        internal void LoadFont()
        {
            string fontName = "";
            double fontSize = 0;

            string DA = FormHelper.GetDefaultAppearance(_base.Dict);

            if (DA != "")
            {
                // '/' is also a separator, so "/Helv 12 Tf" splits into "Helv", "12", "Tf", and
                // the slash is added back before the lookup.
                string[] parts = DA.Split(new char[] { ' ', '\r', '\n', '/' }, StringSplitOptions.RemoveEmptyEntries);

                // The loop does not stop at a match, so when DA holds several Tf operators the one
                // nearest the start is kept.
                for (int i = parts.Length - 1; i >= 0; --i)
                {
                    string v = parts[i];

                    if (v == "Tf")
                    {
                        if (i - 2 >= 0)
                        {
                            fontName = "/" + parts[i - 2];
                        }

                        // On a parse failure TryParse sets fontSize to 0, so the loaded font gets
                        // size 0.
                        double.TryParse(parts[i - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out fontSize);
                    }
                }
            }

            // An empty name leaves _font null, and the Font getter then returns null.
            if (fontName != "")
            {
                PdfCosDictionary fontDict = FormHelper.FindFont(_base.Dict, fontName);

                if (fontDict != null)
                {
                    _font = PdfFont.FromCosDictionary(fontDict);

                    if (_font != null)
                    {
                        _font.Size = fontSize;
                    }
                }
            }
        }

        internal override void LoadAdditionalActions()
        {
            // Base actions are loaded first, then the widget-only Focus and Blur entries are read
            // from the same AA dictionary.
            base.LoadAdditionalActions();

            PdfCosDictionary AA = _base.Dict[PdfNames.AA] as PdfCosDictionary;

            if (AA != null)
            {
                InitAdditionalAction(AA, PdfNames.Focus, ref _focus);
                InitAdditionalAction(AA, PdfNames.Blur, ref _blur);
            }
        }

        /// <summary>
        /// Builds DA text from a font and a color. For font resource "F1" at size 12 and RGB
        /// (1,0,0) the result is "/F1 12 Tf\n1 0 0 rg\n". With a null font only the color part is
        /// written, and with a null color only the font part.
        /// </summary>
        internal virtual string BuildDefaultAppearance(PdfFont font, string fontName, PdfColor color)
        {
            string originalString = "";

            if (font != null)
            {
                // A null fontName falls back to the font's resource name, which is the same key
                // UpdateDefaultAppearance uses in DR.
                if (fontName == null)
                {
                    fontName = font.ResourceName;
                }

                originalString = string.Format(CultureInfo.InvariantCulture, "/{0} {1} Tf\n", StringFunctions.EscapeName(fontName, true), font.Size);
            }

            string textColorString = "";

            if (color != null)
            {
                // CopyComponents fills doubleBuffer and returns the count: 1 selects g, 3 selects
                // rg and 4 selects k. Any other count adds no color operator.
                switch (color.CopyComponents(doubleBuffer, 0))
                {
                    case 1:
                        {
                            textColorString = string.Format(CultureInfo.InvariantCulture, "{0} g\n", doubleBuffer[0]);
                            break;
                        }
                    case 3:
                        {
                            textColorString = string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} rg\n", doubleBuffer[0], doubleBuffer[1], doubleBuffer[2]);
                            break;
                        }
                    case 4:
                        {
                            textColorString = string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3} k\n", new object[4] { doubleBuffer[0], doubleBuffer[1], doubleBuffer[2], doubleBuffer[3] });
                            break;
                        }
                }
            }

            return originalString + textColorString;
        }

        /// <summary>
        /// Writes DA and, when a font is given, registers it in DR. A null font rewrites DA but
        /// leaves DR as it was.
        /// </summary>
        internal void UpdateDefaultAppearance(PdfFont font, PdfColor textColor)
        {
            string DA = BuildDefaultAppearance(font, null, textColor);

            _base.Dict[PdfNames.DA] = new PdfCosString(DA);

            if (font != null)
            {
                // get PdfCosDictionary DR in _base.Dict
                PdfCosDictionary DR = _base.Dict[PdfNames.DR] as PdfCosDictionary;

                // check if DR is null
                if (DR == null)
                {
                    DR = new PdfCosDictionary();
                    _base.Dict[PdfNames.DR] = DR;
                }

                // A fresh Font subdictionary replaces the old one, so DR ends up naming only this
                // font, under the resource name DA refers to.
                PdfCosDictionary fonts = new PdfCosDictionary();
                fonts[font.ResourceName] = font.CosFont;
                DR[PdfNames.Font] = fonts;
            }
        }

        /// <summary>
        /// Fills the full appearance box from (0,0) to (width,height) with the background color;
        /// nothing is drawn when BackgroundColor is null.
        /// </summary>
        internal virtual void DrawBackground(PdfAnnotationAppearance appearance)
        {
            PdfColor backColor = BackgroundColor;

            if (backColor != null)
            {
                double width = appearance.Width;
                double height = appearance.Height;

                ContentWriter.MoveTo(appearance.Graphics.Contents.InternalStream, 0d, 0d);
                ContentWriter.LineTo(appearance.Graphics.Contents.InternalStream, width, 0d);
                ContentWriter.LineTo(appearance.Graphics.Contents.InternalStream, width, height);
                ContentWriter.LineTo(appearance.Graphics.Contents.InternalStream, 0d, height);

                ContentWriter.ClosePath(appearance.Graphics.Contents.InternalStream);
                ContentWriter.WriteCommand(appearance.Graphics.Contents.InternalStream, backColor.ColorSpace.FillOperator);
                // write fill color
                int segmentCount = backColor.CopyComponents(doubleBuffer, 0);
                ContentWriter.WriteColor(appearance.Graphics.Contents.InternalStream, backColor.ColorSpace, doubleBuffer, 0, segmentCount);
                // write fill
                ContentWriter.Fill(appearance.Graphics.Contents.InternalStream);
            }
        }

        /// <summary>
        /// Draws the border when a color is set and the width is above 0. Returns the insets as
        /// left, top, right, bottom for the content, all equal to the width when a border is drawn
        /// and all 0 otherwise.
        /// </summary>
        internal virtual double[] DrawBorder(PdfAnnotationAppearance appearance, bool eraseInk)
        {
            PdfColor borderColor = BorderColor;
            double borderWidth = BorderWidth;
            PdfAnnotationBorderStyle _style = BorderStyle;
            double[] dashPattern = BorderDashPattern;

            double leftInset = 0;
            double topInset = 0;
            double rightInset = 0;
            double bottomInset = 0;

            if (borderColor != null)
            {
                if (borderWidth > 0)
                {
                    // write stroke color
                    int segmentCount = borderColor.CopyComponents(doubleBuffer, 0);
                    OperatorWriter.WriteColor(appearance.Graphics.Contents.InternalStream, doubleBuffer, 0, segmentCount, true);

                    // write border width
                    OperatorWriter.WriteNumbers(appearance.Graphics.Contents.InternalStream, new double[1] { borderWidth });

                    OperatorWriter.WriteString(appearance.Graphics.Contents.InternalStream, "w\n");

                    // check if border style is dashed
                    if (_style == PdfAnnotationBorderStyle.Dashed)
                    {
                        // With the dashed style and no D array, dash and gap are both three times
                        // the width: width 1 gives [3 3].
                        if (dashPattern == null)
                        {
                            dashPattern = new double[2] { 3 * borderWidth, 3 * borderWidth };
                        }

                        OperatorWriter.WriteString(appearance.Graphics.Contents.InternalStream, "[");
                        OperatorWriter.WriteNumbers(appearance.Graphics.Contents.InternalStream, dashPattern);
                        OperatorWriter.WriteString(appearance.Graphics.Contents.InternalStream, "] 0 d\n");
                    }

                    // create border rectangle
                    ContentWriter.WriteRectangle(appearance.Graphics.Contents.InternalStream, borderWidth / 2d, borderWidth / 2d, appearance.Width - borderWidth,
            appearance.Height - borderWidth, 0);

                    // write path
                    OperatorWriter.WriteString(appearance.Graphics.Contents.InternalStream, "re\n");
                    // Every side gets the full border width, so content drawn inside the insets
                    // does not overlap the stroke.
                    bottomInset += borderWidth;
                    topInset = rightInset = leftInset = bottomInset;
                }
            }

            // return inset tuple
            return new double[4] { leftInset, topInset, rightInset, bottomInset };
        }
    }
}
