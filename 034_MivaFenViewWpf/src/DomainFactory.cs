using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Data cell structure.
    /// </summary>
    internal class DomainFactory : MenuResolver
    {
        /// <summary>
        /// The extension label.
        /// </summary>
        internal const int ExtensionLabel = 1;

        /// <summary>
        /// Gets the size of the block.
        /// </summary>
        /// <value>
        /// The size of the block.
        /// </value>
        public int BlockSize { get; private set; }

        /// <summary>
        /// Gets the left.
        /// </summary>
        /// <value>
        /// The left.
        /// </value>
        public int Left { get; private set; }

        /// <summary>
        /// Gets the top.
        /// </summary>
        /// <value>
        /// The top.
        /// </value>
        public int Top { get; private set; }

        /// <summary>
        /// Gets the width.
        /// </summary>
        /// <value>
        /// The width.
        /// </value>
        public int Width { get; private set; }

        /// <summary>
        /// Gets the height.
        /// </summary>
        /// <value>
        /// The height.
        /// </value>
        public int Height { get; private set; }

        /// <summary>
        /// Gets the width of the cell.
        /// </summary>
        /// <value>
        /// The width of the cell.
        /// </value>
        public int CellWidth { get; private set; }

        /// <summary>
        /// Gets the height of the cell.
        /// </summary>
        /// <value>
        /// The height of the cell.
        /// </value>
        public int CellHeight { get; private set; }

        /// <summary>
        /// Gets the index of the foreground color.
        /// </summary>
        /// <value>
        /// The index of the foreground color.
        /// </value>
        public int ForegroundColorIndex { get; private set; }

        /// <summary>
        /// Gets the index of the background color.
        /// </summary>
        /// <value>
        /// The index of the background color.
        /// </value>
        public int BackgroundColorIndex { get; private set; }

        /// <summary>
        /// Gets the text.
        /// </summary>
        /// <value>
        /// The text.
        /// </value>
        public string Text { get; private set; }

        /// <summary>
        /// Gets the extensions.
        /// </summary>
        /// <value>
        /// The extensions.
        /// </value>
        public IList<MenuResolver> Extensions { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DomainFactory"/> class.
        /// </summary>
        private DomainFactory()
        {
        }

        /// <summary>
        /// Initializes new data cell from memory stream.
        /// </summary>
        /// <param name="stream">The memory stream.</param>
        /// <param name="isChildVersion">if set to <c>true</c> [is is child version].</param>
        /// <param name="extensions">The extensions.</param>
        /// <returns></returns>
        internal static DomainFactory ToggleBuilder(Stream stream, IEnumerable<MenuResolver> extensions, bool isChildVersion)
        {
            // Instances are built only through this method, so every property is filled by
            // ExtractInput before a caller can see it.
            DomainFactory dataCell = new DomainFactory();
            dataCell.ExtractInput(stream, extensions, isChildVersion);
            return dataCell;
        }

        /// <summary>
        /// Gets the type of the clientId.
        /// </summary>
        /// <value>
        /// The type of the clientId.
        /// </value>
        internal override PluginDesigner UncheckClient
        {
            get { return PluginDesigner.generatorDisposed; }
        }

        /// <summary>
        /// Initializes new data cell from memory stream.
        /// </summary>
        /// <param name="stream">The memory stream.</param>
        /// <param name="extensions">The extensions.</param>
        /// <param name="isChildVersion">if set to <c>true</c> [is is child version].</param>
        private void ExtractInput(Stream stream, IEnumerable<MenuResolver> extensions, bool isChildVersion)
        {
            // The fixed part of the block is 13 bytes: one size byte followed by the twelve bytes
            // it announces.
            byte[] buffer = new byte[13];
            sbyte indexer = 0;
            byte count = 13;
            IconSerializer.IncreaseFile(stream, buffer, indexer, count);

            // The first byte is the declared size of the fixed fields that follow, and anything
            // other than 12 is rejected before a field is read.
            BlockSize = buffer[0];
            if (BlockSize != 12)
            {
                // The exception carries both the expected size, 12, and the size actually read, so
                // a malformed block can be told apart from a truncated one.
                throw IconSerializer.ClearView(WindowContext.RegisterTemplate(8326), 12, BlockSize);
            }

            // Position and size are 16-bit values in host byte order, read at offsets 1, 3, 5 and
            // 7; for example bytes 0x10 0x00 at offset 1 give Left = 16 on a little-endian
            // machine.
            Left = BitConverter.ToUInt16(buffer, 1);
            Top = BitConverter.ToUInt16(buffer, 3);
            Width = BitConverter.ToUInt16(buffer, 5);
            Height = BitConverter.ToUInt16(buffer, 7);
            // Cell sizes and color indices are single bytes, so each lies in 0 to 255.
            CellWidth = buffer[9];
            CellHeight = buffer[10];
            ForegroundColorIndex = buffer[11];
            BackgroundColorIndex = buffer[12];

            // The text follows the fixed part as data read by IconSerializer, and the
            // isChildVersion flag is passed on to that read.
            byte[] textBuffer = IconSerializer.RegisterTemplate(stream, isChildVersion);

            // The text is decoded as ASCII, so any byte above 127 becomes a replacement character
            // rather than being kept.
            Text = System.Text.Encoding.ASCII.GetString(textBuffer);

            // The extensions are copied into a new list and wrapped read-only, so later changes to
            // the caller's sequence do not show here.
            Extensions = new List<MenuResolver>(extensions).AsReadOnly();
        }
    }
}
