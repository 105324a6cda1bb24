/*
 * Owns a native handle created from a profile index and options, and passes it to SymbolResolver
 * for a few value and array operations. The handle is released once, through Dispose or the
 * finalizer. FileSite reads colorManagerHandle from instances of this class when it links handles
 * together.
 */
namespace Mivoza.Graphics.Wpf.Aurora
{
    using MivaFen.Graphics;

    using System;
    using System.Security;

    [SuppressUnmanagedCodeSecurity]
    internal class TextFile : IDisposable
    {
        internal IntPtr colorManagerHandle;
        private bool colorManagerHandleReleased;

        internal TextFile(int profileIndex, int options)
        {
            this.colorManagerHandle = SymbolResolver.DeployOptions(profileIndex, options);
            // A zero handle becomes an OutOfMemoryException, so construction does not complete
            // with a zero handle.
            if (this.colorManagerHandle == IntPtr.Zero)
            {
                throw new OutOfMemoryException(ConditionInfo.ResolveXmlFile(194));
            }
        }

        /// <summary>
        /// The released flag makes SplitProcess run at most once per instance; the disposing flag
        /// does not change behaviour.
        /// </summary>
        protected virtual void IncreaseConfig(bool disposing)
        {
            if (!this.colorManagerHandleReleased)
            {
                if (this.colorManagerHandle != IntPtr.Zero)
                {
                    SymbolResolver.SplitProcess(this.colorManagerHandle);
                }

                this.colorManagerHandleReleased = true;
            }
        }

        ~TextFile()
        {
            this.IncreaseConfig(false);
        }

        public void Dispose()
        {
            this.IncreaseConfig(true);
            GC.SuppressFinalize(this);
        }

        internal void EnableDrive(double c, double m)
        {
            SymbolResolver.UnregisterDatabase(colorManagerHandle, c, m);
        }

        internal void NavigateTextFile(double c, double m)
        {
            SymbolResolver.ExtractConfig(colorManagerHandle, c, m);
        }

        internal void UnregisterDrive(double c, double m, double y, double k, double a, double b)
        {
            SymbolResolver.RebuildFile(colorManagerHandle, c, m, y, k, a, b);
        }

        internal void FindXmlFile()
        {
            SymbolResolver.NavigateMenu(this.colorManagerHandle);
        }

        internal void ShowToolbox(byte[] inkWeights, double[] illuminantMatrix)
        {
            // Each array's length is passed alongside it, so both arrays must be non-null; a null
            // one throws NullReferenceException before the native call.
            SymbolResolver.RebuildAddin(this.colorManagerHandle, inkWeights, inkWeights.Length, illuminantMatrix, illuminantMatrix.Length);
        }
    }
}
