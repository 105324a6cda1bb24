/*
 * Owns a native pixel surface obtained from PageQueue, with four bytes or one byte per pixel, and
 * records its width and height. A surface can be made empty, from existing pixel data, or as a
 * sub-rectangle of another GroupDesigner. Every constructor throws OutOfMemoryException when the
 * pointer is zero. Dispose or the finalizer frees the pointer once through PageQueue.EditTemplate.
 * Other classes read optionsCollection directly; DockingPaneLayout's constructor is one example.
 */
using System;
using System.Security;

namespace Mivoza.Graphics.Wpf.Aurora {
    [SuppressUnmanagedCodeSecurity]
    internal class GroupDesigner : IDisposable {
        /// <summary>
        /// 4 when four channels are used and 1 otherwise; a sub-surface copies it from its source.
        /// </summary>
        private int bytesPerPixel;
        internal IntPtr optionsCollection;
        /// <summary>
        /// Width in pixels, computed as right minus left.
        /// </summary>
        internal int currentMessage;
        /// <summary>
        /// Height in pixels, computed as bottom minus top.
        /// </summary>
        internal int currentLog;
        private bool disposed;

        /// <summary>
        /// Uses four channels by default.
        /// </summary>
        internal GroupDesigner(int left, int top, int right, int bottom)
            : this(left, top, right, bottom, true) {
        }

        internal GroupDesigner(int left, int top, int right, int bottom, bool fourChannels) {
            this.currentMessage = right - left;
            this.currentLog = bottom - top;
            if (fourChannels) {
                this.bytesPerPixel = 4;
                this.optionsCollection = PageQueue.OrderCommand(left, top, right, bottom);
            } else {
                this.bytesPerPixel = 1;
                this.optionsCollection = PageQueue.OpenStub(left, top, right, bottom);
            }
            if (this.optionsCollection == IntPtr.Zero) {
                throw new OutOfMemoryException(XmlFileList.ViewDomain(381));
            }
        }

        /// <summary>
        /// When fourChannels is false, data is ignored and an empty one-channel surface is made
        /// through OpenStub, the same as in the constructor without data.
        /// </summary>
        internal GroupDesigner(IntPtr data, int left, int top, int right, int bottom, bool fourChannels) {
            this.currentMessage = right - left;
            this.currentLog = bottom - top;
            if (fourChannels) {
                this.bytesPerPixel = 4;
                this.optionsCollection = PageQueue.DetachResource(data, left, top, right, bottom);
            } else {
                this.bytesPerPixel = 1;
                this.optionsCollection = PageQueue.OpenStub(left, top, right, bottom);
            }
            if (this.optionsCollection == IntPtr.Zero) {
                throw new OutOfMemoryException(XmlFileList.ViewDomain(381));
            }
        }

        /// <summary>
        /// Builds a child surface over the given rectangle of source through PageQueue.CloseStore.
        /// It keeps the source's bytes per pixel.
        /// </summary>
        internal GroupDesigner(GroupDesigner source, int left, int top, int right, int bottom) {
            this.bytesPerPixel = source.bytesPerPixel;
            this.currentMessage = right - left;
            this.currentLog = bottom - top;
            this.optionsCollection = PageQueue.CloseStore(source.optionsCollection, left, top, right, bottom);
            if (this.optionsCollection == IntPtr.Zero) {
                throw new OutOfMemoryException(XmlFileList.ViewDomain(381));
            }
        }

        protected virtual void ChangeGroup(bool disposing) {
            if (!disposed) {
                if (optionsCollection != IntPtr.Zero) {
                    PageQueue.EditTemplate(optionsCollection);
                }
                disposed = true;
            }
        }

        ~GroupDesigner() {
            ChangeGroup(false);
        }

        public void Dispose() {
            ChangeGroup(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Passes the surface's own width and height, so the whole surface goes to ListDeployment
        /// at x, y. HideActivity is the variant where the caller gives the size.
        /// </summary>
        internal void CloneXmlFile(int x, int y) {
            PageQueue.ListDeployment(this.optionsCollection, x, y, currentMessage, currentLog);
        }

        internal void HideActivity(int x, int y, int width, int height) {
            PageQueue.ListDeployment(this.optionsCollection, x, y, width, height);
        }

        internal void BatchBuildForm(byte[] data) {
            PageQueue.ListDialog(optionsCollection, data);
        }

        internal void Build(byte[] data) {
            PageQueue.JoinIcon(optionsCollection, data);
        }
    }
}
