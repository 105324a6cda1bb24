/*
 * Holds pieces of a text layout and font reader: SolutionStack keeps formatted blocks in display
 * order for a right-to-left line and can rebuild the other order, and ConnectionInvoker groups
 * text blocks into one line that it can split at a width. The OtfTable subclasses read binary
 * records from a stream in a shared pattern: an optional length check against the stream end sets
 * IsValid, field reads through the OtfTable helpers pass the same isValid flag by reference, and
 * offsets are resolved by seeking from the stream start. SelectionCollection reads a WindowTable,
 * which picks a subclass reader from the format number in a header it reads first. The remaining
 * classes are plain value holders and integer constants.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics.Text;
using MivaFen.Graphics.Fonts.Otf;

using MivaFen.Graphics.FormattedContent;

namespace MivaFen.Wpf
{
    /// <summary>
    /// Mutable holder of a count, two ServerSettings, two flags, an index, a NodeStack value and
    /// four integers, with no logic beyond get and set.
    /// </summary>
    internal class NodeLayout
    {
        private int _count;
        private ServerSettings _firstSettings;
        private ServerSettings _secondSettings;
        private bool _firstFlag;
        private bool _secondFlag;
        private int _index;
        private NodeStack _stack;
        private int _firstValue;
        private int _secondValue;
        private int _thirdValue;
        private int _fourthValue;

        /// <summary>
        /// The index starts at -1 rather than 0 and the NodeStack value at Left; every other field
        /// keeps its default of 0, false or null.
        /// </summary>
        internal NodeLayout()
        {
            _index = -1;
            _stack = NodeStack.Left;
        }

        internal int AllocateProject
        {
            get { return _count; }
            set { _count = value; }
        }

        internal ServerSettings ChangeDialog
        {
            get { return _firstSettings; }
            set { _firstSettings = value; }
        }

        internal ServerSettings EditRegistry
        {
            get { return _secondSettings; }
            set { _secondSettings = value; }
        }

        internal bool FormatRegistry
        {
            get { return _firstFlag; }
            set { _firstFlag = value; }
        }

        internal bool EnablePath
        {
            get { return _secondFlag; }
            set { _secondFlag = value; }
        }

        internal int CloseActivity
        {
            get { return _index; }
            set { _index = value; }
        }

        internal NodeStack NavigateActivity
        {
            get { return _stack; }
            set { _stack = value; }
        }

        internal int PrintDeployment
        {
            get { return _firstValue; }
            set { _firstValue = value; }
        }

        internal int ToggleSelection
        {
            get { return _secondValue; }
            set { _secondValue = value; }
        }

        internal int BatchBuildServer
        {
            get { return _thirdValue; }
            set { _thirdValue = value; }
        }

        internal int JoinConfig
        {
            get { return _fourthValue; }
            set { _fourthValue = value; }
        }
    }

    /// <summary>
    /// Unlike the same-named members of BitmapFactory and CommandSite, these values run downward
    /// from 1 to -4 and include negatives.
    /// </summary>
    internal class StoreResolver
    {
        internal const int urlList = 1;
        internal const int colorHeader = 0;
        internal const int propStoreAvailable = -1;
        internal const int nodeCount = -2;
        internal const int activeVersion = -3;
        internal const int keywordsCache = -4;
    }

    /// <summary>
    /// Hexadecimal constants listed in pairs where each first value is smaller than the one that
    /// follows it.
    /// </summary>
    internal class BitmapFactory
    {
        internal const int urlList = 0x4E00;
        internal const int colorHeader = 0x9FFF;
        internal const int propStoreAvailable = 0x3400;
        internal const int nodeCount = 0x4DBF;
        internal const int activeVersion = 0x020000;
        internal const int keywordsCache = 0x02A6DF;
        internal const int keywordsPosition = 0x02A700;
        internal const int currentWrapper = 0x02B739;
        internal const int lastId = 0x02B740;
        internal const int lastPath = 0x02B81D;
        internal const int firstData = 0x02B820;
        internal const int filterCollection = 0x02CEA1;
        internal const int messageInstance = 0x02CEB0;
        internal const int currentCategory = 0x02EBE0;
        internal const int variableCount = 0x02EBF0;
        internal const int optionsInitialized = 0x02EE5D;
        internal const int outputAvailable = 0x030000;
        internal const int optionsToken = 0x03134A;
        internal const int captionCount = 0x031350;
        internal const int activeNode = 0x0323AF;
    }

    /// <summary>
    /// Keeps the blocks in the inherited urlList in display order for a right-to-left line:
    /// QuoteMethod builds that order as blocks arrive, and UncheckPlugin walks it back into a new
    /// collection. currentWrapper and lastId carry the last text block added and the insertion
    /// point of the current left-to-right group from one call to the next.
    /// </summary>
    internal class SolutionStack : ViewService
    {
        internal SolutionStack()
        {
        }

        /// <summary>
        /// Adds formatted block.
        /// </summary>
        internal override void QuoteMethod(PdfFormattedBlock block)
        {
            PdfFormattedTextBlock textBlock = block as PdfFormattedTextBlock;

            if (textBlock != null)
            {
                if (textBlock.ClearTeltanex.Count > 0)
                {
                    // A block whose first run is right-to-left goes to the front, so later blocks
                    // end up before it. Example: adding A and B (left-to-right), C (right-to-left)
                    // and D (left-to-right) gives [A], [A,B], [C,A,B], then [D,C,A,B].
                    if (textBlock.ClearTeltanex[0].CloseActivity == PdfTextDirection.RightToLeft)
                    {
                        urlList.Insert(0, textBlock);
                    }
                    else if (currentWrapper == null || currentWrapper.ClearTeltanex[0].CloseActivity == PdfTextDirection.RightToLeft)
                    {
                        // A left-to-right block that starts a new group, with no earlier text
                        // block or a right-to-left one before it, goes to the front; lastId
                        // becomes 1 so the next block of the group lands just after it.
                        urlList.Insert(0, textBlock);

                        lastId = 1;
                    }
                    else
                    {
                        // Further left-to-right blocks in the same group are inserted at lastId,
                        // which keeps the group in arrival order.
                        urlList.Insert(lastId, textBlock);
                        lastId++;
                    }

                    // Only text blocks with at least one run are stored here, so the next call can
                    // read ClearTeltanex[0] of currentWrapper.
                    currentWrapper = textBlock;

                    return;
                }
            }

            // Non-text blocks and text blocks without runs are appended at the end and leave
            // currentWrapper and lastId unchanged.
            urlList.Add(block);
        }

        /// <summary>
        /// Walks from the front calling DetachDevice on each text block with space, CR, LF and tab,
        /// stops at the first text block whose Text is not empty afterward, and removes the text
        /// blocks left empty before it. The block at index 0 is never removed even when empty, and
        /// non-text blocks are skipped without ending the walk.
        /// </summary>
        internal override void AllocateProject()
        {
            int index;

            for (index = 0; index < urlList.Count; index++)
            {
                PdfFormattedTextBlock textBlock = urlList[index] as PdfFormattedTextBlock;

                if (textBlock != null)
                {
                    textBlock.DetachDevice(new char[] { ' ', '\r', '\n', '\t' });

                    if (textBlock.Text != "")
                    {
                        return;
                    }
                    else if (index > 0)
                    {
                        // After RemoveAt the next block shifts into this index, so the index is
                        // stepped back to check that block too.
                        urlList.RemoveAt(index);
                        index--;
                    }
                }
            }
        }

        /// <summary>
        /// Returns a new SolutionStack instance; none of this instance's blocks, currentWrapper or
        /// lastId are passed to it.
        /// </summary>
        internal override ViewService ChangeDialog()
        {
            return new SolutionStack();
        }

        /// <summary>
        /// Builds a new collection and leaves urlList as it is. Walking from the back,
        /// right-to-left blocks and the first block of each left-to-right group are appended, and
        /// the group's later members are inserted at insertIndex, ahead of those already placed.
        /// </summary>
        internal override PdfFormattedBlockCollection UncheckPlugin()
        {
            PdfFormattedBlockCollection result = new PdfFormattedBlockCollection();
            PdfFormattedTextBlock previous = null; ;
            int insertIndex = 0;

            // Text blocks with no runs are passed through like non-text blocks, since
            // ClearTeltanex[0] is read only when a run exists.
            for (int index = urlList.Count - 1; index >= 0; index--)
            {
                PdfFormattedTextBlock textBlock = urlList[index] as PdfFormattedTextBlock;

                if (textBlock != null && textBlock.ClearTeltanex.Count > 0)
                {
                    if (textBlock.ClearTeltanex[0].CloseActivity == PdfTextDirection.RightToLeft)
                    {
                        result.Add(textBlock);
                    }
                    else if ((previous == null) || (previous.ClearTeltanex[0].CloseActivity == PdfTextDirection.RightToLeft))
                    {
                        result.Add(textBlock);

                        // insertIndex marks where the group starts, so the next left-to-right
                        // block read, which came before this one in urlList, is placed ahead of
                        // it.
                        insertIndex = result.Count - 1;
                    }
                    else
                    {
                        // Example: urlList [D,C,A,B] with only C right-to-left gives [B], then A
                        // inserted at 0 for [A,B], then [A,B,C], then [A,B,C,D].
                        result.Insert(insertIndex, textBlock);
                    }

                    previous = textBlock;
                }
                else
                {
                    // Non-text and runless blocks are appended and leave previous and insertIndex
                    // as they were.
                    result.Add(urlList[index]);
                }
            }

            return result;
        }
    }

    /// <summary>
    /// A line made of text blocks, whose text and width are the concatenation and the sum over
    /// those blocks.
    /// </summary>
    internal class ConnectionInvoker : PdfFormattedBlock
    {
        /// <summary>
        /// Formatted text line.
        /// </summary>
        private List<PdfFormattedTextBlock> _blocks;

        internal ConnectionInvoker()
        {
            _blocks = new List<PdfFormattedTextBlock>();
        }

        /// <summary>
        /// Returns the list itself, so blocks are added to a line directly through it, as
        /// BatchBuildServer does.
        /// </summary>
        internal List<PdfFormattedTextBlock> UncheckTextFile
        {
            get { return _blocks; }
        }

        internal string IncreasePlugin
        {
            get
            {
                string text = String.Empty;

                // With a single block its Text is returned directly; otherwise the Text values are
                // joined in list order, and an empty line gives String.Empty.
                if (_blocks.Count == 1)
                {
                    text = _blocks[0].Text;
                }
                else
                {
                    for (int index = 0; index < _blocks.Count; index++)
                    {
                        text += _blocks[index].Text;
                    }
                }

                return text;
            }
        }

        /// <summary>
        /// Sum of each block's EditRegistry, which is 0 for a line with no blocks.
        /// </summary>
        internal override double EditRegistry
        {
            get
            {
                double width = 0;

                for (int index = 0; index < _blocks.Count; index++)
                {
                    width += _blocks[index].EditRegistry;
                }

                return width;
            }
        }

        /// <summary>
        /// Splits the line at maxWidth into one or two lines. Whole blocks go to the first line
        /// while the running width stays within maxWidth; the first block that overflows is split
        /// by its own BatchBuildServer with the width left over, its first part ending the first
        /// line and its second part starting the second line, and every later block follows
        /// unchanged.
        /// </summary>
        internal ConnectionInvoker[] BatchBuildServer(double maxWidth)
        {
            ConnectionInvoker first = new ConnectionInvoker();
            ConnectionInvoker second = new ConnectionInvoker();

            int index = 0;
            double width = 0;

            // Example: widths 30, 40 and 50 with maxWidth 100 take the first two (30, then 70),
            // stop at the third since 120 exceeds 100, and split it with 30 remaining.
            while (index < _blocks.Count && (width + _blocks[index].EditRegistry <= maxWidth))
            {
                first.UncheckTextFile.Add(_blocks[index]);

                width += _blocks[index].EditRegistry;

                index++;
            }

            if (index < _blocks.Count)
            {
                double remainingWidth = maxWidth - width;

                PdfFormattedTextBlock[] parts = _blocks[index].BatchBuildServer(remainingWidth);

                // A null first part adds nothing to the first line, and a single-part result adds
                // nothing to the second line.
                if (parts[0] != null)
                {
                    first.UncheckTextFile.Add(parts[0]);
                }
                if (parts.Length > 1)
                {
                    second.UncheckTextFile.Add(parts[1]);
                }
                // The split block is consumed here whether or not it gave two parts, so the loop
                // below starts at the block after it.
                index++;

                while (index < _blocks.Count)
                {
                    second.UncheckTextFile.Add(_blocks[index]);
                    index++;
                }
            }

            // A single-element array is returned when nothing went to the second line, including
            // when every block fit or the line had no blocks.
            if (second.UncheckTextFile.Count > 0)
            {
                return new ConnectionInvoker[] { first, second };
            }

            return new ConnectionInvoker[] { first };
        }

        public override string ToString()
        {
            return IncreasePlugin;
        }
    }

    /// <summary>
    /// Reads ten metric values, each as a byte, followed by two more reads; the constructor only
    /// sets the table tag.
    /// </summary>
    internal class ActionType : OtfTable
    {
        private sbyte _ascender;
        private sbyte _descender;
        private byte _widthMax;
        private sbyte _caretSlopeNumerator;
        private sbyte _caretSlopeDenominator;
        private sbyte _caretOffset;
        private sbyte _minOriginSideBearing;
        private sbyte _minAdvanceSideBearing;
        private sbyte _maxBeforeBaseline;
        private sbyte _minAfterBaseline;

        internal ActionType()
        {
            tag = 0x43424C43;
        }

        /// <summary>
        /// Reading starts at the current stream position, so the caller seeks to the record first;
        /// when length is 0, IsValid is not set from a length check.
        /// </summary>
        internal static ActionType GenerateEmulator(System.IO.Stream stream, uint length)
        {
            long position = stream.Position;

            ActionType table = new ActionType();

            if (length > 0)
            {
                table.IsValid = (position + length <= stream.Length);
            }

            // EditComponent returns a byte; signed fields are cast to sbyte, so values of 128 and
            // above turn negative (0xF6 becomes -10), while _widthMax stays unsigned.
            table._ascender = (sbyte)OtfTable.EditComponent(stream, ref table.isValid);
            table._descender = (sbyte)OtfTable.EditComponent(stream, ref table.isValid);
            table._widthMax = OtfTable.EditComponent(stream, ref table.isValid);
            table._caretSlopeNumerator = (sbyte)OtfTable.EditComponent(stream, ref table.isValid);
            table._caretSlopeDenominator = (sbyte)OtfTable.EditComponent(stream, ref table.isValid);
            table._caretOffset = (sbyte)OtfTable.EditComponent(stream, ref table.isValid);
            table._minOriginSideBearing = (sbyte)OtfTable.EditComponent(stream, ref table.isValid);
            table._minAdvanceSideBearing = (sbyte)OtfTable.EditComponent(stream, ref table.isValid);
            table._maxBeforeBaseline = (sbyte)OtfTable.EditComponent(stream, ref table.isValid);
            table._minAfterBaseline = (sbyte)OtfTable.EditComponent(stream, ref table.isValid);

            /// reserved.

            OtfTable.EditComponent(stream, ref table.isValid);

            // The two reads after the ten fields advance the stream past them too before the table
            // is returned.
            byte padding = OtfTable.EditComponent(stream, ref table.isValid);

            return table;
        }
    }

    /// <summary>
    /// An entry giving a first and a last glyph index and, through an offset, the sub-table that
    /// covers that range.
    /// </summary>
    internal class SelectionCollection : OtfTable
    {
        private ushort _firstGlyphIndex;
        private ushort _lastGlyphIndex;
        private WindowTable _subTable;

        internal SelectionCollection()
        {
        }

        internal ushort CloneMethod
        {
            get { return _firstGlyphIndex; }
        }

        internal ushort BatchBuildPackage
        {
            get { return _lastGlyphIndex; }
        }

        internal WindowTable UpdateDomain
        {
            get { return _subTable; }
        }

        /// <summary>
        /// Reads two glyph indexes and an offset at the current position, then seeks to tableOffset
        /// plus that offset and reads the sub-table there. The stream is left after the sub-table
        /// rather than after this entry, so a caller reading several entries in sequence must
        /// restore the position itself.
        /// </summary>
        internal static SelectionCollection GenerateEmulator(System.IO.Stream stream, uint length, uint tableOffset)
        {
            long position = stream.Position;

            SelectionCollection entry = new SelectionCollection();

            if (length > 0)
            {
                entry.IsValid = (position + length <= stream.Length);
            }

            entry._firstGlyphIndex = OtfTable.ExtractPane(stream, ref entry.isValid);
            entry._lastGlyphIndex = OtfTable.ExtractPane(stream, ref entry.isValid);

            uint subTableOffset = OtfTable.ViewTemplate(stream, ref entry.isValid);

            stream.Seek((long)(tableOffset + subTableOffset), System.IO.SeekOrigin.Begin);

            // The glyph count includes both ends: first 10 and last 19 give 19 - 10 + 1 = 10
            // glyphs.
            entry._subTable = WindowTable.GenerateEmulator(stream, (uint)entry._lastGlyphIndex - (uint)entry._firstGlyphIndex + 1);

            return entry;
        }
    }

    /// <summary>
    /// Base for sub-tables chosen by a format number; CopyReference maps a glyph to a value that
    /// subclasses compute, and this base returns 0 for every glyph.
    /// </summary>
    internal class WindowTable : OtfTable
    {
        protected MemoryManager currentUri;

        internal WindowTable()
        {
        }

        internal MemoryManager DeleteIcon
        {
            get { return currentUri; }
        }

        internal static WindowTable GenerateEmulator(System.IO.Stream stream, uint glyphCount)
        {
            WindowTable table = null;

            // The header is read first at the current position, and its CloneXmlFile value picks
            // the subclass reader that continues from where the header ended.
            MemoryManager header = MemoryManager.GenerateEmulator(stream, 0);

            switch (header.CloneXmlFile)
            {
                case 1:
                    table = ViewQueue.GenerateEmulator(stream, glyphCount);
                    break;
                case 2:
                    table = AssemblyEventArgs.GenerateEmulator(stream);
                    break;
                case 3:
                    table = AspectService.GenerateEmulator(stream, glyphCount);
                    break;
                case 4:
                    table = ProcessList.GenerateEmulator(stream);
                    break;
                case 5:
                    table = ProjectSerializer.GenerateEmulator(stream);
                    break;
            }

            // Format values other than 1 to 5 leave table null, and null is returned without the
            // header.
            if (table != null)
            {
                table.currentUri = header;
            }

            return table;
        }

        internal virtual uint CopyReference(ushort glyphIndex, ushort firstGlyphIndex)
        {
            return 0;
        }
    }

    /// <summary>
    /// Format 2 sub-table: a uint size followed by a MenuItemAttribute record.
    /// </summary>
    internal class AssemblyEventArgs : WindowTable
    {
        private uint _imageSize;
        private MenuItemAttribute _bigMetrics;

        internal AssemblyEventArgs()
        {
        }

        internal static AssemblyEventArgs GenerateEmulator(System.IO.Stream stream)
        {
            AssemblyEventArgs table = new AssemblyEventArgs();

            table._imageSize = OtfTable.ViewTemplate(stream, ref table.isValid);

            table._bigMetrics = MenuItemAttribute.GenerateEmulator(stream, 0);

            return table;
        }

        /// <summary>
        /// The distance from firstGlyphIndex times _imageSize, multiplied as long before narrowing
        /// to uint: with _imageSize 20, glyph 15 and first glyph 10 the result is 100.
        /// </summary>
        internal override uint CopyReference(ushort glyphIndex, ushort firstGlyphIndex)
        {
            return (uint)((glyphIndex - firstGlyphIndex) * (long)_imageSize);
        }
    }

    /// <summary>
    /// Format 5 sub-table: like format 2 it starts with a uint size and a MenuItemAttribute record,
    /// then lists the glyph ids it holds.
    /// </summary>
    internal class ProjectSerializer : WindowTable
    {
        private uint _imageSize;
        private MenuItemAttribute _bigMetrics;
        private ushort[] _glyphIds;

        internal ProjectSerializer()
        {
        }

        internal static ProjectSerializer GenerateEmulator(System.IO.Stream stream)
        {
            ProjectSerializer table = new ProjectSerializer();

            table._imageSize = OtfTable.ViewTemplate(stream, ref table.isValid);

            table._bigMetrics = MenuItemAttribute.GenerateEmulator(stream, 0);

            uint glyphCount = OtfTable.ViewTemplate(stream, ref table.isValid);

            // Two bytes per id must remain in the stream; otherwise the table is marked invalid
            // and the count forced to 0, so the array is never larger than the remaining bytes can
            // fill.
            if ((long)glyphCount * sizeof(ushort) > stream.Length - stream.Position)
            {
                table.isValid = false;
                glyphCount = 0;
            }

            table._glyphIds = new ushort[glyphCount];

            OtfTable.ShowDisk(stream, table._glyphIds, ref table.isValid);

            return table;
        }

        /// <summary>
        /// Uses the glyph's position in _glyphIds, and ignores firstGlyphIndex: ids [7, 12, 30]
        /// with _imageSize 16 map glyph 30 to 2 * 16 = 32. A glyph not in the list gives 0, the
        /// same as the first id in the list.
        /// </summary>
        internal override uint CopyReference(ushort glyphIndex, ushort firstGlyphIndex)
        {
            int position = Array.IndexOf(_glyphIds, glyphIndex);
            return (uint)((position != -1) ? (position * _imageSize) : 0);
        }
    }

    /// <summary>
    /// A record of three uints, the third an offset to a ServerInvoker record that is read right
    /// after them.
    /// </summary>
    internal class ControlInfo : OtfTable
    {

        private uint _firstEntry;
        private uint _secondEntry;
        private uint _dataOffset;
        private ServerInvoker _data;

        internal ControlInfo()
        {
        }

        internal uint BuildSymbol
        {
            get { return _firstEntry; }
            set { _firstEntry = value; }
        }

        internal uint GenerateBitmap
        {
            get { return _secondEntry; }
            set { _secondEntry = value; }
        }

        internal uint ProcessStub
        {
            get { return _dataOffset; }
            set { _dataOffset = value; }
        }

        internal ServerInvoker IncreasePage
        {
            get { return _data; }
            set { _data = value; }
        }

        /// <summary>
        /// Reads at the current position, then seeks to tableOffset plus the data offset from the
        /// stream start, so the stream ends after the ServerInvoker record rather than after the
        /// three uints. The length check is skipped when length is 0 or negative.
        /// </summary>
        internal static ControlInfo GenerateEmulator(System.IO.Stream stream, int length, long tableOffset)
        {
            ControlInfo info = new ControlInfo();

            if (length > 0)
            {
                info.IsValid = (stream.Position + length <= stream.Length);
            }

            info._firstEntry = OtfTable.ViewTemplate(stream, ref info.isValid);
            info._secondEntry = OtfTable.ViewTemplate(stream, ref info.isValid);
            info._dataOffset = OtfTable.ViewTemplate(stream, ref info.isValid);

            long position = stream.Seek(tableOffset + info._dataOffset, System.IO.SeekOrigin.Begin);

            info._data = ServerInvoker.GenerateEmulator(stream, 0);

            return info;
        }
    }

    /// <summary>
    /// Integer constants numbered 0 to 4 in declaration order.
    /// </summary>
    internal class CommandSite
    {
        internal const int urlList = 0;
        internal const int colorHeader = 1;
        internal const int propStoreAvailable = 2;
        internal const int nodeCount = 3;
        internal const int activeVersion = 4;
    }

    /// <summary>
    /// Four mutable integers, with two ways to copy all of them from another instance.
    /// </summary>
    internal class BitmapStream
    {
        private int _firstValue;
        private int _secondValue;
        private int _thirdValue;
        private int _fourthValue;

        internal BitmapStream()
        {
        }

        /// <summary>
        /// Copy constructor; source must not be null, since its fields are read directly.
        /// </summary>
        internal BitmapStream(BitmapStream source)
        {
            _firstValue = source._firstValue;
            _secondValue = source._secondValue;
            _thirdValue = source._thirdValue;
            _fourthValue = source._fourthValue;
        }

        internal int SortBookmark
        {
            get { return _firstValue; }
            set { _firstValue = value; }
        }

        internal int ListBitmap
        {
            get { return _secondValue; }
            set { _secondValue = value; }
        }

        internal int SearchAspect
        {
            get { return _thirdValue; }
            set { _thirdValue = value; }
        }

        internal int DisconnectPage
        {
            get { return _fourthValue; }
            set { _fourthValue = value; }
        }

        /// <summary>
        /// Overwrites all four fields of this instance in place from source, the same copy the copy
        /// constructor makes but without creating a new object.
        /// </summary>
        internal void AllocateStub(BitmapStream source)
        {
            _firstValue = source._firstValue;
            _secondValue = source._secondValue;
            _thirdValue = source._thirdValue;
            _fourthValue = source._fourthValue;
        }
    }
}
