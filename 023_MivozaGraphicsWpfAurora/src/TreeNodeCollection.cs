/*
 * Owns a native image handle (currentUri) together with its width (valuesLength) and height
 * (rootLine). The handle is created fresh, from existing data, or as a sub-rectangle of another
 * instance, and is freed once through the dispose pattern. bytesPerPixel records 4 for
 * four-channel images and 1 otherwise. The remaining methods hand the handle to native calls that
 * take a rectangle or a byte array.
 */
using System;
using System.Security;

namespace Mivoza.Graphics.Wpf.Aurora
{
    [SuppressUnmanagedCodeSecurity]
    internal class TreeNodeCollection : IDisposable
    {
        /// <summary>
        /// Set to 4 or 1 by the constructors and copied by the sub-rectangle constructor. No other
        /// member here reads it.
        /// </summary>
        private int bytesPerPixel;

        internal IntPtr currentUri;

        internal int valuesLength;

        internal int rootLine;

        private bool disposed;

        /// <summary>
        /// Defaults to a four-channel image.
        /// </summary>
        internal TreeNodeCollection(int left, int top, int right, int bottom) : this(left, top, right, bottom, true)
        {
        }

        internal TreeNodeCollection(int left, int top, int right, int bottom, bool fourChannels)
        {
            // Width and height come from the edges, so (10, 20, 110, 70) gives 100 by 50. With
            // right less than left, the width is negative.
            this.valuesLength = right - left;
            this.rootLine = bottom - top;
            if (fourChannels)
            {
                this.bytesPerPixel = 4;
                this.currentUri = BookmarkSettings.EditRegistry(left, top, right, bottom);
            }
            else
            {
                this.bytesPerPixel = 1;
                this.currentUri = BookmarkSettings.FormatAddin(left, top, right, bottom);
            }

            if (this.currentUri == IntPtr.Zero)

            {

                throw new OutOfMemoryException(MethodConverter.EnableVector(381));

            }

        }

        /// <summary>
        /// When fourChannels is false, the data pointer is not used and FormatAddin creates a fresh
        /// one-channel handle, as in the previous constructor.
        /// </summary>
        internal TreeNodeCollection(IntPtr data, int left, int top, int right, int bottom, bool fourChannels)
        {
            this.valuesLength = right - left;
            this.rootLine = bottom - top;
            if (fourChannels)
            {
                this.bytesPerPixel = 4;
                this.currentUri = BookmarkSettings.ToggleAction(data, left, top, right, bottom);
            }
            else
            {
                this.bytesPerPixel = 1;
                this.currentUri = BookmarkSettings.FormatAddin(left, top, right, bottom);
            }

            if (this.currentUri == IntPtr.Zero)

            {

                throw new OutOfMemoryException(MethodConverter.EnableVector(381));

            }

        }

        /// <summary>
        /// The new handle comes from CloseBuilder on the source's handle and the given edges. The
        /// channel count is copied from the source, and the size is derived from the edges.
        /// </summary>
        internal TreeNodeCollection(TreeNodeCollection source, int left, int top, int right, int bottom)
        {
            this.bytesPerPixel = source.bytesPerPixel;
            this.valuesLength = right - left;
            this.rootLine = bottom - top;
            this.currentUri = BookmarkSettings.CloseBuilder(source.currentUri, left, top, right, bottom);
            if (this.currentUri == IntPtr.Zero)
            {
                throw new OutOfMemoryException(MethodConverter.EnableVector(381));
            }
        }

        protected virtual void UpdateComponent(bool disposing)
        {
            if (!disposed)
            {
                // The disposed flag ensures HideDisk runs at most once per instance, whether from
                // Dispose or the finalizer.
                if (currentUri != IntPtr.Zero)
                {
                    BookmarkSettings.HideDisk(currentUri);
                }

                disposed = true;
            }
        }

        ~TreeNodeCollection()
        {
            UpdateComponent(false);
        }

        public void Dispose()
        {
            UpdateComponent(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Passes the stored width and height, so the full image size is used at (x, y).
        /// TestSelection passes an explicit size to the same native call instead.
        /// </summary>
        internal void IncreaseIcon(int x, int y)
        {
            BookmarkSettings.DeployDatabase(this.currentUri, x, y, valuesLength, rootLine);
        }

        internal void TestSelection(int x, int y, int width, int height)
        {
            BookmarkSettings.DeployDatabase(this.currentUri, x, y, width, height);
        }

        /// <summary>
        /// SaveDomain and ExtractControl differ only in the native call that receives the handle
        /// and the byte array.
        /// </summary>
        internal void SaveDomain(byte[] data)
        {
            BookmarkSettings.DisposeForm(currentUri, data);
        }

        internal void ExtractControl(byte[] data)
        {
            BookmarkSettings.FindAssistant(currentUri, data);
        }
    }
}
