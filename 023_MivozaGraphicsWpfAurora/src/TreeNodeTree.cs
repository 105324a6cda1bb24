/*
 * Owns a native pen created from a DirectoryQueue color and a width, and frees it once through
 * Dispose or the finalizer. After creation, the pen's color, its stroke geometry and dashing, or a
 * DirectoryService pattern can be set. ActivatorDesigner reads its handle when stroking.
 */
using System;
using System.Security;

namespace Mivoza.Graphics.Wpf.Aurora
{
    [SuppressUnmanagedCodeSecurity]
    internal class TreeNodeTree : IDisposable
    {
        internal IntPtr urlList;

        private bool disposed;

        /// <summary>
        /// Throws OutOfMemoryException when the native side returns zero.
        /// </summary>
        internal TreeNodeTree(DirectoryQueue color, double width)
        {
            this.urlList = ControlToken.ReplaceMenuItem(color.urlList, width);
            if (this.urlList == IntPtr.Zero)
            {
                throw new OutOfMemoryException(DialogLoader.TestPartition(322));
            }
        }

        protected virtual void NavigateForm(bool disposing)
        {
            if (!disposed)
            {
                if (this.urlList != IntPtr.Zero)
                {
                    ControlToken.FindAssembly(this.urlList);
                }
                disposed = true;
            }
        }

        ~TreeNodeTree()
        {
            NavigateForm(false);
        }

        public void Dispose()
        {
            NavigateForm(true);
            GC.SuppressFinalize(this);
        }

        internal void ConnectOptions(double red, double green, double blue, double alpha)
        {
            ControlToken.InsertOutline(this.urlList, red, green, blue, alpha);
        }

        /// <summary>
        /// The dash count is derived here: a null dashPattern sends a null array with count 0, and
        /// a four-element array sends count 4.
        /// </summary>
        internal void SortBookmark(double width, double miterLimit, double scaleX, double scaleY, double offsetX, double offsetY, double[] dashPattern, int lineCap, int lineJoin, double dashPhase)
        {
            int dashCount = ((dashPattern != null) ? dashPattern.Length : 0);
            ControlToken.OpenActivity(this.urlList, width, miterLimit, scaleX, scaleY, offsetX, offsetY, dashPattern, dashCount, lineCap, lineJoin, dashPhase);
        }

        /// <summary>
        /// pattern must be non-null; only its handle is passed.
        /// </summary>
        internal void ListBitmap(DirectoryService pattern)
        {
            ControlToken.CloseDatabase(this.urlList, pattern.urlList);
        }
    }
}
