/*
 * Wraps a native handle created from a color struct and a width, and frees it once through the
 * dispose pattern. Its methods pass four doubles; six doubles plus an array of doubles with its
 * length, two ints and a double; or a ProcessLoader's handle to native calls on that handle.
 */
using System;
using System.Security;

namespace Mivoza.Graphics.Wpf.Aurora
{
    [SuppressUnmanagedCodeSecurity]
    internal class FormSite : IDisposable
    {
        internal IntPtr activeVersion;

        private bool disposed;

        internal FormSite(ClientSet color, double width)
        {
            // A zero handle from JoinPage means creation failed. The constructor then throws
            // OutOfMemoryException, so no instance exists with a zero handle.
            this.activeVersion = BookmarkSettings.JoinPage(color.activeVersion, width);
            if (this.activeVersion == IntPtr.Zero)
            {
                throw new OutOfMemoryException(MethodConverter.EnableVector(0x142));
            }
        }

        protected virtual void DisconnectTemplate(bool disposing)
        {
            // The disposed flag ensures EnableEditor runs at most once, whether Dispose or the
            // finalizer gets there first.
            if (!disposed)
            {
                if (this.activeVersion != IntPtr.Zero)
                {
                    BookmarkSettings.EnableEditor(this.activeVersion);
                }

                disposed = true;
            }
        }

        ~FormSite()
        {
            DisconnectTemplate(false);
        }

        public void Dispose()
        {
            DisconnectTemplate(true);
            GC.SuppressFinalize(this);
        }

        internal void LoadDeployment(double value1, double value2, double value3, double value4)
        {
            BookmarkSettings.PrintTeltanex(this.activeVersion, value1, value2, value3, value4);
        }

        internal void SearchPage(double value1, double value2, double value3, double value4, double value5, double value6, double[] pattern, int option1, int option2, double value7)
        {
            // A null array is sent with a count of 0, and any other array with its own length. For
            // example, four elements are sent with a count of 4, so the count always matches the
            // array passed.
            int pointsCount = (pattern != null) ? pattern.Length : 0;
            BookmarkSettings.QuoteAspect(this.activeVersion, value1, value2, value3, value4, value5, value6, pattern, pointsCount, option1, option2, value7);
        }

        internal void UpdateComponent(ProcessLoader loader)
        {
            BookmarkSettings.SelectTreeNode(this.activeVersion, loader.activeVersion);
        }
    }
}
