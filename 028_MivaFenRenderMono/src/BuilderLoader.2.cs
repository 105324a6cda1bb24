/*
 * Adapts one set of span and image operations to several pixel layouts. Each OutlineSet subclass
 * wraps one target surface and turns absolute page coordinates into offsets in that surface's rows
 * or flat array. It then hands the pixels to the inherited queryHandle helper, or in one case
 * copies bytes directly. CloneView walks the spans of an AssemblyLayout on one scan row.
 * NavigateImage takes a run of packed 32-bit ARGB pixels and, for byte-based targets, first
 * repacks them into a per-instance scratch buffer. SearchBitmap copies a rectangle row by row from
 * a source surface of the same kind, under an optional gray mask.
 */
using System;
namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Targets a BuilderLoader whose Bitmap is an array of byte rows with 2 bytes per pixel: a gray
    /// value followed by alpha. This is why every target x offset is doubled and why
    /// AllocateProject packs colours into 16 bits.
    /// </summary>
    internal class DiskFactory : OutlineSet
    {
        /// <summary>
        /// Target surface; its Bounds give the absolute X1/Y1 subtracted from every incoming
        /// coordinate to reach row and byte positions.
        /// </summary>
        private BuilderLoader rootPath;
        /// <summary>
        /// Scratch buffer reused by every NavigateImage call, so one instance must not run two
        /// conversions at once.
        /// </summary>
        private byte[] captionCollection;
        /// <summary>
        /// Pixel capacity of the scratch buffer: 65536 pixels × 2 bytes = the 131072 bytes
        /// allocated below.
        /// </summary>
        private const int addressHeader = 65536;
        internal DiskFactory(BuilderLoader rootPath)
            : base()
        {
            this.rootPath = rootPath;
            // Sized for 65536 gray+alpha pixels, so a NavigateImage run longer than that fails
            // with IndexOutOfRangeException.
            this.captionCollection = new byte[131072];
        }
        /// <summary>
        /// Packs an ARGB colour into this surface's 16-bit form, alpha in the high byte and the
        /// mean of R, G and B in the low byte. For example, 0x80FF0000 gives alpha 0x80 and average
        /// (255+0+0)/3 = 85, so the result is 0x8055.
        /// </summary>
        internal override int AllocateProject(int rootPath)
        {
            // Masking with 0xff after the shift keeps only the top byte, even though the
            // arithmetic shift of a negative int fills with ones.
            byte alpha = (byte)((rootPath >> 24) & 0xff);
            byte red = (byte)((rootPath >> 16) & 0xff);
            byte green = (byte)((rootPath >> 8) & 0xff);
            byte blue = (byte)((rootPath) & 0xff);
            // Integer division truncates toward zero; the sum is at most 765, so the quotient
            // always fits in a byte.
            byte average = (byte)((red + green + blue) / 3);
            return ((alpha << 8) | average);
        }
        /// <summary>
        /// Handles one scan row: PrintFile is the absolute y, and UpdateNetwork returns how many
        /// spans nodeID holds for it.
        /// </summary>
        internal override void CloneView(AssemblyLayout rootPath)
        {
            int y = rootPath.PrintFile;
            int count = rootPath.UpdateNetwork();
            // The spans are read from nodeID[1] through nodeID[count] inclusive, so slot 0 is
            // never visited.
            for (int index = 1; index <= count; index++)
            {
                TeltanexInvoker area = rootPath.nodeID[index];
                // The row index and the doubled x are both surface-relative. With Bounds (X1=10,
                // Y1=100), a span at x=50 on y=103 lands in row 3 at byte (50-10)*2 = 80.
                queryHandle.FindCommand(this.rootPath.Bitmap[y - this.rootPath.Bounds.Y1], (area.rootPath - this.rootPath.Bounds.X1) * 2, area.captionCollection, rootPath.lockAvailable, rootPath.addressInstance, area.addressHeader);
            }
        }
        /// <summary>
        /// Writes addressHeader pixels, read from lockHandle starting at nextWrapper, into this
        /// surface at absolute (rootPath, captionCollection). The remaining arguments are passed
        /// through unchanged.
        /// </summary>
        internal override void NavigateImage(int rootPath, int captionCollection, int addressHeader, int[] lockHandle, int nextWrapper, byte[] queryHandle, int messageMap)
        {
            byte red;
            byte green;
            byte blue;
            byte alpha;
            // Each int is unpacked with alpha in bits 24–31, then red, green and blue in the lower
            // bytes.
            for (int index = 0; index < addressHeader; index++)
            {
                //BGRA
                alpha = (byte)((lockHandle[nextWrapper + index] >> 24) & 0xff);
                red = (byte)((lockHandle[nextWrapper + index] >> 16) & 0xff);
                green = (byte)((lockHandle[nextWrapper + index] >> 8) & 0xff);
                blue = (byte)((lockHandle[nextWrapper + index]) & 0xff);

                // Gray goes to the even byte and alpha to the odd byte, matching the 2-byte pixel
                // layout of the target rows.
                this.captionCollection[2 * index] = (byte)((red + green + blue) / 3);
                this.captionCollection[2 * index + 1] = alpha;
            }
            byte[][] localBits = this.rootPath.Bitmap;
            // The scratch offset is 0 because the converted pixels are written from the start of
            // the buffer, two bytes per pixel, matching the indexing used above.
            this.queryHandle.FindCommand(localBits[captionCollection - this.rootPath.Bounds.Y1], (rootPath - this.rootPath.Bounds.X1) * 2, addressHeader, this.captionCollection, 0, queryHandle, messageMap);
        }
        /// <summary>
        /// Copies a nextWrapper-row by lockHandle-pixel rectangle from the source surface at
        /// absolute (captionCollection, addressHeader) to this surface at (queryHandle,
        /// messageMap). lineInitialized optionally supplies a per-pixel gray mask.
        /// </summary>
        internal override void SearchBitmap(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface rootPath, int captionCollection, int addressHeader, int lockHandle, int nextWrapper, int queryHandle, int messageMap, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface lineInitialized, int currentName)
        {
            // The source must also be a BuilderLoader; otherwise the 'as' cast yields null and
            // reading Bitmap throws NullReferenceException.
            byte[][] sourceBits = (rootPath as BuilderLoader).Bitmap;
            int localSourceX = captionCollection;
            int localTargetIncrement = 0;
            byte[][] localTargetBits;
            // Without a mask, one row of 255 values stands in for a fully opaque mask. The row is
            // read from x 0, so it only needs to be as wide as the source.
            if (lineInitialized == null)
            {
                currentName = 0;
                localSourceX = 0;
                // Only one mask row exists here, and localTargetIncrement stays 0, so every copied
                // row reuses localTargetBits[0].
                localTargetBits = new byte[1][];
                localTargetBits[0] = new byte[rootPath.Width];
                for (int index = 0; index < localTargetBits[0].Length; index++)
                    localTargetBits[0][index] = 255;
            }
            else
            {
                // With a real mask, row index i of the rectangle reads mask row i. The mask x
                // follows the source x, so the mask is laid out in source coordinates.
                localTargetIncrement = 1;
                localTargetBits = (lineInitialized as MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface).Bitmap;
            }
            byte[][] localBits = this.rootPath.Bitmap;
            for (int index = 0; index < nextWrapper; index++)
            {
                // Target rows are offset by the target's Y1 and source rows by the source's Y1.
                // Both x positions are doubled for 2-byte pixels, while the mask x is in whole
                // bytes.
                this.queryHandle.FindCommand(localBits[index + messageMap - this.rootPath.Bounds.Y1], (queryHandle - this.rootPath.Bounds.X1) * 2, lockHandle, sourceBits[index + addressHeader - rootPath.Bounds.Y1], captionCollection * 2, localTargetBits[index * localTargetIncrement], localSourceX);
            }
        }
    }
    /// <summary>
    /// Targets a strip surface of int rows, one packed 32-bit pixel per element. No x offsets are
    /// scaled, and NavigateImage passes the caller's pixel array straight through without a scratch
    /// buffer.
    /// </summary>
    internal class ToolboxScope : OutlineSet
    {
        /// <summary>
        /// Target surface whose Bounds translate absolute coordinates into row and element indices.
        /// </summary>
        private MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> lockHandle;
        internal ToolboxScope(MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> rootPath)
            : base()
        {
            this.lockHandle = rootPath;
        }
        /// <summary>
        /// Same span walk as the other CloneView versions: nodeID[1..count] for row PrintFile, with
        /// the x offset in int elements rather than bytes.
        /// </summary>
        internal override void CloneView(AssemblyLayout rootPath)
        {
            int y = rootPath.PrintFile;
            int count = rootPath.UpdateNetwork();
            for (int index = 1; index <= count; index++)
            {
                TeltanexInvoker area = rootPath.nodeID[index];
                queryHandle.CloseConnection(this.lockHandle.Bitmap[y - this.lockHandle.Bounds.Y1], area.rootPath - this.lockHandle.Bounds.X1, area.captionCollection, rootPath.lockAvailable, rootPath.addressInstance, area.addressHeader);
            }
        }
        internal override void NavigateImage(int rootPath, int captionCollection, int addressHeader, int[] lockHandle, int nextWrapper, byte[] queryHandle, int messageMap)
        {
            // The source ints already match the target's format, so the caller's array and its
            // start index nextWrapper are forwarded unchanged.
            this.queryHandle.CloseConnection(this.lockHandle.Bitmap[captionCollection - this.lockHandle.Bounds.Y1], rootPath - this.lockHandle.Bounds.X1, addressHeader, lockHandle, nextWrapper, queryHandle, messageMap);
        }
        /// <summary>
        /// Rectangle copy with the same parameter meanings and mask rules as
        /// DiskFactory.SearchBitmap. The source must be an int strip surface, or the cast yields
        /// null and Bitmap access throws.
        /// </summary>
        internal override void SearchBitmap(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface rootPath, int captionCollection, int addressHeader, int lockHandle, int nextWrapper, int queryHandle, int messageMap, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface lineInitialized, int currentName)
        {
            int[][] sourceBits = (rootPath as MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int>).Bitmap;
            int localSourceX = captionCollection;
            int localTargetIncrement = 0;
            byte[][] localTargetBits;
            if (lineInitialized == null)
            {
                currentName = 0;
                localSourceX = 0;
                localTargetBits = new byte[1][];
                localTargetBits[0] = new byte[rootPath.Width];
                for (int index = 0; index < localTargetBits[0].Length; index++) localTargetBits[0][index] = 255;
            }
            else
            {
                localTargetIncrement = 1;
                localTargetBits = (lineInitialized as MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface).Bitmap;
            }
            for (int index = 0; index < nextWrapper; index++)
            {
                // Both x values are unscaled element indices, because each int holds a whole
                // pixel.
                this.queryHandle.CloseConnection(this.lockHandle.Bitmap[index + messageMap - this.lockHandle.Bounds.Y1], queryHandle - this.lockHandle.Bounds.X1, lockHandle, sourceBits[index + addressHeader - rootPath.Bounds.Y1], captionCollection, localTargetBits[index * localTargetIncrement], localSourceX);
            }
        }
    }
    /// <summary>
    /// Targets a strip surface of byte rows with 3 bytes per pixel, so target x offsets are
    /// tripled. The scratch buffer and the source rows hold 4 bytes per pixel.
    /// </summary>
    internal class MenuItemSet : OutlineSet
    {
        /// <summary>
        /// Target surface; Bounds.X1/Y1 convert absolute coordinates into row and byte positions.
        /// </summary>
        private MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> rootPath;
        private byte[] captionCollection;
        /// <summary>
        /// Pixel capacity of the scratch buffer: 65536 pixels × 4 bytes = the 262144 bytes
        /// allocated below.
        /// </summary>
        private const int addressHeader = 65536;
        internal MenuItemSet(MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> rootPath)
            : base()
        {
            this.rootPath = rootPath;
            // Holds 65536 four-byte pixels; longer NavigateImage runs throw
            // IndexOutOfRangeException.
            this.captionCollection = new byte[262144];
        }
        /// <summary>
        /// Span walk over nodeID[1..count] for row PrintFile. A span at x=20 with Bounds.X1=0
        /// starts at byte 60 of its row.
        /// </summary>
        internal override void CloneView(AssemblyLayout rootPath)
        {
            int y = rootPath.PrintFile;
            int count = rootPath.UpdateNetwork();
            for (int index = 1; index <= count; index++)
            {
                TeltanexInvoker area = rootPath.nodeID[index];
                queryHandle.ProcessDrive(this.rootPath.Bitmap[y - this.rootPath.Bounds.Y1], (area.rootPath - this.rootPath.Bounds.X1) * 3, area.captionCollection, rootPath.lockAvailable, rootPath.addressInstance, area.addressHeader);
            }
        }
        internal override void NavigateImage(int rootPath, int captionCollection, int addressHeader, int[] lockHandle, int nextWrapper, byte[] queryHandle, int messageMap)
        {
            // Splits each ARGB int into four bytes in the order red, green, blue, alpha: bits
            // 16–23 go to offset 0 and bits 24–31 to offset 3.
            for (int index = 0; index < addressHeader; index++)
            {
                this.captionCollection[4 * index + 3] = (byte)((lockHandle[nextWrapper + index] >> 24) & 0xff);
                this.captionCollection[4 * index] = (byte)((lockHandle[nextWrapper + index] >> 16) & 0xff);
                this.captionCollection[4 * index + 1] = (byte)((lockHandle[nextWrapper + index] >> 8) & 0xff);
                this.captionCollection[4 * index + 2] = (byte)((lockHandle[nextWrapper + index]) & 0xff);
            }
            // The target x is scaled by 3 for the row's 3-byte pixels, while the scratch offset is
            // in 4-byte units.
            this.queryHandle.ProcessDrive(this.rootPath.Bitmap[captionCollection - this.rootPath.Bounds.Y1], (rootPath - this.rootPath.Bounds.X1) * 3, addressHeader, this.captionCollection, nextWrapper * 4, queryHandle, messageMap);
        }
        /// <summary>
        /// Rectangle copy as in the other SearchBitmap versions. The source must be a byte strip
        /// surface, and its x is scaled by 4 while the target x is scaled by 3.
        /// </summary>
        internal override void SearchBitmap(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface rootPath, int captionCollection, int addressHeader, int lockHandle, int nextWrapper, int queryHandle, int messageMap, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface lineInitialized, int currentName)
        {
            byte[][] sourceBits = (rootPath as MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte>).Bitmap;
            int localSourceX = captionCollection;
            int localTargetIncrement = 0;
            byte[][] localTargetBits;
            if (lineInitialized == null)
            {
                currentName = 0;
                localSourceX = 0;
                localTargetBits = new byte[1][];
                localTargetBits[0] = new byte[rootPath.Width];
                for (int index = 0; index < localTargetBits[0].Length; index++) localTargetBits[0][index] = 255;
            }
            else
            {
                localTargetIncrement = 1;
                localTargetBits = (lineInitialized as MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface).Bitmap;
            }
            for (int index = 0; index < nextWrapper; index++)
            {
                // One call per rectangle row; mask row index*localTargetIncrement is either the
                // shared opaque row or mask row index.
                this.queryHandle.ProcessDrive(this.rootPath.Bitmap[index + messageMap - this.rootPath.Bounds.Y1], (queryHandle - this.rootPath.Bounds.X1) * 3, lockHandle, sourceBits[index + addressHeader - rootPath.Bounds.Y1], captionCollection * 4, localTargetBits[index * localTargetIncrement], localSourceX);
            }
        }
    }
    /// <summary>
    /// Targets an 8-bit gray strip surface, one byte per pixel. This subclass also exposes that
    /// surface as the mask surface through ReplacePane.
    /// </summary>
    internal class ProcessTree : OutlineSet
    {
        /// <summary>
        /// The wrapped gray surface; it is both the write target for spans and the value returned
        /// as the mask.
        /// </summary>
        private MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface nextWrapper;
        internal ProcessTree(MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface rootPath)
            : base()
        {
            this.nextWrapper = rootPath;
        }
        /// <summary>
        /// Returns the wrapped surface itself, so callers that draw a mask through this object and
        /// callers that read the mask share the same bytes.
        /// </summary>
        internal override MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface ReplacePane()
        {
            return this.nextWrapper;
        }
        /// <summary>
        /// Copies span bytes directly instead of calling queryHandle, so only the span data in
        /// addressInstance reaches the surface.
        /// </summary>
        internal override void CloneView(AssemblyLayout rootPath)
        {
            int y = rootPath.PrintFile;
            int count = rootPath.UpdateNetwork();
            for (int index = 1; index <= count; index++)
            {
                TeltanexInvoker area = rootPath.nodeID[index];
                // Copies area.captionCollection bytes from addressInstance at area.addressHeader
                // into the row at surface-relative x. Since pixels are one byte, the byte count
                // equals the pixel count.
                Buffer.BlockCopy(rootPath.addressInstance, area.addressHeader, this.nextWrapper.Bitmap[y - this.nextWrapper.Bounds.Y1], area.rootPath - this.nextWrapper.Bounds.X1, area.captionCollection);
            }
        }
    }
    /// <summary>
    /// Targets a byte surface stored as one flat array, 4 bytes per pixel. Each position is
    /// computed as (row × Width + column) × 4.
    /// </summary>
    internal class BookmarkLayout : OutlineSet
    {
        /// <summary>
        /// Target surface; its Width is the row length in pixels used to flatten (row, column)
        /// pairs.
        /// </summary>
        private MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface rootPath;
        private byte[] captionCollection;
        /// <summary>
        /// Pixel capacity of the scratch buffer: 32768 pixels × 4 bytes = the 131072 bytes
        /// allocated below.
        /// </summary>
        private const int addressHeader = 32768;
        internal BookmarkLayout(MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface rootPath)
            : base()
        {
            this.rootPath = rootPath;
            // Holds 32768 four-byte pixels; NavigateImage runs longer than that throw
            // IndexOutOfRangeException.
            this.captionCollection = new byte[131072];
        }
        internal override void CloneView(AssemblyLayout rootPath)
        {
            int y = rootPath.PrintFile;
            int count = rootPath.UpdateNetwork();
            for (int index = 1; index <= count; index++)
            {
                TeltanexInvoker area = rootPath.nodeID[index];
                // Flattened offset example: with Width 200, Bounds at (0,0), y=2 and span x=5, the
                // offset is (2*200+5)*4 = 1620.
                queryHandle.CloseConnection(this.rootPath.Bitmap, ((y - this.rootPath.Bounds.Y1) * this.rootPath.Width + (area.rootPath - this.rootPath.Bounds.X1)) * 4, area.captionCollection, rootPath.lockAvailable, rootPath.addressInstance, area.addressHeader);
            }
        }
        internal override void NavigateImage(int rootPath, int captionCollection, int addressHeader, int[] lockHandle, int nextWrapper, byte[] queryHandle, int messageMap)
        {
            // Same byte order as MenuItemSet: red, green and blue at offsets 0–2 and alpha at
            // offset 3.
            for (int index = 0; index < addressHeader; index++)
            {
                this.captionCollection[4 * index + 3] = (byte)((lockHandle[nextWrapper + index] >> 24) & 0xff);
                this.captionCollection[4 * index] = (byte)((lockHandle[nextWrapper + index] >> 16) & 0xff);
                this.captionCollection[4 * index + 1] = (byte)((lockHandle[nextWrapper + index] >> 8) & 0xff);
                this.captionCollection[4 * index + 2] = (byte)((lockHandle[nextWrapper + index]) & 0xff);
            }
            // The target row is captionCollection and the column rootPath, both relative to Bounds
            // before flattening.
            this.queryHandle.CloseConnection(this.rootPath.Bitmap, ((captionCollection - this.rootPath.Bounds.Y1) * this.rootPath.Width + (rootPath - this.rootPath.Bounds.X1)) * 4, addressHeader, this.captionCollection, nextWrapper * 4, queryHandle, messageMap);
        }
        /// <summary>
        /// Rectangle copy where the target, source and mask are all flat arrays. The source must be
        /// a PdfByteRenderingSurface and a mask a PdfGray8RenderingSurface, or the casts yield
        /// null.
        /// </summary>
        internal override void SearchBitmap(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface rootPath, int captionCollection, int addressHeader, int lockHandle, int nextWrapper, int queryHandle, int messageMap, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface lineInitialized, int currentName)
        {
            byte[] sourceBits = (rootPath as MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface).Bitmap;
            int localSourceX = captionCollection;
            int localSourceWidth = rootPath.Width;
            byte[] localTargetBits;
            // Without a mask, localSourceWidth and localSourceX are zeroed, so every row's mask
            // offset index*0+0 is 0 and reads the same opaque row.
            if (lineInitialized == null)
            {
                currentName = 0;
                localSourceX = 0;
                localSourceWidth = 0;
                localTargetBits = new byte[rootPath.Width];
                for (int index = 0; index < localTargetBits.Length; index++) localTargetBits[index] = 255;
            }
            else
            {
                // With a mask, row i of the rectangle reads from offset i × source Width + source
                // x, so the mask shares the source's width.
                localTargetBits = (lineInitialized as MivaFen.Rendering.RenderingSurfaces.PdfGray8RenderingSurface).Bitmap;
            }
            for (int index = 0; index < nextWrapper; index++)
            {
                // Source offsets are flattened with the source's Width and Y1, but its x is used
                // as given rather than shifted by the source's X1.
                this.queryHandle.CloseConnection(this.rootPath.Bitmap, ((index + messageMap - this.rootPath.Bounds.Y1) * this.rootPath.Width + (queryHandle - this.rootPath.Bounds.X1)) * 4, lockHandle, sourceBits, ((index + addressHeader - rootPath.Bounds.Y1) * rootPath.Width + captionCollection) * 4, localTargetBits, index * localSourceWidth + localSourceX);
            }
        }
    }
    /// <summary>
    /// Targets a flat byte surface with 2 bytes per pixel, gray then alpha. It pairs the flat
    /// addressing of BookmarkLayout with the gray conversion of DiskFactory.
    /// </summary>
    internal class StreamProvider : OutlineSet
    {
        private MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface rootPath;
        private byte[] captionCollection;
        /// <summary>
        /// Pixel capacity of the scratch buffer: 16384 pixels × 2 bytes = the 32768 bytes allocated
        /// below.
        /// </summary>
        private const int addressHeader = 16384;
        internal StreamProvider(MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface rootPath)
            : base()
        {
            this.rootPath = rootPath;
            // Holds 16384 gray+alpha pixels; longer NavigateImage runs throw
            // IndexOutOfRangeException.
            this.captionCollection = new byte[32768];
        }
        /// <summary>
        /// Same 16-bit packing as DiskFactory.AllocateProject: alpha in the high byte and the
        /// truncated R/G/B mean in the low byte. For example, 0xFF306090 gives (48+96+144)/3 = 96,
        /// so the result is 0xFF60.
        /// </summary>
        internal override int AllocateProject(int rootPath)
        {
            byte alpha = (byte)((rootPath >> 24) & 0xff);
            byte red = (byte)((rootPath >> 16) & 0xff);
            byte green = (byte)((rootPath >> 8) & 0xff);
            byte blue = (byte)((rootPath) & 0xff);
            byte average = (byte)((red + green + blue) / 3);
            return ((alpha << 8) | average);
        }
        /// <summary>
        /// Span walk over nodeID[1..count]; the flattened pixel offset is doubled for the 2-byte
        /// pixels.
        /// </summary>
        internal override void CloneView(AssemblyLayout rootPath)
        {
            int y = rootPath.PrintFile;
            int count = rootPath.UpdateNetwork();
            for (int index = 1; index <= count; index++)
            {
                TeltanexInvoker area = rootPath.nodeID[index];
                queryHandle.FindCommand(this.rootPath.Bitmap, ((y - this.rootPath.Bounds.Y1) * this.rootPath.Width + (area.rootPath - this.rootPath.Bounds.X1)) * 2, area.captionCollection, rootPath.lockAvailable, rootPath.addressInstance, area.addressHeader);
            }
        }
        internal override void NavigateImage(int rootPath, int captionCollection, int addressHeader, int[] lockHandle, int nextWrapper, byte[] queryHandle, int messageMap)
        {
            byte red;
            byte green;
            byte blue;
            byte alpha;
            // Converts each pixel to a gray byte followed by its alpha, written from the start of
            // the scratch buffer.
            for (int index = 0; index < addressHeader; index++)
            {
                //BGRA
                alpha = (byte)((lockHandle[nextWrapper + index] >> 24) & 0xff);
                red = (byte)((lockHandle[nextWrapper + index] >> 16) & 0xff);
                green = (byte)((lockHandle[nextWrapper + index] >> 8) & 0xff);
                blue = (byte)((lockHandle[nextWrapper + index]) & 0xff);

                this.captionCollection[2 * index] = (byte)((red + green + blue) / 3);
                this.captionCollection[2 * index + 1] = alpha;
            }
            // The target offset is the flattened pixel index × 2; the scratch offset passed is
            // nextWrapper × 2.
            this.queryHandle.FindCommand(this.rootPath.Bitmap, ((captionCollection - this.rootPath.Bounds.Y1) * this.rootPath.Width + (rootPath - this.rootPath.Bounds.X1)) * 2, addressHeader, this.captionCollection, nextWrapper * 2, queryHandle, messageMap);
        }
        /// <summary>
        /// Rectangle copy in flat layout: both the target and source offsets are the flattened
        /// pixel index × 2, and the mask offset is in bytes.
        /// </summary>
        internal override void SearchBitmap(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface rootPath, int captionCollection, int addressHeader, int lockHandle, int nextWrapper, int queryHandle, int messageMap, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface lineInitialized, int currentName)
        {
            byte[] sourceBits = (rootPath as MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface).Bitmap;
            int localSourceX = captionCollection;
            int localSourceWidth = rootPath.Width;
            byte[] localTargetBits;
            // A null mask zeroes the mask stride and start, so each row reuses byte 0 onward of
            // one opaque row.
            if (lineInitialized == null)
            {
                currentName = 0;
                localSourceX = 0;
                localSourceWidth = 0;
                localTargetBits = new byte[rootPath.Width];
                for (int index = 0; index < localTargetBits.Length; index++) localTargetBits[index] = 255;
            }
            else
            {
                localTargetBits = (lineInitialized as MivaFen.Rendering.RenderingSurfaces.PdfGray8RenderingSurface).Bitmap;
            }
            for (int index = 0; index < nextWrapper; index++)
            {
                // One call per rectangle row; the source row is index + addressHeader, shifted by
                // the source's Y1 and flattened with its Width.
                this.queryHandle.FindCommand(this.rootPath.Bitmap, ((index + messageMap - this.rootPath.Bounds.Y1) * this.rootPath.Width + (queryHandle - this.rootPath.Bounds.X1)) * 2, lockHandle, sourceBits, ((index + addressHeader - rootPath.Bounds.Y1) * rootPath.Width + captionCollection) * 2, localTargetBits, index * localSourceWidth + localSourceX);
            }
        }
    }
    /// <summary>
    /// Targets a flat surface with one byte per pixel: target offsets are not scaled. Its scratch
    /// buffer and its source offsets still use the 2-byte gray+alpha form.
    /// </summary>
    internal class StubOptions : OutlineSet
    {
        private MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface rootPath;
        private byte[] captionCollection;
        /// <summary>
        /// Pixel capacity of the scratch buffer: 16384 pixels × 2 bytes = the 32768 bytes allocated
        /// below.
        /// </summary>
        private const int addressHeader = 16384;
        internal StubOptions(MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface rootPath)
            : base()
        {
            this.rootPath = rootPath;
            this.captionCollection = new byte[32768];
        }
        /// <summary>
        /// Same alpha-and-average packing as the other AllocateProject versions, for example
        /// 0x00FFFFFF becomes 0x00FF.
        /// </summary>
        internal override int AllocateProject(int rootPath)
        {
            byte alpha = (byte)((rootPath >> 24) & 0xff);
            byte red = (byte)((rootPath >> 16) & 0xff);
            byte green = (byte)((rootPath >> 8) & 0xff);
            byte blue = (byte)((rootPath) & 0xff);
            byte average = (byte)((red + green + blue) / 3);
            return ((alpha << 8) | average);
        }
        /// <summary>
        /// Span walk where the flattened offset is used directly as a byte index, because target
        /// pixels are single bytes.
        /// </summary>
        internal override void CloneView(AssemblyLayout rootPath)
        {
            int y = rootPath.PrintFile;
            int count = rootPath.UpdateNetwork();
            for (int index = 1; index <= count; index++)
            {
                TeltanexInvoker area = rootPath.nodeID[index];
                // With Width 100, Bounds at (0,0), y=1 and span x=7, the target offset is 1*100+7
                // = 107, with no multiplier.
                queryHandle.FindBuilder(this.rootPath.Bitmap, ((y - this.rootPath.Bounds.Y1) * this.rootPath.Width + (area.rootPath - this.rootPath.Bounds.X1)), area.captionCollection, rootPath.lockAvailable, rootPath.addressInstance, area.addressHeader);
            }
        }
        internal override void NavigateImage(int rootPath, int captionCollection, int addressHeader, int[] lockHandle, int nextWrapper, byte[] queryHandle, int messageMap)
        {
            byte red;
            byte green;
            byte blue;
            byte alpha;
            // Builds gray+alpha pairs in the scratch buffer, so queryHandle.FindBuilder receives
            // 2-byte input for a 1-byte target.
            for (int index = 0; index < addressHeader; index++)
            {
                //BGRA
                alpha = (byte)((lockHandle[nextWrapper + index] >> 24) & 0xff);
                red = (byte)((lockHandle[nextWrapper + index] >> 16) & 0xff);
                green = (byte)((lockHandle[nextWrapper + index] >> 8) & 0xff);
                blue = (byte)((lockHandle[nextWrapper + index]) & 0xff);

                this.captionCollection[2 * index] = (byte)((red + green + blue) / 3);
                this.captionCollection[2 * index + 1] = alpha;
            }
            this.queryHandle.FindBuilder(this.rootPath.Bitmap, ((captionCollection - this.rootPath.Bounds.Y1) * this.rootPath.Width + (rootPath - this.rootPath.Bounds.X1)), addressHeader, this.captionCollection, nextWrapper * 2, queryHandle, messageMap);
        }
        /// <summary>
        /// Rectangle copy whose target offset is unscaled, whose source offset is doubled for
        /// 2-byte source pixels, and whose mask uses the source width.
        /// </summary>
        internal override void SearchBitmap(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface rootPath, int captionCollection, int addressHeader, int lockHandle, int nextWrapper, int queryHandle, int messageMap, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface lineInitialized, int currentName)
        {
            byte[] sourceBits = (rootPath as MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface).Bitmap;
            int localSourceX = captionCollection;
            int localSourceWidth = rootPath.Width;
            byte[] localTargetBits;
            // Without a mask, a Width-long opaque row is read at offset 0 for every row.
            if (lineInitialized == null)
            {
                currentName = 0;
                localSourceX = 0;
                localSourceWidth = 0;
                localTargetBits = new byte[rootPath.Width];
                for (int index = 0; index < rootPath.Width; ++index) localTargetBits[index] = 255;
            }
            else
            {
                localTargetBits = (lineInitialized as MivaFen.Rendering.RenderingSurfaces.PdfGray8RenderingSurface).Bitmap;
            }
            for (int index = 0; index < nextWrapper; index++)
            {
                // Target and source strides differ here, 1 versus 2 bytes per pixel, so the two
                // offsets use the same coordinates but different multipliers.
                this.queryHandle.FindBuilder(this.rootPath.Bitmap, ((index + messageMap - this.rootPath.Bounds.Y1) * this.rootPath.Width + (queryHandle - this.rootPath.Bounds.X1)), lockHandle, sourceBits, ((index + addressHeader - rootPath.Bounds.Y1) * rootPath.Width + captionCollection) * 2, localTargetBits, index * localSourceWidth + localSourceX);
            }
        }
    }

    /// <summary>
    /// Targets a flat byte surface with 3 bytes per pixel. The scratch buffer and the source
    /// surface hold 4 bytes per pixel, in the same red, green, blue, alpha order as MenuItemSet.
    /// </summary>
    internal class DialogAttribute : OutlineSet
    {
        private MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface rootPath;
        private byte[] captionCollection;
        /// <summary>
        /// Pixel capacity of the scratch buffer: 16384 pixels × 4 bytes = the 65536 bytes allocated
        /// below.
        /// </summary>
        private const int addressHeader = 16384;
        internal DialogAttribute(MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface rootPath)
            : base()
        {
            this.rootPath = rootPath;
            // Holds 16384 four-byte pixels; a longer NavigateImage run throws
            // IndexOutOfRangeException.
            this.captionCollection = new byte[65536];
        }
        /// <summary>
        /// Span walk using the flattened pixel offset × 3. For example, Width 50, Bounds at (0,0),
        /// y=2 and x=4 give (100+4)*3 = 312.
        /// </summary>
        internal override void CloneView(AssemblyLayout rootPath)
        {
            int y = rootPath.PrintFile;
            int count = rootPath.UpdateNetwork();
            for (int index = 1; index <= count; index++)
            {
                TeltanexInvoker area = rootPath.nodeID[index];
                queryHandle.ProcessDrive(this.rootPath.Bitmap, ((y - this.rootPath.Bounds.Y1) * this.rootPath.Width + (area.rootPath - this.rootPath.Bounds.X1)) * 3, area.captionCollection, rootPath.lockAvailable, rootPath.addressInstance, area.addressHeader);
            }
        }
        internal override void NavigateImage(int rootPath, int captionCollection, int addressHeader, int[] lockHandle, int nextWrapper, byte[] queryHandle, int messageMap)
        {
            // Splits each ARGB int into red, green, blue and alpha bytes at offsets 0–3 of its
            // 4-byte scratch slot.
            for (int index = 0; index < addressHeader; index++)
            {
                this.captionCollection[4 * index + 3] = (byte)((lockHandle[nextWrapper + index] >> 24) & 0xff);
                this.captionCollection[4 * index] = (byte)((lockHandle[nextWrapper + index] >> 16) & 0xff);
                this.captionCollection[4 * index + 1] = (byte)((lockHandle[nextWrapper + index] >> 8) & 0xff);
                this.captionCollection[4 * index + 2] = (byte)((lockHandle[nextWrapper + index]) & 0xff);
            }
            // The target offset is scaled by 3 and the scratch offset by 4, matching the two
            // layouts.
            this.queryHandle.ProcessDrive(this.rootPath.Bitmap, ((captionCollection - this.rootPath.Bounds.Y1) * this.rootPath.Width + (rootPath - this.rootPath.Bounds.X1)) * 3, addressHeader, this.captionCollection, nextWrapper * 4, queryHandle, messageMap);
        }
        /// <summary>
        /// Rectangle copy with 3-byte target pixels and 4-byte source pixels. The source must be a
        /// PdfByteRenderingSurface and a mask a PdfGray8RenderingSurface.
        /// </summary>
        internal override void SearchBitmap(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface rootPath, int captionCollection, int addressHeader, int lockHandle, int nextWrapper, int queryHandle, int messageMap, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface lineInitialized, int currentName)
        {
            byte[] sourceBits = (rootPath as MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface).Bitmap;
            int localSourceX = captionCollection;
            int localSourceWidth = rootPath.Width;
            byte[] localTargetBits;
            // A null mask becomes one opaque row read at offset 0 for every rectangle row.
            if (lineInitialized == null)
            {
                currentName = 0;
                localSourceX = 0;
                localSourceWidth = 0;
                localTargetBits = new byte[rootPath.Width];
                for (int index = 0; index < rootPath.Width; ++index) localTargetBits[index] = 255;
            }
            else
            {
                localTargetBits = (lineInitialized as MivaFen.Rendering.RenderingSurfaces.PdfGray8RenderingSurface).Bitmap;
            }
            for (int index = 0; index < nextWrapper; index++)
            {
                // Per row, the target offset uses the target's Width and a multiplier of 3, the
                // source offset the source's Width and a multiplier of 4, and the mask offset the
                // source's Width in plain bytes.
                this.queryHandle.ProcessDrive(this.rootPath.Bitmap, ((index + messageMap - this.rootPath.Bounds.Y1) * this.rootPath.Width + (queryHandle - this.rootPath.Bounds.X1)) * 3, lockHandle, sourceBits, ((index + addressHeader - rootPath.Bounds.Y1) * rootPath.Width + captionCollection) * 4, localTargetBits, index * localSourceWidth + localSourceX);
            }
        }
    }
}
