/*
 * Builds and edits a small PDF dictionary, reads TIFF image directories from a stream, and
 * supports Data Matrix encoding with module placement, digit-pair codewords and symbol parameter
 * records. MethodTree checks the byte-order mark and the magic number, then follows the chain of
 * directory offsets. It reads each directory's entries into a FormTree and afterwards runs up to
 * four whole passes over the collected directories. SolutionSite fills a row-major grid with
 * codeword and bit references that follow the diagonal ECC 200 pattern. DriveToken packs pairs of
 * ASCII digits into one codeword each, and FormQueue and ToolboxManager hold fixed numbers for
 * each symbol size.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Wpf
{
    /// <summary>
    /// Wraps one dictionary container whose entries are set by the constructor and by the property
    /// setters; OrderAssistant also keeps the DatabaseLayout it was given.
    /// </summary>
    internal class ActivatorLoader
    {
        /// <summary>
        /// Every property reads and writes this container, so replacing it through DeployPartition
        /// sends later setter writes to the new container.
        /// </summary>
        private PdfCosDictionaryContainer dictionary;

        /// <summary>
        /// Held so the OrderAssistant getter can return the object itself rather than the entry
        /// written under D.
        /// </summary>
        private DatabaseLayout data;

        internal ActivatorLoader()
        {
            dictionary = new PdfCosDictionaryContainer();

            dictionary[PdfNames.S] = PdfNames.MCD;
            // The new dictionary gets S set to MCD and a nested dictionary under P that holds a
            // single string under TF.
            PdfCosDictionary permissions = new PdfCosDictionary();
            permissions[PdfNames.TF] = new PdfCosString(StubEventArgs.RebuildConfig(26100));
            dictionary[PdfNames.P] = permissions;
        }

        internal PdfCosDictionaryContainer DeployPartition
        {
            get { return dictionary; }
            set { dictionary = value; }
        }

        internal string DeleteBookmark
        {
            // The getter reads through InsertStub with a key built by StubEventArgs and an empty
            // string as the second argument, while the setter stores a PdfCosString under N
            // directly.
            get { return dictionary.InsertStub(StubEventArgs.RebuildConfig(15551), ""); }
            set { dictionary[PdfNames.N] = new PdfCosString(value); }
        }

        public string DeleteConnection
        {
            // Same pattern as DeleteBookmark, with writes going to the CT entry.
            get { return dictionary.InsertStub(StubEventArgs.RebuildConfig(26093), ""); }
            set { dictionary[PdfNames.CT] = new PdfCosString(value); }
        }

        internal DatabaseLayout OrderAssistant
        {
            get { return data; }
            set
            {
                data = value;
                // The D entry is written only at assignment time: a layout stores its
                // DeployPartition there, and null stores null.
                if (data != null)
                {
                    dictionary[PdfNames.D] = data.DeployPartition;
                }
                else
                {
                    dictionary[PdfNames.D] = null;
                }
            }
        }
    }

    /// <summary>
    /// Holds the directories read by DeployPartition; the list grows on each call, so reading twice
    /// into one instance appends a second set.
    /// </summary>
    internal class MethodTree
    {
        private System.Collections.Generic.List<FormTree> directories;

        internal MethodTree()
        {
            directories = new System.Collections.Generic.List<FormTree>();
        }

        internal System.Collections.Generic.List<FormTree> RebuildConfig
        {
            get { return directories; }
        }

        /// <summary>
        /// Convenience overload: offsets start at 0, and both value decoding and value resolution
        /// run.
        /// </summary>
        internal void DeployPartition(System.IO.Stream stream)
        {
            DeployPartition(stream, 0, true, true);
        }

        /// <summary>
        /// baseOffset is added to every offset read from the stream, so a TIFF embedded partway
        /// through a larger stream can be read; the stream must support Seek and Length.
        /// </summary>
        internal void DeployPartition(System.IO.Stream stream, long baseOffset, bool decodeValues, bool resolveValues)
        {
            BookmarkList reader = null;
            int first = stream.ReadByte();
            int second = stream.ReadByte();

            // ASCII "II" (little-endian) selects FunctionSet and "MM" (big-endian) selects
            // WindowService; any other pair throws before anything else is read.
            if (first == 0x49 && second == 0x49)
            {
                reader = new FunctionSet(stream);
            }
            else if (first == 0x4d && second == 0x4d)
            {
                reader = new WindowService(stream);
            }
            else
            {
                throw new MivaFen.Imaging.Tiff.TiffDecodeException(StubEventArgs.RebuildConfig(27083));
            }
            // The next 16-bit value must be the TIFF magic number 42, otherwise a decode exception
            // that includes the value read is thrown.
            second = reader.DeployPartition();
            if (second != 42)
            {
                throw new MivaFen.Imaging.Tiff.TiffDecodeException(string.Format(StubEventArgs.RebuildConfig(27162), second));
            }
                        
            // Records absolute directory positions so that a chain of offsets pointing back to an
            // earlier directory ends the loop instead of repeating forever.
            HashSet<long> visitedOffsets = new HashSet<long>();
            while (true)
            {
                uint directoryOffset = reader.OrderAssistant();
                // directoryOffset is unsigned, so this test only catches 0, the end of the
                // directory chain.
                if (directoryOffset <= 0)
                {
                    break;
                }
                // An offset at or past the end of the stream ends the walk quietly; directories
                // already read are kept.
                if (baseOffset + directoryOffset >= stream.Length)
                {
                    break;
                }
                if (!visitedOffsets.Add(baseOffset + directoryOffset))
                {
                    break;
                }
                stream.Seek(baseOffset + directoryOffset, System.IO.SeekOrigin.Begin);
                // A negative count (above 32767 when read as unsigned) stops the walk without
                // adding a directory.
                short entryCount = reader.DeployPartition();
                if (entryCount < 0)
                {
                    break;
                }
                // The FormTree gets the reader and the inverse of decodeValues.
                FormTree directory = new FormTree(reader, !decodeValues);
                directories.Add(directory);
                for (; entryCount > 0; entryCount--)
                {
                    // If ReadEntry returns null (tag 0), the remaining entries are skipped, and
                    // the next offset is read from wherever the reader stopped.
                    BuilderCollection entry = ReadEntry(reader, baseOffset);
                    if (entry == null)
                    {
                        break;
                    }
                    // Entries are keyed by tag, so a repeated tag in the same directory replaces
                    // the earlier entry.
                    directory.UnregisterProcess[entry.OrderAssistant] = entry;
                }
            }
            
            // Each pass runs over every directory before the next pass starts, so a later pass can
            // rely on all directories having finished the earlier one.
            for (int h = 0; h < directories.Count; h++)
            {
                directories[h].QuoteIcon();
            }
            for (int i = 0; i < directories.Count; i++)
            {
                directories[i].FormatMenu();
            }
            // IncreaseEditor runs only when values are decoded, and IncreaseComponent only when
            // resolveValues is true.
            if (decodeValues)
            {
                for (int j = 0; j < directories.Count; j++)
                {
                    directories[j].IncreaseEditor();
                }
            }
            if (!resolveValues)
            {
                return;
            }
            for (int k = 0; k < directories.Count; k++)
            {
                directories[k].IncreaseComponent();
            }
        }

        /// <summary>
        /// Reads one 12-byte directory entry: tag, type, count, then a 4-byte value or offset
        /// field.
        /// </summary>
        private BuilderCollection ReadEntry(BookmarkList reader, long baseOffset)
        {
            ushort tag = reader.DeleteBookmark();
            // Tag is unsigned, so only 0 returns null, which makes the caller stop reading this
            // directory.
            if (tag <= 0)
            {
                return null;
            }
            ActivatorList type = (ActivatorList)reader.DeployPartition();
            int count = reader.DeleteConnection();
            uint value = 0u;
            // A single optionsHandle value sits in the first two bytes of the 4-byte field; the
            // second short is read and dropped so the reader ends at the entry's end.
            if (type == ActivatorList.optionsHandle && count == 1)
            {
                value = reader.DeleteBookmark();
                reader.DeployPartition();
            }
            else
            {
                value = reader.OrderAssistant();
            }
            BuilderCollection entry = new BuilderCollection();
            entry.OrderAssistant = (RegistryCollection)tag;
            entry.PrintResource = type;
            entry.AllocateContext = value;
            entry.FormatResource = count;
            // For dataCount the value is an offset to two unsigned 32-bit numbers. The reader
            // seeks there, reads them and restores its position, so the entry sequence continues.
            // For example, 72 and 1 give 72.0.
            if (type == ActivatorList.dataCount)
            {
                long position = reader.AllocateContext.Position;
                reader.AllocateContext.Seek(baseOffset + (long)value, System.IO.SeekOrigin.Begin);
                uint numerator = reader.OrderAssistant();
                uint denominator = reader.OrderAssistant();
                reader.AllocateContext.Position = position;
                // A zero denominator leaves LoadView at its default of 0.
                if (denominator != 0)
                {
                    entry.LoadView = (double)numerator / denominator;
                }
            }
            return entry;
        }
    }

    /// <summary>
    /// Plain holder for one directory entry as filled by ReadEntry.
    /// </summary>
    internal class BuilderCollection
    {
        private RegistryCollection tag;

        private ActivatorList type;

        private uint value;

        /// <summary>
        /// Only set for dataCount entries; stays 0 otherwise.
        /// </summary>
        private double ratio;

        private int count;

        internal BuilderCollection()
        {
        }

        internal RegistryCollection OrderAssistant
        {
            get { return tag; }
            set { tag = value; }
        }

        internal ActivatorList PrintResource
        {
            get { return type; }
            set { type = value; }
        }

        internal uint AllocateContext
        {
            get { return this.value; }
            set { this.value = value; }
        }

        internal double LoadView
        {
            get { return ratio; }
            set { ratio = value; }
        }

        internal int FormatResource
        {
            get { return count; }
            set { count = value; }
        }
    }

    /// <summary>
    /// Builds the ECC 200 placement grid: each cell holds 10 * codeword number + bit number (1–8),
    /// and 0 means not yet placed.
    /// </summary>
    internal class SolutionSite
    {
        private int rowCount;

        private int columnCount;

        private int[] modules;

        internal SolutionSite()
        {
        }

        /// <summary>
        /// Negative coordinates wrap to the opposite edge with a shift. With rowCount 10, (row -1,
        /// column 3) becomes row 9, column 3 + 4 - (14 % 8) = 1. With columnCount 10, (row 2,
        /// column -1) becomes row 0, column 9.
        /// </summary>
        private void PlaceModule(int row, int column, int character, int bit)
        {
            if (row < 0)
            {
                row += rowCount;
                column = column + 4 - (rowCount + 4) % 8;
            }
            if (column < 0)
            {
                column += columnCount;
                row = row + 4 - (columnCount + 4) % 8;
            }
            modules[row * columnCount + column] = 10 * character + bit;
        }

        /// <summary>
        /// Places the eight bits of one codeword in the standard "Utah" shape, with (row, column)
        /// as its lower-right cell and bit 8 placed there.
        /// </summary>
        private void PlaceUtah(int row, int column, int character)
        {
            PlaceModule(row - 2, column - 2, character, 1);
            PlaceModule(row - 2, column - 1, character, 2);
            PlaceModule(row - 1, column - 2, character, 3);
            PlaceModule(row - 1, column - 1, character, 4);
            PlaceModule(row - 1, column, character, 5);
            PlaceModule(row, column - 2, character, 6);
            PlaceModule(row, column - 1, character, 7);
            PlaceModule(row, column, character, 8);
        }

        /// <summary>
        /// The four corner patterns cover codewords that wrap around the symbol corners;
        /// FormatResource picks each one by the size test before it.
        /// </summary>
        private void PlaceCornerA(int character)
        {
            PlaceModule(rowCount - 1, 0, character, 1);
            PlaceModule(rowCount - 1, 1, character, 2);
            PlaceModule(rowCount - 1, 2, character, 3);
            PlaceModule(0, columnCount - 2, character, 4);
            PlaceModule(0, columnCount - 1, character, 5);
            PlaceModule(1, columnCount - 1, character, 6);
            PlaceModule(2, columnCount - 1, character, 7);
            PlaceModule(3, columnCount - 1, character, 8);
        }

        private void PlaceCornerB(int character)
        {
            PlaceModule(rowCount - 3, 0, character, 1);
            PlaceModule(rowCount - 2, 0, character, 2);
            PlaceModule(rowCount - 1, 0, character, 3);
            PlaceModule(0, columnCount - 4, character, 4);
            PlaceModule(0, columnCount - 3, character, 5);
            PlaceModule(0, columnCount - 2, character, 6);
            PlaceModule(0, columnCount - 1, character, 7);
            PlaceModule(1, columnCount - 1, character, 8);
        }

        private void PlaceCornerC(int character)
        {
            PlaceModule(rowCount - 3, 0, character, 1);
            PlaceModule(rowCount - 2, 0, character, 2);
            PlaceModule(rowCount - 1, 0, character, 3);
            PlaceModule(0, columnCount - 2, character, 4);
            PlaceModule(0, columnCount - 1, character, 5);
            PlaceModule(1, columnCount - 1, character, 6);
            PlaceModule(2, columnCount - 1, character, 7);
            PlaceModule(3, columnCount - 1, character, 8);
        }

        private void PlaceCornerD(int character)
        {
            PlaceModule(rowCount - 1, 0, character, 1);
            PlaceModule(rowCount - 1, columnCount - 1, character, 2);
            PlaceModule(0, columnCount - 3, character, 3);
            PlaceModule(0, columnCount - 2, character, 4);
            PlaceModule(0, columnCount - 1, character, 5);
            PlaceModule(1, columnCount - 3, character, 6);
            PlaceModule(1, columnCount - 2, character, 7);
            PlaceModule(1, columnCount - 1, character, 8);
        }

        /// <summary>
        /// Resets the grid for the given size, then sweeps diagonals starting at row 4, column 0,
        /// numbering codewords from 1 upward as they are placed.
        /// </summary>
        internal int[] FormatResource(int rows, int columns)
        {
            rowCount = rows;
            columnCount = columns;
            modules = new int[rows * columns];
            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < columns; j++)
                {
                    modules[i * columns + j] = 0;
                }
            }
            int character = 1;
            int row = 4;
            int column = 0;
            do
            {
                // Each corner pattern is tried only at one sweep position and only for matching
                // dimensions, e.g. B needs a column count not divisible by 4, C needs columns % 8
                // == 4, D needs columns % 8 == 0.
                if (row == rows && column == 0)
                {
                    PlaceCornerA(character++);
                }
                if (row == rows - 2 && column == 0 && columns % 4 != 0)
                {
                    PlaceCornerB(character++);
                }
                if (row == rows - 2 && column == 0 && columns % 8 == 4)
                {
                    PlaceCornerC(character++);
                }
                if (row == rows + 4 && column == 2 && columns % 8 == 0)
                {
                    PlaceCornerD(character++);
                }
                do
                {
                    // The sweep goes up and to the right and places a codeword only where its
                    // anchor cell is inside the grid and still 0, so cells filled by corner
                    // patterns are skipped.
                    if (row < rows && column >= 0 && modules[row * columns + column] == 0)
                    {
                        PlaceUtah(row, column, character++);
                    }
                    row -= 2;
                    column += 2;
                }
                while (row >= 0 && column < columns);
                // Moves to the start of the next diagonal before sweeping back down and to the
                // left.
                row++;
                column += 3;
                do
                {
                    if (row >= 0 && column < columns && modules[row * columns + column] == 0)
                    {
                        PlaceUtah(row, column, character++);
                    }
                    row += 2;
                    column -= 2;
                }
                while (row < rows && column >= 0);
                row += 3;
                column++;
            }
            while (row < rows || column < columns);
            // If the bottom-right cell was never filled, it and the cell at (rows-2, columns-2)
            // are set to 1.
            if (modules[rows * columns - 1] == 0)
            {
                modules[rows * columns - 1] = 1;
                modules[rows * columns - columns - 2] = 1;
            }
            return modules;
        }
    }

    /// <summary>
    /// Digit-pair encoder: two ASCII digits become one codeword.
    /// </summary>
    internal class DriveToken : ViewCollection
    {
        internal DriveToken()
        {
        }

        internal override byte[] EditStore(byte[] digits)
        {
            if (digits == null)
            {
                return null;
            }
            byte[] padded = digits;
            // An odd-length input gets a leading '0', so "123" is encoded as "0123".
            if (padded.Length % 2 == 1)
            {
                padded = new byte[digits.Length + 1];
                padded[0] = 0x30; // '0'
                System.Array.Copy(digits, 0, padded, 1, digits.Length);
            }
            byte[] result = new byte[padded.Length / 2];
            for (int i = 0; i < result.Length; i++)
            {
                if (padded[2 * i] < 48 || padded[2 * i] > 57)
                {
                    // The reported index counts positions in the padded array, so after padding it
                    // is one more than the position in the input.
                    throw new MivaFen.Graphics.PdfBarcodeException(StubEventArgs.RebuildConfig(27929) + (2 * i).ToString());
                }
                if (padded[2 * i + 1] < 48 || padded[2 * i + 1] > 57)
                {
                    throw new MivaFen.Graphics.PdfBarcodeException(StubEventArgs.RebuildConfig(27929) + (2 * i + 1).ToString());
                }
                // Each pair value 00–99 plus 130 gives codewords 130–229; "0123" yields 131 and
                // 153.
                result[i] = (byte)((padded[2 * i] - 48) * 10 + (padded[2 * i + 1] - 48) + 130);
            }
            return result;
        }

        internal override int RebuildConfig(byte[] digits)
        {
            if (digits == null)
            {
                return base.RebuildConfig(digits);
            }
            // Estimated codeword count is half the length rounded up, e.g. 5 digits give 3.
            int length = (digits.Length + 1) / 2;
            for (int i = 0; i < digits.Length; i++)
            {
                if (digits[i] < 48 || digits[i] > 57)
                {
                    // int.MaxValue marks the input as unencodable when any byte is not a digit;
                    // null is passed to the base implementation.
                    length = int.MaxValue;
                    break;
                }
            }
            return length;
        }
    }

    /// <summary>
    /// Fixed numbers for one symbol size: total rows and columns, number of data regions across and
    /// down, and four further values passed through unchanged.
    /// </summary>
    internal class FormQueue
    {
        private int symbolRows;

        private int symbolColumns;

        private int columnRegions;

        private int rowRegions;

        private int fifthValue;

        private int sixthValue;

        private int seventhValue;

        private int eighthValue;

        internal FormQueue(int symbolRows, int symbolColumns, int columnRegions, int rowRegions, int fifthValue, int sixthValue, int seventhValue, int eighthValue)
        {
            this.symbolRows = symbolRows;
            this.symbolColumns = symbolColumns;
            this.columnRegions = columnRegions;
            this.rowRegions = rowRegions;
            this.fifthValue = fifthValue;
            this.sixthValue = sixthValue;
            this.seventhValue = seventhValue;
            this.eighthValue = eighthValue;
        }

        internal int LoadView
        {
            get { return symbolRows; }
        }

        internal int FormatResource
        {
            get { return symbolColumns; }
        }

        internal int JoinNode
        {
            // Rows of one data region: two modules per region are subtracted before dividing. For
            // 32 rows and 2 regions, (32 - 4) / 2 = 14.
            get { return (symbolRows - 2 * rowRegions) / rowRegions; }
        }

        internal int ChangeActivity
        {
            get { return (symbolColumns - 2 * columnRegions) / columnRegions; }
        }

        internal int QuoteBuilder
        {
            get { return columnRegions; }
        }

        internal int UnregisterProcess
        {
            get { return rowRegions; }
        }

        /// <summary>
        /// Total data rows across all regions, e.g. 14 * 2 = 28; DeleteFile is the same for
        /// columns.
        /// </summary>
        internal int ExtractIcon
        {
            get { return JoinNode * rowRegions; }
        }

        internal int DeleteFile
        {
            get { return ChangeActivity * columnRegions; }
        }

        internal int AllocateComponent
        {
            get { return fifthValue; }
        }

        internal int PublishFunction
        {
            get { return sixthValue; }
        }

        internal int OpenStore
        {
            get { return seventhValue; }
        }

        internal int CheckClient
        {
            get { return eighthValue; }
        }
    }

    /// <summary>
    /// Eight byte values per record; only JoinNode is derived.
    /// </summary>
    internal class ToolboxManager
    {
        private byte firstFactor;

        private byte secondFactor;

        private byte reduction;

        private byte fourthValue;

        private byte fifthValue;

        private byte sixthValue;

        private byte seventhValue;

        private byte eighthValue;

        /// <summary>
        /// The first constructor argument is stored as secondFactor and the second as firstFactor,
        /// so argument order differs from the LoadView/FormatResource order.
        /// </summary>
        public ToolboxManager(byte secondFactor, byte firstFactor, byte reduction, byte fourthValue, byte fifthValue, byte sixthValue, byte seventhValue, byte eighthValue)
        {
            this.firstFactor = firstFactor;
            this.secondFactor = secondFactor;
            this.reduction = reduction;
            this.fourthValue = fourthValue;
            this.fifthValue = fifthValue;
            this.sixthValue = sixthValue;
            this.seventhValue = seventhValue;
            this.eighthValue = eighthValue;
        }

        public byte LoadView
        {
            get { return firstFactor; }
        }

        public byte FormatResource
        {
            get { return secondFactor; }
        }

        public byte JoinNode
        {
            // firstFactor * secondFactor - reduction is computed as int and truncated to a byte,
            // e.g. 5 * 3 - 2 = 13; results above 255 or below 0 wrap modulo 256.
            get { return (byte)((int)firstFactor * (int)secondFactor - reduction); }
        }

        public byte ChangeActivity
        {
            get { return reduction; }
        }

        public byte QuoteBuilder
        {
            get { return fourthValue; }
        }

        public byte UnregisterProcess
        {
            get { return fifthValue; }
        }

        public byte ExtractIcon
        {
            get { return sixthValue; }
        }

        public byte DeleteFile
        {
            get { return seventhValue; }
        }

        public byte AllocateComponent
        {
            get { return eighthValue; }
        }
    }
}
