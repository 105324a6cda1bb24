/*
 * Parses packed binary headers out of a byte array and turns them into decoding-table objects,
 * using only static methods that share no fields. DeployPartition reads a 7-byte header into a
 * FileService and allocates an output window when header bit 0 is clear. It then passes everything
 * to RebuildConfig, which fills one GroupStack of entries by one of two paths and gives it to
 * EditStore; the resulting ResourceAttribute is stored in context.rootKeywords. DeleteConnection
 * follows a parallel path for a 17-byte table header, a flag byte and six numeric parameters, then
 * calls DeleteBookmark. Every length check trusts context.dataCount, not data.Length, as the
 * number of bytes available.
 */
using System;
using System.Text;

namespace MivaFen.Wpf
{
    /// <summary>
    /// Deflate compression/decompression utilities.
    /// </summary>
    internal class FunctionProvider
    {
        /// <summary>
        /// Initializes new instance of <see cref="FunctionProvider"/> class.
        /// </summary>
        public FunctionProvider()
        {
        }

        /// <summary>
        /// Constructs fixed length huffman decoding table.
        /// </summary>
        internal static ResourceAttribute EditStore(BookmarkService factory, FileService settings, GroupStack entries)
        {
            //get number of tables
            uint tableCount = settings.dataCount + 1;

            //get number of significant literal/length bit lengths
            uint literalCount = settings.optionsHandle;

            //get number of significant distance bit lengths
            uint distanceCount = settings.handlerToken;

            //create huffman decoding table
            ResourceAttribute table = new ResourceAttribute();

            //allocate decoding table
            table.optionsHandle = new GroupStack[tableCount];
            // activeCancel records how many GroupStack elements were allocated, which is
            // settings.dataCount + 1; for example, dataCount 3 gives four elements.
            table.activeCancel = (int)tableCount;
            // handlerToken and dataCount copy the two per-element sizes. When settings come from
            // DeployPartition these are single header bytes, so each lies between 0 and 255 and
            // the int casts keep the value.
            table.handlerToken = (int)literalCount;
            table.dataCount = (int)distanceCount;

            //generate decoding table symbols
            for (int i = 0; i < tableCount; i++)
            {
                //allocate symbol
                table.optionsHandle[i] = GroupStack.DeleteConnection(factory, (int)literalCount, (int)distanceCount);
                // Each element is tied to the shared entries with offset -i * literalCount, so
                // with literalCount 16 the elements get 0, -16, -32 and so on. RebuildConfig sized
                // entries as literalCount times tableCount, which matches these per-element steps.
                int linked = GroupStack.AllocateContext(factory, table.optionsHandle[i], entries, -i * (int)literalCount, 0, MenuScope.managerDisposed);
            }

            return table;
        }

        /// <summary>
        /// Constructs huffman decoding table from literal/length and distance bit lengths.
        /// </summary>
        /// <param name="factory">Encoding table factory.</param>
        /// <param name="context">Data context.</param>
        /// <param name="settings">Table settings.</param>
        /// <param name="data">Encoded data.</param>
        /// <param name="offset">Start offset of encoded data.</param>
        /// <param name="length">Number of bytes of encoded data.</param>
        /// <param name="window">Uncompressed data buffer.</param>
        /// <returns>Returns huffman decoding table.</returns>
        internal static ResourceAttribute RebuildConfig(BookmarkService factory, NodeResolver context, FileService settings, byte[] data,
            int offset, int length, byte[] window)
        {
            // encoder carries the header-derived settings into whichever of the two builders below
            // runs; it is a local and is not kept after the call.
            ActionList encoder = new ActionList();

            //allocate memory for huffman decoding table entries
            GroupStack entries = GroupStack.DeleteConnection(factory, (int)settings.optionsHandle * ((int)settings.dataCount + 1), (int)settings.handlerToken);

            //initalize huffman decoding table
            encoder.activeCancel = settings.activeCancel;
            // optionsHandle receives the two-bit value from header bits 1 and 2, so it is always 0
            // to 3 when settings come from DeployPartition.
            encoder.optionsHandle = settings.managerDisposed;
            encoder.handlerToken = false;
            encoder.dataCount = false;
            // managerDisposed is written without being allocated here, so the ActionList
            // constructor must already provide at least eight bytes. Slot 0 holds the literal
            // count truncated to a byte, and slots 1 to 7 hold fixed values.
            encoder.managerDisposed[0] = (byte)settings.optionsHandle;
            encoder.managerDisposed[1] = 0;
            encoder.managerDisposed[2] = 253;
            encoder.managerDisposed[3] = 255;
            encoder.managerDisposed[4] = 2;
            encoder.managerDisposed[5] = 254;
            encoder.managerDisposed[6] = 254;
            encoder.managerDisposed[7] = 254;

            //construct encoding table
            if (settings.activeCancel)
            {
                //encode byte lengths
                int encoded = MenuAttribute.QuoteBuilder(factory, context, encoder, data, offset, length, entries);
            }
            else
            {
                //create bit decoder
                MenuItemSerializer decoder = ProcessScope.DeployPartition(data, offset);
                // This branch runs only when header bit 0 is clear, which is exactly when
                // DeployPartition allocated window, so window is non-null on this path. The bit
                // decoder starts reading at offset, just past the 7-byte header.
                int decoded = DatabaseAttribute.ExtractIcon(factory, context, encoder, decoder, entries, window);
            }

            //construct huffman decoding table
            return EditStore(factory, settings, entries);
        }

        /// <summary>
        /// Decompresses data block using uncompressed data and huffman decoder.
        /// </summary>
        /// <param name="factory">Encoding table factory.</param>
        /// <param name="context">Data context.</param>
        /// <param name="data">Encoded data.</param>
        /// <returns>Returns 0 on success, 1 on error.</returns>
        internal static int DeployPartition(BookmarkService factory, NodeResolver context, byte[] data)
        {
            //construct compression settings
            FileService settings = new FileService();

            //initialize uncompressed data
            byte[] window = null;

            //set start offset
            int offset = 0;

            //check data lenght
            if (context.dataCount < 7)
            {
                // A header needs 7 bytes. Shorter input throws before any byte is read, with a
                // message fetched by numeric key and formatted with context.activeCancel.
                throw new EditorLayout(string.Format(StubEventArgs.RebuildConfig(507392), context.activeCancel));
            }

            //get header data
            byte header = data[0];
            // Bit 0 selects between the two builders in RebuildConfig and also decides whether a
            // window is allocated. For example, header 0x05 sets this bit and gives
            // managerDisposed = (0x05 & 6) >> 1 = 2.
            settings.activeCancel = (header & 1) != 0;
            settings.managerDisposed = (header & 6) >> 1;
            settings.optionsHandle = data[1];
            settings.handlerToken = data[2];
            // The value read starting at data[3] ends the header, which is why the start offset
            // then advances by 7 in total.
            settings.dataCount = (uint)StreamToken.RebuildConfig(data, 3);

            //increment data start offset
            offset += 7;

            //allocate uncompressed buffer if requested
            if (!settings.activeCancel)
            {
                // The window size depends only on the two-bit header value, so at most four
                // distinct sizes are requested; window stays null when bit 0 is set.
                window = new byte[DatabaseAttribute.EditStore(settings.managerDisposed)];
            }

            //decompress data
            context.rootKeywords = RebuildConfig(factory, context, settings, data, offset, (int)((long)context.dataCount - offset), window);

            //check decompression result
            return (context.rootKeywords == null) ? 1 : 0;
        }

        /// <summary>
        /// Decompresses data block using huffman decoding table.
        /// </summary>
        /// <param name="factory">Symbol factory.</param>
        /// <param name="context">Data context.</param>
        /// <param name="block">Deflate block decompressor.</param>
        /// <param name="data">Encoded data.</param>
        /// <param name="offset">Start offset from which compressed data should be read.</param>
        /// <param name="length">Number of bytes available for block decompression.</param>
        /// <param name="entries">Huffman decoding table.</param>
        /// <param name="window">Buffer where uncompressed data is stored.</param>
        /// <returns>Returns 0.</returns>
        internal static int DeleteBookmark(BookmarkService factory, NodeResolver context, TemplateDesigner block, byte[] data, int offset,
            int length, GroupStack entries, byte[] window)
        {
            return 0;
        }

        /// <summary>
        /// Deflate block decompressor.
        /// </summary>
        /// <param name="factory">Symbol encoding factory.</param>
        /// <param name="context">Data context.</param>
        /// <param name="data">Encoded data.</param>
        /// <param name="offset">Start offset from which compressed data should be read.</param>
        /// <returns>Returns block decompression result.</returns>
        internal static int DeleteConnection(BookmarkService factory, NodeResolver context, byte[] data, int offset)
        {
            // position walks a fixed layout from offset: 17 table-header bytes, 1 flag byte, 16
            // bytes of four 32-bit values and 4 bytes of two 16-bit values, 38 bytes in all.
            int position = offset;
            ConditionTree tableHeader = new ConditionTree();
            // block collects the flag bits and parameters and is handed whole to DeleteBookmark at
            // the end.
            TemplateDesigner block = new TemplateDesigner();

            //initialize huffman decoding table pointer
            GroupStack entries = null;

            //initialize uncompressed buffer
            byte[] window = null;

            //check available data length
            if (context.dataCount < 17)
            {
                // The first two checks compare context.dataCount with fixed totals, 17 and then
                // 18, while the later ones subtract position. With offset 0 the checks add up to
                // needing 34 and then 38 bytes.
                throw new EditorLayout(string.Format(StubEventArgs.RebuildConfig(507392), context.activeCancel));
            }

            //decode dynamic huffman table header
            NodeResolver.FormatResource(tableHeader, data, offset);

            //update start offset
            position += 17;

            //check available data length
            if (context.dataCount < 18)
            {
                // This guards the single flag byte. For example, flag byte 0xB5 gives bit 0 true,
                // bits 1-2 value 2, bit 3 false, bits 4-6 value 3 and bit 7 true.
                throw new EditorLayout(string.Format(StubEventArgs.RebuildConfig(507392), context.activeCancel));
            }

            //get block header
            block.activeCancel = data[position];

            //get value encoded by bit 0
            block.uriInstance = (block.activeCancel & 1) != 0;

            //get value encoded by bit 1, 2
            block.lineLength = (block.activeCancel & 6) >> 1;

            //get value encoded by bit 3
            block.parentFilter = ((block.activeCancel & 8) >> 3) != 0;

            //get value encoded by bit 4,5,6
            block.propStoreHandle = (MenuScope)((block.activeCancel & 0x70) >> 4);

            //get value encoded by bit 7
            block.childUserData = ((block.activeCancel & 0x80) >> 7) != 0;

            //increment start offset
            position++;

            //check available data length
            if ((long)context.dataCount - position < 16)
            {
                // Sixteen more bytes are needed for the four 32-bit parameters read next; the
                // subtraction is done in long.
                throw new EditorLayout(string.Format(StubEventArgs.RebuildConfig(507392), context.activeCancel));
            }

            //read block decompression settings
            block.optionsHandle = (uint)StreamToken.RebuildConfig(data, position);
            // The four parameters sit at position, +4, +8 and +12; the first two are kept as uint
            // and the last two as int.
            block.handlerToken = (uint)StreamToken.RebuildConfig(data, position + 4);
            block.dataCount = StreamToken.RebuildConfig(data, position + 8);
            block.managerDisposed = StreamToken.RebuildConfig(data, position + 12);

            //increment start offset
            position += 16;

            //check available data length
            if ((long)context.dataCount - position < 4)
            {
                throw new EditorLayout(string.Format(StubEventArgs.RebuildConfig(507392), context.activeCancel));
            }

            // Two 16-bit values follow at position and position + 2, which is why position then
            // advances by 4.
            block.currentGenerator = (uint)StreamToken.DeployPartition(data, position);
            block.rootKeywords = (uint)StreamToken.DeployPartition(data, position + 2);

            //increment start offset
            position += 4;

            //allocate uncompressed buffer if requested
            if (!block.uriInstance)
            {
                // As in DeployPartition, the window is allocated only when flag bit 0 is clear and
                // is sized from the two-bit value in bits 1 and 2.
                window = new byte[DatabaseAttribute.EditStore(block.lineLength)];
            }

            //load huffman decoding table
            entries = GroupStack.DeleteConnection(factory, tableHeader.activeCancel, tableHeader.optionsHandle);

            //decompress block
            return DeleteBookmark(factory, context, block, data, position, (int)((long)context.dataCount - position), entries, window);
        }
    }
}
