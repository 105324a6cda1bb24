using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// The GIF block readers that PdfDocumentView.xaml.cs's block classes (GifBlock, GifExtension,
    /// GifApplicationExtension, GifCommentExtension) call and that this copy of the reader lacks; other copies in
    /// this part hold them under other names (IconDesigner, ImageResolver, DeviceAttribute,
    /// BuilderDesigner). Their error messages are hidden strings in every copy, so the exceptions
    /// here carry none. Block kinds follow the GIF categories: control blocks Control,
    /// graphic-rendering blocks GraphicRendering, special-purpose blocks SpecialPurpose (as GifApplicationExtension and
    /// GifCommentExtension report).
    /// </summary>
    internal static class GifBlockReader
    {
        /// <summary>
        /// Reads exactly count bytes; Stream.Read may return fewer, and 0 means end of stream.
        /// </summary>
        internal static void ReadExactly(Stream stream, byte[] buffer, int offset, int count)
        {
            int total = 0;
            while (total < count)
            {
                int read = stream.Read(buffer, offset + total, count - total);
                if (read <= 0)
                {
                    throw UnexpectedEndOfStream();
                }
                total += read;
            }
        }

        /// <summary>
        /// Reads a chain of sub-blocks, each led by its length byte, up to a zero length byte. With
        /// skipData the bytes are consumed and null is returned.
        /// </summary>
        internal static byte[] ReadSubBlocks(Stream stream, bool skipData)
        {
            MemoryStream store = skipData ? null : new MemoryStream();
            int length;
            while ((length = stream.ReadByte()) > 0)
            {
                byte[] buffer = new byte[length];
                ReadExactly(stream, buffer, 0, length);
                if (store != null)
                {
                    store.Write(buffer, 0, length);
                }
            }
            return store != null ? store.ToArray() : null;
        }

        internal static Exception UnexpectedEndOfStream()
        {
            return new GifFormatException();
        }

        internal static Exception UnknownBlockType(int blockId)
        {
            return new GifFormatException();
        }

        internal static Exception UnknownExtensionLabel(int label)
        {
            return new GifFormatException();
        }

        internal static Exception InvalidBlockSize(string blockName, int expected, int actual)
        {
            return new GifFormatException();
        }

        /// <summary>
        /// Reads a colour table of count red, green, blue entries.
        /// </summary>
        internal static GifColor[] ReadColorTable(Stream stream, int count)
        {
            byte[] buffer = new byte[3 * count];
            ReadExactly(stream, buffer, 0, buffer.Length);
            GifColor[] colors = new GifColor[count];
            for (int i = 0; i < count; i++)
            {
                colors[i] = new GifColor(buffer[3 * i], buffer[3 * i + 1], buffer[3 * i + 2]);
            }
            return colors;
        }
    }

    /// <summary>
    /// GIF image block, introduced by 44: descriptor, optional local colour table, then LZW data.
    /// </summary>
    internal class GifImageBlock : GifBlock
    {
        internal const int Introducer = 44;

        private GifImageBlock()
        {
        }

        public int Left { get; private set; }

        public int Top { get; private set; }

        public int Width { get; private set; }

        public int Height { get; private set; }

        public bool Interlace { get; private set; }

        public GifColor[] LocalColorTable { get; private set; }

        public byte LzwMinimumCodeSize { get; private set; }

        public byte[] CompressedData { get; private set; }

        public IList<GifExtension> Extensions { get; private set; }

        internal override GifBlockCategory BlockCategory
        {
            get
            {
                return GifBlockCategory.GraphicRendering;
            }
        }

        internal static GifImageBlock AddBookmark(Stream stream, IEnumerable<GifExtension> extensions, bool skipData)
        {
            GifImageBlock image = new GifImageBlock();
            byte[] descriptor = new byte[9];
            GifBlockReader.ReadExactly(stream, descriptor, 0, descriptor.Length);
            // Little-endian left, top, width and height, then the packed flags: bit 7 a local
            // colour table of 2^(n+1) entries (n in bits 0-2), bit 6 interlaced rows.
            image.Left = BitConverter.ToUInt16(descriptor, 0);
            image.Top = BitConverter.ToUInt16(descriptor, 2);
            image.Width = BitConverter.ToUInt16(descriptor, 4);
            image.Height = BitConverter.ToUInt16(descriptor, 6);
            byte flags = descriptor[8];
            image.Interlace = (flags & 0x40) != 0;
            if ((flags & 0x80) != 0)
            {
                image.LocalColorTable = GifBlockReader.ReadColorTable(stream, 1 << ((flags & 0x07) + 1));
            }
            image.LzwMinimumCodeSize = (byte)stream.ReadByte();
            image.CompressedData = GifBlockReader.ReadSubBlocks(stream, skipData);
            image.Extensions = extensions.ToList().AsReadOnly();
            return image;
        }
    }

    /// <summary>
    /// GIF trailer, introduced by 59; it carries no data.
    /// </summary>
    internal class GifTrailer : GifBlock
    {
        internal const int Introducer = 59;

        private GifTrailer()
        {
        }

        internal override GifBlockCategory BlockCategory
        {
            get
            {
                return GifBlockCategory.Control;
            }
        }

        internal static GifTrailer ListActivator()
        {
            return new GifTrailer();
        }
    }

    /// <summary>
    /// GIF graphic control extension (label 249): frame disposal, delay and transparent colour.
    /// </summary>
    internal class GifGraphicControlExtension : GifExtension
    {
        internal const int Label = 249;

        private GifGraphicControlExtension()
        {
        }

        public int DisposalMethod { get; private set; }

        public bool UserInput { get; private set; }

        public bool HasTransparency { get; private set; }

        /// <summary>
        /// The frame delay in hundredths of a second.
        /// </summary>
        public int Delay { get; private set; }

        public int TransparencyIndex { get; private set; }

        internal override GifBlockCategory BlockCategory
        {
            get
            {
                return GifBlockCategory.Control;
            }
        }

        internal static GifGraphicControlExtension SortCommand(Stream stream)
        {
            // Block size 4, packed flags, little-endian delay, transparent index, terminator.
            byte[] bytes = new byte[6];
            GifBlockReader.ReadExactly(stream, bytes, 0, bytes.Length);
            if (bytes[0] != 4)
            {
                throw GifBlockReader.InvalidBlockSize(null, 4, bytes[0]);
            }
            GifGraphicControlExtension extension = new GifGraphicControlExtension();
            extension.DisposalMethod = (bytes[1] & 0x1C) >> 2;
            extension.UserInput = (bytes[1] & 0x02) != 0;
            extension.HasTransparency = (bytes[1] & 0x01) != 0;
            extension.Delay = BitConverter.ToUInt16(bytes, 2);
            extension.TransparencyIndex = bytes[4];
            return extension;
        }
    }

    /// <summary>
    /// GIF plain text extension (label 1): a text grid drawn like an image.
    /// </summary>
    internal class GifPlainTextExtension : GifExtension
    {
        internal const int Label = 1;

        private GifPlainTextExtension()
        {
        }

        public int Left { get; private set; }

        public int Top { get; private set; }

        public int Width { get; private set; }

        public int Height { get; private set; }

        public int CellWidth { get; private set; }

        public int CellHeight { get; private set; }

        public int ForegroundColorIndex { get; private set; }

        public int BackgroundColorIndex { get; private set; }

        public string Text { get; private set; }

        public IList<GifExtension> Extensions { get; private set; }

        internal override GifBlockCategory BlockCategory
        {
            get
            {
                return GifBlockCategory.GraphicRendering;
            }
        }

        internal static GifPlainTextExtension SortConnection(Stream stream, IEnumerable<GifExtension> extensions, bool skipData)
        {
            // Block size 12: little-endian grid left, top, width, height, then cell width and
            // height and the two colour indexes; the text follows as sub-blocks.
            byte[] bytes = new byte[13];
            GifBlockReader.ReadExactly(stream, bytes, 0, bytes.Length);
            if (bytes[0] != 12)
            {
                throw GifBlockReader.InvalidBlockSize(null, 12, bytes[0]);
            }
            GifPlainTextExtension extension = new GifPlainTextExtension();
            extension.Left = BitConverter.ToUInt16(bytes, 1);
            extension.Top = BitConverter.ToUInt16(bytes, 3);
            extension.Width = BitConverter.ToUInt16(bytes, 5);
            extension.Height = BitConverter.ToUInt16(bytes, 7);
            extension.CellWidth = bytes[9];
            extension.CellHeight = bytes[10];
            extension.ForegroundColorIndex = bytes[11];
            extension.BackgroundColorIndex = bytes[12];
            byte[] text = GifBlockReader.ReadSubBlocks(stream, skipData);
            if (text != null)
            {
                extension.Text = System.Text.Encoding.ASCII.GetString(text);
            }
            extension.Extensions = extensions.ToList().AsReadOnly();
            return extension;
        }
    }
}
