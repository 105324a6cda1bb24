/*
 * Wraps a handle that StreamQueue.ReplacePlugin builds from a DirectoryList's handle, twelve
 * doubles and one integer. The handle is released once, through TestIcon, on Dispose or
 * finalization. AssemblyHelper, EmulatorDictionary and FormSet read its nodeCount field to pass
 * the handle on.
 */
using System;
using System.Security;

namespace Mivoza.Graphics.Win.Aurora
{
    [SuppressUnmanagedCodeSecurity()]
    internal class IconProvider : IDisposable
    {
        internal IntPtr nodeCount;
        private bool colorHeader;

        internal IconProvider(DirectoryList nodeCount, Double colorHeader,
                              Double parentPropStore, Double managerCount,
                              Double parentTimer, Double filterCollection,
                              Double firstVariable, Double handlerToken,
                              Double idEnabled, Double cancelSet,
                              Double sessionList, Double parentCategory,
                              Double activePath, Int32 keywordsToken)
        {
            // All arguments are passed in order and unchanged; the DirectoryList must be non-null,
            // since its colorHeader field is read directly.
            this.nodeCount = StreamQueue.ReplacePlugin(nodeCount.colorHeader, colorHeader, parentPropStore, managerCount,
                                parentTimer, filterCollection, firstVariable, handlerToken, idEnabled, cancelSet,
                                sessionList, parentCategory, activePath, keywordsToken);

            if (this.nodeCount == IntPtr.Zero)
            {
                throw new OutOfMemoryException(EditorSet.ProcessConfig(255));
            }
        }

        protected virtual void RegisterRegistry(Boolean nodeCount)
        {
            // Guarded by the colorHeader flag, so TestIcon is called at most once even when
            // Dispose is followed by the finalizer.
            if (!colorHeader)
            {
                if (this.nodeCount != IntPtr.Zero)
                {
                    StreamQueue.TestIcon(this.nodeCount);
                }

                colorHeader = true;
            }
        }

        ~IconProvider()
        {
            RegisterRegistry(false);
        }

        public void Dispose()
        {
            RegisterRegistry(true);
            GC.SuppressFinalize(this);
        }
    }
}
