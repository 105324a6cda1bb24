#region

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

#endregion

namespace MivaFen.View.Wpf
{
    /// <summary>
    ///     Represents the Plain Text Extension of an image in a GIF file.
    /// </summary>
    internal class MethodEditor : OutlineSet
    {
        /// <summary>
        ///     The extension label (always 0x01).
        /// </summary>
        internal new const int valuesEnabled = 0x1;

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
        private IList<OutlineSet> extensions;

        private MethodEditor()
        {
        }

        /// <summary>
        ///     The block size (always 0x0C).
        /// </summary>
        public int BlockSize
        {
            get
            {
                return blockSize;
            }
            private set
            {
                blockSize = value;
            }
        }

        /// <summary>
        ///     The x position of the text grid within the GIF image.
        /// </summary>
        public int Left
        {
            get
            {
                return left;
            }
            private set
            {
                left = value;
            }
        }

        /// <summary>
        ///     The y position of the text grid within the GIF image.
        /// </summary>
        public int Top
        {
            get
            {
                return top;
            }
            private set
            {
                top = value;
            }
        }

        /// <summary>
        ///     The width of the text grid, in columns.
        /// </summary>
        public int Width
        {
            get
            {
                return width;
            }
            private set
            {
                width = value;
            }
        }

        /// <summary>
        ///     The height of the text grid, in rows.
        /// </summary>
        public int Height
        {
            get
            {
                return height;
            }
            private set
            {
                height = value;
            }
        }

        /// <summary>
        ///     The width of a grid cell, in pixels.
        /// </summary>
        public int CellWidth
        {
            get
            {
                return cellWidth;
            }
            private set
            {
                cellWidth = value;
            }
        }

        /// <summary>
        ///     The height of a grid cell, in pixels.
        /// </summary>
        public int CellHeight
        {
            get
            {
                return cellHeight;
            }
            private set
            {
                cellHeight = value;
            }
        }

        /// <summary>
        ///     Index of the foreground color.
        /// </summary>
        public int ForegroundColorIndex
        {
            get
            {
                return foregroundColorIndex;
            }
            private set
            {
                foregroundColorIndex = value;
            }
        }

        /// <summary>
        ///     Index of the background color.
        /// </summary>
        public int BackgroundColorIndex
        {
            get
            {
                return backgroundColorIndex;
            }
            private set
            {
                backgroundColorIndex = value;
            }
        }

        /// <summary>
        ///     Contains text data.
        /// </summary>
        public string Text
        {
            get
            {
                return text;
            }
            private set
            {
                text = value;
            }
        }

        /// <summary>
        ///     If one or more extension blocks immediately follow, this list contains all
        ///     sub-blocks of all extension blocks (if any).
        /// </summary>
        public IList<OutlineSet> Extensions
        {
            get
            {
                return extensions;
            }
            private set
            {
                extensions = value;
            }
        }

        internal override DatabaseService JoinToolbox
        {
            get
            {
                return DatabaseService.optionsCollection;
            }
        }

        /// <summary>
        ///     Decodes the Plain Text Extension of an image in a GIF file.
        /// </summary>
        /// <param name="stream">The stream to read from.</param>
        internal static MethodEditor EnableClient(Stream stream, IEnumerable<OutlineSet> extensionBlocks, bool discard)
        {
            // The constructor is private, so instances are only made here, already decoded.
            var result = new MethodEditor();
            result.Decode(stream, extensionBlocks, discard);
            return result;
        }

        /// <summary>
        ///     Decodes the Plain Text Extension of an image in a GIF file.
        /// </summary>
        /// <param name="stream">The stream to read from.</param>
        private void Decode(Stream stream, IEnumerable<OutlineSet> extensionBlocks, bool discard)
        {
            // The fixed part is 13 bytes: the block size byte followed by the twelve bytes it
            // announces.
            var qu_buffer = new byte[13];
            stream.SelectGroup(qu_buffer, 0, qu_buffer.Length);
            BlockSize = qu_buffer[0];
            // The offsets below assume a twelve-byte block, so any other size is rejected before a
            // field is read.
            if (BlockSize != 0xC)
            {
                throw TemplateCollection.BatchBuildForm(ReferenceList.ViewDomain(8899), 0xC, BlockSize);
            }
            // Position and grid size are 16-bit values at offsets 1, 3, 5 and 7, read in the
            // machine's byte order.
            Left = BitConverter.ToUInt16(qu_buffer, 1);
            Top = BitConverter.ToUInt16(qu_buffer, 3);
            Width = BitConverter.ToUInt16(qu_buffer, 5);
            Height = BitConverter.ToUInt16(qu_buffer, 7);
            // Cell size and colour indices are single bytes, so each is in the range 0 to 255.
            CellWidth = qu_buffer[9];
            CellHeight = qu_buffer[10];
            ForegroundColorIndex = qu_buffer[11];
            BackgroundColorIndex = qu_buffer[12];
            // The text follows as a chain of data sub-blocks and is read as ASCII.
            var qu_textData = TemplateCollection.ViewDomain(stream, discard);
            Text = System.Text.Encoding.ASCII.GetString(qu_textData);
            // ToList copies the blocks, so later changes to the caller's sequence do not show
            // here.
            Extensions = extensionBlocks.ToList().AsReadOnly();
        }
    }
}
