/*
 * Describes one rendered tile of a page. A 64-bit key packs a flag bit, a 7-bit level field, a
 * 24-bit field, an index, a row and a column. The tile's pixels live in an optional
 * EditorCollection stencil mask. Tiles sit on a 512-pixel grid, so row and column convert directly
 * to pixel offsets. SortPartition must run before FindActivator, which copies a tile-sized
 * rectangle out of a larger rendered buffer into the mask.
 */
using System;
using System.Windows.Forms;
using MivaFen.Rendering;

namespace MivaFen.View.Win
{
    /// <summary>
    /// Represents a rendered tile of a PDF page.
    /// </summary>
    internal class GroupInfo : IDisposable
    {
        #region Classic Code

        MemoryContext context;

        int contextId;
        long key;

        int width;
        int height;

        bool invalid;

        /// <summary>
        /// Grid pitch in pixels, used to turn row and column into pixel offsets.
        /// </summary>
        internal const int activeManager = 512;

        const int ByteMask = 0xff;
        const int ByteShift = 8;
        const int IndexShift = 16;
        const int IndexMask = 0xffff;
        const int PageShift = 32;
        const int PageMask = 0xffffff;
        const int LevelShift = 56;
        const int LevelMask = 0x7f;
        /// <summary>
        /// Bit position of the flag. Because it is the top bit, a flag of 1 makes the key negative.
        /// </summary>
        internal const int optionsLength = 63;
        internal const int childManager = 1;


        /// <summary>
        /// Initializes a new instance of the <see cref="GroupInfo"/> class.
        /// </summary>
        internal GroupInfo(PluginSerializer context, int flag, int index, int row, int column, int width, int height)
        {
            this.context = context;

            this.width = width;
            this.height = height;

            this.invalid = true;

            // Key layout: bit 63 is the flag, bits 56–62 the level field, bits 32–55 the 24-bit
            // field, bits 16–31 the index, bits 8–15 the row and bits 0–7 the column. Row and
            // column read back unchanged only within 0–255. For example, level 2, value 5, index
            // 1, row 3 and column 4 give 0x0200000500010304.
            this.key = ((long)flag << optionsLength) | ((long)context.CopyLine.AddWindow << LevelShift);
            this.key |= ((long)context.DisableDevice.AttachOutline << 32) | ((long)index << 16) | ((long)row << 8) | column;

            this.contextId = context.RegisterCommand;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GroupInfo"/> class.
        /// </summary>
        internal GroupInfo(EmulatorInvoker context, int flag, int index, int row, int column, int width, int height)
        {
            this.context = context;

            this.width = width;
            this.height = height;

            this.invalid = true;

            this.key = ((long)flag << optionsLength) | ((long)context.ProcessForm.CopyLine.AddWindow << LevelShift);
            // Same layout as the other constructor, with the level and 24-bit values read through
            // the EmulatorInvoker's members.
            this.key |= ((long)context.BatchBuildAssistant.PrintMenu << 32) | ((long)index << 16) | ((long)row << 8) | column;

            this.contextId = context.RegisterCommand;

            this.invalid = true;
        }

        #endregion

        #region Internal Properties

        internal MemoryContext SortAssistant
        {
            get
            {
                return this.context;
            }
            set
            {
                this.context = value;
            }
        }

        internal int PrintMenu
        {
            get
            {
                return this.contextId;
            }
            set
            {
                this.contextId = value;
            }
        }

        internal long RegisterLine
        {
            get
            {
                return this.key;
            }
        }

        internal int ResolveToolbox
        {
            get
            {
                // For a negative key the arithmetic shift fills with ones, but masking with 1
                // still leaves just bit 63, giving 0 or 1.
                return (int)((this.key >> optionsLength) & 0x1);
            }
        }

        internal int ListCondition
        {
            get
            {
                return (int)((this.key >> LevelShift) & LevelMask);
            }
        }

        internal int IncreaseGroup
        {
            get
            {
                // Each getter shifts its field down and masks it to the field's width, so
                // neighbouring fields cannot leak in.
                return (int)((this.key >> 32) & 0xffffff);
            }
        }

        internal int Enable
        {
            get
            {
                return (int)((this.key >> 16) & 0xffff);
            }
        }

        internal int EditPlugin
        {
            get
            {
                return (int)((this.key >> 8) & 0xff);
            }
        }

        internal int ViewDevice
        {
            get
            {
                return (int)(this.key & 0xff);
            }
        }

        internal int PublishPlugin
        {
            get
            {
                // Column times 512. For example, column 3 starts at x = 1536.
                return (this.ViewDevice * activeManager);
            }
        }

        internal int ViewOutline
        {
            get
            {
                // Row times 512. For example, row 2 starts at y = 1024.
                return (this.EditPlugin * activeManager);
            }
        }

        internal int LoadConnection
        {
            get
            {
                return this.width;
            }
        }

        internal int SaveDomain
        {
            get
            {
                return this.height;
            }
        }

        /// <summary>
        /// Starts true. The tile renderer clears it after copying rendered pixels into the tile.
        /// </summary>
        internal bool CheckDevice
        {
            get
            {
                return this.invalid;
            }
            set
            {
                this.invalid = value;
            }
        }

        int[] mask;

        internal int[] ChangeDeployment
        {
            get
            {
                return this.mask;
            }
            set
            {
                this.mask = value;
            }
        }

        bool disposed;
        internal bool SelectDockingPane
        {
            get
            {
                return this.disposed;
            }
        }

        bool marked;
        internal bool PublishPath
        {
            get
            {
                return this.marked;
            }
            set
            {
                this.marked = value;
            }
        }

        #endregion

        #region internal Methods

        /// <summary>
        /// Copies the key, size, context and context id from another tile. The mask, invalid flag
        /// and marked flag stay this tile's own.
        /// </summary>
        internal void DetachActivator(GroupInfo other)
        {
            this.key = other.RegisterLine;

            this.width = other.LoadConnection;
            this.height = other.SaveDomain;

            this.context = other.SortAssistant;
            this.contextId = other.PrintMenu;
        }

        #endregion

        #region IDisposable implementation

        ~GroupInfo()
        {
            // The finalizer calls HideActivator with false, which still disposes the stencil mask.
            this.HideActivator(false);
        }

        public void Dispose()
        {
            this.HideActivator(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        EditorCollection stencilMask;
        internal EditorCollection SortIcon
        {
            get
            {
                return this.stencilMask;
            }
        }

        /// <summary>
        /// Allocates a mask of this tile's size at the given resolution, then zeroes it.
        /// </summary>
        internal void SortPartition(bool transparent, double resolution)
        {
            this.stencilMask = new EditorCollection(this.width, this.height, (float)resolution);

            this.ExitProject(transparent);
        }

        internal bool SelectBookmark
        {
            get
            {
                return this.stencilMask != null;
            }
        }

        internal void DeleteSolution()
        {

        }

        internal void DisposeOptions()
        {

        }

        /// <summary>
        /// Copies this tile's rectangle from source, a row-major buffer that is stride pixels wide,
        /// starting at pixel (x, y). BlockCopy counts bytes, hence the factors of 4. For example,
        /// with stride 1000, x 100 and y 0, row 1 starts at byte (1 * 1000 + 100) * 4 = 4400. The
        /// mask must already exist.
        /// </summary>
        internal void FindActivator(int[] source, int x, int y, int stride)
        {
            int[] destBufferArray = this.stencilMask.AttachOutline;

            for (int row = 0; row < this.height; row++)
            {
                Buffer.BlockCopy(source, ((row + y) * stride + x) * 4, destBufferArray, row * this.width * 4, this.width * 4);
            }
        }

        /// <summary>
        /// Releases the unmanaged resources used by <see cref="GroupInfo"/> instance and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">If true, disposes unmanaged and managed resources; otherwise only unmanaged resources.</param>
        protected virtual void HideActivator(bool disposing)
        {
            // The disposed flag turns repeat calls into no-ops. The mask is released whatever the
            // value of disposing.
            if (!this.disposed)
            {
                if (this.stencilMask != null)
                {
                    this.stencilMask.Dispose();
                    this.stencilMask = null;
                }

                this.disposed = true;
            }
        }

        internal void ExitProject(bool transparent)
        {
            if (this.stencilMask != null)
            {
                int[] stencilMaskArray = this.stencilMask.AttachOutline;

                // Sets every pixel to zero, including its alpha byte.
                Array.Clear(stencilMaskArray, 0, stencilMaskArray.Length);
            }
        }
    }
}
