/*
 * Represents one rectangular tile of a page, identified by a packed 64-bit key that encodes a
 * flag, document id, page number, level, row and column. The constructors build that key and
 * record the size and tag. PrintDrive must then run to create the pixel layout before
 * DetachOutline copies pixels into it, and Dispose drops the layout. SavePlugin copies identity
 * fields from another tile without touching its pixels or layout.
 */
using System;

namespace MivaFen.View.Wpf
{
    internal class ActivatorContext : IDisposable
    {
        private TeltanexLayout layout;
        private double scale;
        private bool flag;
        /// <summary>
        /// Multiplier that SelectSolution and ToggleActivator apply to the column and the row.
        /// </summary>
        internal const int lockMap = 512;
        /// <summary>
        /// Key layout from bit 0 upward: column 8 bits, row 8 bits, level 16 bits, page 24 bits,
        /// document 7 bits, and the flag at bit 63.
        /// </summary>
        private const int ByteMask = 255;
        private const int RowShift = 8;
        private const int LevelShift = 16;
        private const int LevelMask = 65535;
        private const int PageShift = 32;
        private const int PageMask = 16777215;
        private const int DocumentShift = 56;
        private const int DocumentMask = 127;
        internal const int valuesDisposed = 63;
        internal const int caption = 1;
        private bool isPageTile;
        private int tag;
        private long key;
        private int width;
        private int height;
        private bool needsUpdate;
        private int[] pixels;
        private bool disposed;
        private IntPtr nativeHandle = IntPtr.Zero;
        private bool marked;

        internal ActivatorContext(ConnectionEditor page, int highFlag, int level, int row, int column, int width, int height)
        {
            this.isPageTile = true;
            this.width = width;
            this.height = height;
            this.needsUpdate = true;

            // highFlag must be 0 or 1 and the document id 0–127, otherwise their bits overlap at
            // the top of the key.
            this.key = (long)highFlag << valuesDisposed | (long)page.ListMenu.DocumentID << DocumentShift;
            // Example: page 5, level 2, row 1 and column 4 give low bits 0x0000000500020104; row
            // and column are not masked, so values above 255 spill into the neighbouring fields.
            this.key |= (long)page.SplitSelection.ShowCondition << PageShift | (long)level << LevelShift | (long)row << 8 | column;
            this.tag = page.DisconnectDrive;
        }

        /// <summary>
        /// Builds the same key layout as the page constructor, taking the document id and page
        /// number through the PathManager's members.
        /// </summary>
        internal ActivatorContext(PathManager page, int highFlag, int level, int row, int column, int width, int height)
        {
            this.isPageTile = false;
            this.width = width;
            this.height = height;
            this.needsUpdate = true;

            this.key = (long)highFlag << valuesDisposed | (long)page.BatchBuild.ListMenu.DocumentID << DocumentShift;
            this.key |= (long)page.ExtractDisk.BuildResource << PageShift | (long)level << LevelShift | (long)row << 8 | column;
            this.tag = page.DisconnectDrive;
            this.needsUpdate = true;
        }

        internal TeltanexLayout ReduceMenuItem { get { return this.layout; } }

        internal void PrintDrive(bool flag, double scale, AddinStream stream)
        {
            this.flag = flag;
            this.scale = scale;
            // Each call replaces any earlier layout with a new one sized from the stored width and
            // height and the given scale.
            this.layout = new TeltanexLayout(this.width, this.height, scale);
            this.layout.Freeze();
            // Zeroes the new layout's pixel array.
            this.DisablePackage(this.layout, flag);
        }

        internal bool ViewXmlFile { get { return this.layout != null; } }

        internal void ViewAspect()
        {
            // Fills the optional pixel array with one fixed value and does nothing when the array
            // is null.
            if (this.pixels != null)
            {
                for (int i = 0; i < this.pixels.Length; i++)
                {
                    this.pixels[i] = -65281;
                }
            }
        }

        internal void FindSymbol()
        {
        }

        /// <summary>
        /// Copies a width×height block out of a larger int buffer whose rows are stride ints long,
        /// starting at column x and row y. Example: width 2, stride 10, x 3, y 1 means row 0 copies
        /// 8 bytes from byte offset (1*10+3)*4 = 52. PrintDrive must have created the layout first.
        /// </summary>
        internal void DetachOutline(int[] source, int x, int y, int stride)
        {
            int columnByteSize = this.width * 4;

            for (int i = 0; i < this.height; i++)
            {
                Buffer.BlockCopy(source, ((i + y) * stride + x) * 4, this.layout.ShowCondition, i * columnByteSize, columnByteSize);
            }
        }

        protected virtual void ReduceNode(bool disposing)
        {
            // The guard makes every Dispose call after the first do nothing.
            if (!this.disposed)
            {
                if (this.layout != null)
                {
                    this.layout = null;
                    this.nativeHandle = IntPtr.Zero;
                }

                this.disposed = true;
            }
        }

        internal void DisablePackage(TeltanexLayout layout, bool flag)
        {
            if (layout != null)
            {
                Array.Clear(layout.ShowCondition, 0, layout.ShowCondition.Length);
            }
        }

        internal bool ResolveSelection { get { return this.isPageTile; } }

        internal int UncheckMethod { get { return tag; } set { tag = value; } }

        internal long ToggleToolbar { get { return key; } }

        /// <summary>
        /// Shifting a signed long right by 63 gives 0 or -1; masking with 1 turns that into 0 or 1.
        /// </summary>
        internal int RebuildTeltanex { get { return (int)((key >> valuesDisposed) & 1L); } }

        internal int HideAddin { get { return (int)((key >> DocumentShift) & 127L); } }

        internal int CheckPath { get { return (int)((key >> PageShift) & 16777215L); } }

        internal int AttachBitmap { get { return (int)((key >> LevelShift) & 65535L); } }

        internal int ChangeVector { get { return (int)((key >> 8) & 255L); } }

        internal int CopyForm { get { return (int)(key & 255L); } }

        /// <summary>
        /// Example: column 4 gives 4 * 512 = 2048.
        /// </summary>
        internal int SelectSolution { get { return CopyForm * lockMap; } }

        internal int ToggleActivator { get { return ChangeVector * lockMap; } }

        internal int NavigateReference { get { return width; } }

        internal int RebuildOptions { get { return height; } }

        internal bool ProcessRegistry { get { return needsUpdate; } set { needsUpdate = value; } }

        internal int[] ExitFunction { get { return pixels; } set { pixels = value; } }

        internal bool IncreaseToolbar { get { return disposed; } }

        internal bool DisposeResource { get { return marked; } set { marked = value; } }

        /// <summary>
        /// Copies only the key, size and tag; layout, pixels, flags and disposal state keep their
        /// values.
        /// </summary>
        internal void SavePlugin(ActivatorContext other)
        {
            this.key = other.ToggleToolbar;
            this.width = other.NavigateReference;
            this.height = other.RebuildOptions;
            this.tag = other.UncheckMethod;
        }

        public void Dispose()
        {
            this.ReduceNode(true);
        }
    }
}
