/*
 * Holds a paragraph of formatted blocks with its layout settings (alignment, spacing, indents,
 * bullet, background, direction) and breaks it into lines for a given width. FindPlugin is the
 * entry point. It first turns the blocks into a list of MenuAttribute items, through SplitIntoRuns
 * and BuildRunItems when a text block needs direction-aware runs, or through DisableDevice
 * otherwise. It then packs those items into StoreList lines appended to the caller's OutlineType.
 * A second pass over every line in that collection merges and trims blocks, sets each line's
 * horizontal offset and shares free width among stretchable blocks.
 */
using MivaFen.Graphics.Text;

using MivaFen.Mono;

using System;

using System.Collections.Generic;

using System.Text;



namespace MivaFen.Graphics.FormattedContent;

public class PdfFormattedParagraph
{
    public PdfFormattedBlockCollection Blocks
    {
        get
        {
            return _blocks;
        }
    }

    public PdfStringHorizontalAlign HorizontalAlign
    {
        get
        {
            return _horizontalAlign;
        }
        set
        {
            _horizontalAlign = value;
        }
    }

    public PdfFormattedParagraphLineSpacing LineSpacingMode
    {
        get
        {
            return _lineSpacingMode;
        }
        set
        {
            _lineSpacingMode = value;
        }
    }

    public double LineSpacing
    {
        get
        {
            return _lineSpacing;
        }
        set
        {
            _lineSpacing = value;
        }
    }

    public double SpacingBefore
    {
        get
        {
            return _spacingBefore;
        }
        set
        {
            _spacingBefore = value;
        }
    }

    public double SpacingAfter
    {
        get
        {
            return _spacingAfter;
        }
        set
        {
            _spacingAfter = value;
        }
    }

    public double FirstLineIndent
    {
        get
        {
            return _firstLineIndent;
        }
        set
        {
            _firstLineIndent = value;
        }
    }

    public double LeftIndentation
    {
        get
        {
            return _leftIndentation;
        }
        set
        {
            _leftIndentation = value;
        }
    }

    public double RightIndentation
    {
        get
        {
            return _rightIndentation;
        }
        set
        {
            _rightIndentation = value;
        }
    }

    public bool ForceLongWordsWrap
    {
        get
        {
            return _forceLongWordsWrap;
        }
        set
        {
            _forceLongWordsWrap = value;
        }
    }

    /// <summary>
    /// Setting a bullet clears TestAction on the block being replaced and sets it on the new one;
    /// assigning null only clears the old block's flag.
    /// </summary>
    public PdfFormattedBlock? Bullet
    {
        get
        {
            return _bullet;
        }
        set
        {
            if (_bullet != null)
            {
                _bullet.TestAction = false;
            }
            _bullet = value;
            if (_bullet != null)
            {
                _bullet.TestAction = true;
            }
        }
    }

    public MivaFen.LogicalStructure.PdfStructureElement? StructureElement
    {
        get
        {
            return _structureElement;
        }
        set
        {
            _structureElement = value;
        }
    }

    public PdfBrush? BackgroundColor
    {
        get
        {
            return _backgroundColor;
        }
        set
        {
            _backgroundColor = value;
        }
    }

    public double BackgroundBaselineOffset
    {
        get
        {
            return _backgroundBaselineOffset;
        }
        set
        {
            _backgroundBaselineOffset = value;
        }
    }

    public PdfTextDirection TextDirection
    {
        get
        {
            return _textDirection;
        }
        set
        {
            _textDirection = value;
        }
    }

    /// <summary>
    /// True as soon as one text block passes PackageSet.CloneReference for its text and font;
    /// non-text blocks are ignored and an empty paragraph gives false. FindPlugin uses this to
    /// choose the run-based path.
    /// </summary>
    internal bool UncheckGroup
    {
        get
        {
            for (int i = 0; i < _blocks.Count; i++)
            {
                if (_blocks[i] is PdfFormattedTextBlock textBlock && PackageSet.CloneReference(textBlock.Text, textBlock.Font))
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Order matters: SplitIntoRuns fills each text block's AttachConfig, and BuildRunItems reads
    /// those lists, so BuildRunItems alone would see whatever AttachConfig held before.
    /// </summary>
    internal List<MenuAttribute> ExitActivity()
    {
        SplitIntoRuns();
        return BuildRunItems();
    }

    /// <summary>
    /// Starts with an empty block list, left alignment and single line spacing; every numeric
    /// setting is zero, and there is no bullet, background or structure element.
    /// </summary>
    public PdfFormattedParagraph()
    {
        _blocks = new PdfFormattedBlockCollection();
        _horizontalAlign = PdfStringHorizontalAlign.Left;
        _lineSpacingMode = PdfFormattedParagraphLineSpacing.Single;
    }

    public PdfFormattedParagraph(string? text)
        : this()
    {
        _blocks.Add(new PdfFormattedTextBlock(text));
    }

    public PdfFormattedParagraph(string? text, PdfFont? font)
        : this()
    {
        _blocks.Add(new PdfFormattedTextBlock(text, font));
    }

    /// <summary>
    /// A null array throws, but null entries inside it are skipped, so new PdfFormattedParagraph(a,
    /// null, b) holds two blocks.
    /// </summary>
    public PdfFormattedParagraph(params PdfFormattedBlock?[]? blocks)
        : this()
    {
        if (blocks == null)
        {
            throw new ArgumentNullException(ClientSettings.CloneDirectory(89718));
        }
        for (int num = 0; num < blocks.Length; num++)
        {
            if (blocks[num] != null)
            {
                _blocks.Add(blocks[num]);
            }
        }
    }

    /// <summary>
    /// Takes over every layout setting and the source's non-null blocks. The bullet is written to
    /// the field directly, so the Bullet setter's TestAction handling does not run, and
    /// StructureElement is left unset.
    /// </summary>
    public PdfFormattedParagraph(PdfFormattedParagraph? source)
        : this()
    {
        if (source == null)
        {
            throw new ArgumentNullException(ClientSettings.CloneDirectory(77007));
        }
        _horizontalAlign = source._horizontalAlign;
        _lineSpacingMode = source._lineSpacingMode;
        _lineSpacing = source._lineSpacing;
        _spacingBefore = source._spacingBefore;
        _spacingAfter = source._spacingAfter;
        _firstLineIndent = source._firstLineIndent;
        _leftIndentation = source._leftIndentation;
        _rightIndentation = source._rightIndentation;
        _forceLongWordsWrap = source._forceLongWordsWrap;
        _bullet = source._bullet;
        _backgroundColor = source._backgroundColor;
        _backgroundBaselineOffset = source._backgroundBaselineOffset;
        _textDirection = source._textDirection;
        int num = 0;
        while (num < source.Blocks.Count)
        {
            if (source.Blocks[num] != null)
            {
                _blocks.Add(source.Blocks[num]);
            }
            num++;
        }
    }

    /// <summary>
    /// Concatenates the blocks' strings with no separator.
    /// </summary>
    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder();
        for (int num = 0; num < _blocks.Count; num++)
        {
            stringBuilder.Append(_blocks[num].ToString());
        }
        return stringBuilder.ToString();
    }

    internal void FindPlugin(double availableWidth, OutlineType lines)
    {
        // On the run-based path the plain StoreList is replaced by FileSite or BitmapHelper, so
        // runs are ordered for the paragraph direction as they are added. CloneTextFile keeps that
        // type for later lines.
        StoreList storeList = new StoreList();
        List<MenuAttribute> list = null;
        if (UncheckGroup)
        {
            if (_textDirection == PdfTextDirection.LeftToRight)
            {
                storeList = new FileSite();
            }
            else
            {
                storeList = new BitmapHelper();
            }
            list = ExitActivity();
        }
        else
        {
            list = DisableDevice();
        }
        double num = availableWidth;
        double num2 = num;
        bool isFirstItem = true;
        MenuAttribute? menuAttribute = null;
        // The first line is added before any item is placed and flagged with NavigateLine, which
        // the second pass and NavigatePage use for the bullet and first-line indent.
        lines.Add(storeList);
        storeList.CloneReference = this;
        storeList.NavigateLine = true;
        num = availableWidth - _leftIndentation - _rightIndentation;
        if (_bullet != null)
        {
            num -= _bullet.ReplaceGroup;
            // On the first line the bullet itself becomes the line's first block.
            storeList.UncheckNode(_bullet);
        }
        num2 = num;
        if (_firstLineIndent >= 0.0)
        {
            num2 -= _firstLineIndent;
        }
        storeList.ListBuilder = num2;
        // With no items a single line still results, holding the first block or a new text block
        // built from a ClientSettings string when the paragraph is empty. Returning here skips the
        // second pass, so this line gets no merge, trim or offset.
        if (list.Count == 0)
        {
            PdfFormattedTextBlock subitem = ((_blocks.Count > 0) ? ((PdfFormattedTextBlock)_blocks[0]) : new PdfFormattedTextBlock(ClientSettings.CloneDirectory(18831)));
            storeList.UncheckNode(subitem);
            storeList.ExitActivity = true;
            return;
        }
        // Carries over from the previous item: when its last text ended with the
        // ClientSettings.CloneDirectory(25093) string, the next item starts a new line regardless
        // of width.
        bool flag2 = false;
        for (int i = 0; i < list.Count; i++)
        {
            menuAttribute = list[i];
            // An item moves to a new line only when it is wider than the remaining width, is not
            // the first item, and its AllocateMethod matches neither ClientSettings string tested.
            // So the very first item stays on the first line even when too wide.
            bool doesNotFit = menuAttribute.ReplaceGroup > num2 && i > 0 && menuAttribute.AllocateMethod != ClientSettings.CloneDirectory(18831) && menuAttribute.AllocateMethod != ClientSettings.CloneDirectory(25093);
            if (doesNotFit || flag2)
            {
                // Each new line has the same StoreList subtype and the full content width, reduced
                // by a negative first-line indent.
                storeList = storeList.CloneTextFile();
                lines.Add(storeList);
                storeList.CloneReference = this;
                num2 = num;
                if (_firstLineIndent < 0.0)
                {
                    num2 += _firstLineIndent;
                }
                storeList.ListBuilder = num2;
            }
            // ListBuilder still equal to num2 means no width has been used on this line, so the
            // item is wider than a whole line. With ForceLongWordsWrap it is replaced by the
            // pieces from CloneReference(num2), inserted backwards at i so they keep their order.
            // Layout continues with the first piece, and the rest come in later iterations.
            if (menuAttribute.ReplaceGroup > num2 && storeList.ListBuilder == num2 && _forceLongWordsWrap)
            {
                list.RemoveAt(i);
                MenuAttribute[] array = menuAttribute.CloneReference(num2);
                for (int num3 = array.Length - 1; num3 >= 0; num3--)
                {
                    list.Insert(i, array[num3]);
                }
                menuAttribute = array[0];
            }
            PdfFormattedTextBlock pdfFormattedTextBlock = menuAttribute.HideTeltanex[0];
            PdfFormattedTextBlock pdfFormattedTextBlock2 = menuAttribute.HideTeltanex[menuAttribute.HideTeltanex.Count - 1];
            // Recomputed from this item's last text block and also stored on the line as
            // DisableDevice, so a line ending this way records it.
            flag2 = pdfFormattedTextBlock2.Text.EndsWith(ClientSettings.CloneDirectory(25093));
            // Whitespace goes to Enable on the final item's last text block and to ReduceResource
            // on the first item's first text block, touching only the paragraph's two ends.
            if (i == list.Count - 1)
            {
                pdfFormattedTextBlock2.Enable("\r\n \t".ToCharArray());
            }
            if (isFirstItem)
            {
                pdfFormattedTextBlock.ReduceResource("\r\n \t".ToCharArray());
            }
            num2 -= menuAttribute.ReplaceGroup;
            isFirstItem = false;
            storeList.CloneReference = this;
            for (int j = 0; j < menuAttribute.HideTeltanex.Count; j++)
            {
                storeList.UncheckNode(menuAttribute.HideTeltanex[j]);
            }
            storeList.DisableDevice = flag2;
        }
        // Only the line current when the loop ends is marked last.
        storeList.ExitActivity = true;
        // Walks every line in lines, including any already in the collection before this call.
        // Each line has adjacent blocks merged and its ends trimmed, then gets its TestAction
        // offset from NavigatePage.
        int num4 = 0;
        while (num4 < lines.Count)
        {
            lines[num4].CleanSolution();
            lines[num4].DeleteNode();
            lines[num4].TestAction = StoreList.NavigatePage(lines[num4], availableWidth);
            num = lines[num4].ListBuilder;
            PdfFormattedBlockCollection lineBlocks = lines[num4].ReplaceGroup;
            if (lineBlocks.Count > 0)
            {
                ((PdfFormattedTextBlock)lineBlocks[lineBlocks.Count - 1]).Enable("\r\n \t".ToCharArray());
                // Blocks whose UncheckGroup is true share the width the other blocks leave free,
                // in proportion to their own ReplaceGroup; the others keep their ReplaceGroup as
                // ResolveActivity. A 300-wide line with fixed blocks of 100 and 50 and flagged
                // blocks of 20 and 30 leaves 150, which is split as 60 and 90.
                bool[] array2 = new bool[lineBlocks.Count];
                double num5 = 0.0;
                int num6 = 0;
                // On the first line of a bulleted paragraph the first block is the bullet. It
                // keeps its own width and is left out of the sharing.
                if (lines[num4].NavigateLine && lines[num4].CloneReference.Bullet != null)
                {
                    num6 = 1;
                    lines[num4].ReplaceGroup[0].ResolveActivity = lines[num4].ReplaceGroup[0].ReplaceGroup;
                }
                for (int k = num6; k < lineBlocks.Count; k++)
                {
                    array2[k] = lineBlocks[k].UncheckGroup;
                    if (!array2[k])
                    {
                        num -= lineBlocks[k].ReplaceGroup;
                    }
                    else
                    {
                        num5 += lineBlocks[k].ReplaceGroup;
                    }
                }
                for (int l = num6; l < lineBlocks.Count; l++)
                {
                    if (array2[l])
                    {
                        lineBlocks[l].ResolveActivity = num * (lineBlocks[l].ReplaceGroup / num5);
                    }
                    else
                    {
                        lineBlocks[l].ResolveActivity = lineBlocks[l].ReplaceGroup;
                    }
                }
            }
            num4++;
        }
    }

    /// <summary>
    /// Builds the item list on the plain path. Each text block is cut by CloseDockingPane for the
    /// paragraph direction; non-text blocks, and blocks that yield no pieces, add nothing. A
    /// block's first piece joins the previous item unless that item's last text ends with, or the
    /// piece starts with, one of the ClientSettings strings tested. Every other piece becomes a new
    /// MenuAttribute, so one item can hold text blocks from two source blocks.
    /// </summary>
    internal List<MenuAttribute> DisableDevice()
    {
        List<MenuAttribute> list = new List<MenuAttribute>();
        for (int i = 0; i < _blocks.Count; i++)
        {
            PdfFormattedTextBlock? obj = _blocks[i] as PdfFormattedTextBlock;
            List<PdfFormattedTextBlock>? list2 = obj?.CloseDockingPane(_textDirection);
            if (list2 == null || list2.Count <= 0)
            {
                continue;
            }
            int num = 0;
            if (list.Count > 0)
            {
                string text;
                bool flag = (text = list[list.Count - 1].HideTeltanex[list[list.Count - 1].HideTeltanex.Count - 1].Text).EndsWith(ClientSettings.CloneDirectory(18831)) || text.EndsWith(ClientSettings.CloneDirectory(25093));
                string text2 = list2[0].Text;
                bool flag2;
                if (!text2.StartsWith(ClientSettings.CloneDirectory(18831)) && !text2.StartsWith(ClientSettings.CloneDirectory(25093)))
                {
                    flag2 = text2.StartsWith(ClientSettings.CloneDirectory(74510));
                }
                else
                {
                    flag2 = true;
                }
                bool flag4 = flag2;
                if (!flag && !flag4)
                {
                    list[list.Count - 1].HideTeltanex.Add(list2[0]);
                    num++;
                }
            }
            for (; num < list2.Count; num++)
            {
                MenuAttribute menuAttribute = new MenuAttribute();
                list.Add(menuAttribute);
                menuAttribute.HideTeltanex.Add(list2[num]);
            }
        }
        return list;
    }

    /// <summary>
    /// True when any block carries a non-null Action; an empty paragraph gives false.
    /// </summary>
    internal bool NavigateLine
    {
        get
        {
            for (int i = 0; i < _blocks.Count; i++)
            {
                if (_blocks[i].Action != null)
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Stores in each text block's AttachConfig the runs that PackageSet.ExitActivity and
    /// DisconnectFile yield for its text, font and the paragraph direction, and does the same for a
    /// text-block bullet. For a PaneContext in a right-to-left paragraph, the run list is reversed,
    /// then each stretch of two or more consecutive left-to-right runs is reversed back. So runs R1
    /// L1 L2 R2 become R2 L2 L1 R1 and then R2 L1 L2 R1.
    /// </summary>
    private void SplitIntoRuns()
    {
        for (int i = 0; i < _blocks.Count; i++)
        {
            if (_blocks[i] is PdfFormattedTextBlock pdfFormattedTextBlock)
            {
                PackageSet packageSet = PackageSet.ExitActivity(pdfFormattedTextBlock.Text, pdfFormattedTextBlock.Font, _textDirection);
                pdfFormattedTextBlock.AttachConfig = packageSet.DisconnectFile();
                if (packageSet is PaneContext && _textDirection == PdfTextDirection.RightToLeft)
                {
                    List<PackageSet> attachConfig = pdfFormattedTextBlock.AttachConfig;
                    attachConfig.Reverse();
                    for (int j = 0; j < attachConfig.Count; j++)
                    {
                        if (attachConfig[j].FindPlugin == PdfTextDirection.LeftToRight)
                        {
                            int num = j + 1;
                            while (num < attachConfig.Count && attachConfig[num].FindPlugin == PdfTextDirection.LeftToRight)
                            {
                                num++;
                            }
                            int num2 = num - j;
                            if (num2 > 1)
                            {
                                attachConfig.Reverse(j, num2);
                            }
                            // Jumping to the stretch's last index lets the loop increment resume
                            // after it, so each stretch is turned once.
                            j = j + num2 - 1;
                        }
                    }
                }
            }
        }
        // No runs are built when there is no bullet or the bullet is not a text block.
        if (!(_bullet is PdfFormattedTextBlock pdfFormattedTextBlock2))
        {
            return;
        }
        PackageSet packageSet2 = PackageSet.ExitActivity(pdfFormattedTextBlock2.Text, pdfFormattedTextBlock2.Font, _textDirection);
        pdfFormattedTextBlock2.AttachConfig = packageSet2.DisconnectFile();
        if (!(packageSet2 is PaneContext) || _textDirection != PdfTextDirection.RightToLeft)
        {
            return;
        }
        List<PackageSet> attachConfig2 = pdfFormattedTextBlock2.AttachConfig;
        attachConfig2.Reverse();
        for (int k = 0; k < attachConfig2.Count; k++)
        {
            if (attachConfig2[k].FindPlugin == PdfTextDirection.LeftToRight)
            {
                int num3 = k + 1;
                while (num3 < attachConfig2.Count && attachConfig2[num3].FindPlugin == PdfTextDirection.LeftToRight)
                {
                    num3++;
                }
                int num4 = num3 - k;
                if (num4 > 1)
                {
                    attachConfig2.Reverse(k, num4);
                }
                k = k + num4 - 1;
            }
        }
    }

    /// <summary>
    /// Turns every run of every text block into its own single-block item. Each is a block
    /// constructed from the source block, with Text set to the run's DisableDevice and AttachConfig
    /// holding only that run. Non-text blocks and blocks with an empty AttachConfig add nothing.
    /// </summary>
    private List<MenuAttribute> BuildRunItems()
    {
        List<MenuAttribute> list = new List<MenuAttribute>();
        for (int i = 0; i < _blocks.Count; i++)
        {
            if (!(_blocks[i] is PdfFormattedTextBlock pdfFormattedTextBlock))
            {
                continue;
            }
            List<PackageSet> attachConfig = pdfFormattedTextBlock.AttachConfig;
            for (int j = 0; j < attachConfig.Count; j++)
            {
                PdfFormattedTextBlock item = new PdfFormattedTextBlock(pdfFormattedTextBlock)
                {
                    Text = attachConfig[j].DisableDevice,
                    AttachConfig = new List<PackageSet>
                    {
                        attachConfig[j]
                    }
                };
                MenuAttribute menuAttribute = new MenuAttribute();
                menuAttribute.HideTeltanex.Add(item);
                list.Add(menuAttribute);
            }
        }
        return list;
    }

    private PdfFormattedBlockCollection _blocks;

    private PdfStringHorizontalAlign _horizontalAlign;

    private PdfFormattedParagraphLineSpacing _lineSpacingMode;

    private double _lineSpacing;

    private double _spacingBefore;

    private double _spacingAfter;

    /// <summary>
    /// Positive values indent the first line; negative values indent every other line by the
    /// magnitude, as applied in FindPlugin and NavigatePage.
    /// </summary>
    private double _firstLineIndent;

    private double _leftIndentation;

    private double _rightIndentation;

    private bool _forceLongWordsWrap;

    private PdfFormattedBlock? _bullet;

    private MivaFen.LogicalStructure.PdfStructureElement? _structureElement;

    private PdfBrush? _backgroundColor;

    private double _backgroundBaselineOffset;

    private PdfTextDirection _textDirection;
}
