/*
 * Represents one rectangular tile of a rendered page or page element. It packs its identity into a
 * single 64-bit key, and properties unpack the fields again with shifts and masks. The pixels live
 * in a TileBitmap that CreateBuffer allocates and SelectIcon fills row by row from a larger pixel
 * array. Dispose and the finalizer both go through DisableAssistant, which releases the buffer
 * under a flag check.
 */
using System;
using System.Runtime.InteropServices;

namespace MivaFen.Inspector
{
    internal class ViewTile : IDisposable
    {

        internal const int lineAvailable = 512;
        const int ViewSet = 255;
        const int BuildConfig = 8;
        const int GridDocument = 2 * ViewTile.BuildConfig;
        const int SpectrumControl = 65535;
        const int QuoteList = 4 * ViewTile.BuildConfig;
        const int FormatImage = 16777215;
        const int ClipCache = 7 * ViewTile.BuildConfig;
        const int AttachPallet = 127;
        internal const int rootUri = 63;
        internal const int currentName = 1;

        /// <summary>
        /// Both constructors store their source here, a ViewerPage or a PageElement.
        /// </summary>
        TiledViewItem owner;
        int version;
        /// <summary>
        /// Packed identity; the unpacking properties must use the same shifts as the constructors.
        /// </summary>
        long key;
        int width;
        int height;
        bool traceViewer;
        int[] sharpCaption;
        bool metadataPath;
        bool mapButtons;
        TileBitmap buffer;

        /// <summary>
        /// lowBits is ORed in with no shift or mask, so it has to fit below the field that
        /// lowerBits occupies or it corrupts the fields above it.
        /// </summary>
        internal ViewTile(ViewerPage source, int highBits, int upperBits, int lowerBits, int lowBits, int width, int height)
        {
            this.buffer = null;
            this.owner = source;
            this.width = width;
            this.height = height;
            this.traceViewer = PaneManagerContextEditor.SaveLine(6612) != 0;
            // Packs the high bits, the owner's DocumentId value, the page id, the upper and lower
            // bits, and the low bits into one long. The casts to long come before the shifts so
            // that shifts of 32 or more don't wrap around in int.
            this.key = (long)highBits << PaneManagerContextEditor.SaveLine(6616) |
                (long)source.View.DocumentId << PaneManagerContextEditor.SaveLine(6620);
            this.key = this.key |
                (long)source.DocumentPage.AttachDrive << PaneManagerContextEditor.SaveLine(6624) |
                (long)upperBits << PaneManagerContextEditor.SaveLine(6628) |
                (long)lowerBits << PaneManagerContextEditor.SaveLine(6632) |
                lowBits;
            this.version = source.Version;
        }

        /// <summary>
        /// Same key layout as the page constructor, except that the third field comes from the
        /// element's ResolveXmlFile.ExtractOutline instead of a page id.
        /// </summary>
        internal ViewTile(PageElement source, int highBits, int upperBits, int lowerBits, int lowBits, int width, int height)
        {
            this.buffer = null;
            this.owner = source;
            this.width = width;
            this.height = height;
            this.traceViewer = (PaneManagerContextEditor.SaveLine(6636) != 0);
            this.key = (long)highBits << PaneManagerContextEditor.SaveLine(6640) |
                (long)source.Page.View.DocumentId << PaneManagerContextEditor.SaveLine(6644);
            this.key = this.key |
                (long)source.ResolveXmlFile.ExtractOutline << PaneManagerContextEditor.SaveLine(6648) |
                (long)upperBits << PaneManagerContextEditor.SaveLine(6652) |
                (long)lowerBits << PaneManagerContextEditor.SaveLine(6656) |
                lowBits;
            this.version = source.Version;
            this.traceViewer = (PaneManagerContextEditor.SaveLine(6660) != 0);

        }

        internal TiledViewItem Owner
        {
            get { return this.owner; }
            set { this.owner = value; }
        }

        internal int Version
        {
            get { return this.version; }
            set { this.version = value; }
        }

        internal long Key
        {
            get { return this.key; }
        }

        /// <summary>
        /// Each of these getters shifts the key right by a field's offset and masks to its width,
        /// reversing the packing in the constructors. Column needs no shift because it sits in the
        /// lowest bits.
        /// </summary>
        internal int SaveAspect
        {
            get { return (int)((this.key >> PaneManagerContextEditor.SaveLine(6532)) & PaneManagerContextEditor.SaveLine(6536)); }
        }

        internal int DocumentId
        {
            get { return (int)((this.key >> PaneManagerContextEditor.SaveLine(6540)) & PaneManagerContextEditor.SaveLine(6544)); }
        }

        internal int ExitToolbar
        {
            get { return (int)((this.key >> PaneManagerContextEditor.SaveLine(6548)) & PaneManagerContextEditor.SaveLine(6552)); }
        }

        internal int Zoom
        {
            get { return (int)((this.key >> PaneManagerContextEditor.SaveLine(6556)) & PaneManagerContextEditor.SaveLine(6560)); }
        }

        internal int Row
        {
            get { return (int)((this.key >> PaneManagerContextEditor.SaveLine(6564)) & PaneManagerContextEditor.SaveLine(6568)); }
        }

        internal int Column
        {
            get { return (int)(this.key & PaneManagerContextEditor.SaveLine(6572)); }
        }

        /// <summary>
        /// Converts a grid position into pixels by multiplying by the looked-up tile size; Y does
        /// the same with Row.
        /// </summary>
        internal int X
        {
            get { return this.Column * PaneManagerContextEditor.SaveLine(6576); }
        }

        internal int Y
        {
            get { return this.Row * PaneManagerContextEditor.SaveLine(6580); }
        }

        internal int Width
        {
            get { return this.width; }
        }

        internal int Height
        {
            get { return this.height; }
        }

        internal bool CloneMenuItem
        {
            get { return this.traceViewer; }
            set { this.traceViewer = value; }
        }

        internal int[] DetachRegistry
        {
            get { return this.sharpCaption; }
            set { this.sharpCaption = value; }
        }

        internal bool ResolveNetwork
        {
            get { return this.metadataPath; }
        }

        internal bool ViewVector
        {
            get { return this.mapButtons; }
            set { this.mapButtons = value; }
        }

        /// <summary>
        /// Copies only identity and size. The buffer, the flags and DetachRegistry stay with this
        /// tile.
        /// </summary>
        internal void CopyFrom(ViewTile imageEditor)
        {
            this.key = imageEditor.Key;
            this.width = imageEditor.Width;
            this.height = imageEditor.Height;
            this.owner = imageEditor.Owner;
            this.version = imageEditor.Version;
        }

        ~ViewTile()
        {
            this.DisableAssistant(PaneManagerContextEditor.SaveLine(6584) != 0);
        }

        /// <summary>
        /// Suppresses the finalizer once the buffer has been released, so DisableAssistant is not
        /// run a second time from the GC.
        /// </summary>
        public void Dispose()
        {
            this.DisableAssistant(PaneManagerContextEditor.SaveLine(6588) != 0);
            GC.SuppressFinalize(this);
        }

        internal TileBitmap Buffer
        {
            get { return this.buffer; }
        }

        /// <summary>
        /// scale is narrowed to float for the TileBitmap.
        /// </summary>
        internal void CreateBuffer(bool refresh, double scale, LogEntryQueue target)
        {
            this.buffer = new TileBitmap(this.width, this.height, (float)scale, target);
            this.SaveDevice(refresh);
        }

        internal bool HasBuffer
        {
            get { return this.buffer != null; }
        }

        internal void ClearResource()
        {
        }

        internal void ResolveImage()
        {
        }

        /// <summary>
        /// Requires a buffer from CreateBuffer. For each of height rows, width ints are copied from
        /// pixels starting at (row + offsetY) * stride + offsetX. For example, with stride 1024,
        /// offsetX 256 and offsetY 512, row 0 starts at 512 * 1024 + 256 = 524544. The destination
        /// offset is in bytes because IntPtr.Add counts bytes, hence the extra multiplier.
        /// </summary>
        internal void SelectIcon(int[] pixels, int offsetX, int offsetY, int stride)
        {
            for (int rectIndex = PaneManagerContextEditor.SaveLine(6592); rectIndex < this.height; rectIndex += PaneManagerContextEditor.SaveLine(6600))
            {
                Marshal.Copy(pixels, ((rectIndex + offsetY) * stride) + offsetX, IntPtr.Add(this.buffer.Pointer, rectIndex * this.width * PaneManagerContextEditor.SaveLine(6596)), this.width);
            }
        }

        /// <summary>
        /// The disposing argument is not consulted, so the finalizer and Dispose take the same
        /// path.
        /// </summary>
        protected virtual void DisableAssistant(bool disposing)
        {
            if ((this.metadataPath ? 1 : 0) == PaneManagerContextEditor.SaveLine(6604))
            {
                if (this.buffer != null)
                {
                    this.buffer.Dispose();
                    this.buffer = null;
                }

                this.metadataPath = PaneManagerContextEditor.SaveLine(6608) != 0;
            }
        }
        internal void SaveDevice(bool refresh)
        {
        }
    }
}
