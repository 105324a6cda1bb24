/*
 * Models a free text annotation on top of a PDF annotation dictionary: its settings are stored as
 * entries of that dictionary, and the normal appearance stream is rebuilt whenever a visible
 * setting changes. Property setters write to the dictionary and then call PublishPartition.
 * PublishPartition sizes the appearance to the rectangle, swapping sides for quarter-turn
 * rotations, then adds opacity state, the border, the interior and finally the laid-out text
 * lines. Font and text color share the default appearance string: RebuildTemplate writes it, and
 * TextColor and ListRegistry parse it back. The XFDF methods write the color, width, rotation and
 * the two appearance strings, and ShowAspect reads the same names back through the property
 * setters.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Xml;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;
using MivaFen.Xamarin.Android;

namespace MivaFen.Annotations
{
    /// <summary>
    ///     Represents free text (typewriter) annotation within PDF document.
    /// </summary>
    public class PdfFreeTextAnnotation : PdfMarkupAnnotation
    {
        #region Fields

        /// <summary>
        /// Font used only for drawing the appearance; it is never written into the dictionary. When
        /// null, PublishPartition falls back to Font.
        /// </summary>
        protected PdfFont appearanceFont;

        /// <summary>
        /// Direction passed to text layout, which also decides whether each line is placed from the
        /// left or the right edge; changing it does not trigger a rebuild by itself.
        /// </summary>
        private PdfTextDirection textDirection;

        /// <summary>
        /// Font named in the default appearance string; it is set by the Font setter or recovered
        /// from an existing dictionary by ListRegistry.
        /// </summary>
        private PdfFont font;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Constructs new instance of <see cref="PdfFreeTextAnnotation"/> class.
        /// </summary>
        /// <remarks>
        /// Courier standard font with size 12 is used to draw annotation contents.
        /// Black border with width 1 is used by default.
        /// </remarks>
        public PdfFreeTextAnnotation()
        {
            // The subtype is written first so the dictionary identifies as a free text annotation
            // before any appearance is generated.
            GenerateTreeNode[PdfNames.Subtype] = PdfNames.FreeText;

            // required by Pdf specification
            GenerateTreeNode[PdfNames.DA] = new PdfCosString(FunctionResolver.OpenNode(655232));
            // The default appearance entry must exist before Font is assigned below, because the
            // Font setter reads TextColor back out of this string and rewrites it with the new
            // font.
            BorderColor = new PdfRgbColor(0, 0, 0);
            // Each of these setters creates the border style dictionary if it is missing and asks
            // PublishPartition to regenerate the appearance.
            BorderWidth = 1;

            // Assigning Font last rebuilds the default appearance string and default resources
            // with the Courier font and whatever color was parsed from the string set above.
            Font = new PdfStandardFont(PdfStandardFontFace.Courier, 12);

            annotationType = PdfAnnotationType.FreeText;
        }

        /// <summary>
        /// Wraps a dictionary that already exists, so nothing is written here except what
        /// ListRegistry restores into fields.
        /// </summary>
        internal PdfFreeTextAnnotation(PdfCosDictionary annotationDictionary)
            : base(annotationDictionary)
        {
            annotationType = PdfAnnotationType.FreeText;
            // Recovers the font field from the dictionary's default appearance string; without
            // this call Font stays null and no text is drawn.
            ListRegistry();
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets or sets text contents of the annotation.
        /// </summary>        
        public override string Contents
        {
            get { return base.Contents; }
            set
            {
                // Skipping equal values avoids rebuilding the appearance stream when nothing
                // changed.
                if (value != Contents)
                {
                    if (value != null)
                    {
                        GenerateTreeNode[PdfNames.Contents] = new PdfCosString(value);
                    }
                    else
                    {
                        // Assigning null clears the entry in the dictionary, and the getter then
                        // reports no contents.
                        GenerateTreeNode[PdfNames.Contents] = null;
                    }

                    // Contents feeds the text layout, so the appearance is regenerated to show the
                    // new text.
                    PublishPartition(true);
                }
            }
        }

        /// <summary>
        /// Gets or sets appearance font.
        /// </summary>
        /// <remarks>
        /// Font is not saved with annotation data.
        /// If appearance font is not set Font property is used to generate annotation appearance.        
        /// </remarks>        
        public PdfFont AppearanceFont
        {
            get { return appearanceFont; }
            // Setting this does not regenerate the appearance; it takes effect on the next
            // PublishPartition triggered by another property.
            set { appearanceFont = value; }
        }

        /// <summary>
        /// Gets or sets annotation text direction.
        /// </summary>
        public PdfTextDirection TextDirection
        {
            get { return textDirection; }
            // Like AppearanceFont, this is only a field and is read the next time the appearance
            // is rebuilt.
            set { textDirection = value; }
        }

        /// <summary>
        /// Gets or sets annotation interior color.
        /// </summary>
        public PdfColor InteriorColor
        {
            get
            {
                PdfColor color = null;

                // The interior color is stored as an array of numbers under the C key; the array
                // length selects the color space.
                PdfCosArray colorArray = GenerateTreeNode[PdfNames.C] as PdfCosArray;
                if (colorArray != null)
                {
                    double[] components = colorArray.DeleteBuilder();

                    // Lengths other than 1, 3 or 4, including an empty array, match no case, so
                    // the getter returns null.
                    switch (components.Length)
                    {
                        case 1:
                            color = new PdfGrayColor(components[0]);
                            break;
                        case 3:
                            // Components in the 0..1 range are scaled to bytes with rounding; for
                            // example 0.5 gives 255 * 0.5 + 0.5 = 128.
                            color = new PdfRgbColor(
                                (byte)((255 * components[0]) + .5),
                                (byte)((255 * components[1]) + .5),
                                (byte)((255 * components[2]) + .5));
                            break;
                        case 4:
                            color = new PdfCmykColor(components[0], components[1], components[2], components[3]);
                            break;
                    }
                }

                return color;
            }
            set
            {
                if (value != null)
                {
                    // Only gray, RGB and CMYK colors can be written, because the getter maps array
                    // lengths 1, 3 and 4 back to exactly these spaces.
                    if (value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
                    {
                        throw new ArgumentOutOfRangeException(FunctionResolver.OpenNode(626461), FunctionResolver.OpenNode(626488));
                    }

                    // The component array is written as is, so its length (1, 3 or 4) records the
                    // color space for the getter.
                    double[] colorComponents = value.RegisterTreeNode;

                    GenerateTreeNode[PdfNames.C] = new PdfCosArray(colorComponents);
                }
                else
                {
                    // Null clears the entry, so InteriorColor reads back as null and DrawInterior
                    // is skipped on rebuild.
                    GenerateTreeNode[PdfNames.C] = null;
                }

                PublishPartition(true);
            }
        }

        /// <summary>
        /// Gets or sets annotation border color.
        /// </summary>
        public PdfColor BorderColor
        {
            get
            {
                PdfColor color = null;

                // The border color lives inside the border style dictionary under BC; if either
                // dictionary or array is missing, the result is null.
                PdfCosDictionary borderStyle = GenerateTreeNode[PdfNames.BS] as PdfCosDictionary;
                if (borderStyle != null)
                {
                    PdfCosArray colorArray = borderStyle[PdfNames.BC] as PdfCosArray;
                    if (colorArray != null)
                    {
                        double[] components = colorArray.DeleteBuilder();

                        // The decoding mirrors InteriorColor: one value gives gray, three give RGB
                        // bytes with rounding, four give CMYK, and any other count gives null.
                        switch (components.Length)
                        {
                            case 1:
                                color = new PdfGrayColor(components[0]);
                                break;
                            case 3:
                                color = new PdfRgbColor(
                                    (byte)((255 * components[0]) + .5),
                                    (byte)((255 * components[1]) + .5),
                                    (byte)((255 * components[2]) + .5));
                                break;
                            case 4:
                                color = new PdfCmykColor(components[0], components[1], components[2], components[3]);
                                break;
                        }
                    }
                }

                return color;
            }
            set
            {
                PdfCosDictionary borderStyle = GenerateTreeNode[PdfNames.BS] as PdfCosDictionary;

                // A missing border style dictionary is created even when the value is null, so the
                // annotation always carries one after this setter runs.
                if (borderStyle == null)
                {
                    borderStyle = new PdfCosDictionary();
                    GenerateTreeNode[PdfNames.BS] = borderStyle;
                    borderStyle[PdfNames.S] = PdfNames.S;
                }

                if (value != null)
                {
                    // Same restriction as InteriorColor, so the stored component count always
                    // decodes to a known color space.
                    if (value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
                    {
                        throw new ArgumentOutOfRangeException(FunctionResolver.OpenNode(135149), FunctionResolver.OpenNode(135172));
                    }

                    double[] colorComponents = value.RegisterTreeNode;

                    borderStyle[PdfNames.BC] = new PdfCosArray(colorComponents);
                }
                else
                {
                    // Removing BC leaves BorderColor null, which makes DrawBorder draw nothing and
                    // reserve no inset.
                    borderStyle[PdfNames.BC] = null;
                }

                PublishPartition(true);
            }
        }

        /// <summary>
        /// Gets or sets border width.
        /// </summary>
        public double BorderWidth
        {
            get
            {
                // Defaults to 1 when no border style dictionary exists, which matches the width
                // the public constructor sets.
                double width = 1;

                PdfCosDictionary borderStyle = GenerateTreeNode[PdfNames.BS] as PdfCosDictionary;
                if (borderStyle != null)
                {
                    // The value is read from the border style dictionary with 1 as the fallback
                    // when the key is absent.
                    width = borderStyle.ListRegistry(FunctionResolver.OpenNode(13143), 1);
                }

                return width;
            }
            set
            {
                // Negative widths are rejected; zero is allowed and makes DrawBorder skip the
                // border.
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException(FunctionResolver.OpenNode(135249));
                }

                // Comparing against the current width avoids creating the border style dictionary
                // and regenerating the appearance when nothing changes.
                if (value != BorderWidth)
                {
                    PdfCosDictionary borderStyle = GenerateTreeNode[PdfNames.BS] as PdfCosDictionary;

                    if (borderStyle == null)
                    {
                        borderStyle = new PdfCosDictionary();
                        GenerateTreeNode[PdfNames.BS] = borderStyle;
                        borderStyle[PdfNames.S] = PdfNames.S;
                    }

                    // The width is stored under W in the border style dictionary, next to the BC
                    // color entry.
                    borderStyle[PdfNames.W] = new PdfCosNumber(value);

                    PublishPartition(true);
                }
            }
        }

        /// <summary>
        /// Gets or sets preferred text font.
        /// </summary>
        /// <remarks>
        /// Use AppearanceFont property to set template font.
        /// </remarks>        
        public PdfFont Font
        {
            get { return font; }
            set
            {
                // The field is updated before RebuildTemplate so the default appearance string and
                // default resources name the new font.
                font = value;
                // TextColor is parsed from the current default appearance string, so the color
                // survives the font change.
                RebuildTemplate(font, TextColor);

                PublishPartition(true);
            }
        }

        /// <summary>
        /// Gets or sets preffered annotation text color.
        /// </summary>        
        public PdfColor TextColor
        {
            get
            {
                // Null is returned when the string is empty or holds no recognised color operator.
                PdfColor color = null;

                // The default appearance string is read through AssemblyProvider; it is where
                // RebuildTemplate stores font and color operators.
                string defaultAppearance = AssemblyProvider.NavigateMenuItem(GenerateTreeNode);
                if (defaultAppearance != "")
                {
                    // Only whitespace separates tokens here, so operator names and their numeric
                    // operands are separate array entries.
                    string[] tokens = defaultAppearance.Split(new[] { ' ', '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);

                    // Scanning from the end means the last color operator in the string wins, and
                    // its operands are the tokens just before it.
                    for (int i = tokens.Length - 1; i >= 0; i--)
                    {
                        string token = tokens[i];

                        if (token == FunctionResolver.OpenNode(83773))
                        {
                            double gray;
                            // A failed parse leaves the operand at 0, so a malformed operand
                            // yields black rather than an error.
                            double.TryParse(tokens[i - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out gray);
                            color = new PdfGrayColor(gray);

                            break;
                        }

                        if (token == FunctionResolver.OpenNode(88940))
                        {
                            double red;
                            double.TryParse(tokens[i - 3], NumberStyles.Float, CultureInfo.InvariantCulture, out red);
                            double green;
                            double.TryParse(tokens[i - 2], NumberStyles.Float, CultureInfo.InvariantCulture, out green);
                            double blue;
                            double.TryParse(tokens[i - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out blue);

                            // Components in the 0..1 range become bytes with rounding, for example
                            // 1.0 gives 255 and 0.2 gives 51.
                            color = new PdfRgbColor((byte)(red * 255 + .5), (byte)(green * 255 + .5), (byte)(blue * 255 + .5));

                            break;
                        }

                        if (token == FunctionResolver.OpenNode(88918))
                        {
                            double black;
                            // The CMYK operands are read backwards from the operator: black is
                            // immediately before it and cyan is four tokens before.
                            double.TryParse(tokens[i - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out black);
                            double yellow;
                            double.TryParse(tokens[i - 2], NumberStyles.Float, CultureInfo.InvariantCulture, out yellow);
                            double magenta;
                            double.TryParse(tokens[i - 3], NumberStyles.Float, CultureInfo.InvariantCulture, out magenta);
                            double cyan;
                            double.TryParse(tokens[i - 4], NumberStyles.Float, CultureInfo.InvariantCulture, out cyan);
                            color = new PdfCmykColor(cyan, magenta, yellow, black);

                            break;
                        }

                        // This operator has a variable operand count, so numbers are collected
                        // backwards until a non-numeric token, such as a font name, stops the
                        // scan.
                        if (token == FunctionResolver.OpenNode(79248))
                        {
                            List<double> components = new List<double>();
                            for (int j = i - 1; j >= 0; j--)
                            {
                                double component = 0;

                                if (double.TryParse(tokens[j], NumberStyles.Float, CultureInfo.InvariantCulture, out component) == false)
                                {
                                    break;
                                }

                                // Inserting at the front keeps the collected components in their
                                // original left-to-right order.
                                components.Insert(0, component);
                            }

                            // Only 1, 3 or 4 collected numbers produce a color; any other count
                            // leaves color null and the outer scan continues toward the start of
                            // the string.
                            switch (components.Count)
                            {
                                case 1:
                                    color = new PdfGrayColor(components[0]);
                                    break;
                                case 3:
                                    color = new PdfRgbColor(
                                        (byte)((components[0] * 255) + .5),
                                        (byte)((components[1] * 255) + .5),
                                        (byte)((components[2] * 255) + .5));
                                    break;
                                case 4:
                                    color = new PdfCmykColor(components[0], components[1], components[2], components[3]);
                                    break;
                            }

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
                if (value != null)
                {
                    // Null is accepted and produces a default appearance string with only the font
                    // operator.
                    if (value.ColorSpace.Type != PdfColorSpaceType.Gray && value.ColorSpace.Type != PdfColorSpaceType.Rgb && value.ColorSpace.Type != PdfColorSpaceType.Cmyk)
                    {
                        throw new ArgumentOutOfRangeException(FunctionResolver.OpenNode(135400), FunctionResolver.OpenNode(135419));
                    }
                }

                // The current font is passed so the rewritten string still contains its font
                // operator alongside the new color.
                RebuildTemplate(font, value);

                PublishPartition(true);
            }
        }

        /// <summary>
        /// Gets or sets annotation rectangle in default coordinate system.
        /// </summary>
        internal override PdfStandardRectangle NavigateControl
        {
            get { return base.NavigateControl; }
            // Changing the rectangle changes the appearance size, so the appearance is regenerated
            // after the base stores it.
            set
            {
                base.NavigateControl = value;
                PublishPartition(true);
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Restores the font field from an existing dictionary by parsing the font operator out of
        /// the default appearance string.
        /// </summary>
        internal override void ListRegistry()
        {
            // The base reading runs first, so the dictionary state it sets up is available before
            // the string is parsed.
            base.ListRegistry();
            string fontName = "";
            double fontSize = 0;

            string defaultAppearance = AssemblyProvider.NavigateMenuItem(GenerateTreeNode);
            if (defaultAppearance != "")
            {
                // Splitting also on '/' strips the slash from the resource name, so the name is a
                // bare token two positions before the operator.
                string[] tokens = defaultAppearance.Split(new[] { ' ', '/', '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
                // The loop does not break, so when the operator appears more than once the
                // earliest occurrence, which is assigned last, decides the font.
                for (int i = tokens.Length - 1; i >= 0; i--)
                {
                    if (tokens[i] == FunctionResolver.OpenNode(88978))
                    {
                        if (i - 2 >= 0)
                        {
                            // The name is prefixed again before lookup because the split removed
                            // the leading character of the resource name.
                            fontName = FunctionResolver.OpenNode(131) + tokens[i - 2];
                        }

                        // The operand directly before the operator is the size; a failed parse
                        // leaves it at 0.
                        double.TryParse(tokens[i - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out fontSize);
                    }
                }
            }

            if (fontName != "")
            {
                // The font dictionary is looked up by resource name; if it is missing, the font
                // field is left unchanged.
                PdfCosDictionary fontDictionary = AssemblyProvider.OrderMenuItem(GenerateTreeNode, fontName);
                if (fontDictionary != null)
                {
                    font = PdfFont.InsertBookmark(fontDictionary);
                    if (font != null)
                    {
                        // The parsed size is applied to the font object, so Font.Size matches the
                        // size written in the string.
                        font.Size = fontSize;
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the default appearance string and the default resources in step, so the font name
        /// in the string always resolves to an entry in DR.
        /// </summary>
        private void RebuildTemplate(PdfFont textFont, PdfColor textColor)
        {
            string defaultAppearance = BuildDefaultAppearance(textFont, textColor);
            // The string is replaced as a whole; a null font and a null color give an empty
            // string.
            GenerateTreeNode[PdfNames.DA] = new PdfCosString(defaultAppearance);

            if (textFont != null)
            {
                PdfCosDictionary defaultResources = GenerateTreeNode[PdfNames.DR] as PdfCosDictionary;
                if (defaultResources == null)
                {
                    defaultResources = new PdfCosDictionary();
                    GenerateTreeNode[PdfNames.DR] = defaultResources;
                }

                // A fresh font dictionary replaces any previous one, so DR lists only the current
                // font under its resource name.
                PdfCosDictionary fontResources = new PdfCosDictionary();
                fontResources[textFont.ReplacePath] = textFont.CosFont;

                defaultResources[PdfNames.Font] = fontResources;
            }
        }

        /// <summary>
        /// Builds the default appearance operators as the font operator followed by the color
        /// operator; either part is empty when its argument is null.
        /// </summary>
        private string BuildDefaultAppearance(PdfFont textFont, PdfColor textColor)
        {
            string fontOperator = "";

            if (textFont != null)
            {
                // Invariant culture keeps the size written with a '.' decimal separator whatever
                // the device locale, so the TextColor and ListRegistry parsers can read it back.
                fontOperator = string.Format(CultureInfo.InvariantCulture, FunctionResolver.OpenNode(135492), textFont.ReplacePath, textFont.Size);
            }

            string colorOperator = "";

            if (textColor != null)
            {
                double[] components = textColor.RegisterTreeNode;
                // The component count picks the color operator: 1 for gray, 3 for RGB, 4 for CMYK;
                // other counts add no color operator.
                switch (components.Length)
                {
                    case 1:
                        colorOperator = string.Format(CultureInfo.InvariantCulture, FunctionResolver.OpenNode(135533), components[0]);
                        break;
                    case 3:
                        colorOperator = string.Format(CultureInfo.InvariantCulture, FunctionResolver.OpenNode(135564), components[0], components[1], components[2]);
                        break;
                    case 4:
                        colorOperator = string.Format(CultureInfo.InvariantCulture, FunctionResolver.OpenNode(135649), components[0], components[1], components[2], components[3]);
                        break;
                }
            }

            return fontOperator + colorOperator;
        }

        /// <summary>
        /// Regenerates the normal appearance stream from the current rectangle, rotation, opacity,
        /// border, interior color, font, color and contents.
        /// </summary>
        internal override void PublishPartition(bool rebuild)
        {
            // Skipped while initialization is in progress, so constructors can set several
            // properties without building the stream once for each.
            if (isInitialization)
            {
                return;
            }

            // The rectangle's OrderMenuItem flag also stops the rebuild before any appearance is
            // created.
            if (NavigateControl.OrderMenuItem)
            {
                return;
            }

            PdfStandardRectangle rectangle = NavigateControl;

            int rotation = Rotation;
            double width = rectangle.Width;
            double height = rectangle.Height;
            // For quarter-turn rotations the appearance box uses swapped sides; for example a 100
            // x 40 rectangle at 90 degrees gives a 40 wide, 100 high box.
            switch (rotation)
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

            NormalAppearance = new PdfAnnotationAppearance(width, height);
            NormalAppearance.Graphics.OrderMenuItem();

            // The matrix from PrintDevice is stored with the appearance stream, next to the
            // swapped box size computed above.
            PdfCosArray matrix = PrintDevice();
            appearance.ContentStreamContainer[PdfNames.Matrix] = matrix;

            PdfCosDictionary resources = appearance.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
            if (resources == null)
            {
                resources = new PdfCosDictionary();
                appearance.ContentStreamContainer[PdfNames.Resources] = resources;
            }

            // The procedure set is rebuilt on every regeneration and lists the PDF, text and image
            // procedure names.
            PdfCosArray procSet = new PdfCosArray();
            procSet.Add(PdfNames.PDF);
            procSet.Add(PdfNames.Text);
            procSet.Add(PdfNames.ImageC);
            procSet.Add(PdfNames.ImageB);
            procSet.Add(PdfNames.ImageI);

            resources[PdfNames.ProcSet] = procSet;

            // opacity ExtGStates
            if (Opacity < 1 && Opacity >= 0)
            {
                PdfCosDictionaryContainer extGState = new PdfCosDictionaryContainer();
                extGState[PdfNames.Type] = PdfNames.ExtGState;
                // The same value goes to both the stroking and the non-stroking alpha entries, so
                // the border and the text fade equally.
                extGState[PdfNames.CA] = new PdfCosNumber(Opacity);
                extGState[PdfNames.ca] = new PdfCosNumber(Opacity);

                PdfCosDictionary extGStates = new PdfCosDictionary();
                extGStates[FunctionResolver.OpenNode(626569)] = extGState;
                resources[PdfNames.ExtGState] = extGStates;

                // The operator string is written at the start of the stream, so the opacity state
                // applies to everything drawn after it.
                ActionDictionary.OpenNode(appearance.Graphics.NavigateRegistry.InternalStream, FunctionResolver.OpenNode(626586));
            }

            // Returns the inset reserved on the left, bottom, right and top; all four are 0 when
            // no border is drawn.
            double[] borders = DrawBorder(appearance, false);

            // Receives the box inset by the border on every side; for example a 100 x 40 box with
            // a 2 wide border gives origin (2, 2), size 96 x 36.
            ActivityContext.ConnectToolbar(appearance.Graphics.NavigateRegistry.InternalStream, borders[0], borders[1], width - borders[0] - borders[2], height - borders[1] - borders[3], 0d);

            ActivityContext.FreeConfig(appearance.Graphics.NavigateRegistry.InternalStream);

            PdfColor interiorColor = InteriorColor;
            if (interiorColor != null)
            {
                DrawInterior(appearance, interiorColor);
            }

            #region normal drawings

            // insert font in template
            if (Font == null)
            {
                // With no font there is nothing to lay out, so the appearance keeps only opacity,
                // border and interior.
                return;
            }

            PdfCosDictionary defaultResources = GenerateTreeNode[PdfNames.DR] as PdfCosDictionary;
            if (defaultResources == null)
            {
                defaultResources = new PdfCosDictionary();
                GenerateTreeNode[PdfNames.DR] = defaultResources;
            }

            // As in RebuildTemplate, DR is given a new font dictionary holding only the current
            // font.
            PdfCosDictionary fontResources = new PdfCosDictionary();
            defaultResources[PdfNames.Font] = fontResources;
            fontResources[Font.ReplacePath] = Font.CosFont;

            // The default appearance string is refreshed from the current font and the color
            // parsed from it, so the stored string and the drawn text agree.
            string defaultAppearance = BuildDefaultAppearance(Font, TextColor);
            GenerateTreeNode[PdfNames.DA] = new PdfCosString(defaultAppearance);

            string text = Contents;

            // An explicit AppearanceFont is used as is; only the fallback to Font can be swapped
            // below.
            PdfFont textFont = appearanceFont;
            if (textFont == null)
            {
                textFont = Font;
                // A TrueType font that is not a Unicode TrueType font, and whose RegisterTreeNode
                // check fails for the text, is replaced by the font returned from UpdateMethod.
                if (textFont is PdfTrueTypeFont trueTypeFont && !(trueTypeFont is PdfUnicodeTrueTypeFont) && !trueTypeFont.ReduceAction.RegisterTreeNode(text))
                {
                    textFont = trueTypeFont.UpdateMethod();
                }
            }

            // Called with the full text before layout, for whichever font was chosen.
            textFont.FreeConfig(text);

            // Line breaking is computed once here; the width limit is applied when the lines are
            // taken from this layout below.
            ActionSite textLayout = ActionSite.SortContext(text, textFont, textDirection);

            PdfCosDictionary fonts = resources[PdfNames.Font] as PdfCosDictionary;
            if (fonts == null)
            {
                fonts = new PdfCosDictionary();
                resources[PdfNames.Font] = fonts;
            }

            // The drawing font is registered in the appearance's own resources, which may differ
            // from DR when AppearanceFont is set.
            fonts[textFont.ReplacePath] = textFont.CosFont;

            ActionDictionary.OpenNode(appearance.Graphics.NavigateRegistry.InternalStream, FunctionResolver.OpenNode(138186));

            // Text operators use the drawing font and the parsed text color, so the drawn text
            // follows AppearanceFont while DA keeps naming Font.
            string textAppearance = BuildDefaultAppearance(textFont, TextColor);
            ActionDictionary.OpenNode(appearance.Graphics.NavigateRegistry.InternalStream, textAppearance);
            ActionDictionary.OpenNode(appearance.Graphics.NavigateRegistry.InternalStream, FunctionResolver.OpenNode(24582));

            double offsetY = 0;
            double lineSpacing = 1.2f;
            PdfStringLayoutOptions layoutOptions = new PdfStringLayoutOptions();
            // Lines wrap at the full appearance width, without subtracting the border inset.
            layoutOptions.Width = width;
            layoutOptions.TextDirection = textDirection;
            PdfTextLineCollection lines = textLayout.NavigateRegistry(layoutOptions);
            // The first baseline sits one font size below the top, for example 50 - 12 = 38; if
            // the box is shorter than the font, it is placed at 1.
            offsetY = height - textFont.Size;
            if (offsetY < 0)
            {
                offsetY = 1;
            }

            double rowY = offsetY;
            double rowX = borders[0] * 2;
            double previousX = 0;
            for (int i = 0; i < lines.Count; i++)
            {
                // Left-to-right lines start at twice the left inset but at least 2; right-to-left
                // lines end 2 units inside the right inset. For example, width 200, border 1 and a
                // RebuildToolbar value of 50 give 200 - 3 - 50 = 147.
                rowX = textDirection == PdfTextDirection.LeftToRight ? Math.Max(borders[0] * 2, 2) : width - (borders[2] + 2) - lines[i].RebuildToolbar;

                // Moves are relative to the previous line start, so x is the difference from
                // previousX and y is the baseline drop.
                ActionDictionary.NavigateMenuItem(appearance.Graphics.NavigateRegistry.InternalStream, new[] { rowX - previousX, rowY });
                ActionDictionary.OpenNode(appearance.Graphics.NavigateRegistry.InternalStream, FunctionResolver.OpenNode(24737));

                lines[i].RemoveStream(appearance.Graphics.NavigateRegistry.InternalStream, appearance.Graphics.QuoteSolution, appearance.Graphics.ExtractDisk, 0.0f);
                previousX = rowX;
                // After the first line each move drops by 1.2 times the font size; for example
                // size 12 drops 14.4 units per line.
                rowY = -textFont.Size * lineSpacing;
            }

            ActionDictionary.OpenNode(appearance.Graphics.NavigateRegistry.InternalStream, FunctionResolver.OpenNode(137424));

            // Closes the appearance graphics once all operators, including the closing text
            // operator, have been written.
            appearance.Graphics.CompressAndClose();

            #endregion
        }

        /// <summary>
        /// Strokes a rectangle inset by half the border width on each side, so the stroke stays
        /// inside the box. For example, width 100 and border 2 give a path from (1, 1) to (99,
        /// height - 1).
        /// </summary>
        private double[] DrawBorder(PdfAnnotationAppearance targetAppearance, bool reserved)
        {
            PdfColor borderColor = BorderColor;
            double borderWidth = BorderWidth;
            double left = 0;
            double bottom = 0;
            double right = 0;
            double top = 0;

            if (borderColor != null)
            {
                // A zero width draws nothing and reserves no inset, the same as a missing border
                // color.
                if (borderWidth > 0)
                {
                    double width = targetAppearance.Width;
                    double height = targetAppearance.Height;

                    ActivityContext.IncreaseIcon(targetAppearance.Graphics.NavigateRegistry.InternalStream, borderWidth / 2, borderWidth / 2);
                    ActivityContext.ConnectRegistry(targetAppearance.Graphics.NavigateRegistry.InternalStream, width - (borderWidth / 2), borderWidth / 2);
                    ActivityContext.ConnectRegistry(targetAppearance.Graphics.NavigateRegistry.InternalStream, width - (borderWidth / 2), height - (borderWidth / 2));
                    ActivityContext.ConnectRegistry(targetAppearance.Graphics.NavigateRegistry.InternalStream, borderWidth / 2, height - (borderWidth / 2));
                    ActivityContext.TestContext(targetAppearance.Graphics.NavigateRegistry.InternalStream);

                    ActivityContext.DisableOptions(targetAppearance.Graphics.NavigateRegistry.InternalStream, borderColor.ColorSpace.PrintCommand);
                    // The color components are copied into the shared buffer, and the returned
                    // count tells the next call how many to write.
                    int componentCount = borderColor.AttachAspect(doubleBuffer, 0);
                    ActivityContext.TestOptions(targetAppearance.Graphics.NavigateRegistry.InternalStream, borderColor.ColorSpace, doubleBuffer, 0, componentCount);

                    ActivityContext.SortContext(targetAppearance.Graphics.NavigateRegistry.InternalStream, borderWidth);

                    ActivityContext.SearchConnection(targetAppearance.Graphics.NavigateRegistry.InternalStream);

                    // The full border width is reserved on each side, twice the path inset, so
                    // text layout in PublishPartition clears the whole stroke.
                    left = bottom = right = top = borderWidth;
                }
            }

            return new[] { left, bottom, right, top };
        }

        /// <summary>
        /// Fills the whole appearance box from (0, 0) to (width, height) with the interior color,
        /// without insetting for the border.
        /// </summary>
        private void DrawInterior(PdfAnnotationAppearance targetAppearance, PdfColor interiorColor)
        {
            double width = targetAppearance.Width;
            double height = targetAppearance.Height;

            ActivityContext.IncreaseIcon(targetAppearance.Graphics.NavigateRegistry.InternalStream, 0, 0);
            ActivityContext.ConnectRegistry(targetAppearance.Graphics.NavigateRegistry.InternalStream, width, 0);
            ActivityContext.ConnectRegistry(targetAppearance.Graphics.NavigateRegistry.InternalStream, width, height);
            ActivityContext.ConnectRegistry(targetAppearance.Graphics.NavigateRegistry.InternalStream, 0, height);
            ActivityContext.TestContext(targetAppearance.Graphics.NavigateRegistry.InternalStream);

            ActivityContext.SplitXmlFile(targetAppearance.Graphics.NavigateRegistry.InternalStream, interiorColor.ColorSpace.PrintCommand);
            // The buffer and count are used the same way as in DrawBorder, this time for the fill
            // color.
            int componentCount = interiorColor.AttachAspect(doubleBuffer, 0);
            ActivityContext.DisposeIcon(targetAppearance.Graphics.NavigateRegistry.InternalStream, interiorColor.ColorSpace, doubleBuffer, 0, componentCount);
            ActivityContext.BatchBuildTreeNode(targetAppearance.Graphics.NavigateRegistry.InternalStream);
        }

        /// <summary>
        /// Writes opening xml tag to XFDF file.
        /// </summary>        
        protected override bool WriteXFDFStartElement(XmlWriter xtw)
        {
            // Returning true tells the base XFDF writer that an element was opened.
            xtw.WriteStartElement(FunctionResolver.OpenNode(626238));
            return true;
        }

        /// <summary>
        /// Writes annotation attributes to XFDF file.
        /// </summary>        
        protected override void WriteXFDFAttributes(XmlWriter xtw)
        {
            base.WriteXFDFAttributes(xtw);

            PdfColor interiorColor = InteriorColor;
            if (interiorColor != null)
            {
                // The interior color is converted to RGB before being written, so gray and CMYK
                // colors are stored as RGB in XFDF.
                xtw.WriteAttributeString(FunctionResolver.OpenNode(626642), interiorColor.ToRgbColor().SplitTeltanex());
            }

            // Invariant formatting keeps the width readable by ShowAspect, which parses it with
            // invariant culture.
            xtw.WriteAttributeString(FunctionResolver.OpenNode(74683), string.Format(CultureInfo.InvariantCulture, FunctionResolver.OpenNode(626653), BorderWidth));
            xtw.WriteAttributeString(FunctionResolver.OpenNode(636260), Rotation.ToString());
        }

        /// <summary>
        /// Writes child xml nodes to XFDF file.
        /// </summary>        
        protected override void WriteXFDFChildNodes(XmlWriter xtw, int pageNumber)
        {
            base.WriteXFDFChildNodes(xtw, pageNumber);

            // The default appearance string is written as a child element; a missing DA key gives
            // an empty element.
            xtw.WriteStartElement(FunctionResolver.OpenNode(635836));

            // Default appearance
            string da = GenerateTreeNode.GetKeyValueAsString(PdfNames.DA, "");
            xtw.WriteString(da);

            xtw.WriteEndElement();

            // The default style string is written the same way, falling back to an empty string
            // when DS is missing.
            xtw.WriteStartElement(FunctionResolver.OpenNode(655207));

            string ds = GenerateTreeNode.GetKeyValueAsString(PdfNames.DS, "");
            xtw.WriteString(ds);

            xtw.WriteEndElement();
        }

        /// <summary>
        /// Reads annotation data stored in xml node.
        /// </summary>        
        internal override void ShowAspect(MivaFen.Core.Xml.XmlNode node, XmlNameCache nameCache)
        {
            // Reads the base annotation data first, then applies the attributes written by
            // WriteXFDFAttributes under the same names.
            base.ShowAspect(node, nameCache);

            string colorValue;
            if (node.Attributes.TryGetValue(nameCache.GetName(FunctionResolver.OpenNode(626642)), out colorValue))
            {
                // Going through the property setter validates the color and regenerates the
                // appearance, unless initialization is in progress.
                InteriorColor = PdfRgbColor.EditFunction(colorValue);
            }

            string widthValue;
            if (node.Attributes.TryGetValue(nameCache.GetName(FunctionResolver.OpenNode(74683)), out widthValue))
            {
                double borderWidth;
                // A failed parse leaves the width at 0, which the setter accepts and which
                // disables the border.
                double.TryParse(widthValue, NumberStyles.Float, CultureInfo.InvariantCulture, out borderWidth);
                BorderWidth = borderWidth;
            }

            string rotationValue;
            if (node.Attributes.TryGetValue(nameCache.GetName(FunctionResolver.OpenNode(636260)), out rotationValue))
            {
                int rotation;
                // A failed parse gives rotation 0.
                int.TryParse(rotationValue, NumberStyles.Float, CultureInfo.InvariantCulture, out rotation);
                Rotation = rotation;
            }

            // Child elements are matched by the same names WriteXFDFChildNodes writes, and their
            // text is copied straight into the DA and DS entries.
            for (int i = 0; i < node.ChildNodes.Count; i++)
            {
                if (node.ChildNodes[i].Name.Value == FunctionResolver.OpenNode(635836))
                {
                    // DA is written directly, without a rebuild, so the font field is not updated
                    // from this text here.
                    GenerateTreeNode[PdfNames.DA] = new PdfCosString(node.ChildNodes[i].Content);
                }

                if (node.ChildNodes[i].Name.Value == FunctionResolver.OpenNode(655207))
                {
                    GenerateTreeNode[PdfNames.DS] = new PdfCosString(node.ChildNodes[i].Content);
                }
            }
        }

        #endregion Methods
    }
}
