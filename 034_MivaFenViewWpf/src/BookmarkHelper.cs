/*
 * Represents one tile of a rendered page or annotation: its pixel size, an owner, a revision
 * number and a 64-bit key that packs a flag, document id, page, level, row and column.
 * DetachRegistry creates the backing WindowScope and zeroes it, and CleanDirectory copies a block
 * of a larger int pixel buffer into it. The key getters unpack the fields again, and row and
 * column are scaled by 512 into pixel offsets. MenuInvoker keys its pool by that key, reuses a
 * tile only when its revision matches, and checks the in-use and disposed flags.
 */
using System;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Provides a bitmap wrapper for a rendered tile.
    /// </summary>
    internal class BookmarkHelper : IDisposable
    {
        private WindowScope bitmap;
        private double dpi;
        private bool renderOption;
        /// <summary>
        /// Tile edge in pixels that turns the row and column fields into offsets; column 3 gives
        /// AttachOptions 1536.
        /// </summary>
        internal const int syncObjectHeader = 512;
        private const int byteMask = 255;

        private const int byteShift = 8;
        private const int levelShift = 16;
        private const int levelMask = 65535;
        /// <summary>
        /// Page occupies bits 32 to 55 and is read back through the 24-bit pageMask; level uses 16
        /// bits and document id 7 bits.
        /// </summary>
        private const int pageShift = 32;
        private const int pageMask = 16777215;
        private const int documentShift = 56;
        private const int documentMask = 127;
        /// <summary>
        /// The flag sits in bit 63, so a flag of 1 makes the whole key negative.
        /// </summary>
        internal const int firstName = 63;
        internal const int messagePosition = 1;

        private DomainScope owner;
        private int revision;
        private long key;
        private int width;
        private int height;
        private bool needsRendering;
        private int[] pixels;
        private bool disposed;
        private bool inUse;
        private IntPtr handle = System.IntPtr.Zero;

        internal BookmarkHelper(ConnectionEditor owner, int flag, int level, int row, int column, int width, int height)
        {
            this.owner = owner;
            this.width = width;
            this.height = height;
            needsRendering = true;
            // Example: flag 0, document 1, page 2, level 3, row 4, column 5 give 1<<56 | 2<<32 |
            // 3<<16 | 4<<8 | 5. Row and column are not masked on write, so values above 255 run
            // into the neighbouring field.
            key = (long)flag << firstName | (long)owner.DeleteXmlFile.DocumentID << documentShift;
            key = key | (long)owner.ExtractImage.NavigateMemory << pageShift | (long)level << levelShift | (long)row << 8 | column;
            // This is the owner's revision at creation. MenuInvoker.AllocateAction hands back a
            // pooled tile only when it equals the requesting template's revision.
            revision = owner.DisposeDrive;
        }
        internal BookmarkHelper(ServerSettings owner, int flag, int level, int row, int column, int width, int height)
        {
            this.owner = owner;
            this.width = width;
            this.height = height;
            needsRendering = true;
            key = (long)flag << firstName | (long)owner.SearchMenu.DeleteXmlFile.DocumentID << documentShift;
            // Same layout as the other constructor, but the document id and page come from the
            // settings' SearchMenu and LoadMenuItem.
            key = key | (long)owner.LoadMenuItem.AttachAssistant << pageShift | (long)level << levelShift | (long)row << 8 | column;
            revision = owner.DisposeDrive;
            needsRendering = true;
        }
        internal WindowScope AddProcess
        {
            get { return bitmap; }
        }
        internal void DetachRegistry(bool renderOption, double dpi, AssemblyContext context)
        {
            this.renderOption = renderOption;
            this.dpi = dpi;
            // Any earlier bitmap is replaced. CopyDockingPane then zeroes the new one and ignores
            // its clear argument.
            this.bitmap = new WindowScope(width, height, dpi);
            this.bitmap.Freeze();
            CopyDockingPane(renderOption);
        }
        internal bool DisposeTreeNode
        {
            // True from DetachRegistry until ShowDisk drops the bitmap.
            get { return bitmap != null; }
        }
        internal void SaveLine()
        {
            // pixels is set only through JoinRegistry, so this does nothing until a caller assigns
            // an array.
            if (pixels != null)
            {
                for (int i = 0; i < pixels.Length; i++)
                {
                    pixels[i] = -65281;
                }
            }
        }
        internal void SearchProcess()
        {
        }
        internal void CleanDirectory(int[] source, int x, int y, int stride)
        {
            // Buffer.BlockCopy counts bytes, hence the factor 4 per int pixel. A 512-wide tile
            // copies 2048 bytes per row, and row i is read from int index (i + y) * stride + x of
            // source. DetachRegistry must have created the bitmap first.
            int rowBytes = width * 4;
            for (int i = 0; i < height; i++)
            {
                Buffer.BlockCopy(source, ((i + y) * stride + x) * 4, this.bitmap.NavigateMemory, i * rowBytes, rowBytes);
            }
        }
        protected virtual void ShowDisk(bool disposing)
        {
            if (!disposed)
            {
                // Only the reference is dropped and disposing is not consulted. The disposed flag
                // makes later calls do nothing, and MenuInvoker reads it through InsertStore.
                if (this.bitmap != null)
                {
                    this.bitmap = null;
                    handle = IntPtr.Zero;
                }
                disposed = true;
            }
        }
        internal void CopyDockingPane(bool clear)
        {
            if (this.bitmap != null)
            {
                Array.Clear(this.bitmap.NavigateMemory, 0, this.bitmap.NavigateMemory.Length);
            }
        }
        internal DomainScope ExtractGroup
        {
            get { return owner; }
            set { owner = value; }
        }
        internal int ShowAspect
        {
            get { return revision; }
            set { revision = value; }
        }
        internal long CloneLine
        {
            get { return key; }
        }
        internal int ExitDrive
        {
            get { return (int)((key >> firstName) & 1); }
        }
        internal int DeployDeployment
        {
            get { return (int)((key >> documentShift) & documentMask); }
        }
        internal int UnregisterBitmap
        {
            get { return (int)((key >> pageShift) & pageMask); }
        }
        internal int FreeOutline
        {
            get { return (int)((key >> levelShift) & levelMask); }
        }
        internal int ProcessTextFile
        {
            // Row and column are read back as the low 8 bits of their fields.
            get { return (int)((key >> 8) & 255); }
        }
        internal int ExitTextFile
        {
            get { return (int)(key & 255); }
        }
        internal int AttachOptions
        {
            get { return ExitTextFile * syncObjectHeader; }
        }
        internal int ResolveNetwork
        {
            get { return ProcessTextFile * syncObjectHeader; }
        }
        internal int UncheckNode
        {
            get { return width; }
        }
        internal int DisableToolbar
        {
            get { return height; }
        }
        internal bool SearchPlugin
        {
            get { return needsRendering; }
            set { needsRendering = value; }
        }
        internal int[] JoinRegistry
        {
            get { return pixels; }
            set { pixels = value; }
        }
        internal bool InsertStore
        {
            get { return disposed; }
        }
        internal bool UpdateMethod
        {
            get { return inUse; }
            set { inUse = value; }
        }
        internal void OpenStore(BookmarkHelper source)
        {
            // Takes over key, size, owner and revision only. The bitmap, pixels and the render and
            // in-use flags keep their current values.
            key = source.CloneLine;
            width = source.UncheckNode;
            height = source.DisableToolbar;
            owner = source.ExtractGroup;
            revision = source.ShowAspect;
        }
        ~BookmarkHelper()
        {
            // The finalizer passes false, while Dispose passes true and suppresses finalization;
            // ShowDisk treats both alike.
            this.ShowDisk(false);
        }
        public void Dispose()
        {
            this.ShowDisk(true);

            GC.SuppressFinalize(this);
        }
    }
}
