/*
 * Adapters derived from AddinToken that connect one kind of pixel surface to the inherited
 * nodeAvailable object through three paths. DisableBitmap fills one scanline from the runs held by
 * a TreeNodeManager, AllocateTemplate writes a span of packed 32-bit ARGB pixels, and
 * RemoveAssistant copies a rectangle from another surface of the same kind through an optional
 * mask. The classes differ mainly in target layout: two-byte gray-plus-alpha strips, 32-bit int
 * strips, byte strips with a three-byte column step, a one-byte gray strip, and flat byte arrays
 * at four or two bytes per pixel. Strip rows are indexed by y minus Bounds.Y1 and columns by x
 * minus Bounds.X1.
 */
using System;

using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Targets a SymbolContext whose rows are byte arrays holding two bytes per pixel, gray then
    /// alpha, so every column offset passed on is doubled.
    /// </summary>
    internal class DiskCollection : AddinToken
    {
        /// <summary>
        /// Surface whose Bitmap rows are written; its Bounds convert page coordinates to row and
        /// byte indices.
        /// </summary>
        private SymbolContext renderer;
        /// <summary>
        /// Scratch row reused by AllocateTemplate for converted pixels; its contents are
        /// overwritten on every call.
        /// </summary>
        private byte[] gray8Buffer;
        /// <summary>
        /// Largest span the scratch buffer holds, in pixels. Shifted left by one it gives 131072
        /// bytes, two per pixel, so an AllocateTemplate count above 65536 makes the indexing throw
        /// IndexOutOfRangeException.
        /// </summary>
        private const int NbCollectionItems = 65536;

        internal DiskCollection(SymbolContext renderer)
        {
            this.renderer = renderer;
            this.gray8Buffer = new byte[NbCollectionItems << 1];
        }

        /// <summary>
        /// Converts one ARGB value to a 16-bit gray-alpha value: alpha goes to bits 8 to 15 and the
        /// truncated mean of red, green and blue to the low byte. For 0x80FF0000, a is 0x80 and l
        /// is 255 / 3 = 85 (0x55), giving 0x8055.
        /// </summary>
        internal override int UpdateMethod(int value)
        {
            // The mask after each shift keeps a single byte even when the sign bit is set and the
            // arithmetic shift fills with ones.
            byte a = (byte)((value >> 24) & 0xff);
            byte r = (byte)((value >> 16) & 0xff);
            byte g = (byte)((value >> 8) & 0xff);
            byte b = (byte)(value & 0xff);

            var l = (byte)((r + g + b) / 3.0);

            return (a << 8) | l;
        }

        /// <summary>
        /// Fills the scanline at row manager.EnableBuilder from the manager's runs. Entries are
        /// read from index 1 through QuoteMemory() inclusive, so slot 0 of managerID is never
        /// visited. Each run supplies a start column (keywordsInstance), a pixel count (valuesID)
        /// and an offset (userDataHandle) into manager.variableInitialized; these are passed with
        /// manager.keywordsList to nodeAvailable.LoadCommand.
        /// </summary>
        internal override void DisableBitmap(TreeNodeManager manager)
        {
			// fillValue is the absolute scanline y; subtracting Bounds.Y1 selects the strip row,
			// so it must lie within the surface's bounds.
			int fillValue = manager.EnableBuilder;
			int count = manager.QuoteMemory();
            int index;
            TreeNodeAttribute attribute;
			byte[][] bitmap = renderer.Bitmap;

			for (index = 1; index <= count; index++)
			{
				attribute = manager.managerID [index];
                // The start column is made relative to Bounds.X1 and doubled into a byte offset;
                // with X1 = 4 and keywordsInstance = 10, the run starts at byte 12 of the row.
                nodeAvailable.LoadCommand(bitmap [fillValue - this.renderer.Bounds.Y1], (attribute.keywordsInstance - this.renderer.Bounds.X1) << 1, attribute.valuesID, manager.keywordsList, manager.variableInitialized, attribute.userDataHandle);
			}
        }

        /// <summary>
        /// Writes count packed ARGB pixels from bitmap, starting at bitmapoffset, to row y
        /// beginning at column x, passing maskBitmap and maskoffset along unchanged.
        /// </summary>
        internal override void AllocateTemplate(int x, int y, int count, int[] bitmap, int bitmapoffset, byte[] maskBitmap, int maskoffset)
        {
            byte r, g, b, a;

            for (int index = 0; index < count; index++)
            {
                a = (byte)((bitmap[bitmapoffset + index] >> 24) & 0xff);
                r = (byte)((bitmap[bitmapoffset + index] >> 16) & 0xff);
                g = (byte)((bitmap[bitmapoffset + index] >> 8) & 0xff);
                b = (byte)(bitmap[bitmapoffset + index] & 0xff);

                // Each pixel becomes a gray byte (the mean of red, green and blue) followed by its
                // alpha byte, the same conversion as UpdateMethod, so pixel i occupies bytes 2i
                // and 2i + 1.
                this.gray8Buffer[index << 1] = (byte)((r + g + b) / 3.0);
                this.gray8Buffer[(index << 1) + 1] = a;
            }
            byte[][] targetBitmap = this.renderer.Bitmap;

            // The converted span is read from byte 0 of gray8Buffer because the loop has already
            // applied bitmapoffset.
            this.nodeAvailable.LoadCommand(targetBitmap[y - this.renderer.Bounds.Y1], (x - this.renderer.Bounds.X1) << 1, count, this.gray8Buffer, 0, maskBitmap, maskoffset);
        }

        /// <summary>
        /// Copies a width by height block from sourceSurface at (sourceX, sourceY) to (targetX,
        /// targetY), with one nodeAvailable.LoadCommand call per row. sourceSurface must be a
        /// SymbolContext, and sourceMask, when given, a PdfGray8StripRenderingSurface; otherwise
        /// the as-cast yields null and reading Bitmap throws NullReferenceException.
        /// </summary>
        internal override void RemoveAssistant(PdfRenderingSurface sourceSurface, int sourceX, int sourceY, int width, int height, int targetX, int targetY, IMaskRenderingSurface sourceMask, int skipMaskRows)
        {
            byte[][] sourceBitmap = (sourceSurface as SymbolContext).Bitmap;
            int sourceStride = sourceX;
            int stride = 0;
            byte[][] maskSourceBitmap;

            // Without a mask, a single row of 0xff bytes as wide as the source serves every row:
            // stride 0 makes index * stride always select row 0, and sourceStride 0 reads that row
            // from its start.
            if (sourceMask == null)
            {
                sourceStride = 0;
                maskSourceBitmap = new byte[1][];
                maskSourceBitmap[0] = new byte[sourceSurface.Width];
                for (int index = 0; index < maskSourceBitmap[0].Length; index++)
                {
                    maskSourceBitmap[0][index] = 0xff;
                }
            }
            else
            {
                // With a mask, stride 1 selects mask row number index for output row index, and
                // the mask is read from column sourceX.
                stride = 1;
                maskSourceBitmap = (sourceMask as PdfGray8StripRenderingSurface).Bitmap;
            }

            byte[][] targetBitmap = this.renderer.Bitmap;

            // One call per output row; a height of 0 writes nothing.
            for (int index = 0; index < height; index++)
            {
                // Source rows are taken relative to the source surface's own Bounds.Y1, and the
                // source byte offset is sourceX doubled, two bytes per pixel.
                this.nodeAvailable.LoadCommand(targetBitmap[index + targetY - this.renderer.Bounds.Y1], (targetX - this.renderer.Bounds.X1) << 1, width, sourceBitmap[index + sourceY - sourceSurface.Bounds.Y1], sourceX << 1, maskSourceBitmap[index * stride], sourceStride);
            }
        }
    }

    /// <summary>
    /// Uses the same conversions and flow as DiskCollection, but writes to a
    /// PdfGray8StripRenderingSurface through nodeAvailable.ListDevice, and target column offsets
    /// are passed in pixels rather than doubled.
    /// </summary>
    internal class OutlineFactory : AddinToken
    {
        private PdfGray8StripRenderingSurface renderer;
        private byte[] gray8Buffer;
        private const int NbCollectionItems = 65536;

        internal OutlineFactory(PdfGray8StripRenderingSurface renderer)
        {
            this.renderer = renderer;
            this.gray8Buffer = new byte[NbCollectionItems << 1];
        }

        internal override int UpdateMethod(int value)
        {
            byte a = (byte)((value >> 24) & 0xff);
            byte r = (byte)((value >> 16) & 0xff);
            byte g = (byte)((value >> 8) & 0xff);
            byte b = (byte)(value & 0xff);

            var l = (byte)((r + g + b) / 3.0);

            return (a << 8) | l;
        }

        internal override void DisableBitmap(TreeNodeManager manager)
        {
			int fillValue = manager.EnableBuilder;
			int count = manager.QuoteMemory();
            int index;
            TreeNodeAttribute attribute;
			byte[][] bitmap = renderer.Bitmap;

			for (index = 1; index <= count; index++)
			{
				attribute = manager.managerID [index];
                nodeAvailable.ListDevice(bitmap [fillValue - this.renderer.Bounds.Y1], attribute.keywordsInstance - this.renderer.Bounds.X1, attribute.valuesID, manager.keywordsList, manager.variableInitialized, attribute.userDataHandle);
			}
        }

        internal override void AllocateTemplate(int x, int y, int count, int[] bitmap, int bitmapoffset, byte[] maskBitmap, int maskoffset)
        {
            byte r, g, b, a;

            for (int index = 0; index < count; index++)
            {
                a = (byte)((bitmap[bitmapoffset + index] >> 24) & 0xff);
                r = (byte)((bitmap[bitmapoffset + index] >> 16) & 0xff);
                g = (byte)((bitmap[bitmapoffset + index] >> 8) & 0xff);
                b = (byte)(bitmap[bitmapoffset + index] & 0xff);

                this.gray8Buffer[index << 1] = (byte)((r + g + b) / 3.0);
                this.gray8Buffer[(index << 1) + 1] = a;
            }
            byte[][] targetBitmap = this.renderer.Bitmap;

            this.nodeAvailable.ListDevice(targetBitmap[y - this.renderer.Bounds.Y1], x - this.renderer.Bounds.X1, count, this.gray8Buffer, bitmapoffset << 1, maskBitmap, maskoffset);
        }

        /// <summary>
        /// The source must be a SymbolContext, read at sourceX &lt;&lt; 1, while the target is the
        /// gray8 strip; mask handling matches DiskCollection.
        /// </summary>
        internal override void RemoveAssistant(PdfRenderingSurface sourceSurface, int sourceX, int sourceY, int width, int height, int targetX, int targetY, IMaskRenderingSurface sourceMask, int skipMaskRows)
        {
            byte[][] sourceBitmap = (sourceSurface as SymbolContext).Bitmap;
            int sourceStride = sourceX;
            int stride = 0;
            byte[][] maskSourceBitmap;

            if (sourceMask == null)
            {
                sourceStride = 0;
                maskSourceBitmap = new byte[1][];
                maskSourceBitmap[0] = new byte[sourceSurface.Width];
                for (int index = 0; index < maskSourceBitmap[0].Length; index++)
                {
                    maskSourceBitmap[0][index] = 0xff;
                }
            }
            else
            {
                stride = 1;
                maskSourceBitmap = (sourceMask as PdfGray8StripRenderingSurface).Bitmap;
            }

            byte[][] targetBitmap = this.renderer.Bitmap;

            for (int index = 0; index < height; index++)
            {
                this.nodeAvailable.ListDevice(targetBitmap[index + targetY - this.renderer.Bounds.Y1], targetX - this.renderer.Bounds.X1, width, sourceBitmap[index + sourceY - sourceSurface.Bounds.Y1], sourceX << 1, maskSourceBitmap[index * stride], sourceStride);
            }
        }
    }
}

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Writes 32-bit int pixels directly, with no conversion or scratch buffer; every column offset
    /// is in whole pixels and goes to nodeAvailable.AllocateProcess.
    /// </summary>
    internal class VectorProvider : AddinToken
    {
        private PdfStripRenderingSurface<int> renderingSurface;

        internal VectorProvider(PdfStripRenderingSurface<int> renderingSurface)
        {
            this.renderingSurface = renderingSurface;
        }

        internal override void DisableBitmap(TreeNodeManager manager)
        {
			int fillValue = manager.EnableBuilder;
			int count = manager.QuoteMemory();
            int index;
            TreeNodeAttribute attribute;
			int[][] bitmap = renderingSurface.Bitmap;

			for (index = 1; index <= count; index++)
			{
				attribute = manager.managerID [index];
                nodeAvailable.AllocateProcess(bitmap [fillValue - this.renderingSurface.Bounds.Y1], attribute.keywordsInstance - this.renderingSurface.Bounds.X1, attribute.valuesID, manager.keywordsList, manager.variableInitialized, attribute.userDataHandle);
			}
        }

        /// <summary>
        /// The caller's ARGB span goes straight to the target row with bitmapoffset unchanged, and
        /// with no scratch buffer here, count has no fixed cap.
        /// </summary>
        internal override void AllocateTemplate(int x, int y, int count, int[] bitmap, int bitmapoffset, byte[] maskBitmap, int maskoffset)
        {
            this.nodeAvailable.AllocateProcess(this.renderingSurface.Bitmap[y - this.renderingSurface.Bounds.Y1], x - this.renderingSurface.Bounds.X1, count, bitmap, bitmapoffset, maskBitmap, maskoffset);
        }

        internal override void RemoveAssistant(PdfRenderingSurface sourceSurface, int sourceX, int sourceY, int width, int height, int targetX, int targetY, IMaskRenderingSurface sourceMask, int skipMaskRows)
        {
            // sourceSurface must be a PdfStripRenderingSurface<int>; the source offset is sourceX
            // in pixels.
            int[][] sourceBitmap = (sourceSurface as PdfStripRenderingSurface<int>).Bitmap;
            int sourceStride = sourceX;
            int stride = 0;
            byte[][] maskSourceBitmap;

            if (sourceMask == null)
            {
                sourceStride = 0;
                maskSourceBitmap = new byte[1][];
                maskSourceBitmap[0] = new byte[sourceSurface.Width];
                for (int index = 0; index < maskSourceBitmap[0].Length; index++)
                {
                    maskSourceBitmap[0][index] = 0xff;
                }
            }
            else
            {
                stride = 1;
                maskSourceBitmap = (sourceMask as PdfGray8StripRenderingSurface).Bitmap;
            }
            // Rows are processed top to bottom, pairing target row index + targetY - Bounds.Y1
            // with source row index + sourceY - source Bounds.Y1.
            for (int index = 0; index < height; index++)
            {
                this.nodeAvailable.AllocateProcess(this.renderingSurface.Bitmap[index + targetY - this.renderingSurface.Bounds.Y1], targetX - this.renderingSurface.Bounds.X1, width, sourceBitmap[index + sourceY - sourceSurface.Bounds.Y1], sourceX, maskSourceBitmap[index * stride], sourceStride);

            }
        }
    }

    /// <summary>
    /// Targets a byte strip surface whose target offsets step three bytes per column, while
    /// converted spans and copied source rows are laid out at four bytes per pixel.
    /// </summary>
    internal class SelectionCollection : AddinToken
    {
        private PdfStripRenderingSurface<byte> stripSurface;
        private byte[] rgb32Buffer;
        private const int NbCollectionItems = 65536;

        internal SelectionCollection(PdfStripRenderingSurface<byte> stripSurface)
        {
            this.stripSurface = stripSurface;
            // 65536 pixels times four bytes gives a 262144-byte buffer, so the AllocateTemplate
            // count must stay at or below 65536.
            this.rgb32Buffer = new byte[NbCollectionItems << 2];
        }

        internal override void DisableBitmap(TreeNodeManager manager)
        {
			int fillValue = manager.EnableBuilder;
			int count = manager.QuoteMemory();
            int index;
            TreeNodeAttribute attribute;
			byte[][] bitmap = stripSurface.Bitmap;

			for (index = 1; index <= count; index++)
			{
				attribute = manager.managerID [index];
                // The column relative to Bounds.X1, times three, gives the byte offset; column 5
                // past X1 starts at byte 15.
                nodeAvailable.RebuildConfig(bitmap [fillValue - this.stripSurface.Bounds.Y1], (attribute.keywordsInstance - this.stripSurface.Bounds.X1) * 3, attribute.valuesID, manager.keywordsList, manager.variableInitialized, attribute.userDataHandle);
			}
        }

        internal override void AllocateTemplate(int x, int y, int count, int[] bitmap, int bitmapoffset, byte[] maskBitmap, int maskoffset)
        {
            for (int index = 0; index < count; index++)
            {
                // Bytes are stored red, green, blue, alpha: for 0xFF102030, pixel i yields 0x10,
                // 0x20, 0x30, 0xFF at bytes 4i to 4i + 3.
                this.rgb32Buffer[(index << 2) + 3] = (byte)((bitmap[bitmapoffset + index] >> 24) & 0xff);
                this.rgb32Buffer[index << 2] = (byte)((bitmap[bitmapoffset + index] >> 16) & 0xff);
                this.rgb32Buffer[(index << 2) + 1] = (byte)((bitmap[bitmapoffset + index] >> 8) & 0xff);
                this.rgb32Buffer[(index << 2) + 2] = (byte)(bitmap[bitmapoffset + index] & 0xff);
            }
            byte[][] targetBitmap = this.stripSurface.Bitmap;

            this.nodeAvailable.RebuildConfig(targetBitmap[y - this.stripSurface.Bounds.Y1], (x - this.stripSurface.Bounds.X1) * 3, count, this.rgb32Buffer, 0, maskBitmap, maskoffset);
        }

        internal override void RemoveAssistant(PdfRenderingSurface sourceSurface, int sourceX, int sourceY, int width, int height, int targetX, int targetY, IMaskRenderingSurface sourceMask, int skipMaskRows)
        {
            byte[][] sourceBitmap = (sourceSurface as PdfStripRenderingSurface<byte>).Bitmap;
            int sourceStride = sourceX;
            int stride = 0;
            byte[][] maskSourceBitmap;

            if (sourceMask == null)
            {
                sourceStride = 0;
                maskSourceBitmap = new byte[1][];
                maskSourceBitmap[0] = new byte[sourceSurface.Width];
                for (int index = 0; index < maskSourceBitmap[0].Length; index++)
                {
                    maskSourceBitmap[0][index] = 0xff;
                }
            }
            else
            {
                stride = 1;
                maskSourceBitmap = (sourceMask as PdfGray8StripRenderingSurface).Bitmap;
            }

            byte[][] targetBitmap = this.stripSurface.Bitmap;

            for (int index = 0; index < height; index++)
            {
                // The source offset is sourceX << 2, four bytes per pixel, while the target offset
                // uses three; sourceSurface must be a PdfStripRenderingSurface<byte>.
                this.nodeAvailable.RebuildConfig(targetBitmap[index + targetY - this.stripSurface.Bounds.Y1], (targetX - this.stripSurface.Bounds.X1) * 3, width, sourceBitmap[index + sourceY - sourceSurface.Bounds.Y1], sourceX << 2, maskSourceBitmap[index * stride], sourceStride);
            }
        }
    }

    /// <summary>
    /// Writes into a one-byte-per-pixel gray strip and exposes that surface through OpenMenuItem as
    /// an IMaskRenderingSurface.
    /// </summary>
    internal class ToolbarStream : AddinToken
    {
        private PdfGray8StripRenderingSurface gray8StripSurface;

        internal ToolbarStream(PdfGray8StripRenderingSurface gray8StripSurface)
        {
            this.gray8StripSurface = gray8StripSurface;
        }

        /// <summary>
        /// Returns the wrapped gray strip itself, the same object given to the constructor.
        /// </summary>
        internal override IMaskRenderingSurface OpenMenuItem()
        {
            return this.gray8StripSurface;
        }

        internal override void DisableBitmap(TreeNodeManager manager)
        {
			int fillValue = manager.EnableBuilder;
			int count = manager.QuoteMemory();
            int index;
            TreeNodeAttribute attribute;

			for (index = 1; index <= count; index++)
			{
				attribute = manager.managerID [index];
                // Each run is a raw copy of valuesID bytes from variableInitialized, starting at
                // userDataHandle, into the row at column keywordsInstance - Bounds.X1. Nothing
                // goes through nodeAvailable, so existing bytes are overwritten rather than
                // combined, and Buffer.BlockCopy throws ArgumentException if either range runs
                // past its array.
                System.Buffer.BlockCopy(manager.variableInitialized, attribute.userDataHandle, this.gray8StripSurface.Bitmap[fillValue - this.gray8StripSurface.Bounds.Y1], attribute.keywordsInstance - this.gray8StripSurface.Bounds.X1, attribute.valuesID);
			}
        }
    }

    /// <summary>
    /// Targets a PdfByteRenderingSurface whose Bitmap is one flat byte array with four bytes per
    /// pixel and rows Width pixels long; every position is ((row - Y1) * Width + (column - X1))
    /// &lt;&lt; 2.
    /// </summary>
    internal class FileEditor : AddinToken
    {
        private PdfByteRenderingSurface byteSurface;
        private byte[] rgb32Buffer;
        private const int NbCollectionItems = 32768;

        internal FileEditor(PdfByteRenderingSurface byteSurface)
        {
            this.byteSurface = byteSurface;
            // 32768 pixels times four bytes gives 131072 bytes, so AllocateTemplate handles at
            // most 32768 pixels per call.
            this.rgb32Buffer = new byte[NbCollectionItems << 2];
        }

        internal override void DisableBitmap(TreeNodeManager manager)
        {
			int fillValue = manager.EnableBuilder;
			int count = manager.QuoteMemory();
            int index;
            TreeNodeAttribute attribute;

			for (index = 1; index <= count; index++)
			{
				attribute = manager.managerID [index];
                // With Width = 100, the row 2 below Y1 and the column 5 past X1, the run starts at
                // ((2 * 100) + 5) << 2 = 820.
                nodeAvailable.AllocateProcess(this.byteSurface.Bitmap, (((fillValue - this.byteSurface.Bounds.Y1) * this.byteSurface.Width) + (attribute.keywordsInstance - this.byteSurface.Bounds.X1)) << 2, attribute.valuesID, manager.keywordsList, manager.variableInitialized, attribute.userDataHandle);
			}
        }

        internal override void AllocateTemplate(int x, int y, int count, int[] bitmap, int bitmapoffset, byte[] maskBitmap, int maskoffset)
        {
            // Uses the same red, green, blue, alpha byte order as SelectionCollection, filling the
            // buffer from byte 0.
            for (int index = 0; index < count; index++)
            {
                this.rgb32Buffer[(index << 2) + 3] = (byte)((bitmap[bitmapoffset + index] >> 24) & 0xff);
                this.rgb32Buffer[index << 2] = (byte)((bitmap[bitmapoffset + index] >> 16) & 0xff);
                this.rgb32Buffer[(index << 2) + 1] = (byte)((bitmap[bitmapoffset + index] >> 8) & 0xff);
                this.rgb32Buffer[(index << 2) + 2] = (byte)(bitmap[bitmapoffset + index] & 0xff);
            }
            byte[] targetBitmap = this.byteSurface.Bitmap;

            this.nodeAvailable.AllocateProcess(targetBitmap, (((y - this.byteSurface.Bounds.Y1) * this.byteSurface.Width) + (x - this.byteSurface.Bounds.X1)) << 2, count, this.rgb32Buffer, 0, maskBitmap, maskoffset);
        }

        internal override void RemoveAssistant(PdfRenderingSurface sourceSurface, int sourceX, int sourceY, int width, int height, int targetX, int targetY, IMaskRenderingSurface sourceMask, int skipMaskRows)
        {
            byte[] sourceBitmap = (sourceSurface as PdfByteRenderingSurface).Bitmap;
            int sourceStride = sourceX;
            // The flat mask is indexed like the source, at index * Width + sourceX for each row;
            // sourceSurface must be a PdfByteRenderingSurface and sourceMask a
            // PdfGray8RenderingSurface.
            int stride = sourceSurface.Width;
            byte[] maskSourceBitmap;

            if (sourceMask == null)
            {
                sourceStride = 0;
                // Without a mask, both stride and sourceStride are 0, so every row reads the
                // single row of 0xff bytes from byte 0.
                stride = 0;
                maskSourceBitmap = new byte[sourceSurface.Width];
                for (int index = 0; index < maskSourceBitmap.Length; index++)
                {
                    maskSourceBitmap[index] = 0xff;
                }
            }
            else
            {
                maskSourceBitmap = (sourceMask as PdfGray8RenderingSurface).Bitmap;
            }

            byte[] targetBitmap = this.byteSurface.Bitmap;

            for (int index = 0; index < height; index++)
            {
                // The source byte offset for row index is ((index + sourceY - source Y1) * source
                // Width + sourceX) << 2.
                this.nodeAvailable.AllocateProcess(targetBitmap, (((index + targetY - this.byteSurface.Bounds.Y1) * this.byteSurface.Width) + (targetX - this.byteSurface.Bounds.X1)) << 2, width, sourceBitmap, (((index + sourceY - sourceSurface.Bounds.Y1) * sourceSurface.Width) + sourceX) << 2, maskSourceBitmap, (index * stride) + sourceStride);
            }
        }
    }

    /// <summary>
    /// Flat-array counterpart of DiskCollection: two bytes per pixel, gray then alpha, at positions
    /// ((row - Y1) * Width + (column - X1)) &lt;&lt; 1, sent to nodeAvailable.LoadCommand.
    /// </summary>
    internal class DialogDictionary : AddinToken
    {
        private PdfByteRenderingSurface byteSurface;
        private byte[] rgb16Buffer;

        private const int NbCollectionItems = 16384;

        internal DialogDictionary(PdfByteRenderingSurface byteSurface)
        {
            this.byteSurface = byteSurface;
            // 16384 pixels times two bytes gives a 32768-byte buffer of gray and alpha pairs, so
            // the AllocateTemplate count must not exceed 16384.
            this.rgb16Buffer = new byte[NbCollectionItems << 1];
        }

        /// <summary>
        /// Same conversion as DiskCollection.UpdateMethod; opaque white, 0xFFFFFFFF, gives a = 255
        /// and l = 255, so the result is 0xFFFF.
        /// </summary>
        internal override int UpdateMethod(int value)
        {
            byte a = (byte)((value >> 24) & 0xff);
            byte r = (byte)((value >> 16) & 0xff);
            byte g = (byte)((value >> 8) & 0xff);
            byte b = (byte)(value & 0xff);

            var l = (byte)((r + g + b) / 3.0);

            return (a << 8) | l;
        }

        internal override void DisableBitmap(TreeNodeManager manager)
        {
			int fillValue = manager.EnableBuilder;
			int count = manager.QuoteMemory();
            int index;
            TreeNodeAttribute attribute;

			for (index = 1; index <= count; index++)
			{
				attribute = manager.managerID [index];
                // Offset example: with Width 50, the row 1 below Y1 and the column 3 past X1, the
                // offset is (50 + 3) << 1 = 106.
                nodeAvailable.LoadCommand(this.byteSurface.Bitmap, (((fillValue - this.byteSurface.Bounds.Y1) * this.byteSurface.Width) + (attribute.keywordsInstance - this.byteSurface.Bounds.X1)) << 1, attribute.valuesID, manager.keywordsList, manager.variableInitialized, attribute.userDataHandle);
			}
        }

        internal override void AllocateTemplate(int x, int y, int count, int[] bitmap, int bitmapoffset, byte[] maskBitmap, int maskoffset)
        {
            for (int index = 0; index < count; index++)
            {
                byte a = (byte)((bitmap[bitmapoffset + index] >> 24) & 0xff);
                byte r = (byte)((bitmap[bitmapoffset + index] >> 16) & 0xff);
                byte g = (byte)((bitmap[bitmapoffset + index] >> 8) & 0xff);
                byte b = (byte)(bitmap[bitmapoffset + index] & 0xff);

                // Gray byte at 2i and alpha at 2i + 1, as in DiskCollection.
                this.rgb16Buffer[index << 1] = (byte)((r + g + b) / 3.0);
                this.rgb16Buffer[(index << 1) + 1] = a;
            }
            byte[] targetBitmap = this.byteSurface.Bitmap;

            this.nodeAvailable.LoadCommand(targetBitmap, (((y - this.byteSurface.Bounds.Y1) * this.byteSurface.Width) + (x - this.byteSurface.Bounds.X1)) << 1, count, this.rgb16Buffer, bitmapoffset << 1, maskBitmap, maskoffset);
        }

        internal override void RemoveAssistant(PdfRenderingSurface sourceSurface, int sourceX, int sourceY, int width, int height, int targetX, int targetY, IMaskRenderingSurface sourceMask, int skipMaskRows)
        {
            byte[] sourceBitmap = (sourceSurface as PdfByteRenderingSurface).Bitmap;
            int sourceStride = sourceX;
            // Mask offsets follow index * Width + sourceX per row; without a mask, stride and
            // sourceStride drop to 0 and the single 0xff row is reused.
            int stride = sourceSurface.Width;
            byte[] maskSourceBitmap;

            if (sourceMask == null)
            {
                sourceStride = 0;
                stride = 0;
                maskSourceBitmap = new byte[sourceSurface.Width];
                for (int index = 0; index < maskSourceBitmap.Length; index++)
                {
                    maskSourceBitmap[index] = 0xff;
                }
            }
            else
            {
                maskSourceBitmap = (sourceMask as PdfGray8RenderingSurface).Bitmap;
            }

            byte[] targetBitmap = this.byteSurface.Bitmap;

            for (int index = 0; index < height; index++)
            {
                // Source positions use the source surface's own Width and Bounds.Y1, at two bytes
                // per pixel.
                this.nodeAvailable.LoadCommand(targetBitmap, (((index + targetY - this.byteSurface.Bounds.Y1) * this.byteSurface.Width) + (targetX - this.byteSurface.Bounds.X1)) << 1, width, sourceBitmap, (((index + sourceY - sourceSurface.Bounds.Y1) * sourceSurface.Width) + sourceX) << 1, maskSourceBitmap, (index * stride) + sourceStride);
            }
        }
    }
}
