/*
 * Wraps a form field's widget annotation dictionary and exposes its border, background, text
 * colour, rotation, font, visibility, tab order and focus and blur actions as properties that read
 * and write entries of that dictionary. Most appearance-related setters finish by calling
 * ShowNode(true). The loading constructor first calls DetachPackage to recover the font and size
 * from the appearance string, then BuildActivator to load the focus and blur actions. PrintAspect
 * and DetachIcon rebuild the DA string and the DR font resources from a font and a colour.
 * HideVector and BuildMethod write the background fill and the border stroke into an appearance
 * stream, and BuildMethod also returns the margins the border takes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using MivaFen.Actions;
using MivaFen.Annotations;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Wpf;


namespace MivaFen.Forms
{
    /// <summary>
    /// Represents PDF form field widget annotation.
    /// </summary>
    public class PdfFieldWidget : PdfAnnotation
    {
        /// <summary>
        /// Represents form field itself.
        /// </summary>
        protected PdfField field;

        /// <summary>
        /// Hold the focus and blur actions. BuildActivator fills them from the AA dictionary of a
        /// loaded widget, and the Focus and Blur setters also write them back through SelectEditor.
        /// </summary>
        private PdfAction focus;
        private PdfAction blur;
        /// <summary>
        /// Set by DetachPackage from a loaded appearance string or by the Font setter. The
        /// TextColor setter passes it to PrintAspect so that changing the colour keeps the current
        /// font in the DA string.
        /// </summary>
        private PdfFont font;

        /// <summary>
        /// Font used to generate form field appearance.
        /// </summary>
        protected PdfFont appearanceFont;

        /// <summary>
        /// Initializes new instance of PdfFieldWidget class.
        /// </summary>
        internal PdfFieldWidget()
        {
            // New widgets get a Widget subtype and a border style dictionary. That dictionary
            // stores the name S under key S and a width of 1, which matches the 1.0 fallback in
            // BorderWidth.
            SearchConnection[PdfNames.Subtype] = PdfNames.Widget;

            PdfCosDictionary bs = new PdfCosDictionary();
            bs[PdfNames.S] = PdfNames.S;
            bs[PdfNames.W] = new PdfCosNumber(1.0);

            SearchConnection[PdfNames.BS] = bs;

            // Only this constructor sets hasStandardAppearance; the loading constructor leaves the
            // value inherited from the base.
            annotationType = PdfAnnotationType.Widget;
            hasStandardAppearance = true;
        }

        /// <summary>
        /// Initializes new instance of PdfFieldWidget class from the existing PDF.
        /// </summary>
        /// <param name="cosDictionary">PDF document dictionary.</param>
        /// <param name="readOnly">Indicates whether underlying PDF is opened in read-only mode.</param>
        internal PdfFieldWidget(PdfCosDictionary cosDictionary, bool readOnly)
            : base(cosDictionary, readOnly)
        {
            // DetachPackage runs before BuildActivator. Both read the dictionary the base
            // constructor received, so the font and the actions are known before any property is
            // used.
            annotationType = PdfAnnotationType.Widget;

            DetachPackage();
            BuildActivator();
        }

        /// <summary>
        /// Gets or sets rectangle that enclosing visible part of annotation.
        /// </summary>
        internal override PdfStandardRectangle RemoveContext
        {
            get
            {
                return base.RemoveContext;
            }
            set
            {
                // The rectangle is replaced first and ShowNode(true) is called afterwards.
                // BuildMethod and HideVector size the border and the fill from the appearance's
                // width and height.
                base.RemoveContext = value;
                ShowNode(true);
            }
        }

        /// <summary>
        /// Gets reference of form field of this annotation.
        /// </summary>
        public PdfField Field
        {
            get
            {
                return field;
            }
            // Only library code links a widget to its field. Flatten dereferences field, so the
            // field must be set before a widget is flattened.
            internal set
            {
                field = value;
            }
        }

        /// <summary>
        /// Gets or sets field focus action.
        /// </summary>
        public PdfAction Focus
        {
            get
            {
                return focus;
            }
            set
            {
                // The action is stored in the field and then written with SelectEditor under the
                // same looked-up key that BuildActivator reads. Setting an action and reloading
                // the widget therefore gives the same action back.
                focus = value;
                SelectEditor(MemoryInfo.BatchBuildMethod(135402), focus);
            }
        }

        /// <summary>
        /// Gets or sets field blur action.
        /// </summary>
        public PdfAction Blur
        {
            get
            {
                return blur;
            }
            set
            {
                // Same pattern as Focus, using the key that BuildActivator uses for blur.
                blur = value;
                SelectEditor(MemoryInfo.BatchBuildMethod(135409), blur);
            }
        }

        /// <summary>
        /// Gets or sets border color of the widget annotation.
        /// </summary>
        /// <remarks>
        /// This value is nullable.
        /// </remarks>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// Invalid PDF color space specified. 
        /// Gray, RGB and CMYK color spaces are only supported.
        /// </exception>
        public PdfColor BorderColor
        {
            get
            {
                PdfColor color = null;

                // Reads a number array from the MK dictionary; the widget has no border colour
                // when MK or that array is missing.
                PdfCosDictionary dict = SearchConnection[PdfNames.MK] as PdfCosDictionary;
                if (dict != null)
                {
                    PdfCosArray content = dict.FormatOptions(MemoryInfo.BatchBuildMethod(135416), null);
                    if (content != null)
                    {
                        // The array length picks the colour space: 1 gives gray, 3 gives RGB and 4
                        // gives CMYK. Any other length, including an empty array, returns null.
                        // RGB components in the range 0 to 1 are scaled to bytes with rounding, so
                        // 0.5 becomes 127.5 + 0.5 = 128 after truncation.
                        double[] bc = content.CloneView();
                        switch (bc.Length)
                        {
                            case 1: // graycolor
                                color = new PdfGrayColor(bc[0]);
                                break;
                            case 3: // rgb
                                color = new PdfRgbColor((byte)((255 * bc[0]) + 0.5), (byte)((255 * bc[1]) + 0.5), (byte)((255 * bc[2]) + 0.5));
                                break;
                            case 4: // cmyk
                                color = new PdfCmykColor(bc[0], bc[1], bc[2], bc[3]);
                                break;
                        }
                    }
                }

                return color;
            }
            set
            {
                if (value != null)
                {
                    // Only Gray, RGB and CMYK colours are accepted. Any other colour space throws
                    // before the dictionary is touched.
                    if (value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
                    {
                        throw new ArgumentOutOfRangeException(MemoryInfo.BatchBuildMethod(135423), MemoryInfo.BatchBuildMethod(135446));
                    }

                    // The MK dictionary is created on demand, so setting a colour on a widget
                    // without MK adds MK.
                    PdfCosDictionary mk = SearchConnection[PdfNames.MK] as PdfCosDictionary;
                    if (mk == null)
                    {
                        mk = new PdfCosDictionary();
                        SearchConnection[PdfNames.MK] = mk;
                    }

                    // The colour's HideDialog components become the BC array and replace any
                    // earlier value.
                    PdfCosArray bc = new PdfCosArray(value.HideDialog);
                    mk[PdfNames.BC] = bc;
                }
                else
                {
                    // Null clears BC. If that leaves MK with no entries, MK itself is removed, so
                    // no empty dictionary is kept.
                    PdfCosDictionary mk = SearchConnection[PdfNames.MK] as PdfCosDictionary;
                    if (mk != null)
                    {
                        mk[PdfNames.BC] = null;
                        if (mk.Count == 0)
                        {
                            SearchConnection[PdfNames.MK] = null;
                        }
                    }
                }

                // ShowNode(true) runs for both the set and the clear path.
                ShowNode(true);
            }
        }

        /// <summary>
        /// Gets or sets border width of widget annotation.
        /// </summary>
        /// <exception cref="System.ArgumentOutOfRangeException">Specified value is negative.</exception>
        public double BorderWidth
        {
            get
            {
                // Falls back to 1.0 when there is no BS dictionary or no stored width.
                double bs = 1.0;

                PdfCosDictionary cosBs = SearchConnection[PdfNames.BS] as PdfCosDictionary;
                if (cosBs != null)
                {
                    bs = cosBs.OrderView(MemoryInfo.BatchBuildMethod(13692), 1.0);
                }

                return bs;
            }
            set
            {
                // Zero is allowed and turns the border off in BuildMethod, which only strokes when
                // the width is above zero. Negative values throw.
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException(MemoryInfo.BatchBuildMethod(135523));
                }

                // The width is compared with the current value, so writing the same width neither
                // touches the dictionary nor calls ShowNode.
                if (value != BorderWidth)
                {
                    PdfCosDictionary bs = SearchConnection[PdfNames.BS] as PdfCosDictionary;
                    if (bs == null)
                    {
                        bs = new PdfCosDictionary();
                        SearchConnection[PdfNames.BS] = bs;
                        bs[PdfNames.S] = PdfNames.S;
                    }

                    bs[PdfNames.W] = new PdfCosNumber(value);

                    ShowNode(true);
                }
            }
        }

        /// <summary>
        /// Gets or sets border style of the widget annotation.
        /// </summary>
        public PdfAnnotationBorderStyle BorderStyle
        {
            get
            {
                // Solid is the result when there is no BS dictionary or when the stored style name
                // matches none of the five looked-up names.
                PdfAnnotationBorderStyle style = PdfAnnotationBorderStyle.Solid;

                PdfCosDictionary bs = cosAnnotation[PdfNames.BS] as PdfCosDictionary;

                if (bs != null)
                {
                    string styleName = bs.GetKeyValueAsString(PdfNames.S, "");

                    if (styleName == MemoryInfo.BatchBuildMethod(662))
                    {
                        style = PdfAnnotationBorderStyle.Solid;
                    }
                    else if (styleName == MemoryInfo.BatchBuildMethod(23570))
                    {
                        style = PdfAnnotationBorderStyle.Dashed;
                    }
                    else if (styleName == MemoryInfo.BatchBuildMethod(135546))
                    {
                        style = PdfAnnotationBorderStyle.Beveled;
                    }
                    else if (styleName == MemoryInfo.BatchBuildMethod(35215))
                    {
                        style = PdfAnnotationBorderStyle.Inset;
                    }
                    else if (styleName == MemoryInfo.BatchBuildMethod(23542))
                    {
                        style = PdfAnnotationBorderStyle.Underline;
                    }
                }

                return style;
            }
            set
            {
                // Starts with the solid name, so an enum value outside the five cases is written
                // as solid.
                string styleName = MemoryInfo.BatchBuildMethod(662);
                switch (value)
                {
                    case PdfAnnotationBorderStyle.Solid:
                        styleName = MemoryInfo.BatchBuildMethod(662);
                        break;

                    case PdfAnnotationBorderStyle.Dashed:
                        styleName = MemoryInfo.BatchBuildMethod(23570);
                        break;

                    case PdfAnnotationBorderStyle.Beveled:
                        styleName = MemoryInfo.BatchBuildMethod(135546);
                        break;

                    case PdfAnnotationBorderStyle.Inset:
                        styleName = MemoryInfo.BatchBuildMethod(35215);
                        break;

                    case PdfAnnotationBorderStyle.Underline:
                        styleName = MemoryInfo.BatchBuildMethod(23542);
                        break;
                }

                // BS is created if missing, but unlike BorderWidth no width is added here, so
                // BorderWidth then reports its 1.0 fallback.
                PdfCosDictionary bs = cosAnnotation[PdfNames.BS] as PdfCosDictionary;
                if (bs == null)
                {
                    bs = new PdfCosDictionary();
                    SearchConnection[PdfNames.BS] = bs;
                }

                // The style is written as a PDF name and replaces any earlier style.
                // ShowNode(true) follows.
                bs[PdfNames.S] = new PdfCosName(styleName);

                ShowNode(true);
            }
        }

        /// <summary>
        /// Gets or sets border dash pattern of widget annotation.
        /// </summary>
        public double[] BorderDashPattern
        {
            get
            {
                // Returns null when there is no BS dictionary or no D array in it. BuildMethod
                // then uses its own default pattern for dashed borders.
                double[] pattern = null;
                PdfCosDictionary bs = cosAnnotation[PdfNames.BS] as PdfCosDictionary;
                if (bs != null)
                {
                    PdfCosArray cosPattern = bs[PdfNames.D] as PdfCosArray;
                    if (cosPattern != null)
                    {
                        pattern = cosPattern.CloneView();
                    }
                }

                return pattern;
            }
            set
            {
                // BS is created on demand before the pattern is written or cleared.
                PdfCosDictionary bs = cosAnnotation[PdfNames.BS] as PdfCosDictionary;
                if (bs == null)
                {
                    bs = new PdfCosDictionary();
                    SearchConnection[PdfNames.BS] = bs;
                }

                // A non-null array replaces D with a copy built from the given numbers. Null
                // instead calls BuildActivator on BS with a looked-up key.
                if (value != null)
                {
                    bs[PdfNames.D] = new PdfCosArray(value);
                }
                else
                {
                    bs.BuildActivator(MemoryInfo.BatchBuildMethod(23570));
                }
            }
        }

        /// <summary>
        /// Gets or sets background color of widget annotation.
        /// </summary>
        /// <remarks>
        /// This value is nullable.
        /// </remarks>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// Invalid PDF color space specified. 
        /// Gray, RGB and CMYK color spaces are only supported.
        /// </exception>
        public PdfColor BackgroundColor
        {
            get
            {
                PdfColor color = null;

                PdfCosDictionary dict = SearchConnection[PdfNames.MK] as PdfCosDictionary;
                if (dict != null)
                {
                    // Mirrors BorderColor, but reads a different looked-up MK key and writes BG.
                    // The same length rules (1, 3 or 4 components) and the same RGB rounding
                    // apply.
                    PdfCosArray content = dict.FormatOptions(MemoryInfo.BatchBuildMethod(135551), null);
                    if (content != null)
                    {
                        double[] bc = content.CloneView();
                        switch (bc.Length)
                        {
                            case 1: // graycolor
                                color = new PdfGrayColor(bc[0]);
                                break;
                            case 3: // rgb
                                color = new PdfRgbColor((byte)((255 * bc[0]) + 0.5), (byte)((255 * bc[1]) + 0.5), (byte)((255 * bc[2]) + 0.5));
                                break;
                            case 4: // cmyk
                                color = new PdfCmykColor(bc[0], bc[1], bc[2], bc[3]);
                                break;
                        }
                    }
                }

                return color;
            }
            set
            {
                // Same validation and on-demand MK handling as BorderColor, applied to the BG
                // entry.
                if (value != null)
                {
                    if (value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
                    {
                        throw new ArgumentOutOfRangeException(MemoryInfo.BatchBuildMethod(135558), MemoryInfo.BatchBuildMethod(135589));
                    }

                    PdfCosDictionary mk = SearchConnection[PdfNames.MK] as PdfCosDictionary;
                    if (mk == null)
                    {
                        mk = new PdfCosDictionary();
                        SearchConnection[PdfNames.MK] = mk;
                    }

                    PdfCosArray bc = new PdfCosArray(value.HideDialog);
                    mk[PdfNames.BG] = bc;
                }
                else
                {
                    // Null clears BG and removes MK once it is empty, so the border colour
                    // survives if BC is still present.
                    PdfCosDictionary mk = SearchConnection[PdfNames.MK] as PdfCosDictionary;
                    if (mk != null)
                    {
                        mk[PdfNames.BG] = null;
                        if (mk.Count == 0)
                        {
                            SearchConnection[PdfNames.MK] = null;
                        }
                    }
                }

                ShowNode(true);
            }
        }

        /// <summary>
        /// Gets or sets text color of the widget annotation.
        /// </summary>
        /// <remarks>
        /// This value is nullable.
        /// </remarks>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// Invalid PDF color space specified. 
        /// Gray, RGB and CMYK color spaces are only supported.
        /// </exception>
        public PdfColor TextColor
        {
            get
            {
                PdfColor color = null;

                // Scans the whitespace-separated tokens of the appearance string from the end
                // backwards. The loop stops at the first colour operator it meets, so the last
                // colour set in the string is the one returned.
                string da = RegistryDictionary.GenerateIcon(SearchConnection);

                if (da != "")
                {
                    string[] entries = da.Split(new char[]{ ' ', '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);

                    for (int i = entries.Length - 1; i >= 0; --i)
                    {
                        string entrie = entries[i];
                        // Three of the operators take a fixed number of operands just before them.
                        // They take one for gray, three for RGB with blue nearest, and four for
                        // CMYK with black nearest.
                        if (entrie == MemoryInfo.BatchBuildMethod(83816))
                        {
                            color = new PdfGrayColor(double.Parse(entries[i - 1], NumberStyles.Float, CultureInfo.InvariantCulture));
                        }
                        else if (entrie == MemoryInfo.BatchBuildMethod(89012))
                        {
                            double b = double.Parse(entries[i - 1], NumberStyles.Float, CultureInfo.InvariantCulture);
                            double g = double.Parse(entries[i - 2], NumberStyles.Float, CultureInfo.InvariantCulture);
                            double r = double.Parse(entries[i - 3], NumberStyles.Float, CultureInfo.InvariantCulture);
                            // With tokens "0 0.5 1" before the RGB operator, r = 0, g = 0.5 and b
                            // = 1, giving bytes 0, 128 and 255.
                            color = new PdfRgbColor((byte)((r * 255) + 0.5), (byte)((g * 255) + 0.5), (byte)((b * 255) + 0.5));
                        }
                        else if (entrie == MemoryInfo.BatchBuildMethod(88990))
                        {
                            double k = double.Parse(entries[i - 1], NumberStyles.Float, CultureInfo.InvariantCulture);
                            double y = double.Parse(entries[i - 2], NumberStyles.Float, CultureInfo.InvariantCulture);
                            double m = double.Parse(entries[i - 3], NumberStyles.Float, CultureInfo.InvariantCulture);
                            double c = double.Parse(entries[i - 4], NumberStyles.Float, CultureInfo.InvariantCulture);
                            color = new PdfCmykColor(c, m, y, k);
                        }
                        else if (entrie == MemoryInfo.BatchBuildMethod(35261))
                        {
                            // For the fourth operator, operands are collected backwards until a
                            // token is not a number. Their count then picks gray, RGB or CMYK. Any
                            // other count leaves the colour null, and the scan goes on to earlier
                            // tokens.
                            List<double> operands = new List<double>();

                            for (int j = i - 1; j >= 0; --j)
                            {
                                double entryvalue = 0;
                                if (!double.TryParse(entries[j], NumberStyles.Float, CultureInfo.InvariantCulture, out entryvalue))
                                {
                                    break;
                                }

                                // Inserting at the front restores the operands to their original
                                // left-to-right order.
                                operands.Insert(0, entryvalue);
                            }

                            switch (operands.Count)
                            {
                                case 1:
                                    color = new PdfGrayColor(operands[0]);
                                    break;
                                case 3:
                                    color = new PdfRgbColor((byte)(operands[0] * 255 + 0.5), (byte)(operands[1] * 255 + 0.5), (byte)(operands[2] * 255 + 0.5));
                                    break;
                                case 4:
                                    color = new PdfCmykColor(operands[0], operands[1], operands[2], operands[3]);
                                    break;
                            }
                        }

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
                // Null is accepted and makes PrintAspect write only the font part of the string. A
                // colour in another space throws before anything is written.
                if (value != null && value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
                {
                    throw new ArgumentOutOfRangeException(MemoryInfo.BatchBuildMethod(135674), MemoryInfo.BatchBuildMethod(135693));
                }

                // Rebuilds the whole DA string from the current font and the new colour, so the
                // font entry is kept while the colour changes.
                PrintAspect(font, value);

                ShowNode(true);
            }
        }

        /// <summary>
        /// Gets or sets annotation page rotation.
        /// </summary>
        /// <exception cref="System.ArgumentOutOfRangeException">Only 0, 90, 180 and 270 degrees rotations are valid.</exception>
        public override int Rotation
        {
            get
            {
                int rotation = 0;

                PdfCosDictionary mk = SearchConnection[PdfNames.MK] as PdfCosDictionary;
                if (mk != null)
                {
                    // Read from the MK dictionary; defaults to 0 when MK or the entry is missing.
                    rotation = mk.AddQueue(MemoryInfo.BatchBuildMethod(13682), 0);
                }

                return rotation;
            }
            set
            {
                // Only the four right-angle values are accepted. Anything else, such as 45 or -90,
                // throws.
                if (value != 0 && value != 90 && value != 180 && value != 270)
                {
                    throw new ArgumentOutOfRangeException(MemoryInfo.BatchBuildMethod(13648));
                }


                // An unchanged rotation skips the write and the ShowNode call. MK is created only
                // when a real change is made.
                if (value != Rotation)
                {
                    PdfCosDictionary mk = SearchConnection[PdfNames.MK] as PdfCosDictionary;
                    if (mk == null)
                    {
                        mk = new PdfCosDictionary();
                        SearchConnection[PdfNames.MK] = mk;
                    }

                    mk[PdfNames.R] = new PdfCosNumber(value);

                    ShowNode(true);
                }
            }
        }

        /// <summary>
        /// Gets or sets form field font.
        /// </summary>
        /// <remarks>
        /// This value is nullable.
        /// </remarks>
        public PdfFont Font
        {
            get
            {
                return font;
            }
            set
            {
                font = value;
                // A TrueType font assigned here has subsetting turned off before PrintAspect puts
                // it into the DR font resources.
                PdfTrueTypeFont tf = font as PdfTrueTypeFont;
                if (tf != null)
                {
                    tf.EnableFontSubset = false;
                }

                // TextColor is read back from the current DA string, so the existing colour is
                // kept when the font changes.
                PrintAspect(font, TextColor);

                ShowNode(true);
            }
        }

        /// <summary>
        /// Gets or sets font that will be used to generate form field appearance.
        /// </summary>
        /// <remarks>
        /// This value is nullable.
        /// Used for PDF/A-1B compliance. PDF/A-1B requires all fonts to be embedded into PDF file.
        /// If specified then this font will be used to generate form field appearance. If not specified 
        /// font specified by Font will be used.
        /// </remarks>
        public PdfFont AppearanceFont
        {
            get
            {
                return appearanceFont;
            }
            set
            {
                // The value is only stored: no dictionary entry is written and ShowNode is not
                // called.
                appearanceFont = value;
            }
        }

        /// <summary>
        /// Gets or sets the visibility settings of the field widget annotation.
        /// </summary>
        public PdfFieldWidgetVisibility Visibility
        {
            get
            {
                PdfFieldWidgetVisibility v = PdfFieldWidgetVisibility.Visible;

                // The flags are checked in priority order. Hidden wins first, then NoView gives
                // HiddenPrintable, then Print gives Visible, and anything else gives
                // VisibleNonPrintable. The integer code only links the flag checks to the switch
                // below.
                int type = 3;

                if (Hidden)
                {
                    type = 0;
                }
                else if (NoView)
                {
                    type = 1;
                }
                else if (Print)
                {
                    type = 3;
                }
                else
                {
                    type = 2;
                }

                switch (type)
                {
                    case 3: // visible
                        v = PdfFieldWidgetVisibility.Visible;
                        break;

                    case 2: // visible but doesn't print
                        v = PdfFieldWidgetVisibility.VisibleNonPrintable;
                        break;

                    case 1: // hidden but printable
                        v = PdfFieldWidgetVisibility.HiddenPrintable;
                        break;

                    case 0: // hidden
                        v = PdfFieldWidgetVisibility.Hidden;
                        break;
                }

                return v;
            }

            set
            {
                // Replaces the whole F entry with the enum's integer value. Any other flag bits
                // stored in F are replaced too, and ShowNode is not called.
                SearchConnection[PdfNames.F] = new PdfCosNumber((int)value);
            }
        }

        /// <summary>
        /// Gets or sets annotations tab order for PDF form widget field.
        /// </summary>
        public int TabOrder
        {
            get
            {
                // Counts the widgets on the page up to and including this one, starting from -1.
                // The result is -1 when there is no page. For annotations [widget, link, this
                // widget], the count reaches 0 at the first widget and 1 at this one.
                int order = -1;

                if (page != null)
                {
                    for (int i = 0; i < page.Annotations.Count; i++)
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
                // Negative targets are clamped to 0, the first widget position.
                if (value < 0)
                {
                    value = 0;
                }

                // Nothing moves when the order is already the target or when the widget has no
                // page.
                int currentorder = TabOrder;
                
                if (currentorder != value && page != null)
                {
                    // diff is the number of widget positions to move. index counts every
                    // annotation passed, including non-widgets, until diff reaches zero. For
                    // [widget, link, this] moving from 1 to 0, index steps to -1 at the link and
                    // to -2 at the widget, where diff becomes 0.
                    int diff = value - currentorder;

                    int index = 0;

                    int currentannindex = page.Annotations.IndexOf(this);

                    if (diff < 0)
                    {
                        for (int i = currentannindex - 1; i >= 0; i--)
                        {
                            index--;
                            if (page.Annotations[i].Type == PdfAnnotationType.Widget)
                            {
                                diff += 1;
                            }
                            if (diff == 0)
                            {
                                break;
                            }
                        }
                    }
                    else
                    {
                        // When moving forward past the last widget, the loop runs to the end of
                        // the list, and index becomes the number of annotations after this one.
                        for (int i = currentannindex + 1; i < page.Annotations.Count; i++)
                        {
                            index++;
                            if (page.Annotations[i].Type == PdfAnnotationType.Widget)
                            {
                                diff -= 1;
                            }
                            if (diff == 0)
                            {
                                break;
                            }
                        }
                    }

                    // MoveAnnotation receives the signed count of annotation positions worked out
                    // above.
                    bool ms = page.Annotations.MoveAnnotation(this, index);
                }
            }
        }

        /// <summary>
        /// Flattens the contents of the annotation into the page contents as part of the structure element.
        /// </summary>
        /// <param name="structureElement">Form field widget annotation flatten content will be marked as artifact.</param>
        public override void Flatten(MivaFen.LogicalStructure.PdfStructureElement structureElement)
        {
            // Page is read before base.Flatten and copied into page afterwards so the page's field
            // list can be reached below. page is set back to null at the end.
            PdfPage p = Page;

            base.Flatten(structureElement);

            this.page = p;
            // A field with a single widget is removed from the page's fields as a whole. Otherwise
            // only this widget is removed from the field, and the field stays with its other
            // widgets.
            if (field.Widgets.Count == 1)
            {
                // the flattened field removed from document
                bool removed = p.Fields.Remove(field);
            }
            else
            {
                bool removed = field.Widgets.Remove(this);
            }
            page = null;
        }

        /// <summary>
        /// Adds widget annotation.
        /// </summary>
        internal override void AddQueue()
        {
            base.AddQueue();
        }

        /// <summary>
        /// Splits the appearance string on whitespace and on '/', so font names come without their
        /// slash. For every token matching the looked-up font operator, the name two tokens back
        /// gets a looked-up prefix and the number one token back becomes the size. The backward
        /// loop does not break, so the earliest match in the string is the one kept.
        /// </summary>
        internal void DetachPackage()
        {
            string fp = "";
            double fs = 0;
            string da = RegistryDictionary.GenerateIcon(SearchConnection);

            if (da != "")
            {
                string[] dav = da.Split(new char[] { ' ', '\r', '\n', '/' }, StringSplitOptions.RemoveEmptyEntries);

                for (int i = dav.Length - 1; i >= 0; i--)
                {
                    if (dav[i] == MemoryInfo.BatchBuildMethod(89050))
                    {
                        if (i - 2 >= 0)
                        {
                            fp = MemoryInfo.BatchBuildMethod(202) + dav[i - 2];
                        }
                        // If the size token does not parse, fs is 0 and the font size is set to 0
                        // below.
                        double.TryParse(dav[i - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out fs);
                    }
                }
            }
            // A font is looked up only when a name was found. AttachEmulator resolves that name
            // against the widget's resources, and the font is built only when that returns a
            // dictionary.
            if (fp != "")
            {
                PdfCosDictionary res = RegistryDictionary.AttachEmulator(SearchConnection, fp);
                if (res != null)
                {
                    font = PdfFont.AddBookmark(res);
                    if (font != null)
                    {
                        font.Size = fs;
                    }
                }
            }
        }

        /// <summary>
        /// Base actions load first. Focus and blur are then read from the AA dictionary under the
        /// same keys the Focus and Blur setters write, and both stay null when AA is absent.
        /// </summary>
        internal override void BuildActivator()
        {
            base.BuildActivator();
            PdfCosDictionary aadict = SearchConnection[PdfNames.AA] as PdfCosDictionary;
            if (aadict != null)
            {
                InitAdditionalAction(aadict, MemoryInfo.BatchBuildMethod(135402), ref focus);
                InitAdditionalAction(aadict, MemoryInfo.BatchBuildMethod(135409), ref blur);
            }
        }

        /// <summary>
        /// Builds the font part from the font name, passed through PathSite.ConnectPath, and the
        /// font size. A null fontName falls back to the font's SelectStore name. The colour part
        /// follows, formatted by component count. The result is font part then colour part, and
        /// either part is empty when its input is null.
        /// </summary>
        internal virtual string DetachIcon(PdfFont widgetFont, string fontName, PdfColor color)
        {
            string fd = "";
            if (widgetFont != null)
            {
                if (fontName == null)
                {
                    fontName = widgetFont.SelectStore;
                }

                fd = string.Format(CultureInfo.InvariantCulture, MemoryInfo.BatchBuildMethod(135766), PathSite.ConnectPath(fontName, true), widgetFont.Size);
            }

            string cd = "";
            if (color != null)
            {
                // ToggleAspect fills the shared doubleBuffer and returns the component count. Only
                // 1, 3 or 4 produce a colour part; any other count leaves it empty. The buffer is
                // also used by HideVector and BuildMethod, so its contents last only until the
                // next call.
                switch (color.ToggleAspect(doubleBuffer, 0))
                {
                    case 1:
                        cd = string.Format(CultureInfo.InvariantCulture, MemoryInfo.BatchBuildMethod(135807), doubleBuffer[0]);
                        break;
                    case 3:
                        cd = string.Format(CultureInfo.InvariantCulture, MemoryInfo.BatchBuildMethod(135838), doubleBuffer[0], doubleBuffer[1], doubleBuffer[2]);
                        break;
                    case 4:
                        cd = string.Format(CultureInfo.InvariantCulture, MemoryInfo.BatchBuildMethod(135923), doubleBuffer[0], doubleBuffer[1], doubleBuffer[2], doubleBuffer[3]);
                        break;
                }
            }

            return fd + cd;
        }

        internal void PrintAspect(PdfFont widgetFont, PdfColor color)
        {
            // DA is always overwritten, even when both arguments are null and the built string is
            // empty.
            string da = DetachIcon(widgetFont, null, color);
            SearchConnection[PdfNames.DA] = new PdfCosString(da);

            if (widgetFont != null)
            {
                PdfCosDictionary drdict = SearchConnection[PdfNames.DR] as PdfCosDictionary;
                if (drdict == null)
                {
                    drdict = new PdfCosDictionary();
                    SearchConnection[PdfNames.DR] = drdict;
                }

                // A new Font dictionary holding only this font, under its SelectStore name,
                // replaces DR's Font entry. Any fonts listed there before are dropped. DR itself
                // is created if missing.
                PdfCosDictionary dfontdict = new PdfCosDictionary();
                dfontdict[widgetFont.SelectStore] = widgetFont.CosFont;

                drdict[PdfNames.Font] = dfontdict;
            }
        }

        internal virtual void HideVector(PdfAnnotationAppearance appearance)
        {
            // Does nothing without a background colour. Otherwise it passes the corners (0,0),
            // (w,0), (w,h) and (0,h) of the whole appearance to PathManager in that order. It then
            // writes the colour space and the components that ToggleAspect put into doubleBuffer.
            PdfColor bc = BackgroundColor;
            if (bc != null)
            {
                double w = appearance.Width;
                double h = appearance.Height;

                PathManager.ListActivator(appearance.Graphics.CloseConnection.InternalStream, 0, 0);
                PathManager.CopyEmulator(appearance.Graphics.CloseConnection.InternalStream, w, 0);
                PathManager.CopyEmulator(appearance.Graphics.CloseConnection.InternalStream, w, h);
                PathManager.CopyEmulator(appearance.Graphics.CloseConnection.InternalStream, 0, h);
                PathManager.SortConnection(appearance.Graphics.CloseConnection.InternalStream);

                PathManager.ToggleSelection(appearance.Graphics.CloseConnection.InternalStream, bc.ColorSpace.CopyDevice);
                int l = bc.ToggleAspect(doubleBuffer, 0);

                PathManager.UnregisterTreeNode(appearance.Graphics.CloseConnection.InternalStream, bc.ColorSpace, doubleBuffer, 0, l);

                PathManager.UncheckDirectory(appearance.Graphics.CloseConnection.InternalStream);
            }
        }

        internal virtual double[] BuildMethod(PdfAnnotationAppearance appearance, bool flag)
        {
            // The border is written only when a border colour exists and the width is above zero.
            // Otherwise no border output is produced and the margins returned are all zero.
            PdfColor bc = BorderColor;
            double bw = BorderWidth;
            PdfAnnotationBorderStyle bs = BorderStyle;
            double[] bp = BorderDashPattern;
            double ml = 0;
            double mt = 0;
            double mr = 0;
            double mb = 0;

            if (bc != null)
            {
                if (bw > 0)
                {
                    int o = bc.ToggleAspect(doubleBuffer, 0);
                    // Writes the colour components, then the line width as a one-element array,
                    // then a looked-up operator, into the appearance stream.
                    PackageInvoker.ConnectTemplate(appearance.Graphics.CloseConnection.InternalStream, doubleBuffer, 0, o, true);
                    PackageInvoker.GenerateIcon(appearance.Graphics.CloseConnection.InternalStream, new double[] { bw });
                    PackageInvoker.BatchBuildMethod(appearance.Graphics.CloseConnection.InternalStream, MemoryInfo.BatchBuildMethod(24482));
                    if (bs == PdfAnnotationBorderStyle.Dashed)
                    {
                        if (bp == null)
                        {
                            // A dashed border with no stored pattern uses dash and gap lengths of
                            // three times the width. A width of 2 gives [6, 6].
                            bp = new double[] { 3 * bw, 3 * bw };
                        }

                        PackageInvoker.BatchBuildMethod(appearance.Graphics.CloseConnection.InternalStream, MemoryInfo.BatchBuildMethod(136032));
                        PackageInvoker.BatchBuildMethod(appearance.Graphics.CloseConnection.InternalStream, MemoryInfo.BatchBuildMethod(24517));

                        PackageInvoker.GenerateIcon(appearance.Graphics.CloseConnection.InternalStream, bp);

                        PackageInvoker.BatchBuildMethod(appearance.Graphics.CloseConnection.InternalStream, MemoryInfo.BatchBuildMethod(136041));
                    }

                    // The rectangle is offset by half the width and shrunk by the full width. A
                    // width of 2 on a 100 by 20 appearance gives 1, 1, 98 and 18, so the stroke's
                    // outer edge reaches 0 and 100 by 0 and 20.
                    PathManager.BuildRegistry(appearance.Graphics.CloseConnection.InternalStream, bw / 2.0, bw / 2.0, appearance.Width - bw, appearance.Height - bw, 0);

                    PackageInvoker.BatchBuildMethod(appearance.Graphics.CloseConnection.InternalStream, MemoryInfo.BatchBuildMethod(24603));

                    // All four margins, returned as left, top, right and bottom, equal the border
                    // width when a border was drawn, so later content can be inset by that amount.
                    ml = mt = mr = mb = bw;
                }
            }

            return new double[] { ml, mt, mr, mb };
        }
    }
}
