/*
 * Exposes the layout attributes of a logical-structure element as typed properties that read and
 * write entries of the CosDictionary inherited from PdfStructureElementAttribute. Each getter
 * looks up one key and converts what it finds, and most fall back to a fixed default when the key
 * is missing or holds an object of another type. Each setter overwrites that key with a new name,
 * number or array, or with null in some cases. No state is kept outside the dictionary, so
 * properties can be used in any order once the constructor has set the owner entry. Several
 * numeric properties write special settings as names and read them back as a sentinel such as -1.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Win;

namespace MivaFen.LogicalStructure
{
    /// <summary>
    /// Typed wrapper over a layout attribute dictionary; all values live in CosDictionary, so two
    /// wrappers over the same dictionary would see each other's writes.
    /// </summary>
    public class PdfStandardLayoutAttribute : PdfStructureElementAttribute
    {
        
        public PdfStandardLayoutAttribute() :
            base()
        {
            // Stores the Layout name under the O key, the attribute dictionary's owner entry in
            // PDF, so readers treat the remaining keys as layout attributes.
            this.CosDictionary[PdfNames.O] = PdfNames.Layout;
        }

        
        public PdfStandardLayoutPlacement Placement
        {
            get
            {
                // A missing key yields the empty string here, which is then handed to ReduceGroup
                // together with Block as the fallback value.
                string plc = this.CosDictionary.GetKeyValueAsString(PdfNames.Placement, "");
                return PaneAttribute.ReduceGroup<PdfStandardLayoutPlacement>(plc, PdfStandardLayoutPlacement.Block);
            }
            set
            {
                // The written name is the string from ConnectActivity(525) followed by the enum
                // member's name, so Block is written as that prefix plus "Block"; renaming an enum
                // member changes what is written to the file.
                this.CosDictionary[PdfNames.Placement] = new PdfCosName(ActivatorEditor.ConnectActivity(525) + value.ToString());
            }
        }

        
        public PdfStandardLayoutWritingMode WritingMode
        {
            get
            {
                // Starts from LeftToRightTopToBottom, so a missing key or a string matching none
                // of the eight branches below reads back as that mode.
                PdfStandardLayoutWritingMode mode = PdfStandardLayoutWritingMode.LeftToRightTopToBottom;
                string wm = this.CosDictionary.GetKeyValueAsString(PdfNames.WritingMode, "");
                // Each branch compares against the same ConnectActivity string that the setter
                // writes for that mode, so the two lists must stay paired for a value to survive a
                // write and read.
                if (wm == ActivatorEditor.ConnectActivity(26748)) { mode = PdfStandardLayoutWritingMode.LeftToRightTopToBottom; }
                else if (wm == ActivatorEditor.ConnectActivity(26770)) { mode = PdfStandardLayoutWritingMode.RightToLeftTopToBottom; }
                else if (wm == ActivatorEditor.ConnectActivity(26792)) { mode = PdfStandardLayoutWritingMode.TopToBottomRightToLeft; }
                else if (wm == ActivatorEditor.ConnectActivity(26803)) { mode = PdfStandardLayoutWritingMode.TopToBottomLeftToRight; }
                else if (wm == ActivatorEditor.ConnectActivity(26759)) { mode = PdfStandardLayoutWritingMode.LeftToRightBottomToTop; }
                else if (wm == ActivatorEditor.ConnectActivity(26781)) { mode = PdfStandardLayoutWritingMode.RightToLeftBottomToTop; }
                else if (wm == ActivatorEditor.ConnectActivity(26814)) { mode = PdfStandardLayoutWritingMode.BottomToTopRightToLeft; }
                else if (wm == ActivatorEditor.ConnectActivity(26825)) { mode = PdfStandardLayoutWritingMode.BottomToTopLeftToRight; }
                return mode;
            }
            set
            {
                // Pre-set to the LeftToRightTopToBottom string so that an enum value without a
                // case below still writes a valid name instead of null.
                string wm = ActivatorEditor.ConnectActivity(26748);
                switch (value)
                {
                    case PdfStandardLayoutWritingMode.LeftToRightTopToBottom: { wm = ActivatorEditor.ConnectActivity(26748); break; }
                    case PdfStandardLayoutWritingMode.RightToLeftTopToBottom: { wm = ActivatorEditor.ConnectActivity(26770); break; }
                    case PdfStandardLayoutWritingMode.TopToBottomRightToLeft: { wm = ActivatorEditor.ConnectActivity(26792); break; }
                    case PdfStandardLayoutWritingMode.TopToBottomLeftToRight: { wm = ActivatorEditor.ConnectActivity(26803); break; }
                    case PdfStandardLayoutWritingMode.LeftToRightBottomToTop: { wm = ActivatorEditor.ConnectActivity(26759); break; }
                    case PdfStandardLayoutWritingMode.RightToLeftBottomToTop: { wm = ActivatorEditor.ConnectActivity(26781); break; }
                    case PdfStandardLayoutWritingMode.BottomToTopRightToLeft: { wm = ActivatorEditor.ConnectActivity(26814); break; }
                    case PdfStandardLayoutWritingMode.BottomToTopLeftToRight: { wm = ActivatorEditor.ConnectActivity(26825); break; }
                }
                this.CosDictionary[PdfNames.WritingMode] = new PdfCosName(wm);
            }
        }

        
        public PdfRgbColor BackgroundColor
        {
            get
            {
                PdfRgbColor c = null;
                // The as-cast makes any non-array entry, such as a number or name, behave like a
                // missing key and return null.
                PdfCosArray carr = this.CosDictionary[PdfNames.BackgroundColor] as PdfCosArray;
                if (carr != null)
                {
                    // Only three-element arrays are treated as RGB; arrays of one or four elements
                    // also return null.
                    if (carr.Length == 3)
                    {
                        double[] components = carr.ExtractCommand();
                        // Each component is scaled from 0..1 to 0..255 and rounded by adding 0.5
                        // before the byte cast truncates: 0.5 gives 128.0 and becomes 128, 1.0
                        // gives 255.5 and becomes 255.
                        c = new PdfRgbColor((byte)(255 * components[0] + 0.5), (byte)(255 * components[1] + 0.5), (byte)(255 * components[2] + 0.5));
                    }
                }
                return c;
            }
            set
            {
                // A null color writes null for the key instead of building an array.
                this.CosDictionary[PdfNames.BackgroundColor] = value != null ? new PdfCosArray(value.ChangePlugin) : null;
            }
        }

        
        public PdfRgbColor BorderColor
        {
            get
            {
                PdfRgbColor c = null;
                // Uses the same three-element array conversion as BackgroundColor, with null
                // returned for a missing key, a non-array entry or any other length.
                PdfCosArray carr = this.CosDictionary[PdfNames.BorderColor] as PdfCosArray;
                if (carr != null)
                {
                    if (carr.Length == 3)
                    {
                        double[] components = carr.ExtractCommand();
                        c = new PdfRgbColor((byte)(255 * components[0] + 0.5), (byte)(255 * components[1] + 0.5), (byte)(255 * components[2] + 0.5));
                    }
                }
                return c;
            }
            set
            {
                // Same array building as BackgroundColor; null writes null for the key.
                this.CosDictionary[PdfNames.BorderColor] = value != null ? new PdfCosArray(value.ChangePlugin) : null;
            }
        }

        
        public PdfStandardLayoutBorderStyle BorderStyle
        {
            get
            {
                string bs = this.CosDictionary.GetKeyValueAsString(PdfNames.BorderStyle, "");
                // None is the fallback handed to ReduceGroup, the same as TableCellBorderStyle
                // uses for the table-cell key.
                return PaneAttribute.ReduceGroup<PdfStandardLayoutBorderStyle>(bs, PdfStandardLayoutBorderStyle.None);
            }
            set
            {
                this.CosDictionary[PdfNames.BorderStyle] = new PdfCosName(ActivatorEditor.ConnectActivity(525) + value.ToString());
            }
        }

        
        public double BorderThickness
        {
            get
            {
                double s = 0;
                // Reads 0 when the key is missing or not a number, which cannot be told apart from
                // an explicitly stored zero.
                PdfCosNumber scos = this.CosDictionary[PdfNames.BorderThickness] as PdfCosNumber;
                if (scos != null)
                {
                    s = scos.Value;
                }
                return s;
            }
            set
            {
                // Written as given with no range check, so negative thicknesses are stored
                // unchanged.
                this.CosDictionary[PdfNames.BorderThickness] = new PdfCosNumber(value);
            }
        }

        
        public double Padding
        {
            get
            {
                double s = 0;
                // Same number lookup as BorderThickness: 0 when absent or not numeric.
                PdfCosNumber scos = this.CosDictionary[PdfNames.Padding] as PdfCosNumber;
                if (scos != null)
                {
                    s = scos.Value;
                }
                return s;
            }
            set
            {
                this.CosDictionary[PdfNames.Padding] = new PdfCosNumber(value);
            }
        }

        
        public PdfRgbColor Color
        {
            get
            {
                PdfRgbColor c = null;
                // Same RGB conversion as BackgroundColor, applied to the Color key.
                PdfCosArray carr = this.CosDictionary[PdfNames.Color] as PdfCosArray;
                if (carr != null)
                {
                    if (carr.Length == 3)
                    {
                        double[] components = carr.ExtractCommand();
                        c = new PdfRgbColor((byte)(255 * components[0] + 0.5), (byte)(255 * components[1] + 0.5), (byte)(255 * components[2] + 0.5));
                    }
                }
                return c;
            }
            set
            {
                this.CosDictionary[PdfNames.Color] = value != null ? new PdfCosArray(value.ChangePlugin) : null;
            }
        }

        
        public double SpaceBefore
        {
            get
            {
                double s = 0;
                // Defaults to 0 when the key is missing or holds a non-number.
                PdfCosNumber scos = this.CosDictionary[PdfNames.SpaceBefore] as PdfCosNumber;
                if (scos != null)
                {
                    s = scos.Value;
                }
                return s;
            }
            set
            {
                this.CosDictionary[PdfNames.SpaceBefore] = new PdfCosNumber(value);
            }
        }

        
        public double SpaceAfter
        {
            get
            {
                double s = 0;
                // Defaults to 0 when the key is missing or holds a non-number.
                PdfCosNumber scos = this.CosDictionary[PdfNames.SpaceAfter] as PdfCosNumber;
                if (scos != null)
                {
                    s = scos.Value;
                }
                return s;
            }
            set
            {
                this.CosDictionary[PdfNames.SpaceAfter] = new PdfCosNumber(value);
            }
        }

        
        public double StartIndent
        {
            get
            {
                double s = 0;
                // Defaults to 0 when the key is missing or holds a non-number.
                PdfCosNumber scos = this.CosDictionary[PdfNames.StartIndent] as PdfCosNumber;
                if (scos != null)
                {
                    s = scos.Value;
                }
                return s;
            }
            set
            {
                this.CosDictionary[PdfNames.StartIndent] = new PdfCosNumber(value);
            }
        }

        
        public double EndIndent
        {
            get
            {
                double s = 0;
                // Defaults to 0 when the key is missing or holds a non-number.
                PdfCosNumber scos = this.CosDictionary[PdfNames.EndIndent] as PdfCosNumber;
                if (scos != null)
                {
                    s = scos.Value;
                }
                return s;
            }
            set
            {
                this.CosDictionary[PdfNames.EndIndent] = new PdfCosNumber(value);
            }
        }

        
        public double TextIndent
        {
            get
            {
                double s = 0;
                // Defaults to 0 when the key is missing or holds a non-number.
                PdfCosNumber scos = this.CosDictionary[PdfNames.TextIndent] as PdfCosNumber;
                if (scos != null)
                {
                    s = scos.Value;
                }
                return s;
            }
            set
            {
                this.CosDictionary[PdfNames.TextIndent] = new PdfCosNumber(value);
            }
        }

        
        public PdfStandardLayoutTextAlign TextAlign
        {
            get
            {
                string align = this.CosDictionary.GetKeyValueAsString(PdfNames.TextAlign, "");
                // Start is the fallback passed with the stored string; the setter writes the
                // ConnectActivity(525) prefix plus the member name.
                return PaneAttribute.ReduceGroup<PdfStandardLayoutTextAlign>(align, PdfStandardLayoutTextAlign.Start);
            }
            set
            {
                this.CosDictionary[PdfNames.TextAlign] = new PdfCosName(ActivatorEditor.ConnectActivity(525) + value.ToString());
            }
        }

        
        public PdfStandardRectangle BoundingBox
        {
            get
            {
                PdfStandardRectangle rect = null;
                // Only a four-element array under the BBox key produces a rectangle; anything else
                // returns null.
                PdfCosArray carr = this.CosDictionary[PdfNames.BBox] as PdfCosArray;
                if (carr != null)
                {
                    if (carr.Length == 4)
                    {
                        carr.ExtractCommand();
                        rect = new PdfStandardRectangle(carr.ExtractCommand());
                    }
                }
                return rect;
            }
            set
            {
                // A null rectangle writes null for the key; otherwise the rectangle's
                // ConnectActivity member supplies the stored object.
                this.CosDictionary[PdfNames.BBox] = value != null ? value.ConnectActivity : null;
            }
        }

        
        public double Width
        {
            get
            {
                // -1 is the sentinel for anything that is not a number, including the name the
                // setter stores for negative values.
                double w = -1;
                PdfCosNumber wcos = this.CosDictionary[PdfNames.Width] as PdfCosNumber;
                if (wcos != null)
                {
                    w = wcos.Value;
                }
                return w;
            }
            set
            {
                // Any negative input, not only -1, is stored as the name from
                // ConnectActivity(26836); setting -5 and reading back gives -1.
                if (value < 0)
                {
                    this.CosDictionary[PdfNames.Width] = new PdfCosName(ActivatorEditor.ConnectActivity(26836));
                }
                else
                {
                    this.CosDictionary[PdfNames.Width] = new PdfCosNumber(value);
                }
            }
        }

        
        public double Height
        {
            get
            {
                // Same sentinel scheme as Width: -1 whenever the entry is not a number.
                double h = -1;
                PdfCosNumber hcos = this.CosDictionary[PdfNames.Height] as PdfCosNumber;
                if (hcos != null)
                {
                    h = hcos.Value;
                }
                return h;
            }
            set
            {
                // Negative heights are stored as the same name Width uses, and read back as -1.
                if (value < 0)
                {
                    this.CosDictionary[PdfNames.Height] = new PdfCosName(ActivatorEditor.ConnectActivity(26836));
                }
                else
                {
                    this.CosDictionary[PdfNames.Height] = new PdfCosNumber(value);
                }
            }
        }

        
        public PdfStandardLayoutBlockAlign BlockAlign
        {
            get
            {
                string align = this.CosDictionary.GetKeyValueAsString(PdfNames.BlockAlign, "");
                // Before is the fallback passed with the stored string.
                return PaneAttribute.ReduceGroup<PdfStandardLayoutBlockAlign>(align, PdfStandardLayoutBlockAlign.Before);
            }
            set
            {
                this.CosDictionary[PdfNames.BlockAlign] = new PdfCosName(ActivatorEditor.ConnectActivity(525) + value.ToString());
            }
        }

        
        public PdfStandardLayoutInlineAlign InlineAlign
        {
            get
            {
                string align = this.CosDictionary.GetKeyValueAsString(PdfNames.InlineAlign, "");
                // Start is the fallback passed with the stored string.
                return PaneAttribute.ReduceGroup<PdfStandardLayoutInlineAlign>(align, PdfStandardLayoutInlineAlign.Start);
            }
            set
            {
                this.CosDictionary[PdfNames.InlineAlign] = new PdfCosName(ActivatorEditor.ConnectActivity(525) + value.ToString());
            }
        }

        
        public PdfStandardLayoutBorderStyle TableCellBorderStyle
        {
            get
            {
                // Reads the TBorderStyle key, separate from BorderStyle, with None as the
                // fallback.
                string bs = this.CosDictionary.GetKeyValueAsString(PdfNames.TBorderStyle, "");
                return PaneAttribute.ReduceGroup<PdfStandardLayoutBorderStyle>(bs, PdfStandardLayoutBorderStyle.None);
            }
            set
            {
                this.CosDictionary[PdfNames.TBorderStyle] = new PdfCosName(ActivatorEditor.ConnectActivity(525) + value.ToString());
            }
        }

        
        public double TableCellPadding
        {
            get
            {
                double s = 0;
                // Defaults to 0 when the TPadding key is missing or holds a non-number.
                PdfCosNumber scos = this.CosDictionary[PdfNames.TPadding] as PdfCosNumber;
                if (scos != null)
                {
                    s = scos.Value;
                }
                return s;
            }
            set
            {
                this.CosDictionary[PdfNames.TPadding] = new PdfCosNumber(value);
            }
        }

        
        public double BaselineShift
        {
            get
            {
                // 0 when the key is missing or holds a non-number; the setter accepts negative
                // shifts unchanged.
                double a = 0;
                PdfCosNumber acos = this.CosDictionary[PdfNames.BaselineShift] as PdfCosNumber;
                if (acos != null)
                {
                    a = acos.Value;
                }
                return a;
            }
            set
            {
                this.CosDictionary[PdfNames.BaselineShift] = new PdfCosNumber(value);
            }
        }

        
        public double LineHeight
        {
            get
            {
                // -1 is returned for any non-number entry, so both names the setter can write read
                // back as -1.
                double lh = -1;
                PdfCosNumber lhcos = this.CosDictionary[PdfNames.LineHeight] as PdfCosNumber;
                if (lhcos != null)
                {
                    lh = lhcos.Value;
                }
                return lh;
            }
            set
            {
                // Values up to -2 write the ConnectActivity(21390) name, the same string
                // TextPosition writes for Normal; setting -2 or -10 stores that name and reads
                // back -1.
                if (value <= -2)
                {
                    this.CosDictionary[PdfNames.LineHeight] = new PdfCosName(ActivatorEditor.ConnectActivity(21390));
                }
                else if (value <= 0)
                {
                    this.CosDictionary[PdfNames.LineHeight] = new PdfCosName(ActivatorEditor.ConnectActivity(26836));
                }
                else
                {
                    // Only strictly positive heights are stored as numbers and read back
                    // unchanged.
                    this.CosDictionary[PdfNames.LineHeight] = new PdfCosNumber(value);
                }
            }
        }

        
        public PdfStandardLayoutTextPosition TextPosition
        {
            get
            {
                // Normal is the starting value, so a missing key or an unmatched string reads as
                // Normal.
                PdfStandardLayoutTextPosition tp = PdfStandardLayoutTextPosition.Normal;
                string t = this.CosDictionary.GetKeyValueAsString(PdfNames.TextPosition, "");
                if (t == ActivatorEditor.ConnectActivity(26847)) { tp = PdfStandardLayoutTextPosition.Subscript; }
                else if (t == ActivatorEditor.ConnectActivity(26856)) { tp = PdfStandardLayoutTextPosition.Superscript; }
                else if (t == ActivatorEditor.ConnectActivity(21390)) { tp = PdfStandardLayoutTextPosition.Normal; }
                return tp;
            }
            set
            {
                // Pre-set to the Normal string so an enum value without a case below still writes
                // a name.
                string t = ActivatorEditor.ConnectActivity(21390);
                switch (value)
                {
                    case PdfStandardLayoutTextPosition.Normal: { t = ActivatorEditor.ConnectActivity(21390); break; }
                    case PdfStandardLayoutTextPosition.Subscript: { t = ActivatorEditor.ConnectActivity(26847); break; }
                    case PdfStandardLayoutTextPosition.Superscript: { t = ActivatorEditor.ConnectActivity(26856); break; }
                }
                this.CosDictionary[PdfNames.TextPosition] = new PdfCosName(t);
            }
        }

        
        public PdfRgbColor TextDecorationColor
        {
            get
            {
                PdfRgbColor c = null;
                // Same three-element RGB conversion as BackgroundColor.
                PdfCosArray carr = this.CosDictionary[PdfNames.TextDecorationColor] as PdfCosArray;
                if (carr != null)
                {
                    if (carr.Length == 3)
                    {
                        double[] components = carr.ExtractCommand();
                        c = new PdfRgbColor((byte)(255 * components[0] + 0.5), (byte)(255 * components[1] + 0.5), (byte)(255 * components[2] + 0.5));
                    }
                }
                return c;
            }
            set
            {
                this.CosDictionary[PdfNames.TextDecorationColor] = value != null ? new PdfCosArray(value.ChangePlugin) : null;
            }
        }

        
        public double TextDecorationThickness
        {
            get
            {
                // 0 when the key is missing or holds a non-number.
                double s = 0;
                PdfCosNumber scos = this.CosDictionary[PdfNames.TextDecorationThickness] as PdfCosNumber;
                if (scos != null)
                {
                    s = scos.Value;
                }
                return s;
            }
            set
            {
                // Negative input is clamped to zero, so setting -3 stores 0 instead of a sentinel
                // name.
                if (value < 0)
                {
                    value = 0;
                }
                this.CosDictionary[PdfNames.TextDecorationThickness] = new PdfCosNumber(value);
            }
        }

        
        public PdfStandardLayoutTextDecorationType TextDecorationType
        {
            get
            {
                string decoration = this.CosDictionary.GetKeyValueAsString(PdfNames.TextDecorationType, "");
                // None is the fallback passed with the stored string.
                return PaneAttribute.ReduceGroup<PdfStandardLayoutTextDecorationType>(decoration, PdfStandardLayoutTextDecorationType.None);
            }
            set
            {
                this.CosDictionary[PdfNames.TextDecorationType] = new PdfCosName(ActivatorEditor.ConnectActivity(525) + value.ToString());
            }
        }

        
        public PdfStandardLayoutRubyAlign RubyAlign
        {
            get
            {
                string align = this.CosDictionary.GetKeyValueAsString(PdfNames.RubyAlign, "");
                // Distribute is the fallback passed with the stored string.
                return PaneAttribute.ReduceGroup<PdfStandardLayoutRubyAlign>(align, PdfStandardLayoutRubyAlign.Distribute);
            }
            set
            {
                this.CosDictionary[PdfNames.RubyAlign] = new PdfCosName(ActivatorEditor.ConnectActivity(525) + value.ToString());
            }
        }

        
        public PdfStandardLayoutRubyPosition RubyPosition
        {
            get
            {
                string position = this.CosDictionary.GetKeyValueAsString(PdfNames.RubyPosition, "");
                // Before is the fallback passed with the stored string.
                return PaneAttribute.ReduceGroup<PdfStandardLayoutRubyPosition>(position, PdfStandardLayoutRubyPosition.Before);
            }
            set
            {
                this.CosDictionary[PdfNames.RubyPosition] = new PdfCosName(ActivatorEditor.ConnectActivity(525) + value.ToString());
            }
        }

        
        public int GlyphOrientationVertical
        {
            get
            {
                // -1 is the sentinel for a missing or non-number entry, including the name stored
                // for negative input.
                int v = -1;
                PdfCosNumber vcos = this.CosDictionary[PdfNames.GlyphOrientationVertical] as PdfCosNumber;
                if (vcos != null)
                {
                    // The cast truncates toward zero, so a stored 90.7 reads as 90.
                    v = (int)vcos.Value;
                }
                return v;
            }
            set
            {
                // Negative angles are stored as the ConnectActivity(26836) name shared with Width,
                // Height and LineHeight.
                if (value < 0)
                {
                    this.CosDictionary[PdfNames.GlyphOrientationVertical] = new PdfCosName(ActivatorEditor.ConnectActivity(26836));
                }
                else
                {
                    this.CosDictionary[PdfNames.GlyphOrientationVertical] = new PdfCosNumber((double)value);
                }
            }
        }

        
        public int ColumnCount
        {
            get
            {
                // Defaults to 1 column when the key is missing or not a number; stored values are
                // truncated by the int cast, so 2.9 reads as 2.
                int c = 1;
                PdfCosNumber ccos = this.CosDictionary[PdfNames.ColumnCount] as PdfCosNumber;
                if (ccos != null)
                {
                    c = (int)ccos.Value;
                }
                return c;
            }
            set
            {
                // Values below 1, such as 0 or -4, write null for the key, which reads back as the
                // default 1.
                this.CosDictionary[PdfNames.ColumnCount] = value >= 1 ? new PdfCosNumber((double)value) : null;
            }
        }

        
        public double ColumnGap
        {
            get
            {
                // Defaults to 1 when the key is missing or not a number; the setter stores any
                // value, negative included.
                double g = 1;
                PdfCosNumber gcos = this.CosDictionary[PdfNames.ColumnGap] as PdfCosNumber;
                if (gcos != null)
                {
                    g = gcos.Value;
                }
                return g;
            }
            set
            {
                this.CosDictionary[PdfNames.ColumnGap] = new PdfCosNumber(value);
            }
        }

        
        public double[] ColumnWidths
        {
            get
            {
                double[] result = null;
                // The key may hold either a single number or an array, so a number is tried first
                // and wrapped in a one-element array.
                PdfCosNumber rcos = this.CosDictionary[PdfNames.ColumnWidths] as PdfCosNumber;
                if (rcos != null)
                {
                    result = new double[] { rcos.Value };
                }
                else
                {
                    PdfCosArray rcosarr = this.CosDictionary[PdfNames.ColumnWidths] as PdfCosArray;
                    if (rcosarr != null)
                    {
                        // Arrays are converted whole by ExtractCommand; when the key is missing or
                        // holds anything else, null is returned.
                        result = rcosarr.ExtractCommand();
                    }
                }
                return result;
            }
            set
            {
                // A null or empty array writes null for the key, so the getter then returns null.
                if (value == null || value.Length == 0)
                {
                    this.CosDictionary[PdfNames.ColumnWidths] = null;
                }
                else if (value.Length == 1)
                {
                    // A single width is stored as a plain number, not a one-element array; setting
                    // {12} reads back as {12} through the number branch of the getter.
                    this.CosDictionary[PdfNames.ColumnWidths] = new PdfCosNumber(value[0]);
                }
                else
                {
                    // Two or more widths are stored as an array; with {10, 20, 30} the getter
                    // returns the three values through ExtractCommand.
                    this.CosDictionary[PdfNames.ColumnWidths] = new PdfCosArray(value);
                }
            }
        }
    }

}
