using System.Linq;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Xamarin.iOS;

namespace MivaFen.LogicalStructure
{
    /// <summary>
    /// Represents Layout attribute.
    /// </summary>
    public class PdfStandardLayoutAttribute : PdfStructureElementAttribute
    {
        /// <summary>
        /// Initializes a new instance of the PdfStandardLayoutAttribute class.
        /// Identifies the attribute owner.
        /// </summary>
        public PdfStandardLayoutAttribute() : base()
        {
            // Marks the owner of this attribute dictionary as Layout so readers know which
            // standard attribute set the other keys belong to.
            CosDictionary[PdfNames.O] = PdfNames.Layout;
        }

        /// <summary>
        /// Gets or sets a value that specifies the placement of the content with respect to its enclosing reference area.
        /// </summary>
        /// <remarks>The default value is PdfStandardLayoutPlacement.Block.</remarks>
        public PdfStandardLayoutPlacement Placement
        {
            // EnumNameParser receives an empty string when the key is missing and is given Block
            // as the default for that case.
            get { return EnumNameParser.Parse(CosDictionary.GetKeyValueAsString(PdfNames.Placement, ""), PdfStandardLayoutPlacement.Block); }
            // The name is built from the forward slash followed by the enum member name, so the
            // member names of PdfStandardLayoutPlacement must match the name values expected under
            // this key.
            set { CosDictionary[PdfNames.Placement] = new PdfCosName(string.Format("{0}{1}", PdfConstants.ForwardSlashString, value.ToString())); }
        }

        /// <summary>
        /// Gets or sets a value that specifies the writing direction as two letter abbreviation of the form <c>{BT|LR|RL}-{LR|RL|TB}</c>,
        /// following <c>Unicode Standard Annex #9, Unicode Bidirectional Algorithm (available at unicode.org)</c>.
        /// </summary>
        public PdfStandardLayoutWritingMode WritingMode
        {
            get
            {
                PdfStandardLayoutWritingMode mode = PdfStandardLayoutWritingMode.LeftToRightTopToBottom;
                // An absent entry is passed as an empty string, which matches no case, so the
                // left-to-right, top-to-bottom default stands; any unrecognised string falls back
                // the same way.
                switch (CosDictionary.GetKeyValueAsString(PdfNames.WritingMode, ""))
                {
                    case "LR-TB":
                        {
                            mode = PdfStandardLayoutWritingMode.LeftToRightTopToBottom;
                            break;
                        }
                    case "RL-TB":
                        {
                            mode = PdfStandardLayoutWritingMode.RightToLeftTopToBottom;
                            break;
                        }
                    case "TB-RL":
                        {
                            mode = PdfStandardLayoutWritingMode.TopToBottomRightToLeft;
                            break;
                        }
                    case "TB-LR":
                        {
                            mode = PdfStandardLayoutWritingMode.TopToBottomLeftToRight;
                            break;
                        }
                    case "LR-BT":
                        {
                            mode = PdfStandardLayoutWritingMode.LeftToRightBottomToTop;
                            break;
                        }
                    case "RL-BT":
                        {
                            mode = PdfStandardLayoutWritingMode.RightToLeftBottomToTop;
                            break;
                        }
                    case "BT-RL":
                        {
                            mode = PdfStandardLayoutWritingMode.BottomToTopRightToLeft;
                            break;
                        }
                    case "BT-LR":
                        {
                            mode = PdfStandardLayoutWritingMode.BottomToTopLeftToRight;
                            break;
                        }
                }
                return mode;
            }
            set
            {
                // Starts at "LR-TB" so that an enum value outside the listed cases still writes a
                // valid writing mode.
                string writingMode = "LR-TB";
                switch (value)
                {
                    case PdfStandardLayoutWritingMode.LeftToRightTopToBottom:
                        {
                            writingMode = "LR-TB";
                            break;
                        }
                    case PdfStandardLayoutWritingMode.RightToLeftTopToBottom:
                        {
                            writingMode = "RL-TB";
                            break;
                        }
                    case PdfStandardLayoutWritingMode.TopToBottomRightToLeft:
                        {
                            writingMode = "TB-RL";
                            break;
                        }
                    case PdfStandardLayoutWritingMode.TopToBottomLeftToRight:
                        {
                            writingMode = "TB-LR";
                            break;
                        }
                    case PdfStandardLayoutWritingMode.LeftToRightBottomToTop:
                        {
                            writingMode = "LR-BT";
                            break;
                        }
                    case PdfStandardLayoutWritingMode.RightToLeftBottomToTop:
                        {
                            writingMode = "RL-BT";
                            break;
                        }
                    case PdfStandardLayoutWritingMode.BottomToTopRightToLeft:
                        {
                            writingMode = "BT-RL";
                            break;
                        }
                    case PdfStandardLayoutWritingMode.BottomToTopLeftToRight:
                        {
                            writingMode = "BT-LR";
                            break;
                        }
                }

                // The writing mode is stored as a name object built from the bare string, unlike
                // the enum properties that add a leading forward slash.
                CosDictionary[PdfNames.WritingMode] = new PdfCosName(writingMode);
            }
        }

        /// <summary>
        /// Gets or sets the color of the geometric element's background, specified as a color array of one, three, or four numbers 
        /// in the DeviceGray, DeviceRGB, or DeviceCMYK color spaces, respectively, or <c>null</c> if color is not defined.
        /// </summary>
        /// <remarks>The default value if not defined is transparent (no background).</remarks>
        public PdfRgbColor BackgroundColor
        {
            get 
            {
                PdfRgbColor rgb = null;
                // The "as" cast leaves color null when the entry is absent or holds something
                // other than an array, so a wrong type reads as undefined instead of throwing.
                PdfCosArray color = CosDictionary[PdfNames.BackgroundColor] as PdfCosArray;
                if(color != null)
                {
                    // Only a three-number array is read back as RGB; a one-number gray or
                    // four-number CMYK array yields null, just as a missing entry does.
                    if (color.Length == 3)
                    {
                        double[] values = color.ToDoubleArray();
                        // Each component is scaled from the 0 to 1 range to a byte and rounded
                        // half up: 0.5 becomes 0.5 * 255 + 0.5 = 128.0, stored as 128, and 1.0
                        // becomes 255.5, truncated to 255.
                        rgb = new PdfRgbColor((byte)(values[0] * 255.0 + 0.5), (byte)(values[1] * 255.0 + 0.5), (byte)(values[2] * 255.0 + 0.5));
                    }
                }
                return rgb; 
            }
            // Assigning null stores null under the key, so a later read finds no array and returns
            // null.
            set { CosDictionary[PdfNames.BackgroundColor] = value != null ? new PdfCosArray(value.ColorComponents) : null; }
        }

        /// <summary>
        /// Gets or sets the color of the geometric element's border, specified as a color array of one, three, or four numbers 
        /// in the DeviceGray, DeviceRGB, or DeviceCMYK color spaces, respectively, or <c>null</c> if color is not defined.
        /// </summary>
        /// <remarks>The default value if not defined is CMYK value 0 0 0 1 (black).</remarks>
        public PdfRgbColor BorderColor
        {
            get
            {
                PdfRgbColor rgb = null;
                PdfCosArray color = CosDictionary[PdfNames.BorderColor] as PdfCosArray;
                if (color != null)
                {
                    if (color.Length == 3)
                    {
                        double[] values = color.ToDoubleArray();
                        rgb = new PdfRgbColor((byte)(values[0] * 255.0 + 0.5), (byte)(values[1] * 255.0 + 0.5), (byte)(values[2] * 255.0 + 0.5));
                    }
                }
                return rgb;
            }
            set { CosDictionary[PdfNames.BorderColor] = value != null ? new PdfCosArray(value.ColorComponents) : null; }
        }

        /// <summary>
        /// Gets or sets a value that specifies the appearance of each of the four borders of the box enclosing the content as a whole.
        /// </summary>
        /// <remarks>The default value is PdfStandardLayoutBorderStyle.None.</remarks>
        public PdfStandardLayoutBorderStyle BorderStyle
        {
            // A missing entry is parsed from an empty string, which yields the None default.
            get { return EnumNameParser.Parse(CosDictionary.GetKeyValueAsString(PdfNames.BorderStyle, ""), PdfStandardLayoutBorderStyle.None); }
            set { CosDictionary[PdfNames.BorderStyle] = new PdfCosName(string.Format("{0}{1}", PdfConstants.ForwardSlashString, value.ToString())); }
        }

        /// <summary>
        /// Gets or sets a value that specifies the thickness, in points, of each of the four borders of this object.
        /// </summary>
        /// <remarks>The default value is 0.0.</remarks>
        public double BorderThickness
        {
            get 
            {
                // Zero is returned when the entry is absent or is not a number.
                double thickness = 0;
                PdfCosNumber thicknessValue = CosDictionary[PdfNames.BorderThickness] as PdfCosNumber;
                if(thicknessValue != null)
                {
                    thickness = thicknessValue.Value;
                }
                return thickness; 
            }
            set { CosDictionary[PdfNames.BorderThickness] = new PdfCosNumber(value); }
        }

        /// <summary>
        /// Gets or sets the amount of padding in points for all four sides of the reference area. Padding is defined as a space on all sides 
        /// of the BBox area that lies between the BBox and the content.
        /// </summary>
        /// <remarks>The default value is 0.0.</remarks>
        public double Padding
        {
            get
            {
                double padding = 0;
                PdfCosNumber paddingValue = CosDictionary[PdfNames.Padding] as PdfCosNumber;
                if (paddingValue != null)
                {
                    padding = paddingValue.Value;
                }
                return padding;
            }
            set { CosDictionary[PdfNames.Padding] = new PdfCosNumber(value); }
        }
        
        /// <summary>
        /// Gets or sets the color for the text when Placement is PlacementInline and for text decoration when TextDecorationType is not None.
        /// </summary>
        /// <remarks>The default value is black.</remarks>
        public PdfRgbColor Color
        {
            get
            {
                PdfRgbColor rgb = null;
                PdfCosArray color = CosDictionary[PdfNames.Color] as PdfCosArray;
                // Same rule as the other colour getters: only a three-component array becomes an
                // RGB colour, and anything else returns null.
                if (color != null && color.Length == 3)
                {
                    double[] values = color.ToDoubleArray();
                    rgb = new PdfRgbColor((byte)(values[0] * 255.0 + 0.5), (byte)(values[1] * 255.0 + 0.5), (byte)(values[2] * 255.0 + 0.5));
                }
                return rgb;
            }
            set { CosDictionary[PdfNames.Color] = value != null ? new PdfCosArray(value.ColorComponents) : null; }
        }

        /// <summary>
        /// Gets or sets a value that specifies the spacing preceding the content when the content is placed in a reference area progression direction
        /// (the current block progression direction) or when the content is placement is PlacementBlock.
        /// </summary>
        /// <remarks>The value 0 means that the space before is defined by previous sibling content. The default value is 0.0.</remarks>
        public double SpaceBefore
        {
            get
            {
                double space = 0;
                // Zero here means the spacing comes from the previous sibling content, so an
                // absent entry and an explicit 0 read the same.
                PdfCosNumber spaceValue = CosDictionary[PdfNames.SpaceBefore] as PdfCosNumber;
                if (spaceValue != null)
                {
                    space = spaceValue.Value;
                }
                return space;
            }
            set { CosDictionary[PdfNames.SpaceBefore] = new PdfCosNumber(value); }
        }

        /// <summary>
        /// Gets or sets a value that specifies the spacing following the content when the content is placed in a reference area progression direction
        /// (the current block progression direction) or when the content is placement is PlacementBlock.
        /// </summary>
        /// <remarks>The value 0 means that the space after is defined by next sibling content. The default value is 0.0.</remarks>
        public double SpaceAfter
        {
            get
            {
                double space = 0;
                // Zero here means the spacing comes from the next sibling content, so an absent
                // entry and an explicit 0 read the same.
                PdfCosNumber spaceValue = CosDictionary[PdfNames.SpaceAfter] as PdfCosNumber;
                if (spaceValue != null)
                {
                    space = spaceValue.Value;
                }
                return space;
            }
            set { CosDictionary[PdfNames.SpaceAfter] = new PdfCosNumber(value); }
        }

        /// <summary>
        /// Gets or sets a value that specifies the inset, in points, from the start-edge border of the current line-stacking context.
        /// </summary>
        /// <remarks>The default value is 0.0.</remarks>
        public double StartIndent
        {
            get
            {
                double startIndent = 0;
                PdfCosNumber startIndentValue = CosDictionary[PdfNames.StartIndent] as PdfCosNumber;
                if (startIndentValue != null)
                {
                    startIndent = startIndentValue.Value;
                }
                return startIndent;
            }
            set { CosDictionary[PdfNames.StartIndent] = new PdfCosNumber(value); }
        }

        /// <summary>
        /// Gets or sets a value that specifies the inset, in points, from the end-edge border of the current line-stacking context.
        /// </summary>
        /// <remarks>The default value is 0.0.</remarks>
        public double EndIndent
        {
            get
            {
                double endIndent = 0;
                PdfCosNumber endIndentValue = CosDictionary[PdfNames.EndIndent] as PdfCosNumber;
                if (endIndentValue != null)
                {
                    endIndent = endIndentValue.Value;
                }
                return endIndent;
            }
            set { CosDictionary[PdfNames.EndIndent] = new PdfCosNumber(value); }
        }

        /// <summary>
        /// Gets or sets a value that specifies the additional inset, in points, from the start-edge border of the first line of content
        /// in a line-stacking context.
        /// </summary>
        /// <remarks>The default value is 0.0.</remarks>
        public double TextIndent
        {
            get
            {
                double textIndent = 0;
                PdfCosNumber textIndentValue = CosDictionary[PdfNames.TextIndent] as PdfCosNumber;
                if (textIndentValue != null)
                {
                    textIndent = textIndentValue.Value;
                }
                return textIndent;
            }
            set { CosDictionary[PdfNames.TextIndent] = new PdfCosNumber(value); }
        }

        /// <summary>
        /// Gets or sets a value that specifies how content is aligned within an enclosing reference area.
        /// </summary>
        /// <remarks>The default value is PdfStandardLayoutTextAlign.Start.</remarks>
        public PdfStandardLayoutTextAlign TextAlign
        {
            // A missing entry is parsed from an empty string, which yields the Start default.
            get { return EnumNameParser.Parse(CosDictionary.GetKeyValueAsString(PdfNames.TextAlign, ""), PdfStandardLayoutTextAlign.Start); }
            set { CosDictionary[PdfNames.TextAlign] = new PdfCosName(string.Format("{0}{1}", PdfConstants.ForwardSlashString, value.ToString())); }
        }

        /// <summary>
        /// Gets or sets a rectangle, expressed in the enclosing reference area coordinate system, that encompasses the content.
        /// </summary>
        /// <remarks>The default value is ((0.0, 0.0), (0.0, 0.0)).</remarks>
        public PdfStandardRectangle BoundingBox
        {
            get
            {
                PdfStandardRectangle bbox = null;
                PdfCosArray bboxArray = CosDictionary[PdfNames.BBox] as PdfCosArray;
                if(bboxArray != null)
                {
                    // Only a four-number array is turned into a rectangle; any other length or a
                    // missing entry returns null.
                    if(bboxArray.Length == 4)
                    {
                        bboxArray.ToDoubleArray();
                        bbox = new PdfStandardRectangle(bboxArray.ToDoubleArray());
                    }
                }
                return bbox;
            }
            // The rectangle's own array object is placed in the dictionary, and null removes the
            // bounding box.
            set { CosDictionary[PdfNames.BBox] = value != null ? value.CosArray : null; }
        }

        /// <summary>
        /// Gets or sets the width in points of the element's content-rectangle. 
        /// </summary>
        /// <remarks>The default value is -1.0 that means "auto" value.</remarks>
        public double Width
        {
            get 
            {
                // -1.0 stands for "auto" when no numeric width is stored; a name value under this
                // key also reads back as -1.0 because the cast to PdfCosNumber fails.
                double width = -1.0;
                PdfCosNumber widthValue = CosDictionary[PdfNames.Width] as PdfCosNumber;
                if(widthValue != null)
                {
                    width = widthValue.Value;
                }
                return width; 
            }
            set 
            {
                // Negative widths are not stored as numbers; they are written as a name instead.
                if (value < 0)
                {
                    CosDictionary[PdfNames.Width] = new PdfCosName(PdfConstants.ZeroString);
                }
                else 
                {
                    CosDictionary[PdfNames.Width] = new PdfCosNumber(value); 
                }
            }
        }

        /// <summary>
        /// Gets or sets the height in points of the element's content-rectangle.
        /// </summary>
        /// <remarks>The default value is -1.0 that means "auto" value.</remarks>
        public double Height
        {
            get
            {
                double height = -1.0;
                PdfCosNumber heightValue = CosDictionary[PdfNames.Height] as PdfCosNumber;
                if (heightValue != null)
                {
                    height = heightValue.Value;
                }
                return height;
            }
            set
            {
                // Negative heights follow the same rule as Width and are written as a name rather
                // than a number.
                if (value < 0)
                {
                    CosDictionary[PdfNames.Height] = new PdfCosName(PdfConstants.ZeroString);
                }
                else
                {
                    CosDictionary[PdfNames.Height] = new PdfCosNumber(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value that specifies the desired alignment of the element in the block-progression-direction.
        /// </summary>
        /// <remarks>The default value is PdfStandardLayoutBlockAlign.Before.</remarks>
        public PdfStandardLayoutBlockAlign BlockAlign
        {
            // A missing entry is parsed from an empty string, which yields the Before default.
            get { return EnumNameParser.Parse(CosDictionary.GetKeyValueAsString(PdfNames.BlockAlign, ""), PdfStandardLayoutBlockAlign.Before); }
            set { CosDictionary[PdfNames.BlockAlign] = new PdfCosName(string.Format("{0}{1}", PdfConstants.ForwardSlashString, value.ToString())); }
        }

        /// <summary>
        /// Gets or sets a value that specifies the desired alignment of the content in the line-stacking-direction.
        /// </summary>
        /// <remarks>The default value is PdfStandardLayoutInlineAlign.Start.</remarks>
        public PdfStandardLayoutInlineAlign InlineAlign
        {
            // A missing entry is parsed from an empty string, which yields the Start default.
            get { return EnumNameParser.Parse(CosDictionary.GetKeyValueAsString(PdfNames.InlineAlign, ""), PdfStandardLayoutInlineAlign.Start); }
            set { CosDictionary[PdfNames.InlineAlign] = new PdfCosName(string.Format("{0}{1}", PdfConstants.ForwardSlashString, value.ToString())); }
        }

        /// <summary>
        /// Gets or sets a value that specifies the appearance of each of the four borders of the table cell.
        /// </summary>
        /// <remarks>The default value is PdfStandardLayoutBorderStyle.None.</remarks>
        public PdfStandardLayoutBorderStyle TableCellBorderStyle
        {
            get { return EnumNameParser.Parse(CosDictionary.GetKeyValueAsString(PdfNames.TBorderStyle, ""), PdfStandardLayoutBorderStyle.None); }
            // The table cell border style uses its own key, separate from the BorderStyle key of
            // the element box.
            set { CosDictionary[PdfNames.
                TBorderStyle] = new PdfCosName(string.Format("{0}{1}", PdfConstants.ForwardSlashString, value.ToString())); }
        }

        /// <summary>
        /// Gets or sets the amount of padding in points for all four sides of the table cell.
        /// Padding is defined as a space on all sides of the BBox area that lies between the BBox and the content.
        /// </summary>
        /// <remarks>The default value is 0.0.</remarks>
        public double TableCellPadding
        {
            get 
            {
                double padding = 0;
                // Table cell padding is read from its own key, separate from the Padding key used
                // for the element box.
                PdfCosNumber paddingValue = CosDictionary[PdfNames.TPadding] as PdfCosNumber;
                if (paddingValue != null)
                {
                    padding = paddingValue.Value;
                }
                return padding; 
            }
            set { CosDictionary[PdfNames.TPadding] = new PdfCosNumber(value); }
        }

        /// <summary>
        /// Gets or sets a value that specifies the shift in points of the baseline of the child content 
        /// with respect to the baseline of the parent content. 
        /// </summary>
        /// The shift is designed typically for superscripts or subscripts.
        /// <remarks>The default value is 0.0.</remarks>
        public double BaselineShift
        {
            get
            {
                double shift = 0;
                // A positive or negative shift is stored as given; only a missing or non-numeric
                // entry reads as 0.
                PdfCosNumber shiftValue = CosDictionary[PdfNames.BaselineShift] as PdfCosNumber;
                if (shiftValue != null)
                {
                    shift = shiftValue.Value;
                }
                return shift;
            }
            set { CosDictionary[PdfNames.BaselineShift] = new PdfCosNumber(value); }
        }

        /// <summary>
        /// Gets or sets a value that specifies the desired height in points of the line.
        /// </summary>
        /// <remarks>The default value is -1.0 that means "normal" value.</remarks>
        public double LineHeight
        {
            get
            {
                // The -1 default is returned whenever the entry is not a number, including when it
                // was stored as a name by the setter below.
                double height = -1;
                PdfCosNumber heightValue = CosDictionary[PdfNames.LineHeight] as PdfCosNumber;
                if (heightValue != null)
                {
                    height = heightValue.Value;
                }
                return height;
            }
            set
            {
                // Values are split into three bands: at or below -2, above -2 up to and including
                // 0, and positive. For example -3 falls in the first band, -1 and 0 in the second,
                // and 12.5 is stored as a number.
                if(value <= -2)
                {
                    CosDictionary[PdfNames.LineHeight] = new PdfCosName(PdfConstants.NormalString);
                }
                else if (value <= 0)
                {
                    CosDictionary[PdfNames.LineHeight] = new PdfCosName(PdfConstants.ZeroString);
                }
                else
                {
                    CosDictionary[PdfNames.LineHeight] = new PdfCosNumber(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value that specifies whether the text is positioned normally, as superscript, or as subscript.
        /// </summary>
        /// <remarks>The default value is PdfStandardLayoutTextPosition.Normal.</remarks>
        public PdfStandardLayoutTextPosition TextPosition
        {
            get 
            {
                PdfStandardLayoutTextPosition position = PdfStandardLayoutTextPosition.Normal;
                // The stored names are the short forms "Sub" and "Sup", which differ from the enum
                // member names, so this explicit mapping replaces the name parser used elsewhere.
                switch (CosDictionary.GetKeyValueAsString(PdfNames.TextPosition, ""))
                {
                    case "Sub": { position = PdfStandardLayoutTextPosition.Subscript; break; }
                    case "Sup": { position = PdfStandardLayoutTextPosition.Superscript; break; }
                    case "Normal": { position = PdfStandardLayoutTextPosition.Normal; break; }
                }
                return position; 
            }
            set 
            {
                // Defaults to "Normal" so that an unlisted enum value still writes a recognised
                // position.
                string position = "Normal";
                switch (value)
                {
                    case PdfStandardLayoutTextPosition.Normal: { position = "Normal"; break; }
                    case PdfStandardLayoutTextPosition.Subscript: { position = "Sub"; break; }
                    case PdfStandardLayoutTextPosition.Superscript: { position = "Sup"; break; }
                }
                CosDictionary[PdfNames.TextPosition] = new PdfCosName(position);
            }
        }

        /// <summary>
        /// Gets or sets the color to use for text decoration (underlining, stroking etc.), specified as a color array of one, three, or four numbers 
        /// in the DeviceGray, DeviceRGB, or DeviceCMYK color spaces, respectively.
        /// </summary>
        /// <remarks>The default value is black.</remarks>
        public PdfRgbColor TextDecorationColor
        {
            get
            {
                PdfRgbColor rgb = null;
                PdfCosArray color = CosDictionary[PdfNames.TextDecorationColor] as PdfCosArray;
                if (color != null)
                {
                    if (color.Length == 3)
                    {
                        double[] values = color.ToDoubleArray();
                        rgb = new PdfRgbColor((byte)(values[0] * 255.0 + 0.5), (byte)(values[1] * 255.0 + 0.5), (byte)(values[2] * 255.0 + 0.5));
                    }
                }
                return rgb;
            }
            set { CosDictionary[PdfNames.TextDecorationColor] = value != null ? new PdfCosArray(value.ColorComponents) : null; }
        }

        /// <summary>
        /// Gets or sets a value that specifies the thickness in points of the text decoration stroke.
        /// </summary>
        /// <remarks>The default value is 0.0.</remarks>
        public double TextDecorationThickness
        {
            get
            {
                double thickness = 0;
                PdfCosNumber thicknessValue = CosDictionary[PdfNames.TextDecorationThickness] as PdfCosNumber;
                if (thicknessValue != null)
                {
                    thickness = thicknessValue.Value;
                }
                return thickness;
            }
            set 
            {
                // Negative thicknesses are clamped to zero before storing, so -2 is written as 0.
                if (value < 0)
                {
                    value = 0;
                }
                CosDictionary[PdfNames.TextDecorationThickness] = new PdfCosNumber(value); 
            }
        }

        /// <summary>
        /// Gets or sets a value that specifies the manner of text decoration to use for a content region.
        /// </summary>
        /// <remarks>The default value is PdfStandardLayoutTextDecorationType.None.</remarks>
        public PdfStandardLayoutTextDecorationType TextDecorationType
        {
            // A missing entry is parsed from an empty string, which yields the None default.
            get { return EnumNameParser.Parse(CosDictionary.GetKeyValueAsString(PdfNames.TextDecorationType, ""), PdfStandardLayoutTextDecorationType.None); }
            set { CosDictionary[PdfNames.TextDecorationType] = new PdfCosName(string.Format("{0}{1}", PdfConstants.ForwardSlashString, value.ToString())); }
        }

        /// <summary>
        /// Gets or sets a value that speciefies the alignment of Ruby annotation text in the line progression direction.
        /// </summary>
        /// <remarks>The default value is PdfStandardLayoutRubyAlign.Distribute.</remarks>
        public PdfStandardLayoutRubyAlign RubyAlign
        {
            // A missing entry is parsed from an empty string, which yields the Distribute default.
            get { return EnumNameParser.Parse(CosDictionary.GetKeyValueAsString(PdfNames.RubyAlign, ""), PdfStandardLayoutRubyAlign.Distribute); }
            set { CosDictionary[PdfNames.RubyAlign] = new PdfCosName(string.Format("{0}{1}", PdfConstants.ForwardSlashString, value.ToString())); }
        }

        /// <summary>
        /// Gets or sets a value that specifies the position of Ruby annotation text relative to the Ruby base text.
        /// </summary>
        /// <remarks>The default value is PdfStandardLayoutRubyPosition.Before.</remarks>
        public PdfStandardLayoutRubyPosition RubyPosition
        {
            // A missing entry is parsed from an empty string, which yields the Before default.
            get { return EnumNameParser.Parse(CosDictionary.GetKeyValueAsString(PdfNames.RubyPosition, ""), PdfStandardLayoutRubyPosition.Before); }
            set { CosDictionary[PdfNames.RubyPosition] = new PdfCosName(string.Format("{0}{1}", PdfConstants.ForwardSlashString, value.ToString())); }
        }

        /// <summary>
        /// Gets or sets a vertical orientation in degrees that will be applied on a glyph-by-glyph basis to 
        /// text used in Japanese, Chinese, or Korean (JCK) fonts, setting the reference point vertically
        /// if they usually are set horizontally.
        /// </summary>
        /// <remarks>
        /// The angle of rotation is determined by the value of this attribute, <c>Unicode Vertical Orientation Property</c> value 
        /// for each glyph, whether kana mode of the line is toothed or vertical, and writing mode using the following rules.
        /// If GlyphOrientationVertical is set to 90 or –270, vertical glyphs are rotated 90 degrees clockwise. 
        /// If it is –90 or 270, vertical glyphs are rotated 90 degrees counterclockwise. 
        /// If it is 180 or –180, vertical glyphs are rotated 180 degrees. If it is 0, all glyphs are unrotated. 
        /// If it is set to Auto, JIS X 4051 typesetting rules are used, and the glyphs will be rotated in 90 degree steps.
        /// The default value is -1 (equivalent to Auto).
        /// </remarks>
        public int GlyphOrientationVertical
        {
            get 
            {
                // -1 is returned when no numeric orientation is stored, which the remarks equate
                // with Auto.
                int orientation = -1;
                PdfCosNumber orientationValue = CosDictionary[PdfNames.GlyphOrientationVertical] as PdfCosNumber;
                if(orientationValue != null)
                {
                    // The stored number is truncated to an int, so 90.7 reads back as 90.
                    orientation = (int)orientationValue.Value;
                }
                return orientation;
            }
            set 
            {
                // The value -1 (Auto) is written as a name instead of a number.
                if (value == -1)
                {
                    CosDictionary[PdfNames.GlyphOrientationVertical] = new PdfCosName(PdfConstants.ZeroString);
                }
                else 
                {
                    CosDictionary[PdfNames.GlyphOrientationVertical] = new PdfCosNumber(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the number of columns spanned by this object. Value should be equal or greater than 1.
        /// </summary>
        /// <remarks>The meaning of the value 1 is single column. The default value is 1.</remarks>
        public int ColumnCount
        {
            get 
            {
                // A missing or non-numeric entry reads as a single column.
                int count = 1;
                PdfCosNumber countValue = CosDictionary[PdfNames.ColumnCount] as PdfCosNumber;
                if (countValue != null)
                {
                    // The cast truncates a fractional count, so 2.9 reads back as 2.
                    count = (int)countValue.Value;
                }
                return count;
            }
            // Counts below 1 remove the entry rather than storing an invalid count, so the getter
            // then reports 1.
            set { CosDictionary[PdfNames.ColumnCount] = value < 1 ? null : new PdfCosNumber(value); }
        }

        /// <summary>
        /// Gets or sets an unsigned number which is the gap between columns spanned by the element, specified in user space units.
        /// </summary>
        /// <remarks>The default value is 1 user space unit.</remarks>
        public double ColumnGap
        {
            get 
            {
                // The default gap when no number is stored is 1 user space unit.
                double gap = 1;
                PdfCosNumber gapValue = CosDictionary[PdfNames.ColumnGap] as PdfCosNumber;
                if(gapValue != null)
                {
                    gap = gapValue.Value;
                }
                return gap; 
            }
            set { CosDictionary[PdfNames.ColumnGap] = new PdfCosNumber(value); }
        }

        /// <summary>
        /// Gets or sets a value that specifies the width, in points, of a column. This width is used for all columns in the spanned area of the element.
        /// </summary>
        /// If only one width value exists, the width should be used for all columns. If multiple widths is provided, each column should use the corresponding width from the array.
        /// If there are less widths provided than columns in the element, the width value should be applied to columns repeatedly.
        /// <remarks>Minimum value is 0. The default value is null.</remarks>
        public double[] ColumnWidths
        {
            get 
            {
                double[] widths = null;
                // The entry may hold either a single number or an array; a single number is
                // wrapped into a one-element array so callers always see an array.
                PdfCosNumber widthValue = CosDictionary[PdfNames.ColumnWidths] as PdfCosNumber;
                if (widthValue != null)
                {
                    widths = new double[] { widthValue.Value };
                }
                else 
                {
                    PdfCosArray widthsValue = CosDictionary[PdfNames.ColumnWidths] as PdfCosArray;
                    if (widthsValue != null)
                    {
                        widths = widthsValue.ToDoubleArray();
                    }
                }
                return widths; 
            }
            set 
            {
                // Both null and an empty array remove the entry, so the getter then returns null
                // rather than an empty array.
                if (value == null || value.Length == 0)
                {
                    CosDictionary[PdfNames.ColumnWidths] = null;
                }
                else if (value.Length == 1) 
                {
                    CosDictionary[PdfNames.ColumnWidths] = new PdfCosNumber(value[0]);
                }
                else 
                {
                    CosDictionary[PdfNames.ColumnWidths] = new PdfCosArray(value);
                }
            }
        }
    }
}
