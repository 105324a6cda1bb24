/*
 * Owns one tile's pixel buffer and the Bitmap that draws directly on it, together with the tile it
 * belongs to and the scale it was rendered at.
 */
namespace MivaFen.View.Win
{
    using System;
	using System.Runtime.InteropServices;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Security;

    internal class ResourceSite
    {
		internal ResourceSite(ReferenceManager propertyStore)
		{
			this.pathPosition = propertyStore;
		}

		// Fields
		private GCHandle pixelsHandle;
        private Bitmap bitmap;
        internal ReferenceManager pathPosition;
        private int[] pixels;
        internal double versionInitialized;

        // Properties
        internal Bitmap HideReference
        {
            get { return this.bitmap; }
        }

        // Methods
		[SecuritySafeCritical]
		internal void DetachOptions(object[] args)
		{
			// The int array, set through Disconnect beforehand, is pinned so the Bitmap can point
			// at it; stride is width * 4 bytes because each int is one 32-bit ARGB pixel.
			this.pixelsHandle = GCHandle.Alloc(this.pixels, GCHandleType.Pinned);
			IntPtr intPtr = Marshal.UnsafeAddrOfPinnedArrayElement(this.pixels, 0);
			int width = this.pathPosition.propStoreID - this.pathPosition.currentPropStore;
			this.bitmap = new Bitmap(width, this.pathPosition.timerPosition - this.pathPosition.dataHeader, width * 4, PixelFormat.Format32bppArgb, intPtr);
		}

        [SecuritySafeCritical]
        internal void Resolve()
        {
            // The Bitmap is disposed before the buffer is unpinned, since it still points at that
            // memory.
            this.bitmap.Dispose();
			this.pixelsHandle.Free();
        }

		internal int[] Disconnect
		{
			get
			{
				return this.pixels;
			}
			set
			{
				this.pixels = value;
			}
		}
    }
}
