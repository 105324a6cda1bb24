/*
 * Parses one fixed-layout block from a stream. A 13-byte header starts with a size byte that must
 * be 12 and holds position, size, cell size and two color indexes. A text payload follows and is
 * decoded as ASCII. The extensions passed in are kept as a read-only snapshot. Instances come only
 * from ListPackage, which runs Read once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace MivaFen.View.Wpf
{
    internal class CommandStream
      : EmulatorType
    {
        internal new const int previousName = 1;

        private int blockSize;
        private int left;
        private int top;
        private int width;
        private int height;
        private int cellWidth;
        private int cellHeight;
        private int foregroundColorIndex;
        private int backgroundColorIndex;
        private string text;
        private IList<EmulatorType> extensions;

        private CommandStream()
        {
        }

        public int BlockSize
        {
            get { return blockSize; }
            private set { blockSize = value; }
        }

        public int Left
        {
            get { return left; }
            private set { left = value; }
        }

        public int Top
        {
            get { return top; }
            private set { top = value; }
        }

        public int Width
        {
            get { return width; }
            private set { width = value; }
        }

        public int Height
        {
            get { return height; }
            private set { height = value; }
        }

        public int CellWidth
        {
            get { return cellWidth; }
            private set { cellWidth = value; }
        }

        public int CellHeight
        {
            get { return cellHeight; }
            private set { cellHeight = value; }
        }

        public int ForegroundColorIndex
        {
            get { return foregroundColorIndex; }
            private set { foregroundColorIndex = value; }
        }

        public int BackgroundColorIndex
        {
            get { return backgroundColorIndex; }
            private set { backgroundColorIndex = value; }
        }

        public string Text
        {
            get { return text; }
            private set { text = value; }
        }

        public IList<EmulatorType> Extensions
        {
            get { return extensions; }
            private set { extensions = value; }
        }

        internal override ConditionType AttachNode
        {
            get { return ConditionType.nextLog; }
        }

        internal static CommandStream ListPackage(Stream stream, IEnumerable<EmulatorType> controlExtensions, bool metadataOnly)
        {
            CommandStream block = new CommandStream();
            block.Read(stream, controlExtensions, metadataOnly);
            return block;
        }

        private void Read(Stream stream, IEnumerable<EmulatorType> controlExtensions, bool metadataOnly)
        {
            // Thirteen bytes are the size byte plus the 12 data bytes it announces. That is why
            // BlockSize is checked against 12 below.
            byte[] header = new byte[13];
            ToolboxDictionary.InsertPartition(stream, header, 0, header.Length);
            BlockSize = header[0];
            if (BlockSize != 12)
            {
                // The exception is built with the expected size, 12, and the size actually found.
                throw ToolboxDictionary.PublishConnection(PackageList.CopyFunction(8126), 12, BlockSize);
            }
            // Offsets 1–2, 3–4, 5–6 and 7–8 hold Left, Top, Width and Height as unsigned 16-bit
            // values in the machine's byte order. For example, bytes 0x10 0x00 at offsets 1–2 give
            // Left = 16 on a little-endian machine.
            Left = BitConverter.ToUInt16(header, 1);
            Top = BitConverter.ToUInt16(header, 3);
            Width = BitConverter.ToUInt16(header, 5);
            Height = BitConverter.ToUInt16(header, 7);
            // The cell sizes and color indexes are single bytes, so each lies in 0–255.
            CellWidth = header[9];
            CellHeight = header[10];
            ForegroundColorIndex = header[11];
            BackgroundColorIndex = header[12];
            // metadataOnly is passed straight to the helper that reads the text bytes.
            byte[] textBytes = ToolboxDictionary.CopyFunction(stream, metadataOnly);
            // Encoding.ASCII turns any byte above 127 into '?', so the text never holds characters
            // outside 7-bit ASCII.
            Text = Encoding.ASCII.GetString(textBytes);
            // ToList copies the sequence now, so later changes to the source do not show here.
            // AsReadOnly stops callers from changing it through Extensions. A null argument makes
            // ToList throw.
            Extensions = controlExtensions.ToList().AsReadOnly();
        }
    }
}
