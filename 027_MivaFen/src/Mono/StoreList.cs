/*
 * Represents one laid-out line as a list of blocks plus per-line flags, a width budget and a
 * horizontal offset, with OutlineType as the ordered list of lines. PdfFormattedParagraph fills a
 * line through UncheckNode, then calls CleanSolution, DeleteNode and NavigatePage on it. FileSite
 * and BitmapHelper override UncheckNode to order mixed-direction runs for left-to-right and
 * right-to-left paragraphs. CloneTextFile lets a line create the next line of its own type.
 */
using System;
using System.Collections.ObjectModel;
using MivaFen.Graphics;
using MivaFen.Graphics.FormattedContent;
using MivaFen.Graphics.Text;

namespace MivaFen.Mono;

internal class StoreList
{
    internal StoreList()
    {
        _blocks = new PdfFormattedBlockCollection();
        _insertIndex = -1;
        _lastTextBlock = null;
    }

    internal PdfFormattedBlockCollection ReplaceGroup
    {
        get
        {
            return _blocks;
        }
    }

    /// <summary>
    /// Largest DeleteNode value among the blocks, or 0 for an empty line.
    /// </summary>
    internal double ResolveActivity
    {
        get
        {
            double result = 0.0;
            for (int i = 0; i < _blocks.Count; i++)
            {
                result = Math.Max(result, _blocks[i].DeleteNode);
            }
            return result;
        }
    }

    /// <summary>
    /// Largest CloneTextFile value among the blocks, or 0 for an empty line.
    /// </summary>
    internal double UncheckGroup
    {
        get
        {
            double result = 0.0;
            for (int i = 0; i < _blocks.Count; i++)
            {
                result = Math.Max(result, _blocks[i].CloneTextFile);
            }
            return result;
        }
    }

    /// <summary>
    /// Sum of the blocks' ReplaceGroup values; NavigatePage uses it as the line's width for centre
    /// and right alignment.
    /// </summary>
    internal double FindPlugin
    {
        get
        {
            double result = 0.0;
            for (int i = 0; i < _blocks.Count; i++)
            {
                result += _blocks[i].ReplaceGroup;
            }
            return result;
        }
    }

    internal bool DisableDevice
    {
        get
        {
            return _endsWithBreak;
        }
        set
        {
            _endsWithBreak = value;
        }
    }

    internal bool NavigateLine
    {
        get
        {
            return _isFirstLine;
        }
        set
        {
            _isFirstLine = value;
        }
    }

    internal bool ExitActivity
    {
        get
        {
            return _isLastLine;
        }
        set
        {
            _isLastLine = value;
        }
    }

    internal PdfFormattedParagraph? CloneReference
    {
        get
        {
            return _paragraph;
        }
        set
        {
            _paragraph = value;
        }
    }

    internal double TestAction
    {
        get
        {
            return _offset;
        }
        set
        {
            _offset = value;
        }
    }

    internal double ListBuilder
    {
        get
        {
            return _availableWidth;
        }
        set
        {
            _availableWidth = value;
        }
    }

    /// <summary>
    /// Base lines return their block list as is, while BitmapHelper returns a reordered copy.
    /// </summary>
    internal virtual PdfFormattedBlockCollection SelectTreeNode()
    {
        return _blocks;
    }

    /// <summary>
    /// Computes the line's starting x offset from the paragraph's indents, bullet and alignment.
    /// Later lines add the bullet width because on the first line the bullet is a block of the line
    /// itself. With width 500, indents 20 and 10, a 15-wide bullet and FirstLineIndent 30, a
    /// left-aligned first line starts at 50 and later lines at 35. With FirstLineIndent -10, later
    /// lines start at 45. Center adds half of contentWidth minus the line width; Right adds all of
    /// it.
    /// </summary>
    internal static double NavigatePage(StoreList line, double availableWidth)
    {
        PdfFormattedParagraph paragraph = line.CloneReference;
        double bulletWidth = (paragraph.Bullet != null && !line.NavigateLine) ? paragraph.Bullet.ReplaceGroup : 0.0;
        double contentWidth = availableWidth - paragraph.LeftIndentation - paragraph.RightIndentation - bulletWidth;
        double offset = paragraph.LeftIndentation + bulletWidth;
        if (line.NavigateLine)
        {
            if (paragraph.FirstLineIndent >= 0.0)
            {
                offset += paragraph.FirstLineIndent;
            }
        }
        if (!line.NavigateLine)
        {
            if (paragraph.FirstLineIndent < 0.0)
            {
                offset -= paragraph.FirstLineIndent;
            }
        }
        if (paragraph.HorizontalAlign == PdfStringHorizontalAlign.Center)
        {
            offset += (contentWidth - line.FindPlugin) / 2.0;
        }
        else if (paragraph.HorizontalAlign == PdfStringHorizontalAlign.Right)
        {
            offset = offset + contentWidth - line.FindPlugin;
        }
        return offset;
    }

    internal virtual void UncheckNode(PdfFormattedBlock block)
    {
        _blocks.Add(block);
    }

    /// <summary>
    /// Merges neighbours in place. When the current block's FindPlugin accepts the next one,
    /// DisableDevice folds it in and it is removed, and the same block is then tested against its
    /// new neighbour. So three mergeable blocks in a row end as one.
    /// </summary>
    internal void CleanSolution()
    {
        int current = 0;
        int next = 1;
        while (next < _blocks.Count)
        {
            if (_blocks[current].FindPlugin(_blocks[next]))
            {
                _blocks[current].DisableDevice(_blocks[next]);
                _blocks.RemoveAt(next);
            }
            else
            {
                current++;
                next = current + 1;
            }
        }
    }

    /// <summary>
    /// Walks from the end, calling Enable with the whitespace set on text blocks and removing any
    /// left empty, and stops at the first text block that keeps text. Non-text blocks are passed
    /// over, and index 0 is never removed.
    /// </summary>
    internal virtual void DeleteNode()
    {
        for (int i = _blocks.Count - 1; i >= 0; i--)
        {
            PdfFormattedTextBlock? textBlock = _blocks[i] as PdfFormattedTextBlock;
            if (textBlock != null)
            {
                textBlock.Enable(new char[] { ' ', '\r', '\n', '\t' });
                if (textBlock.Text != "")
                {
                    break;
                }
                if (i > 0)
                {
                    _blocks.RemoveAt(i);
                }
            }
        }
    }

    /// <summary>
    /// Factory the paragraph layout uses to start the next line with the same subtype.
    /// </summary>
    internal virtual StoreList CloneTextFile()
    {
        return new StoreList();
    }

    protected PdfFormattedBlockCollection _blocks;

    private bool _endsWithBreak;

    private bool _isFirstLine;

    private bool _isLastLine;

    private PdfFormattedParagraph? _paragraph;

    private double _offset;

    private double _availableWidth;

    /// <summary>
    /// State for the FileSite and BitmapHelper UncheckNode overrides: the last text block added
    /// with runs, and where the current opposite-direction stretch is built. The index stays -1
    /// until the first stretch starts.
    /// </summary>
    protected PdfFormattedTextBlock? _lastTextBlock;

    protected int _insertIndex;
}

internal class FileSite : StoreList
{
    internal FileSite()
    {
    }

    /// <summary>
    /// Appends left-to-right runs. A right-to-left run that comes first or follows a left-to-right
    /// one is appended and its index kept. Further consecutive right-to-left runs are inserted at
    /// that index, so the stretch ends up reversed: adding L1 R1 R2 L2 gives L1 R2 R1 L2. Blocks
    /// without runs are appended and leave the stretch state unchanged.
    /// </summary>
    internal override void UncheckNode(PdfFormattedBlock block)
    {
        PdfFormattedTextBlock? textBlock = block as PdfFormattedTextBlock;
        if (textBlock != null && textBlock.AttachConfig.Count > 0)
        {
            if (textBlock.AttachConfig[0].FindPlugin == PdfTextDirection.LeftToRight)
            {
                _blocks.Add(textBlock);
            }
            else if (_lastTextBlock == null || _lastTextBlock.AttachConfig[0].FindPlugin == PdfTextDirection.LeftToRight)
            {
                _blocks.Add(textBlock);
                _insertIndex = _blocks.Count - 1;
            }
            else
            {
                _blocks.Insert(_insertIndex, textBlock);
            }
            _lastTextBlock = textBlock;
            return;
        }
        _blocks.Add(block);
    }

    internal override StoreList CloneTextFile()
    {
        return new FileSite();
    }
}

internal class BitmapHelper : StoreList
{
    internal BitmapHelper()
    {
    }

    /// <summary>
    /// Builds the line from the right. Right-to-left runs go to the front, and a left-to-right
    /// stretch starts at the front and grows after its start, keeping its order. Adding R1 L1 L2 R2
    /// gives R2 L1 L2 R1. Blocks without runs are appended at the end.
    /// </summary>
    internal override void UncheckNode(PdfFormattedBlock block)
    {
        PdfFormattedTextBlock? textBlock = block as PdfFormattedTextBlock;
        if (textBlock != null && textBlock.AttachConfig.Count > 0)
        {
            if (textBlock.AttachConfig[0].FindPlugin == PdfTextDirection.RightToLeft)
            {
                _blocks.Insert(0, textBlock);
            }
            else if (_lastTextBlock == null || _lastTextBlock.AttachConfig[0].FindPlugin == PdfTextDirection.RightToLeft)
            {
                _blocks.Insert(0, textBlock);
                _insertIndex = 1;
            }
            else
            {
                _blocks.Insert(_insertIndex, textBlock);
                _insertIndex++;
            }
            _lastTextBlock = textBlock;
            return;
        }
        _blocks.Add(block);
    }

    /// <summary>
    /// Front-side counterpart of the base trim for right-to-left lines. It walks from the start
    /// applying ReduceResource with the whitespace set, removes a processed text block left empty
    /// unless it is at index 0, and stops at the first that keeps text.
    /// </summary>
    internal override void DeleteNode()
    {
        for (int i = 0; i < _blocks.Count; i++)
        {
            PdfFormattedTextBlock? textBlock = _blocks[i] as PdfFormattedTextBlock;
            if (textBlock != null)
            {
                textBlock.ReduceResource(new char[] { ' ', '\r', '\n', '\t' });
                if (textBlock.Text != "")
                {
                    break;
                }
                if (i > 0)
                {
                    _blocks.RemoveAt(i);
                }
            }
        }
    }

    internal override StoreList CloneTextFile()
    {
        return new BitmapHelper();
    }

    /// <summary>
    /// Returns a new collection that undoes the UncheckNode ordering. Walking the stored blocks
    /// from the end, it appends right-to-left runs and rebuilds each left-to-right stretch by
    /// inserting later members at the stretch's first index. Stored R2 L1 L2 R1 comes back as R1 L1
    /// L2 R2.
    /// </summary>
    internal override PdfFormattedBlockCollection SelectTreeNode()
    {
        PdfFormattedBlockCollection result = new PdfFormattedBlockCollection();
        PdfFormattedTextBlock? previous = null;
        int insertIndex = 0;
        for (int i = _blocks.Count - 1; i >= 0; i--)
        {
            PdfFormattedTextBlock? textBlock = _blocks[i] as PdfFormattedTextBlock;
            if (textBlock != null && textBlock.AttachConfig.Count > 0)
            {
                if (textBlock.AttachConfig[0].FindPlugin == PdfTextDirection.RightToLeft)
                {
                    result.Add(textBlock);
                }
                else if (previous == null || previous.AttachConfig[0].FindPlugin == PdfTextDirection.RightToLeft)
                {
                    result.Add(textBlock);
                    insertIndex = result.Count - 1;
                }
                else
                {
                    result.Insert(insertIndex, textBlock);
                }
                previous = textBlock;
            }
            else
            {
                result.Add(_blocks[i]);
            }
        }
        return result;
    }
}

/// <summary>
/// Ordered lines of laid-out content; BatchBuildTeltanex sums each line's ResolveActivity, giving 0
/// when there are no lines.
/// </summary>
internal class OutlineType : Collection<StoreList>
{
    internal OutlineType()
    {
    }

    internal double BatchBuildTeltanex
    {
        get
        {
            double result = 0.0;
            for (int i = 0; i < Count; i++)
            {
                result += this[i].ResolveActivity;
            }
            return result;
        }
    }
}
