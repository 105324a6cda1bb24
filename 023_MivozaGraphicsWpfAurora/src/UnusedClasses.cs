using System;
using System.Reflection;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;

namespace Mivoza.Graphics.Wpf.Aurora
{
    class ToolbarList
    {
        const string productVersion = "15.4.1";

        internal const string timerID = "15.4.1.0";

        internal const string uriMap = "15.4.1";

        public ToolbarList()
        {
        }
    }

    class AssemblyInfoAttribute : System.Attribute
    {
        public AssemblyInfoAttribute(string str)
        {
        }
    }
    [SuppressUnmanagedCodeSecurity]
    class AuroraBrush : IDisposable
    {
        /// <summary>
        /// Native handle built from a colour; every constructor call takes a fresh handle that this
        /// instance owns and releases on dispose.
        /// </summary>
        internal IntPtr handle;
        bool disposed;

        internal AuroraBrush(AuroraColor color)
        {
            // The colour's four components go down as one packed structure, so the constructor
            // reads no other state from the colour.
            this.handle = AuroraNative.CreateSolidBrush(color.channels);

            // A zero handle means the native allocation failed, so the object is never left
            // holding an unusable handle.
            if (this.handle == IntPtr.Zero)
                throw new OutOfMemoryException(WindowProvider.BatchBuildMethod(1));
        }

        /// <summary>
        /// The disposed flag turns a second Dispose, or the finalizer after an explicit Dispose,
        /// into a no-op, so the handle is released at most once.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed == false)
            {
                if (handle != IntPtr.Zero)
                    AuroraNative.DestroyBrush(handle);

                disposed = true;
            }
        }


        /// <summary>
        /// Releases the handle when the caller never disposed; no managed members are touched on
        /// this path.
        /// </summary>
        ~AuroraBrush()
        {
            Dispose(false);
        }


        public void Dispose()
        {
            Dispose(true);
            // The handle is already released, so the finalizer would have nothing left to do.
            GC.SuppressFinalize(this);
        }


        internal void SetColor(double a, double b, double c, double d)
        {
            AuroraNative.SetBrushColor(handle, a, b, c, d);
        }

        internal void SetPattern(AuroraPattern pattern)
        {
            AuroraNative.SetBrushPattern(handle, pattern.handle);
        }
    };

    class CommandSet
    {
        /// <summary>
        /// Assigned once in the static constructor; stays null only if that load never completes.
        /// </summary>
        static readonly Assembly resourceAssembly;

        /// <summary>
        /// Both resolve handlers are attached before Assembly.Load, so the load below can already
        /// be served by OnAssemblyResolve from the embedded resource.
        /// </summary>
        static CommandSet()
        {            
            AppDomain.CurrentDomain.ResourceResolve += new ResolveEventHandler(OnResourceResolve);
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(OnAssemblyResolve);

            Assembly assembly = Assembly.GetExecutingAssembly();
            string name = GetResourceName(assembly);
            resourceAssembly = Assembly.Load(name);
        }
    
        public CommandSet()
        {}

        internal static void BatchBuildMethod()
        {}

        /// <summary>
        /// Answers only requests whose name starts with the resource name; for any other assembly
        /// it returns null so normal probing goes on.
        /// </summary>
        private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            string name = GetResourceName(assembly);

            // A prefix match accepts the bare name as well as a full display name with version and
            // culture.
            if (args.Name.StartsWith(name))
            {
                Stream stream = assembly.GetManifestResourceStream(name);
                // The raw resource stream is passed through ConnectionResolver before loading, so
                // the bytes Assembly.Load receives are its output, not the stream as stored.
                byte[] data = ConnectionResolver.SelectAssistant(97, stream);
                return Assembly.Load(data);
            }
            else
            {
                return null;
            }
        }

        private static string GetResourceName(Assembly assembly)
        {
            string name = assembly.FullName;
            Int32 index = name.IndexOf(',');
            if (index >= 0)
            {
                name = name.Substring(0, index);
            }

            return name + '&';
        }

        /// <summary>
        /// Returns the helper assembly only if it lists a manifest resource with exactly the
        /// requested name; otherwise null, so other handlers or the default lookup still get their
        /// turn.
        /// </summary>
        private static Assembly OnResourceResolve(object sender, ResolveEventArgs args)
        {
            if (resourceAssembly != null)
            {
                foreach (string name in resourceAssembly.GetManifestResourceNames())
                {
                    if (name == args.Name) 
                        return resourceAssembly;
                }

                return null;
            }

            // Reached only while resourceAssembly is null, so this returns null.
            return resourceAssembly;
        }
    };

    /// <summary>
    /// Holds four colour components in fixed order; ToPackedColor expects each of them between 0
    /// and 1.
    /// </summary>
    class AuroraColor
    {
        internal Channels channels;

        internal AuroraColor(double alpha, double red, double green, double blue)
        {
            channels = new Channels();

            channels.alpha = alpha;
            channels.red = red;
            channels.green = green;
            channels.blue = blue;
        }

        /// <summary>
        /// Scales each component to 0..255 with rounding and packs them first-to-last from the high
        /// byte down. For 1, 0.5, 0, 1: 255, 128, 0, 255, giving 0xFF8000FF. A component outside
        /// 0..1 spills into the neighbouring byte.
        /// </summary>
        internal uint ToPackedColor()
        {
            return ((uint)((channels.alpha * 255.0) + 0.5) << 24) + ((uint)((channels.red * 255.0) + 0.5) << 16) + ((uint)((channels.green * 255.0) + 0.5) << 8) + (uint)((channels.blue * 255.0) + 0.5);
        }

        /// <summary>
        /// Sequential layout with Pack 1 gives four consecutive doubles, 32 bytes, in declaration
        /// order, which is how the structure goes to native code.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct Channels
        {
            internal double alpha;
            internal double red;
            internal double green;
            internal double blue;
        };
    };

    /// <summary>
    /// Base drawing context with empty defaults; AuroraGraphics overrides these to forward them to
    /// a native context.
    /// </summary>
    class GraphicsContext
    {
        internal object bounds;

        internal GraphicsContext()
        {}

        public virtual void Dispose()
        {}

        internal virtual void SetPageTransform(double a, double b, double c, double d, double e, double f)
        {}

        internal virtual void SetViewTransform(double a, double b, double c, double d, double e, double f)
        {}

        internal virtual void Clear(double a, double b, double c, double d)
        {}

        internal virtual void SaveState(int value)
        {}
        internal virtual void RestoreState(int value)
        {}
        internal virtual void SetBlendMode(int value)
        {}
        internal virtual void SetTransform(double a, double b, double c, double d, double e, double f)
        {}

        /// <summary>
        /// Without a native context the base returns a default matrix.
        /// </summary>
        internal virtual MivaFen.Graphics.PdfMatrix GetTransform()
        {
            return new MivaFen.Graphics.PdfMatrix();
        }

        internal virtual MivaFen.Graphics.PdfMatrix GetPageTransform()
        {
            return new MivaFen.Graphics.PdfMatrix();
        }

        internal virtual void StrokePath(AuroraPen hDC, AuroraPath hPen)
        {}
        internal virtual void FillPath(AuroraBrush hDC, AuroraPath hBrush, int dwRop, int wdkLogicalOperation)
        {}
        internal virtual void FillPattern(AuroraPattern hdc, double wMatrix)
        {}
        internal virtual void ClipPath(AuroraPath hBrush, AuroraPen hDC, byte wfgBrushType, byte wbkBrushStyle)
        {}
        internal virtual void ClipRectangle(int xSrc, int ySrc, int width, int height)
        {}
        internal virtual void SetSoftMask(AuroraSurface surface)
        {}

        /// <summary>
        /// The base reports an empty area: x and y stay as given and the size becomes zero.
        /// </summary>
        internal virtual void GetClipBounds(ref int x, ref int y, ref int width, ref int height)
        {
            width = 0;
            height = 0;
        }

        internal virtual void DrawSurface(AuroraSurface surface, int x, int y)
        {}

        internal virtual void DrawBgrImage(byte[] data, uint wDest, uint hDest, int rasterOperation, double a)
        {}

        internal virtual void DrawBgrImage(IntPtr hDC, uint wDest, uint hDest, int rasterOperation, double a)
        {}

        internal virtual void DrawArgbImage(byte[] data, uint wDest, uint hDest, int rasterOperation, double a)
        {}

        internal virtual void DrawArgbImage(IntPtr hDC, uint wDest, uint hDest, int rasterOperation, double a)
        {}

        internal virtual void DrawCmykImage(IntPtr hDC, uint wDest, uint hDest, int rasterOperation, double a)
        {}

        internal virtual void DrawBgraImage(byte[] data, uint wDest, uint hDest, int rasterOperation, double a)
        {}

        internal virtual void DrawBgraImage(IntPtr hDC, uint wDest, uint hDest, int rasterOperation, double a)
        {}

        internal virtual void DrawIndexedImage(byte[] data, uint wDest, uint hDest, int rasterOperation, byte[] context, uint bpp, double a)
        {}

        internal virtual void DrawIndexedImage(IntPtr hDC, uint wDest, uint hDest, int rasterOperation, byte[] context, uint bpp, double a)
        {}

        internal virtual void DrawPaletteImage(byte[] data, uint wDest, uint hDest, int rasterOperation, byte[] context, double a)
        {
        }

        internal virtual void DrawPaletteImage(IntPtr hDC, uint wDest, uint hDest, int rasterOperation, byte[] context, double a)
        {
        }

        internal virtual void FillAxialGradient(double a, double b, double c, double d, AuroraColor clr, AuroraColor clr1, bool enabled)
        {
        }

        internal virtual void CompositeSurface(AuroraSurface surface, double dwRop)
        {
        }
    }
    

    [SuppressUnmanagedCodeSecurity]
    class AuroraGraphics : GraphicsContext, IDisposable
    {
        internal IntPtr handle;
        bool disposed;

        /// <summary>
        /// The context draws onto the surface's handle, so the surface has to stay undisposed for
        /// as long as this context is used.
        /// </summary>
        internal AuroraGraphics(AuroraSurface surface)
        {
            handle = AuroraNative.CreateGraphics(surface.handle);

            if (handle == IntPtr.Zero)
                throw new OutOfMemoryException(WindowProvider.BatchBuildMethod(125));
        }

        /// <summary>
        /// Same release-once rule as the other handle wrappers: the flag guards against a double
        /// release.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed == false)
            {
                if (handle != IntPtr.Zero)
                    AuroraNative.DestroyGraphics(handle);

                disposed = true;
            }
        }

        ~AuroraGraphics()
        {
            Dispose(false);
        }

        /// <summary>
        /// Overrides the base Dispose, so disposing through a GraphicsContext reference still
        /// releases the native context.
        /// </summary>
        public override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        internal override void SetPageTransform(double a, double b, double c, double d, double e, double f)
        {
            AuroraNative.SetPageTransform(handle, a, b, c, d, e, f);
        }

        internal override void SetViewTransform(double a, double b, double c, double d, double e, double f)
        {
            AuroraNative.SetViewTransform(handle, a, b, c, d, e, f);
        }

        internal override void Clear(double a, double b, double c, double d)
        {
            AuroraNative.Clear(handle, a, b, c, d);
        }

        /// <summary>
        /// A nonzero native result is reported as InvalidOperationException; the other setters here
        /// ignore their native result.
        /// </summary>
        internal override void SaveState(int value)
        {
            if (AuroraNative.SaveState(handle, value) != 0)
                throw new InvalidOperationException(WindowProvider.BatchBuildMethod(64));
        }

        internal override void RestoreState(int value)
        {
            AuroraNative.RestoreState(handle, value);
        }

        internal override void SetBlendMode(int value)
        {
            AuroraNative.SetBlendMode(handle, value);
        }

        internal override void SetTransform(double a, double b, double c, double d, double e, double f)
        {
            AuroraNative.SetTransform(handle, a, b, c, d, e, f);
        }

        /// <summary>
        /// Starts from the identity matrix (1,0,0,1,0,0), so that is the result if the native call
        /// writes nothing back.
        /// </summary>
        internal override MivaFen.Graphics.PdfMatrix GetTransform()
        {
            double a = 1;
            double b = 0;
            double c = 0;
            double d = 1;
            double e = 0;
            double f = 0;

            AuroraNative.GetTransform(handle, ref a, ref b, ref c, ref d, ref e, ref f);
            return new MivaFen.Graphics.PdfMatrix(a, b, c, d, e, f);
        }

        /// <summary>
        /// Same identity starting values as GetTransform.
        /// </summary>
        internal override MivaFen.Graphics.PdfMatrix GetPageTransform()
        {
            double a = 1;
            double b = 0;
            double c = 0;
            double d = 1;
            double e = 0;
            double f = 0;

            AuroraNative.GetPageTransform(handle, ref a, ref b, ref c, ref d, ref e, ref f);
            return new MivaFen.Graphics.PdfMatrix(a, b, c, d, e, f);
        }

        internal override void StrokePath(AuroraPen hDC, AuroraPath hPen)
        {
            AuroraNative.StrokePath(handle, hDC.handle, hPen.handle);
        }

        internal override void FillPath(AuroraBrush hDC, AuroraPath hBrush, int dwRop, int wdkLogicalOperation)
        {
            AuroraNative.FillPath(handle, hDC.handle, hBrush.handle, dwRop, wdkLogicalOperation);
        }

        internal override void FillPattern(AuroraPattern hdc, double wMatrix)
        {
            AuroraNative.FillPattern(handle, hdc.handle, wMatrix);
        }

        /// <summary>
        /// The brush is required, but hDC may be null and is then passed as a zero handle.
        /// </summary>
        internal override void ClipPath(AuroraPath hBrush, AuroraPen hDC, byte wfgBrushType, byte wbkBrushStyle)
        {
            IntPtr wDC = hDC == null ? IntPtr.Zero : hDC.handle;
            
            AuroraNative.ClipPath(handle, hBrush.handle, wDC, wfgBrushType, wbkBrushStyle);
        }

        /// <summary>
        /// Native side takes edges, not a size: x 10, y 5, width 20, height 30 become 10, 5, 30,
        /// 35.
        /// </summary>
        internal override void ClipRectangle(int xSrc, int ySrc, int width, int height)
        {
            AuroraNative.ClipRectangle(handle, xSrc, ySrc, xSrc + width, ySrc + height);
        }

        /// <summary>
        /// A null surface is passed down as a zero handle instead of throwing.
        /// </summary>
        internal override void SetSoftMask(AuroraSurface surface)
        {
            if (surface != null)
                AuroraNative.SetSoftMask(handle, surface.handle);

            else
                AuroraNative.SetSoftMask(handle, IntPtr.Zero);
        }

        /// <summary>
        /// Native side returns left, top, right and bottom; converting back to a size gives, for
        /// 10, 5, 30, 35, width 20 and height 30.
        /// </summary>
        internal override void GetClipBounds(ref int x, ref int y, ref int width, ref int height)
        {
            int xp = 0;
            int yp = 0;

            AuroraNative.GetClipBounds(handle, ref x, ref y, ref xp, ref yp);

            width = xp - x;
            height = yp - y;
        }

        internal override void DrawSurface(AuroraSurface surface, int x, int y)
        {
            AuroraNative.DrawSurface(handle, surface.handle, x, y);
        }


        internal override void DrawBgrImage(byte[] devCaps, uint wDest, uint hDest, int rasterOperation, double a)
        {
            AuroraNative.DrawBgrImage(handle, devCaps, wDest, hDest, rasterOperation, a);
        }

        internal override void DrawBgrImage(IntPtr hDC, uint wDest, uint hDest, int rasterOperation, double a)
        {
            AuroraNative.DrawBgrImagePointer(handle, hDC, wDest, hDest, rasterOperation, a);
        }

        internal override void DrawArgbImage(byte[] hDC, uint wDest, uint hDest, int rasterOperation, double a)
        {
            AuroraNative.DrawArgbImage(handle, hDC, wDest, hDest, rasterOperation, a);
        }

        internal override void DrawArgbImage(IntPtr hDC, uint wDest, uint hDest, int rasterOperation, double a)
        {
            AuroraNative.DrawArgbImagePointer(handle, hDC, wDest, hDest, rasterOperation, a);
        }

        internal override void DrawCmykImage(IntPtr hDC, uint wDest, uint hDest, int rasterOperation, double a)
        {
            AuroraNative.DrawCmykImagePointer(handle, hDC, wDest, hDest, rasterOperation, a);
        }
    
        internal override void DrawBgraImage(byte[] hDC, uint wDest, uint hDest, int rasterOperation, double a)
        {
            AuroraNative.DrawBgraImage(handle, hDC, wDest, hDest, rasterOperation, a);
        }

        internal override void DrawBgraImage(IntPtr hDC, uint wDest, uint hDest, int rasterOperation, double a)
        {
            AuroraNative.DrawBgraImagePointer(handle, hDC, wDest, hDest, rasterOperation, a);
        }

        internal override void DrawIndexedImage(byte[] hDC, uint wDest, uint hDest, int rasterOperation, byte[] context, uint bpp, double a)
        {
            AuroraNative.DrawIndexedImage(handle, hDC, wDest, hDest, rasterOperation, context, bpp, a);
        }

        internal override void DrawIndexedImage(IntPtr hDC, uint wDest, uint hDest, int rasterOperation, byte[] context, uint bpp, double a)
        {
            AuroraNative.DrawIndexedImagePointer(handle, hDC, wDest, hDest, rasterOperation, context, bpp, a);
        }

        internal override void DrawPaletteImage(byte[] hDC, uint wDest, uint hDest, int rasterOperation, byte[] context, double a)
        {
            AuroraNative.DrawPaletteImage(handle, hDC, wDest, hDest, rasterOperation, context, a);
        }

        internal override void DrawPaletteImage(IntPtr hDC, uint wDest, uint hDest, int rasterOperation, byte[] context, double a)
        {
            AuroraNative.DrawPaletteImagePointer(handle, hDC, wDest, hDest, rasterOperation, context, a);
        }

        /// <summary>
        /// Both colours are packed with AuroraColor.ToPackedColor, and the flag is passed as
        /// 1 or 0.
        /// </summary>
        internal override void FillAxialGradient(double a, double b, double c, double d, AuroraColor clr, AuroraColor clr1, bool enabled)
        {
            AuroraNative.FillAxialGradient(handle, a, b, c, d, clr.ToPackedColor(), clr1.ToPackedColor(), enabled ? 1 : 0);
        }

        internal override void CompositeSurface(AuroraSurface surface, double dwRop)
        {
            AuroraNative.CompositeSurface(handle, surface.handle, dwRop);
        }
    }

    [SuppressUnmanagedCodeSecurity]
    class AuroraPath : IDisposable
    {
        internal IntPtr handle;
        bool disposed;

        /// <summary>
        /// The handle comes from the operator and operand counts; a zero result throws so the instance never holds
        /// a null handle.
        /// </summary>
        internal AuroraPath(int operatorCount, int operandCount)
        {
            handle = AuroraNative.CreatePath(operatorCount, operandCount);

            if (handle == IntPtr.Zero)
                throw new OutOfMemoryException(WindowProvider.BatchBuildMethod(194));
        }

        /// <summary>
        /// Releases the handle at most once, whether called from Dispose or from the finalizer.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed == false)
            {
                if (handle != IntPtr.Zero)
                    AuroraNative.DestroyPath(handle);

                disposed = true;
            }
        }

        ~AuroraPath()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        internal void MoveTo(double x, double y)
        {
            AuroraNative.MoveTo(handle, x, y);
        }

        internal void LineTo(double x, double y)
        {
            AuroraNative.LineTo(handle, x, y);
        }

        internal void CurveTo(double x1, double y1, double x2, double y2, double x3, double y3)
        {
            AuroraNative.CurveTo(handle, x1, y1, x2, y2, x3, y3);
        }

        internal void ClosePath()
        {
            AuroraNative.ClosePath(handle);
        }

        /// <summary>
        /// Array lengths are passed along with the arrays; both arrays must be non-null, because
        /// their Length is read before the native call.
        /// </summary>
        internal void SetData(byte[] operators, double[] operands)
        {
            AuroraNative.CopyPathData(handle, operators, operators.Length, operands, operands.Length);
        }
    };

    [SuppressUnmanagedCodeSecurity]
    class AuroraPattern : IDisposable
    {
        internal IntPtr handle;
        bool disposed;

        /// <summary>
        /// Built on the surface's native handle; the surface must be alive when this is
        /// constructed.
        /// </summary>
        internal AuroraPattern(AuroraSurface surface, double xStep, double yStep, double bboxLlx, double bboxLly, double bboxUrx, double bboxUry, double matrixM11, double matrixM12, double matrixM21, double matrixM22, double matrixTx, double matrixTy, int argbFill)
        {
            handle = AuroraNative.CreateTilingPattern(surface.handle, xStep, yStep, bboxLlx, bboxLly, bboxUrx, bboxUry, matrixM11, matrixM12, matrixM21, matrixM22, matrixTx, matrixTy, argbFill);

            if (handle == IntPtr.Zero)
                throw new OutOfMemoryException(WindowProvider.BatchBuildMethod(255));
        }

        /// <summary>
        /// Released at most once; a zero handle is never passed to the release call.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed == false)
            {
                if (handle != IntPtr.Zero)
                    AuroraNative.DestroyPattern(handle);

                disposed = true;
            }
        }

        ~AuroraPattern()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    [SuppressUnmanagedCodeSecurity]
    class AuroraSurface : IDisposable
    {
        /// <summary>
        /// Set to 4 when the surface is built with useDIBits and 1 otherwise; sub-surfaces copy it
        /// from their source.
        /// </summary>
        int pixelFormat;
        internal IntPtr handle;
        /// <summary>
        /// Surface width in pixels, right minus left: left 10, right 110 gives 100.
        /// </summary>
        internal int width;
        /// <summary>
        /// Surface height in pixels, bottom minus top.
        /// </summary>
        internal int height;
        bool disposed;

        internal AuroraSurface(int left, int top, int right, int bottom)
            : this(left, top, right, bottom, true)
        { }

        /// <summary>
        /// The size is stored before the native call, so it is set even when the allocation then
        /// fails and throws.
        /// </summary>
        internal AuroraSurface(int left, int top, int right, int bottom, bool useDIBits)
        {
            this.width = right - left;
            this.height = bottom - top;

            if (useDIBits == true)
            {
                pixelFormat = 4;
                handle = AuroraNative.CreateSurface(left, top, right, bottom);
            }
            else
            {
                pixelFormat = 1;
                handle = AuroraNative.CreateMaskSurface(left, top, right, bottom);
            }

            if (handle == IntPtr.Zero)
                throw new OutOfMemoryException(WindowProvider.BatchBuildMethod(381));
        }

        /// <summary>
        /// Only the useDIBits path uses pixels; the other path creates the same surface as the
        /// constructor without a device context.
        /// </summary>
        internal AuroraSurface(IntPtr pixels, int left, int top, int right, int bottom, bool useDIBits)
        {
            this.width = right - left;
            this.height = bottom - top;

            if (useDIBits == true)
            {
                pixelFormat = 4;
                handle = AuroraNative.CreateSurfaceFromPixels(pixels, left, top, right, bottom);
            }
            else
            {
                pixelFormat = 1;
                handle = AuroraNative.CreateMaskSurface(left, top, right, bottom);
            }

            if (handle == IntPtr.Zero)
                throw new OutOfMemoryException(WindowProvider.BatchBuildMethod(381));
        }

        /// <summary>
        /// Cuts a region out of an existing surface; the source handle must still be valid here.
        /// </summary>
        internal AuroraSurface(AuroraSurface source, int left, int top, int right, int bottom)
        {
            this.pixelFormat = source.pixelFormat;
            this.width = right - left;
            this.height = bottom - top;

            this.handle = AuroraNative.CreateSubSurface(source.handle, left, top, right, bottom);

            if (handle == IntPtr.Zero)
                throw new OutOfMemoryException(WindowProvider.BatchBuildMethod(381));
        }


        /// <summary>
        /// Released at most once; contexts and gradients created on this surface hold its handle,
        /// so dispose them first.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed == false)
            {
                if (handle != IntPtr.Zero)
                    AuroraNative.DestroySurface(handle);

                disposed = true;
            }
        }


        ~AuroraSurface()
        {
            Dispose(false);
        }


        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Uses the surface's own stored size as the source size, unlike the four-argument Clear, where the
        /// caller supplies it.
        /// </summary>
        internal void Clear(int x, int y)
        {
            AuroraNative.ClearSurfaceRectangle(this.handle, x, y, this.width, this.height);
        }

        internal void Clear(int x1, int y1, int x2, int y2)
        {
            AuroraNative.ClearSurfaceRectangle(this.handle, x1, y1, x2, y2);
        }

        internal void CopyTo(byte[] pixels)
        {
            AuroraNative.ReadSurfaceData(handle, pixels);
        }

        internal void CopyFrom(byte[] pixels)
        {
            AuroraNative.WriteSurfaceData(handle, pixels);
        }
    };
}
