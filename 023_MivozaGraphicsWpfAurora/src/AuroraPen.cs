using System;
using System.Security;

namespace Mivoza.Graphics.Wpf.Aurora
{
    /// <summary>
    /// Native pen of AuroraRenderer and AuroraGraphics (stroke colour, width and style). It was missing from this
    /// part; it is written from its callers and the pen entry points of AuroraNative (CreatePen, SetPenStyle,
    /// DestroyPen), in the shape of the other handle wrappers in AuroraGraphics.cs.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    class AuroraPen : IDisposable
    {
        internal IntPtr handle;
        bool disposed;

        internal AuroraPen(AuroraColor color, double width)
        {
            handle = AuroraNative.CreatePen(color.channels, width);

            // 322 is the message the pen classes of the other copies in this part pass.
            if (handle == IntPtr.Zero)
                throw new OutOfMemoryException(WindowProvider.BatchBuildMethod(322));
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposed == false)
            {
                if (handle != IntPtr.Zero)
                    AuroraNative.DestroyPen(handle);

                disposed = true;
            }
        }

        ~AuroraPen()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// A null dash array goes down with a count of 0 (a solid line).
        /// </summary>
        internal void SetStyle(double a, double r, double g, double b, double width, double dashPhase, double[] dashPattern, int lineCap, int lineJoin, double miterLimit)
        {
            AuroraNative.SetPenStyle(handle, a, r, g, b, width, dashPhase, dashPattern, dashPattern != null ? dashPattern.Length : 0, lineCap, lineJoin, miterLimit);
        }
    };
}
