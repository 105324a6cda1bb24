using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.NetCore;

namespace MivaFen.LogicalStructure
{
    /// <summary>
    /// Represents layout attribute applied for layout structure element.
    /// </summary>
    public class PdfStandardLayoutAttribute : PdfStructureElementAttribute
    {
        /// <summary>
        /// Creates an instance of the PdfStandardLayoutAttribute class.
        /// </summary>
        public PdfStandardLayoutAttribute()
        {
            // The owner key identifies this attribute dictionary as the Layout set. The typed
            // properties below assume that owner.
            CosDictionary[PdfNames.O] = PdfNames.Layout;
        }

        /// <summary>
        /// Gets or sets the placement of structure element on page.
        /// </summary>
        public PdfStandardLayoutPlacement Placement
        {
            get
            {
                // An unknown or missing name falls back to Block.
                return CosDictionary.GetKeyValueAsString(PdfNames.Placement, "").ToEnumValue(PdfStandardLayoutPlacement.Block);
            }
            set
            {
                // The written name is the enum member name with a leading slash, so renaming a
                // member of PdfStandardLayoutPlacement changes the name stored in the file.
                CosDictionary[PdfNames.Placement] = new PdfCosName("/" + value.ToString());                
            }
        }

        /// <summary>
        /// Gets or sets the default writing system mode.
        /// </summary>
        public PdfStandardLayoutWritingMode WritingMode
        {
            get
            {
                // LrTb is the result both when the key is missing and when the name is not one of
                // the eight listed.
                PdfStandardLayoutWritingMode result = PdfStandardLayoutWritingMode.LeftToRightTopToBottom;

                // Names are compared including the leading slash, exactly as GetKeyValueAsString
                // returns them.
                switch (CosDictionary.GetKeyValueAsString(PdfNames.WritingMode, ""))
                {
                    case "/LrTb":
                        result = PdfStandardLayoutWritingMode.LeftToRightTopToBottom;
                        break;
                    case "/RlTb":
                        result = PdfStandardLayoutWritingMode.RightToLeftTopToBottom;
                        break;
                    case "/TbRl":
                        result = PdfStandardLayoutWritingMode.TopToBottomRightToLeft;
                        break;
                    case "/TbLr":
                        result = PdfStandardLayoutWritingMode.TopToBottomLeftToRight;
                        break;
                    case "/LrBt":
                        result = PdfStandardLayoutWritingMode.LeftToRightBottomToTop;
                        break;
                    case "/RlBt":
                        result = PdfStandardLayoutWritingMode.RightToLeftBottomToTop;
                        break;
                    case "/BtRl":
                        result = PdfStandardLayoutWritingMode.BottomToTopRightToLeft;
                        break;
                    case "/BtLr":
                        result = PdfStandardLayoutWritingMode.BottomToTopLeftToRight;
                        break;
                }

                return result;
            }
            set
            {
                // LrTb is written for any enum value that no case covers.
                string writingModeName = "/LrTb";

                switch (value)
                {
                    case PdfStandardLayoutWritingMode.LeftToRightTopToBottom:
                        writingModeName = "/LrTb";
                        break;
                    case PdfStandardLayoutWritingMode.RightToLeftTopToBottom:
                        writingModeName = "/RlTb";
                        break;
                    case PdfStandardLayoutWritingMode.TopToBottomRightToLeft:
                        writingModeName = "/TbRl";
                        break;
                    case PdfStandardLayoutWritingMode.TopToBottomLeftToRight:
                        writingModeName = "/TbLr";
                        break;
                    case PdfStandardLayoutWritingMode.LeftToRightBottomToTop:
                        writingModeName = "/LrBt";
                        break;
                    case PdfStandardLayoutWritingMode.RightToLeftBottomToTop:
                        writingModeName = "/RlBt";
                        break;
                    case PdfStandardLayoutWritingMode.BottomToTopRightToLeft:
                        writingModeName = "/BtRl";
                        break;
                    case PdfStandardLayoutWritingMode.BottomToTopLeftToRight:
                        writingModeName = "/BtLr";
                        break;
                }

                CosDictionary[PdfNames.WritingMode] = new PdfCosName(writingModeName);
            }
        }

        /// <summary>
        /// Gets or sets the color of background of structure element.
        /// </summary>
        public PdfRgbColor BackgroundColor
        {
            get
            {
                PdfRgbColor result = null;

                PdfCosArray array = CosDictionary[PdfNames.BackgroundColor] as PdfCosArray;
                if (array != null)
                {
                    if (array.Length == 3)
                    {
                        double[] values = array.ToDoubleArray();
                        // Each component is scaled to 0..255 and rounded half up before the byte
                        // cast, for example 0.5 * 255 + 0.5 = 128.0, which gives 128. Arrays whose
                        // length is not 3 are ignored, and the getter returns null.
                        result = new PdfRgbColor((byte)(255 * values[0] + 0.5), (byte)(255 * values[1] + 0.5), (byte)(255 * values[2] + 0.5));
                    }
                }

                return result;
            }
            set
            {
                // Assigning null removes the colour entry. Otherwise the colour's Components are
                // written as a COS array.
                CosDictionary[PdfNames.BackgroundColor] = (value != null ? new PdfCosArray(value.Components) : null);
            }
        }

        /// <summary>
        /// Gets or sets the color of border of structure element.
        /// </summary>
        public PdfRgbColor BorderColor
        {
            get
            {
                PdfRgbColor result = null;

                PdfCosArray array = CosDictionary[PdfNames.BorderColor] as PdfCosArray;
                if (array != null)
                {
                    if (array.Length == 3)
                    {
                        double[] values = array.ToDoubleArray();
                        // The conversion is the same as for BackgroundColor: scale by 255, add
                        // 0.5, then truncate to a byte. An array whose length is not 3 yields
                        // null.
                        result = new PdfRgbColor((byte)(255 * values[0] + 0.5), (byte)(255 * values[1] + 0.5), (byte)(255 * values[2] + 0.5));
                    }
                }

                return result;
            }
            set
            {
                CosDictionary[PdfNames.BorderColor] = (value != null ? new PdfCosArray(value.Components) : null);
            }
        }

        /// <summary>
        /// Gets or sets the style of border line of structure element.
        /// </summary>
        public PdfStandardLayoutBorderStyle BorderStyle
        {
            get
            {
                // A missing or unrecognised border style reads as None.
                return CosDictionary.GetKeyValueAsString(PdfNames.BorderStyle, "").ToEnumValue(PdfStandardLayoutBorderStyle.None);
            }
            set
            {
                // As with the other enum setters, the member name becomes the PDF name, so enum
                // names must match the PDF names exactly.
                CosDictionary[PdfNames.BorderStyle] = new PdfCosName("/" + value.ToString());
            }
        }

        /// <summary>
        /// Gets or sets the thickness in user space unit (USU) of border line of structure element.
        /// </summary>
        public double BorderThickness
        {
            get
            {
                double result = 0;

                // Non-numeric values, including names and arrays, are treated as absent, and the
                // getter returns 0.
                PdfCosNumber number = CosDictionary[PdfNames.BorderThickness] as PdfCosNumber;
                if (number != null)
                {
                    result = number.Value;
                }

                return result;
            }
            set
            {
                CosDictionary[PdfNames.BorderThickness] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets the padding in user space unit (USU) of structure element content.
        /// </summary>
        public double Padding
        {
            get
            {
                double result = 0;

                PdfCosNumber number = CosDictionary[PdfNames.Padding] as PdfCosNumber;
                if (number != null)
                {
                    result = number.Value;
                }

                return result;
            }
            set
            {
                CosDictionary[PdfNames.Padding] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets the color of structure element text.
        /// </summary>
        public PdfRgbColor Color
        {
            get
            {
                PdfRgbColor result = null;

                PdfCosArray array = CosDictionary[PdfNames.Color] as PdfCosArray;
                if (array != null)
                {
                    if (array.Length == 3)
                    {
                        double[] values = array.ToDoubleArray();
                        // A text colour is recognised only as a three-element array. Any other
                        // form reads as null.
                        result = new PdfRgbColor((byte)(255 * values[0] + 0.5), (byte)(255 * values[1] + 0.5), (byte)(255 * values[2] + 0.5));
                    }
                }

                return result;
            }
            set
            {
                CosDictionary[PdfNames.Color] = (value != null ? new PdfCosArray(value.Components) : null);
            }
        }

        /// <summary>
        /// Gets or sets the space in user space unit (USU) before structure element.
        /// </summary>
        public double SpaceBefore
        {
            get
            {
                double result = 0;

                PdfCosNumber number = CosDictionary[PdfNames.SpaceBefore] as PdfCosNumber;
                if (number != null)
                {
                    result = number.Value;
                }

                return result;
            }
            set
            {
                CosDictionary[PdfNames.SpaceBefore] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets the space in user space unit (USU) after structure element.
        /// </summary>
        public double SpaceAfter
        {
            get
            {
                double result = 0;

                PdfCosNumber number = CosDictionary[PdfNames.SpaceAfter] as PdfCosNumber;
                if (number != null)
                {
                    result = number.Value;
                }

                return result;
            }
            set
            {
                CosDictionary[PdfNames.SpaceAfter] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets the indent in user space unit (USU) at start side of structure element.
        /// </summary>
        public double StartIndent
        {
            get
            {
                double result = 0;

                PdfCosNumber number = CosDictionary[PdfNames.StartIndent] as PdfCosNumber;
                if (number != null)
                {
                    result = number.Value;
                }

                return result;
            }
            set
            {
                CosDictionary[PdfNames.StartIndent] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets the indent in user space unit (USU) at end side of structure element.
        /// </summary>
        public double EndIndent
        {
            get
            {
                double result = 0;

                PdfCosNumber number = CosDictionary[PdfNames.EndIndent] as PdfCosNumber;
                if (number != null)
                {
                    result = number.Value;
                }

                return result;
            }
            set
            {
                CosDictionary[PdfNames.EndIndent] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets the indent in user space unit (USU) of first line of text or start side of table cells.
        /// </summary>
        public double TextIndent
        {
            get
            {
                double result = 0;

                PdfCosNumber number = CosDictionary[PdfNames.TextIndent] as PdfCosNumber;
                if (number != null)
                {
                    result = number.Value;
                }

                return result;
            }
            set
            {
                CosDictionary[PdfNames.TextIndent] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets the text aligment of structure element.
        /// </summary>
        public PdfStandardLayoutTextAlign TextAlign
        {
            get
            {
                // Start is returned when the entry is missing or not recognised.
                return CosDictionary.GetKeyValueAsString(PdfNames.TextAlign, "").ToEnumValue(PdfStandardLayoutTextAlign.Start);
            }
            set
            {
                // The enum member name is written with a leading slash.
                CosDictionary[PdfNames.TextAlign] = new PdfCosName("/" + value.ToString());
            }
        }

        /// <summary>
        /// Gets or sets the bounding box in user space unit (USU) for graphic element.
        /// </summary>
        public PdfStandardRectangle BoundingBox
        {
            get
            {
                PdfStandardRectangle result = null;

                PdfCosArray array = CosDictionary[PdfNames.BBox] as PdfCosArray;
                if (array != null)
                {
                    // Only a four-element array is turned into a rectangle. Any other length reads
                    // as null.
                    if (array.Length == 4)
                    {
                        result = new PdfStandardRectangle(array.ToDoubleArray());
                    }
                }

                return result;
            }
            set
            {
                // The rectangle's own COS array is stored, and null removes the entry.
                CosDictionary[PdfNames.BBox] = (value != null ? value.Array : null);
            }
        }

        /// <summary>
        /// Gets or sets the width in user space unit (USU) of structure element if Inline-progression-direction is horizontal. Negative value mean set Auto width.
        /// </summary>
        public double Width
        {
            get
            {
                // -1 is the marker for no explicit width.
                double result = -1;

                PdfCosNumber number = CosDictionary[PdfNames.Width] as PdfCosNumber;

                if (number != null)
                {
                    result = number.Value;
                }

                return result;
            }
            set
            {
                // Any negative value is written as the name /Auto instead of a number. The getter
                // only reads numbers, so a stored /Auto, or no entry at all, comes back as -1.
                if (value < 0)
                {
                    CosDictionary[PdfNames.Width] = new PdfCosName("/Auto");
                }
                else
                {
                    CosDictionary[PdfNames.Width] = new PdfCosNumber(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the height in user space unit (USU) of structure element if Inline-progression-direction is vertical. Negative value mean set Auto height.
        /// </summary>
        public double Height
        {
            get
            {
                // -1 is the marker for no explicit height.
                double result = -1;

                PdfCosNumber number = CosDictionary[PdfNames.Height] as PdfCosNumber;

                if (number != null)
                {
                    result = number.Value;
                }

                return result;
            }
            set
            {
                // Any negative value is written as /Auto. Reading /Auto or a missing entry returns
                // -1, so the sign is what callers should test, not the exact value.
                if (value < 0)
                {
                    CosDictionary[PdfNames.Height] = new PdfCosName("/Auto");
                }
                else
                {
                    CosDictionary[PdfNames.Height] = new PdfCosNumber(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the alignment of structure element contents in block-progression-direction within an enclosing layout structure element.
        /// </summary>
        public PdfStandardLayoutBlockAlign BlockAlign
        {
            get
            {
                // Before is the fallback for a missing or unrecognised name.
                return CosDictionary.GetKeyValueAsString(PdfNames.BlockAlign, "").ToEnumValue(PdfStandardLayoutBlockAlign.Before);
            }
            set
            {
                CosDictionary[PdfNames.BlockAlign] = new PdfCosName("/" + value.ToString());
            }
        }

        /// <summary>
        /// Gets or sets the alignment of structure element contents in inline-progression-direction within an enclosing layout structure element.
        /// </summary>
        public PdfStandardLayoutInlineAlign InlineAlign
        {
            get
            {
                // Start is the fallback for a missing or unrecognised name.
                return CosDictionary.GetKeyValueAsString(PdfNames.InlineAlign, "").ToEnumValue(PdfStandardLayoutInlineAlign.Start);
            }
            set
            {
                CosDictionary[PdfNames.InlineAlign] = new PdfCosName("/" + value.ToString());
            }
        }

        /// <summary>
        /// Gets or sets the border style for table cells.
        /// </summary>
        public PdfStandardLayoutBorderStyle TableCellBorderStyle
        {
            get
            {
                // This reads the table cell key TBorderStyle, not BorderStyle. Its default is
                // None.
                return CosDictionary.GetKeyValueAsString(PdfNames.TBorderStyle, "").ToEnumValue(PdfStandardLayoutBorderStyle.None);
            }
            set
            {
                CosDictionary[PdfNames.TBorderStyle] = new PdfCosName("/" + value.ToString());
            }
        }

        /// <summary>
        /// Gets or sets the table cells padding value in user space unit (USU).
        /// </summary>
        public double TableCellPadding
        {
            get
            {
                double result = 0;

                // This reads the table padding key TPadding, separate from Padding.
                PdfCosNumber number = CosDictionary[PdfNames.TPadding] as PdfCosNumber;
                if (number != null)
                {
                    result = number.Value;
                }

                return result;
            }
            set
            {
                CosDictionary[PdfNames.TPadding] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets the dstance to shift the baseline of text from their nominal position.
        /// </summary>
        public double BaselineShift
        {
            get
            {
                double result = 0;

                PdfCosNumber number = CosDictionary[PdfNames.BaselineShift] as PdfCosNumber;
                if (number != null)
                {
                    result = number.Value;
                }

                return result;
            }
            set
            {
                CosDictionary[PdfNames.BaselineShift] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets the height of lines within a paragraph of text. Negative value mean set Auto height. Value -2d means set Normal height.
        /// </summary>
        public double LineHeight
        {
            get
            {
                // Names such as /Auto and /Normal are not numbers, so they read as -1.
                double result = -1;

                PdfCosNumber number = CosDictionary[PdfNames.LineHeight] as PdfCosNumber;

                if (number != null)
                {
                    result = number.Value;
                }

                return result;
            }
            set
            {
                // The checks run from lowest to highest: -2 and below become /Normal, values from
                // just above -2 up to 0 become /Auto, and only positive values are stored as
                // numbers. Both names read back as -1, because the getter only recognises numbers.
                if (value <= -2)
                {
                    CosDictionary[PdfNames.LineHeight] = new PdfCosName("/Normal");
                }
                else if (value <= 0)
                {
                    CosDictionary[PdfNames.LineHeight] = new PdfCosName("/Auto");
                }
                else
                {
                    CosDictionary[PdfNames.LineHeight] = new PdfCosNumber(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the default position of glyphs with respect to the surrounding text.
        /// </summary>
        public PdfStandardLayoutTextPosition TextPosition
        {
            get
            {
                // Normal is returned for a missing name and for anything other than /Sub or /Sup.
                PdfStandardLayoutTextPosition result = PdfStandardLayoutTextPosition.Normal;

                switch (CosDictionary.GetKeyValueAsString(PdfNames.TextPosition, ""))
                {
                    case "/Normal":
                        result = PdfStandardLayoutTextPosition.Normal;
                        break;
                    case "/Sub":
                        result = PdfStandardLayoutTextPosition.Subscript;
                        break;
                    case "/Sup":
                        result = PdfStandardLayoutTextPosition.Superscript;
                        break;
                }

                return result;
            }
            set
            {
                // The enum members Subscript and Superscript map to the shorter PDF names /Sub and
                // /Sup, so this mapping cannot use ToString like the other enum properties.
                string textPosition = "/Normal";

                switch (value)
                {
                    case PdfStandardLayoutTextPosition.Normal:
                        textPosition = "/Normal";
                        break;
                    case PdfStandardLayoutTextPosition.Subscript:
                        textPosition = "/Sub";
                        break;
                    case PdfStandardLayoutTextPosition.Superscript:
                        textPosition = "/Sup";
                        break;
                }

                CosDictionary[PdfNames.TextPosition] = new PdfCosName(textPosition);
            }
        }

        /// <summary>
        /// Gets or sets the color of text decoration of structure element.
        /// </summary>
        public PdfRgbColor TextDecorationColor
        {
            get
            {
                PdfRgbColor result = null;

                PdfCosArray array = CosDictionary[PdfNames.TextDecorationColor] as PdfCosArray;
                if (array != null)
                {
                    if (array.Length == 3)
                    {
                        double[] values = array.ToDoubleArray();
                        // Three elements are required here, as for the other colours, with the
                        // same rounding.
                        result = new PdfRgbColor((byte)(255 * values[0] + 0.5), (byte)(255 * values[1] + 0.5), (byte)(255 * values[2] + 0.5));
                    }
                }

                return result;
            }
            set
            {
                CosDictionary[PdfNames.TextDecorationColor] = (value != null ? new PdfCosArray(value.Components) : null);
            }
        }

        /// <summary>
        /// Gets or sets the thickness in user space unit (USU) of text decoration line of structure element.
        /// </summary>
        public double TextDecorationThickness
        {
            get
            {
                double result = 0;

                PdfCosNumber number = CosDictionary[PdfNames.TextDecorationThickness] as PdfCosNumber;
                if (number != null)
                {
                    result = number.Value;
                }

                return result;
            }
            set
            {
                // Negative thickness is clamped to 0 before it is written, so this key never
                // receives a negative number from this setter.
                if (value < 0) value = 0;
                CosDictionary[PdfNames.TextDecorationThickness] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets the decoration type of structure element.
        /// </summary>
        public PdfStandardLayoutTextDecorationType TextDecorationType
        {
            get
            {
                // None is the fallback for a missing or unrecognised name.
                return CosDictionary.GetKeyValueAsString(PdfNames.TextDecorationType, "").ToEnumValue(PdfStandardLayoutTextDecorationType.None);
            }
            set
            {
                CosDictionary[PdfNames.TextDecorationType] = new PdfCosName("/" + value.ToString());
            }
        }

        /// <summary>
        /// Gets or sets the rubi text alignment of structure element.
        /// </summary>
        public PdfStandardLayoutRubyAlign RubyAlign
        {
            get
            {
                // Distribute is the fallback for a missing or unrecognised name.
                return CosDictionary.GetKeyValueAsString(PdfNames.RubyAlign, "").ToEnumValue(PdfStandardLayoutRubyAlign.Distribute);
            }
            set
            {
                CosDictionary[PdfNames.RubyAlign] = new PdfCosName("/" + value.ToString());
            }
        }

        /// <summary>
        /// Gets or sets the rubi position of structure element.
        /// </summary>
        public PdfStandardLayoutRubyPosition RubyPosition
        {
            get
            {
                // Before is the fallback for a missing or unrecognised name.
                return CosDictionary.GetKeyValueAsString(PdfNames.RubyPosition, "").ToEnumValue(PdfStandardLayoutRubyPosition.Before);
            }
            set
            {
                CosDictionary[PdfNames.RubyPosition] = new PdfCosName("/" + value.ToString());
            }
        }

        /// <summary>
        /// Gets or sets the glyph orientation of structure element if Inline-progression-direction is vertical. Negative value mean set Auto glyph orientation.
        /// </summary>
        public int GlyphOrientationVertical
        {
            get
            {
                // -1 is the marker for automatic orientation.
                int result = -1;

                PdfCosNumber number = CosDictionary[PdfNames.GlyphOrientationVertical] as PdfCosNumber;

                if (number != null)
                {
                    // The number is cast straight to int, so a stored 90.7 reads back as 90.
                    result = (int)number.Value;
                }

                return result;
            }
            set
            {
                // A negative value is written as /Auto. Reading /Auto or a missing entry returns
                // -1.
                if (value < 0)
                {
                    CosDictionary[PdfNames.GlyphOrientationVertical] = new PdfCosName("/Auto");
                }
                else
                {
                    CosDictionary[PdfNames.GlyphOrientationVertical] = new PdfCosNumber(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the column count for structure element content layot. Value should be at least 1.
        /// </summary>
        public int ColumnCount
        {
            get
            {
                // 1 is returned when the key is missing or holds something other than a number.
                int result = 1;

                PdfCosNumber number = CosDictionary[PdfNames.ColumnCount] as PdfCosNumber;
                if (number != null)
                {
                    // A fractional stored count is truncated toward zero by the cast.
                    result = (int)number.Value;
                }

                return result;
            }
            set
            {
                // Values below 1 remove the entry, and the getter then reports the default of 1.
                CosDictionary[PdfNames.ColumnCount] = (value >= 1 ? new PdfCosNumber(value) : null);
            }
        }

        /// <summary>
        /// Gets or sets the gap in user space unit (USU) between columns for structure element content layot. Value should be greater then 0.
        /// </summary>
        public double ColumnGap
        {
            get
            {
                // A missing or non-numeric gap reads as 1. The setter writes any value unchanged,
                // including 0 or negative values.
                double result = 1;

                PdfCosNumber number = CosDictionary[PdfNames.ColumnGap] as PdfCosNumber;
                if (number != null)
                {
                    result = number.Value;
                }

                return result;
            }
            set
            {
                CosDictionary[PdfNames.ColumnGap] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets or sets the widths in user space unit (USU) of columns for structure element content layot.
        /// </summary>
        public double[] ColumnWidths
        {
            get
            {
                // Null is returned when the key is missing or is neither a number nor an array.
                double[] result = null;

                // A bare number is checked first and is returned as a one-element array. Any other
                // kind of value falls through to the array check below.
                PdfCosNumber number = CosDictionary[PdfNames.ColumnWidths] as PdfCosNumber;
                if (number != null)
                {
                    result = new double[] { number.Value };
                }
                else
                {
                    PdfCosArray array = CosDictionary[PdfNames.ColumnWidths] as PdfCosArray;
                    if (array != null)
                    {
                        // Array elements are converted to doubles in order, so two column widths
                        // read back as a two-element array.
                        result = array.ToDoubleArray();
                    }
                }

                return result;
            }
            set
            {
                if (value == null || value.Length == 0)
                {
                    // The cast to PdfCosObject picks the indexer overload that takes a COS object,
                    // so a null or empty array clears the entry instead of storing an empty array.
                    CosDictionary[PdfNames.ColumnWidths] = (PdfCosObject)null;
                }
                else
                {
                    // A single width is stored as a bare number and two or more as an array. The
                    // getter accepts both forms, so {120} and {120, 80} each read back with the
                    // same length they were written with.
                    if (value.Length == 1)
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
}
