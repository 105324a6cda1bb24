/*
 * Describes one tile of a rendered page: its pixel size, its source, the source's CleanCommand
 * value at creation, and a 64-bit key packing layer, document ID, page, scale, row and column.
 * SavePartition creates the bitmap, freezes it and zeroes its pixels; FormatMenu then copies a
 * tile-sized rectangle out of a larger pixel array into it. The key's fields are read back by
 * separate properties, and row and column are also exposed multiplied by 512. Dispose and the
 * finalizer both go through IncreaseEditor, which drops the bitmap reference only once.
 */
using System;

namespace MivaFen.View.Wpf
{
    internal class AssistantOptions : IDisposable
    {
        /// <summary>
        /// Multiplier that turns the row and column fields into offsets; row 3 gives 1536.
        /// </summary>
        internal const int managerDisposed = 512;
        private const int byteMask = 0xff;
        private const int byteShift = 8;
        private const int scaleShift = 16;
        private const int scaleMask = 65535;
        private const int pageShift = 32;
        private const int pageMask = 0xFFFFFF;
        private const int documentShift = 56;
        private const int documentMask = 127;
        /// <summary>
        /// Bit position of the layer flag, the top bit of the key; QuoteDialog reads back only that
        /// one bit.
        /// </summary>
        internal const int colorMap = 63;
        internal const int rootPath = 1;
        private IntPtr handle = IntPtr.Zero;
        private BookmarkInvoker bitmap;
        private double scaleFactor;
        private bool highQuality;
        private ControlContext source;
        private int revision;
        private long key;
        private int width;
        private int height;
        private bool needsRefresh;
        private int[] fillPixels;
        private bool disposed;
        private bool marked;

        /// <summary>
        /// Key layout from the top: layer at bit 63, document ID in bits 56-62, page in bits 32-55,
        /// scale in bits 16-31, row in bits 8-15, column in bits 0-7. Inputs are ORed in unmasked,
        /// so each must fit its field, for example row and column below 256. Document 2, page 5,
        /// scale 100, row 3, column 4 gives 2&lt;&lt;56 | 5&lt;&lt;32 | 100&lt;&lt;16 | 3&lt;&lt;8
        /// | 4.
        /// </summary>
        internal AssistantOptions(DialogSettings source, int layer, int scale, int row, int column, int width, int height)
        {
            this.source = source;
            this.width = width;
            this.height = height;
            this.needsRefresh = true;
            this.key = (long)layer << colorMap;
            this.key |= (long)source.GenerateRegistry.DocumentID << documentShift;
            this.key |= (long)source.RegisterTreeNode.OrderAssistant << pageShift;
            this.key |= (long)scale << scaleShift;
            this.key |= (long)row << 8;
            this.key |= column;
            // Records the source's CleanCommand value; ReplaceFunction exposes it and can
            // overwrite it.
            this.revision = source.CleanCommand;
        }

        /// <summary>
        /// Builds the same key layout as the other constructor, but takes the page field from
        /// SearchServer.ConnectPartition and the document through ConnectStub.
        /// </summary>
        internal AssistantOptions(ConditionStream source, int layer, int scale, int row, int column, int width, int height)
        {
            this.source = source;
            this.width = width;
            this.height = height;
            this.needsRefresh = true;
            this.key = (long)layer << colorMap;
            this.key |= (long)source.ConnectStub.GenerateRegistry.DocumentID << documentShift;
            this.key |= (long)source.SearchServer.ConnectPartition << pageShift;
            this.key |= (long)scale << scaleShift;
            this.key |= (long)row << 8;
            this.key |= column;
            this.revision = source.CleanCommand;
            this.needsRefresh = true;
        }

        internal BookmarkInvoker FreeBitmap
        {
            get
            {
                return this.bitmap;
            }
        }

        /// <summary>
        /// The bitmap is frozen before JoinXmlFile zeroes it; clearing still works because it
        /// writes straight into the OrderAssistant array.
        /// </summary>
        internal void SavePartition(bool highQuality, double scaleFactor, DomainSettings settings)
        {
            this.highQuality = highQuality;
            this.scaleFactor = scaleFactor;
            this.bitmap = new BookmarkInvoker(this.width, this.height, scaleFactor);
            this.bitmap.Freeze();
            this.JoinXmlFile(this.bitmap, highQuality);
        }

        internal bool DisconnectProcess
        {
            get
            {
                return this.bitmap != null;
            }
        }

        /// <summary>
        /// Fills the fill-pixel array with one fixed value; does nothing while no array is set.
        /// </summary>
        internal void IncreaseComponent()
        {
            if (this.fillPixels != null)
            {
                for (int i = 0; i < this.fillPixels.Length; ++i)
                {
                    this.fillPixels[i] = unchecked((int)0xffff00ff);
                }
            }
        }

        internal void QuoteIcon()
        {
        }

        /// <summary>
        /// left, top and stride count ints, not bytes; each of the tile's rows copies width*4 bytes
        /// from byte offset ((i+top)*stride+left)*4. With stride 2048, top 512 and left 1024, row 0
        /// starts at byte (512*2048+1024)*4. The source must hold at least (top+height)*stride
        /// ints.
        /// </summary>
        internal void FormatMenu(int[] pixels, int left, int top, int stride)
        {
            int size = this.width * System.Runtime.InteropServices.Marshal.SizeOf(typeof(int));
            for (int i = 0; i < this.height; ++i)
            {
                System.Buffer.BlockCopy(pixels, ((i + top) * stride + left) * System.Runtime.InteropServices.Marshal.SizeOf(typeof(int)), this.bitmap.OrderAssistant, i * size, size);
            }
        }

        /// <summary>
        /// The disposed flag makes repeated calls do nothing; the bitmap reference and handle are
        /// cleared only on the first call.
        /// </summary>
        protected virtual void IncreaseEditor(bool disposing)
        {
            if (!this.disposed)
            {
                if (this.bitmap != null)
                {
                    this.bitmap = null;
                    this.handle = IntPtr.Zero;
                }
                this.disposed = true;
            }
        }

        internal void JoinXmlFile(BookmarkInvoker bitmap, bool highQuality)
        {
            if (bitmap != null)
            {
                Array.Clear(bitmap.OrderAssistant, 0, bitmap.OrderAssistant.Length);
            }
        }

        internal ControlContext ClearXmlFile
        {
            get
            {
                return this.source;
            }
            set
            {
                this.source = value;
            }
        }

        internal int ReplaceFunction
        {
            get
            {
                return this.revision;
            }
            set
            {
                this.revision = value;
            }
        }

        internal long TestCommand
        {
            get
            {
                return this.key;
            }
        }

        internal int QuoteDialog
        {
            get
            {
                // Shifting by 63 leaves the sign bit in the lowest position, and the mask keeps
                // only that bit.
                return (int)((this.key >> colorMap) & 0x1);
            }
        }

        internal int ToggleConnection
        {
            get
            {
                return (int)((this.key >> documentShift) & documentMask);
            }
        }

        internal int CopyMenu
        {
            get
            {
                return (int)((this.key >> pageShift) & 0xFFFFFF);
            }
        }

        internal int DisableComponent
        {
            get
            {
                return (int)((this.key >> scaleShift) & scaleMask);
            }
        }

        internal int ReduceContext
        {
            get
            {
                return (int)((this.key >> 8) & 0xff);
            }
        }

        internal int GenerateXmlFile
        {
            get
            {
                return (int)(this.key & 0xff);
            }
        }

        /// <summary>
        /// Column field times 512; column 4 gives 2048.
        /// </summary>
        internal int IncreaseFile
        {
            get
            {
                return this.GenerateXmlFile * managerDisposed;
            }
        }

        /// <summary>
        /// Row field times 512; row 3 gives 1536.
        /// </summary>
        internal int DisposeProcess
        {
            get
            {
                return this.ReduceContext * managerDisposed;
            }
        }

        internal int JoinVector
        {
            get
            {
                return this.width;
            }
        }

        internal int NavigateDialog
        {
            get
            {
                return this.height;
            }
        }

        internal bool CloseTreeNode
        {
            get
            {
                return this.needsRefresh;
            }
            set
            {
                this.needsRefresh = value;
            }
        }

        internal int[] RegisterContext
        {
            get
            {
                return this.fillPixels;
            }
            set
            {
                this.fillPixels = value;
            }
        }

        internal bool ReduceCondition
        {
            get
            {
                return this.disposed;
            }
        }

        internal bool HideNode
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

        /// <summary>
        /// Copies only the identity fields: key, size, source and revision. The bitmap, fill pixels
        /// and flags keep their current values.
        /// </summary>
        internal void ShowTextFile(AssistantOptions other)
        {
            this.key = other.TestCommand;
            this.width = other.JoinVector;
            this.height = other.NavigateDialog;
            this.source = other.ClearXmlFile;
            this.revision = other.ReplaceFunction;
        }

        ~AssistantOptions()
        {
            this.IncreaseEditor(false);
        }

        public void Dispose()
        {
            this.IncreaseEditor(true);
            GC.SuppressFinalize(this);
        }
    }
}
