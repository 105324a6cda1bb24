/*
 * Reads the parts of an image entry from a shared stream, each part starting where the previous
 * one left the stream position. AddinDesigner reads a descriptor, then an optional local color
 * table whose size the descriptor gives, then a DirectoryContext holding a code-size byte and
 * compressed data. It also keeps a read-only copy of the extension blocks the caller gathered
 * before it. DomainOptions parses a fixed-layout extension with a 13-byte header followed by text.
 * MenuService stands for a trailer and carries no data, so its factory reads nothing.
 */
namespace MivaFen.View.Wpf
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    internal class AddinDesigner : AssemblyInvoker
    {
        internal const int ImageSeparator = 44;

        /// <summary>
        /// The descriptor is read first and decides whether LocalColorTable is filled.
        /// </summary>
        private QueueCollection descriptor;

        /// <summary>
        /// Stays null when the descriptor reports no local color table.
        /// </summary>
        private DomainSettings[] localColorTable;

        private IList<MenuQueue> extensions;

        private DirectoryContext imageData;

        private AddinDesigner()
        {
        }

        public QueueCollection Descriptor
        {
            get { return descriptor; }
            private set { descriptor = value; }
        }

        public DomainSettings[] LocalColorTable
        {
            get { return localColorTable; }
            private set { localColorTable = value; }
        }

        public IList<MenuQueue> Extensions
        {
            get { return extensions; }
            private set { extensions = value; }
        }

        public DirectoryContext ImageData
        {
            get { return imageData; }
            private set { imageData = value; }
        }

        internal override DialogOptions ReplaceDatabase
        {
            get { return DialogOptions.dataInitialized; }
        }

        /// <summary>
        /// The extensions argument holds the blocks that came before this image. Strict is passed
        /// on to the image data reader.
        /// </summary>
        internal static AddinDesigner ListAspect(Stream stream, IEnumerable<MenuQueue> extensions, bool strict)
        {
            AddinDesigner image = new AddinDesigner();
            image.Read(stream, extensions, strict);
            return image;
        }

        private void Read(Stream stream, IEnumerable<MenuQueue> extensions, bool strict)
        {
            // This has to come first, because its flags and table size decide how many bytes the
            // next step consumes.
            Descriptor = QueueCollection.DeployCommand(stream);

            if (Descriptor.HasLocalColorTable)
            {
                // The descriptor's LocalColorTableSize sets how many entries are read. Because the
                // image data follows at once, a wrong size would misalign every later read.
                LocalColorTable = ViewProvider.FindCondition(stream, Descriptor.LocalColorTableSize);
            }

            ImageData = DirectoryContext.FindCondition(stream, strict);
            // ToList enumerates and copies the sequence now, so later changes to the caller's
            // collection do not reach this image. AsReadOnly blocks changes made through the
            // Extensions property.
            Extensions = extensions.ToList().AsReadOnly();
        }
    }

    /// <summary>
    /// Holds the compressed pixel data of an image entry. Unlike the other readers here, its
    /// properties have public setters.
    /// </summary>
    internal class DirectoryContext
    {
        private byte lzwMinimumCodeSize;

        private byte[] compressedData;

        private DirectoryContext()
        {
        }

        public byte LzwMinimumCodeSize
        {
            get { return lzwMinimumCodeSize; }
            set { lzwMinimumCodeSize = value; }
        }

        public byte[] CompressedData
        {
            get { return compressedData; }
            set { compressedData = value; }
        }

        internal static DirectoryContext FindCondition(Stream stream, bool strict)
        {
            DirectoryContext imageData = new DirectoryContext();
            imageData.Read(stream, strict);
            return imageData;
        }

        private void Read(Stream stream, bool strict)
        {
            // A single byte comes before the data blocks and is kept as LzwMinimumCodeSize.
            LzwMinimumCodeSize = (byte)stream.ReadByte();
            // Everything after that byte is read by ViewProvider.DeleteMenu, honoring the strict
            // flag.
            CompressedData = ViewProvider.DeleteMenu(stream, strict);
        }
    }

    /// <summary>
    /// An extension with a fixed 12-byte body: grid position and size as 16-bit values, cell size
    /// and two color indexes as single bytes, then text, along with the extensions read before it.
    /// </summary>
    internal class DomainOptions : MenuQueue
    {
        internal const int ExtensionLabel = 1;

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

        private IList<MenuQueue> extensions;

        private DomainOptions()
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

        public IList<MenuQueue> Extensions
        {
            get { return extensions; }
            private set { extensions = value; }
        }

        internal override DialogOptions ReplaceDatabase
        {
            get { return DialogOptions.dataInitialized; }
        }

        internal static DomainOptions NavigateFunction(Stream stream, IEnumerable<MenuQueue> extensions, bool strict)
        {
            DomainOptions extension = new DomainOptions();
            extension.Read(stream, extensions, strict);
            return extension;
        }

        private void Read(Stream stream, IEnumerable<MenuQueue> extensions, bool strict)
        {
            // One leading size byte plus a 12-byte body, so the whole header is requested at once.
            byte[] header = new byte[13];
            ViewProvider.SplitView(stream, header, 0, header.Length);
            BlockSize = header[0];

            // The first byte must declare a body of exactly 12 bytes. For example, a value of 10
            // throws the exception that ViewProvider.DeployCommand builds from the expected 12 and
            // the actual 10.
            if (BlockSize != 12)
            {
                throw ViewProvider.DeployCommand(PartitionStream.DeleteMenu(8124), 12, BlockSize);
            }

            // The four 16-bit fields sit at offsets 1, 3, 5 and 7 and use BitConverter's platform
            // byte order. On a little-endian machine, bytes 0x10 0x00 at offset 1 give Left = 16.
            Left = BitConverter.ToUInt16(header, 1);
            Top = BitConverter.ToUInt16(header, 3);
            Width = BitConverter.ToUInt16(header, 5);
            Height = BitConverter.ToUInt16(header, 7);
            // Offsets 9 to 12 are single bytes, so each of these values falls in the range 0 to
            // 255.
            CellWidth = header[9];
            CellHeight = header[10];
            ForegroundColorIndex = header[11];
            BackgroundColorIndex = header[12];
            // The text comes straight after the header as data blocks. ASCII decoding maps each
            // byte to one character.
            byte[] textData = ViewProvider.DeleteMenu(stream, strict);
            Text = System.Text.Encoding.ASCII.GetString(textData);
            Extensions = extensions.ToList().AsReadOnly();
        }
    }

    /// <summary>
    /// Marks the end of the entries. TrailerCode is the identifying byte value, and the factory
    /// does not touch the stream.
    /// </summary>
    internal class MenuService : AssemblyInvoker
    {
        internal const int TrailerCode = 59;

        private MenuService()
        {
        }

        internal override DialogOptions ReplaceDatabase
        {
            get { return DialogOptions.nextTimer; }
        }

        internal static MenuService RegisterClient()
        {
            return new MenuService();
        }
    }
}
