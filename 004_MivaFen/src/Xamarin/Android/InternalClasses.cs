/*
 * Lays out and writes runs of text into a PDF content stream. ActionSite.SortContext picks a run
 * container for a string. When ProcessDesigner.SortCommand accepts the text and font, NodeTree
 * splits it into runs for a DiskFactory; otherwise a ReferenceCollection is built. TextFileToken
 * holds a line's runs in a list and measures them. Its RemoveStream writes each run through that
 * run's ExtractMethod and spreads extra space after runs whose SortContext is true. TeltanexTable
 * and ProcessOptions are direction-specific lines that order runs as they are added, and
 * FileOptions is a run whose pre-shaped glyphs from a ControlCollection are written one by one
 * with their offsets.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Xamarin.Android
{
    /// <summary>
    /// Line kept in left-to-right list order; right-to-left runs that follow one another are
    /// reordered on insertion by AttachDatabase.
    /// </summary>
    internal class TeltanexTable : TextFileToken
    {
        internal TeltanexTable() : base()
        {
        }

        /// <summary>
        /// Joins each run's AttachAspect in list order; an empty line gives an empty string.
        /// </summary>
        public override string Text
        {
            get
            {
                StringBuilder text = new StringBuilder();
                int i = 0;
                while (i < rootContainer.Count)
                {
                    text.Append(rootContainer[i].AttachAspect);
                    i++;
                }
                return text.ToString();
            }
        }

        internal override bool NavigateRegistry
        {
            get
            {
                // True only when the last run's OpenReference equals FormList.rootContainer; an
                // empty line gives false.
                if (rootContainer.Count <= 0)
                {
                    return false;
                }
                return rootContainer[rootContainer.Count - 1].OpenReference == FormList.rootContainer;
            }
        }

        internal override TextFileToken SplitTextFile()
        {
            return new TeltanexTable();
        }

        /// <summary>
        /// A left-to-right run is always appended. A right-to-left run that is first, or follows a
        /// left-to-right one, is also appended, and its index is saved in cancelEnabled. Each
        /// further right-to-left run in a row is inserted at that saved index, ahead of the earlier
        /// ones. Adding A(LTR), B(RTL), C(RTL) gives [A], then [A,B] with cancelEnabled 1, then C
        /// at index 1 gives [A,C,B].
        /// </summary>
        internal override void AttachDatabase(ProcessDesigner run)
        {
            if (run.SearchView == PdfTextDirection.LeftToRight)
            {
                rootContainer.Add(run);
            }
            else if (containerCache == null || containerCache.SearchView == PdfTextDirection.LeftToRight)
            {
                rootContainer.Add(run);
                cancelEnabled = rootContainer.Count - 1;
            }
            else
            {
                rootContainer.Insert(cancelEnabled, run);
            }
            // Remembered so the next call can tell whether it continues a right-to-left sequence.
            containerCache = run;
        }
    }

    /// <summary>
    /// Base for a run container holding text, a font and a direction that defaults to LeftToRight;
    /// its virtual measuring and writing members do nothing or return 0, false or null unless a
    /// subclass overrides them.
    /// </summary>
    internal class ActionSite
    {
        protected PdfTextDirection versionCache;
        protected string rootContainer;
        protected PdfFont containerCache;

        protected ActionSite(string text, PdfFont font)
        {
            this.rootContainer = text;
            containerCache = font;
            versionCache = PdfTextDirection.LeftToRight;
        }

        internal PdfTextDirection ExtractMethod
        {
            get { return versionCache; }
            set { versionCache = value; }
        }

        internal string OpenTreeNode
        {
            get { return rootContainer; }
        }

        internal PdfFont OpenReference
        {
            get { return containerCache; }
        }

        internal virtual void QuoteSolution(char[] chars)
        {
        }

        internal virtual void ExtractDisk(char[] chars)
        {
        }

        internal virtual void EnableMenu(ProcessDesigner run)
        {
        }

        /// <summary>
        /// Shorthand for the virtual overload with no widths array and the flag set to true.
        /// </summary>
        internal double RebuildToolbar()
        {
            return RebuildToolbar(null, true);
        }

        internal virtual double RebuildToolbar(double[] widths, bool flag)
        {
            return 0d;
        }

        internal virtual PdfTextLineCollection NavigateRegistry(PdfStringLayoutOptions options)
        {
            return null;
        }

        internal virtual PdfTextLine RemoveStream()
        {
            return null;
        }

        internal virtual bool SplitTextFile(Stream stream, byte[] buffer, byte[] numberBuffer, double extraSpace)
        {
            return false;
        }

        internal virtual void AttachDatabase(Stream stream, byte[] buffer, byte[] numberBuffer, string text, PdfTextRenderingMode renderingMode, double x, double[] values, double y, double size)
        {
        }

        /// <summary>
        /// A null font throws before anything else. Text that ProcessDesigner.SortCommand accepts
        /// is split by NodeTree into runs wrapped in a DiskFactory for the given direction. Any
        /// other text becomes a ReferenceCollection, built without the direction.
        /// </summary>
        internal static ActionSite SortContext(string text, PdfFont font, PdfTextDirection direction)
        {
            if (font == null)
            {
                throw new ArgumentNullException(FunctionResolver.OpenNode(81632));
            }
            if (ProcessDesigner.SortCommand(text, font))
            {
                NodeTree shaper = new NodeTree(text, font, direction);
                List<ProcessDesigner> runs = shaper.RebuildToolbar();
                return new DiskFactory(runs, direction);
            }
            return new ReferenceCollection(text, font);
        }
    }

    /// <summary>
    /// Line for right-to-left order: runs are added at the front, Text reads the list from the end,
    /// and only the span between leading and trailing runs whose SortContext is true is measured.
    /// </summary>
    internal class ProcessOptions : TextFileToken
    {
        internal ProcessOptions() : base()
        {
        }

        public override string Text
        {
            get
            {
                StringBuilder text = new StringBuilder();
                for (int i = rootContainer.Count - 1; i >= 0; i--)
                {
                    text.Append(rootContainer[i].AttachAspect);
                }
                return text.ToString();
            }
        }

        internal override bool NavigateRegistry
        {
            get
            {
                if (rootContainer.Count > 0)
                {
                    return rootContainer[0].OpenReference == FormList.rootContainer;
                }
                return false;
            }
        }

        /// <summary>
        /// Index of the first run whose SortContext is false; equals Count when every run has it
        /// set or the list is empty.
        /// </summary>
        internal override int ExtractMethod
        {
            get
            {
                int index = 0;
                while (index < rootContainer.Count && rootContainer[index].SortContext)
                {
                    index++;
                }
                return index;
            }
        }

        internal override int OpenTreeNode
        {
            get
            {
                int index = rootContainer.Count - 1;
                while (index >= 0 && rootContainer[index].SortContext)
                {
                    index--;
                }
                return index;
            }
        }

        internal override TextFileToken SplitTextFile()
        {
            return new ProcessOptions();
        }

        /// <summary>
        /// Width of the runs from ExtractMethod to OpenTreeNode, each measured without offsets;
        /// when no run qualifies, last is below first and the sum is 0.
        /// </summary>
        internal override double RebuildToolbar
        {
            get
            {
                double width = 0d;
                for (int last = OpenTreeNode, i = ExtractMethod; i <= last; i++)
                {
                    width += rootContainer[i].SplitTextFile(false);
                }
                return width;
            }
        }

        /// <summary>
        /// Mirrors TeltanexTable's rule. A right-to-left run always goes to the front. A
        /// left-to-right run that is first, or follows a right-to-left one, also goes to the front
        /// and sets cancelEnabled to 1. Each further left-to-right run is inserted at
        /// cancelEnabled, which then advances, so the row keeps its order. A(RTL), B(LTR), C(LTR)
        /// gives [A], then [B,A], then [B,C,A].
        /// </summary>
        internal override void AttachDatabase(ProcessDesigner run)
        {
            if (run.SearchView == PdfTextDirection.RightToLeft)
            {
                rootContainer.Insert(0, run);
            }
            else if (containerCache == null || containerCache.SearchView == PdfTextDirection.RightToLeft)
            {
                rootContainer.Insert(0, run);
                cancelEnabled = 1;
            }
            else
            {
                rootContainer.Insert(cancelEnabled, run);
                cancelEnabled++;
            }
            containerCache = run;
        }
    }

    /// <summary>
    /// Base line type: a list of runs plus the state that AttachDatabase overrides use to place the
    /// next run.
    /// </summary>
    internal class TextFileToken : PdfTextLine
    {
        protected List<ProcessDesigner> rootContainer;
        /// <summary>
        /// Run passed to the previous AttachDatabase call; null until the first run is added.
        /// </summary>
        protected ProcessDesigner containerCache;
        /// <summary>
        /// Insertion index kept by the direction-specific AttachDatabase overrides; -1 until one of
        /// them sets it.
        /// </summary>
        protected int cancelEnabled;

        internal TextFileToken() : base(null)
        {
            rootContainer = new List<ProcessDesigner>();
            containerCache = null;
            cancelEnabled = -1;
        }

        /// <summary>
        /// Full width of every run, including leading and trailing ones, each measured without
        /// offsets.
        /// </summary>
        internal override double ExtractDisk
        {
            get
            {
                double width = 0d;
                int i = 0;
                while (i < rootContainer.Count)
                {
                    width += rootContainer[i].SplitTextFile(false);
                    i++;
                }
                return width;
            }
        }

        /// <summary>
        /// True if any run between ExtractMethod and OpenTreeNode has SortContext set; when that
        /// range is empty the loop never runs and false is returned.
        /// </summary>
        internal override bool EnableMenu
        {
            get
            {
                int last = OpenTreeNode;
                for (int i = ExtractMethod; i <= last; i++)
                {
                    if (rootContainer[i].SortContext)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        internal virtual int ExtractMethod
        {
            get { return 0; }
        }

        /// <summary>
        /// Index of the last run whose SortContext is false, scanning from the end; -1 when the
        /// list is empty or every run has it set.
        /// </summary>
        internal virtual int OpenTreeNode
        {
            get
            {
                int index = rootContainer.Count - 1;
                while (index >= 0 && rootContainer[index].SortContext)
                {
                    index--;
                }
                return index;
            }
        }

        /// <summary>
        /// Sums runs from index 0 up to the last run whose SortContext is false, each measured
        /// without offsets.
        /// </summary>
        internal override double RebuildToolbar
        {
            get
            {
                int last = OpenTreeNode;
                while (last >= 0 && rootContainer[last].SortContext)
                {
                    last--;
                }
                double width = 0d;
                for (int i = 0; i <= last; i++)
                {
                    width += rootContainer[i].SplitTextFile(false);
                }
                return width;
            }
        }

        /// <summary>
        /// Creates an empty line of the same kind; the base returns null, and the two subclasses
        /// return a new instance of themselves.
        /// </summary>
        internal virtual TextFileToken SplitTextFile()
        {
            return null;
        }

        internal virtual void AttachDatabase(ProcessDesigner run)
        {
            rootContainer.Add(run);
        }

        /// <summary>
        /// Writes the runs from ExtractMethod to OpenTreeNode, skipping runs whose OpenReference is
        /// FormList.rootContainer. It then passes the negated total width to HidePackage, so the
        /// offsets written for the line cancel out.
        /// </summary>
        internal override void RemoveStream(Stream stream, byte[] buffer, byte[] numberBuffer, double extraSpace)
        {
            double spaceExtra = 0d;
            int first = ExtractMethod;
            int last = OpenTreeNode;
            double totalWidth;
            // With positive extraSpace and at least one run whose SortContext is set, the target
            // width minus the runs' natural width (with offsets) is shared equally among those
            // runs. Example: extraSpace 100, natural width 80 and 4 such runs give spaceExtra 5.
            if (extraSpace > 0d)
            {
                int spaceCount = 0;
                double naturalWidth = 0d;
                for (int i = first; i <= last; i++)
                {
                    if (this.rootContainer[i].OpenReference != FormList.rootContainer)
                    {
                        if (this.rootContainer[i].SortContext)
                        {
                            spaceCount++;
                        }
                        naturalWidth += this.rootContainer[i].SplitTextFile(true);
                    }
                }
                if (spaceCount > 0)
                {
                    spaceExtra = (extraSpace - naturalWidth) / spaceCount;
                    // Once spacing is spread here, runs receive 0; without such runs, extraSpace
                    // is passed unchanged to each run's ExtractMethod.
                    extraSpace = 0d;
                }
            }
            totalWidth = 0d;
            for (int i = first; i <= last; i++)
            {
                if (this.rootContainer[i].OpenReference != FormList.rootContainer)
                {
                    this.rootContainer[i].ExtractMethod(stream, buffer, numberBuffer, extraSpace);
                    totalWidth += this.rootContainer[i].SplitTextFile(true);
                    // A negative share, which comes from a natural width above extraSpace, is
                    // never applied.
                    if (this.rootContainer[i].SortContext && spaceExtra > 0d)
                    {
                        ActivityContext.HidePackage(stream, spaceExtra, 0d);
                        totalWidth += spaceExtra;
                    }
                }
            }
            ActivityContext.HidePackage(stream, -totalWidth, 0d);
        }
    }

    /// <summary>
    /// Run built from pre-shaped glyphs: glyph ids come from shapedText.RemoveStream, and per-glyph
    /// advances and offsets come from shapedText.SplitTextFile, scaled by font.AttachPartition.
    /// </summary>
    internal class FileOptions : ProcessDesigner
    {
        private ControlCollection shapedText;

        internal FileOptions(string text, ControlCollection shapedText, PdfFont font) : base(text, font)
        {
            this.shapedText = shapedText;
            // Direction is LeftToRight only when shapedText.EnableMenu equals
            // DialogContext.rootContainer; any other value gives RightToLeft.
            outputList = shapedText.EnableMenu == DialogContext.rootContainer ? PdfTextDirection.LeftToRight : PdfTextDirection.RightToLeft;
            cancelEnabled = FormList.outputList;
        }

        internal ControlCollection OpenTreeNode
        {
            get { return shapedText; }
        }

        /// <summary>
        /// Sums NavigateRegistry over all glyphs, and the SplitTextFile values of glyphs where
        /// NavigateRegistry is non-zero; the latter are subtracted unless includeOffsets is true.
        /// The total is scaled to the font size: with AttachPartition 2048, Size 12 and a total of
        /// 1024, 1024 * 1000 / 2048 = 500, then 500 * 12 / 1000 = 6.
        /// </summary>
        internal override double SplitTextFile(bool includeOffsets)
        {
            double advance = 0d;
            double offsets = 0d;
            // The cast throws InvalidCastException for any other font type.
            PdfUnicodeTrueTypeFont font = (PdfUnicodeTrueTypeFont)optionsMap;
            double scale = 1000d / font.AttachPartition;
            int i = 0;
            while (i < shapedText.RemoveStream.Length)
            {
                advance += shapedText.SplitTextFile[i].NavigateRegistry;
                if (shapedText.SplitTextFile[i].NavigateRegistry != 0)
                {
                    offsets += shapedText.SplitTextFile[i].SplitTextFile;
                }
                i++;
            }
            if (!includeOffsets)
            {
                advance -= offsets;
            }
            return advance * scale * optionsMap.Size / 1000d;
        }

        /// <summary>
        /// Writes each glyph into buffer as 4 bytes via DirectoryInvoker.OpenNode and groups glyphs
        /// into one segment that CheckOutline flushes. Offsets and advance differences go into the
        /// segment as numbers, while a glyph with a non-zero AttachDatabase is written alone
        /// between HidePackage calls. Always returns true.
        /// </summary>
        internal override bool ExtractMethod(Stream stream, byte[] buffer, byte[] numberBuffer, double extraSpace)
        {
            PdfUnicodeTrueTypeFont font = (PdfUnicodeTrueTypeFont)optionsMap;
            double pendingAdvance = 0d;
            double verticalOffset = 0d;
            double scale = optionsMap.Size / font.AttachPartition;
            int count = 0;
            PdfCosDictionary actualText;
            // When shapedText.OpenTreeNode is set, ChangePane opens a section with an ActualText
            // dictionary holding activeCancel, and PublishPartition ends it in either tail branch.
            if (shapedText.OpenTreeNode)
            {
                actualText = new PdfCosDictionary();
                actualText[PdfNames.ActualText] = new PdfCosString(activeCancel);
                ActivityContext.ChangePane(stream, FunctionResolver.OpenNode(81687), actualText);
            }
            int i = 0;
            while (i < shapedText.RemoveStream.Length)
            {
                int codePoint = shapedText.NavigateRegistry[i];
                // These code points are dropped entirely: no glyph bytes, no advance and no call
                // to FreeSelection.
                if ((codePoint != 8204) && (codePoint != 8205) && (codePoint != 8206) && (codePoint != 8207) && (codePoint != 8234) && (codePoint != 8235) && (codePoint != 8236) && (codePoint != 8237) && (codePoint != 8238) && (codePoint != 8294) && (codePoint != 8295) && (codePoint != 8296) && (codePoint != 8297))
                {
                    font.FreeSelection(shapedText.RemoveStream[i], new int[] { codePoint });
                    // Glyph with a non-zero AttachDatabase: any open segment is closed and flushed
                    // first, with its accumulated advance passed to HidePackage, because this
                    // glyph is positioned by HidePackage calls and not by numbers inside a
                    // segment.
                    if (shapedText.SplitTextFile[i].AttachDatabase != 0)
                    {
                        if (count > 0)
                        {
                            buffer[count++] = 62;
                            ActivityContext.CheckOutline(stream, buffer, count);
                            ActivityContext.HidePackage(stream, pendingAdvance * scale, verticalOffset * scale);
                            count = 0;
                            pendingAdvance = 0d;
                        }
                        // Offset before the glyph and the negated offset after it, so only the
                        // advance below remains; the 6-byte buffer holds the glyph between the two
                        // delimiter bytes.
                        ActivityContext.HidePackage(stream, shapedText.SplitTextFile[i].SplitTextFile * scale, shapedText.SplitTextFile[i].AttachDatabase * scale);
                        buffer[0] = 60;
                        buffer[5] = 62;
                        DirectoryInvoker.OpenNode(shapedText.RemoveStream[i], buffer, 1);
                        ActivityContext.CheckOutline(stream, buffer, 6);
                        ActivityContext.HidePackage(stream, -shapedText.SplitTextFile[i].SplitTextFile * scale, -shapedText.SplitTextFile[i].AttachDatabase * scale);
                        // The advance is applied only when positive, with the glyph's RemoveStream
                        // value as the second component.
                        if (shapedText.SplitTextFile[i].NavigateRegistry > 0)
                        {
                            ActivityContext.HidePackage(stream, shapedText.SplitTextFile[i].NavigateRegistry * scale, shapedText.SplitTextFile[i].RemoveStream * scale);
                        }
                    }
                    else
                    {
                        // Inline glyph: opens a segment if none is open, then writes the glyph
                        // with numbers around it as needed.
                        if (count == 0)
                        {
                            buffer[count++] = 60;
                        }
                        // Offset converted to thousandths of AttachPartition; adding 0.5 before
                        // the cast rounds non-negative values. With AttachPartition 2048 and
                        // SplitTextFile 100, 48.83 + 0.5 truncates to 49.
                        int xOffset = (int)(shapedText.SplitTextFile[i].SplitTextFile * 1000d / font.AttachPartition + 0.5d);
                        if (shapedText.SplitTextFile[i].SplitTextFile != 0)
                        {
                            buffer[count++] = 62;
                            count = DirectoryInvoker.NavigateRegistry(-xOffset, buffer, count, numberBuffer);
                            buffer[count++] = 60;
                        }
                        DirectoryInvoker.OpenNode(shapedText.RemoveStream[i], buffer, count);
                        count += 4;
                        // The number after the glyph undoes xOffset and adds the gap between
                        // NavigateRegistry and RebuildToolbar. With 1100, 1024 and AttachPartition
                        // 2048, adjustment is 37, so -49 goes before the glyph and 12 after,
                        // netting -37.
                        if (xOffset != 0 || shapedText.SplitTextFile[i].NavigateRegistry != shapedText.SplitTextFile[i].RebuildToolbar)
                        {
                            int adjustment = (int)((shapedText.SplitTextFile[i].NavigateRegistry - shapedText.SplitTextFile[i].RebuildToolbar) * 1000d / font.AttachPartition + 0.5d);
                            buffer[count++] = 62;
                            count = DirectoryInvoker.NavigateRegistry(-adjustment + xOffset, buffer, count, numberBuffer);
                            buffer[count++] = 60;
                        }
                        // Kept unscaled and passed to HidePackage, multiplied by scale, when the
                        // segment is flushed.
                        pendingAdvance += shapedText.SplitTextFile[i].NavigateRegistry;
                    }
                }
                i++;
            }
            // Flushes the last open segment; the ActualText section is closed before the trailing
            // HidePackage call.
            if (count > 0)
            {
                buffer[count++] = 62;
                ActivityContext.CheckOutline(stream, buffer, count);
                if (shapedText.OpenTreeNode)
                {
                    ActivityContext.PublishPartition(stream);
                }
                ActivityContext.HidePackage(stream, pendingAdvance * scale, verticalOffset * scale);
            }
            else if (shapedText.OpenTreeNode)
            {
                ActivityContext.PublishPartition(stream);
            }
            return true;
        }
    }
}
