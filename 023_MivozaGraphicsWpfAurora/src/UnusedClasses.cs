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
    /// Base drawing context with empty defaults; MethodProvider overrides these to forward them to
    /// a native context.
    /// </summary>
    class BitmapDictionary
    {
        internal object handlerHeader;

        internal BitmapDictionary()
        {}

        public virtual void Dispose()
        {}

        internal virtual void AttachEmulator(double a, double b, double c, double d, double e, double f)
        {}

        internal virtual void LoadDisk(double a, double b, double c, double d, double e, double f)
        {}

        internal virtual void ConnectPath(double a, double b, double c, double d)
        {}

        internal virtual void SelectActivator(int value)
        {}
        internal virtual void CheckBuilder(int value)
        {}
        internal virtual void CloseConnection(int value)
        {}
        internal virtual void SelectAssistant(double a, double b, double c, double d, double e, double f)
        {}

        /// <summary>
        /// Without a native context the base returns a default matrix.
        /// </summary>
        internal virtual MivaFen.Graphics.PdfMatrix ReplaceFile()
        {
            return new MivaFen.Graphics.PdfMatrix();
        }

        internal virtual MivaFen.Graphics.PdfMatrix ShowDockingPane()
        {
            return new MivaFen.Graphics.PdfMatrix();
        }

        internal virtual void GenerateMenuItem(AuroraPen hDC, AuroraPath hPen)
        {}
        internal virtual void EditToolbar(AuroraBrush hDC, AuroraPath hBrush, int dwRop, int wdkLogicalOperation)
        {}
        internal virtual void DeletePath(AuroraPattern hdc, double wMatrix)
        {}
        internal virtual void OpenDevice(AuroraPath hBrush, AuroraPen hDC, byte wfgBrushType, byte wbkBrushStyle)
        {}
        internal virtual void OpenToolbar(int xSrc, int ySrc, int width, int height)
        {}
        internal virtual void SaveQueue(AuroraSurface surface)
        {}

        /// <summary>
        /// The base reports an empty area: x and y stay as given and the size becomes zero.
        /// </summary>
        internal virtual void ToggleAspect(ref int x, ref int y, ref int width, ref int height)
        {
            width = 0;
            height = 0;
        }

        internal virtual void HideDialog(AuroraSurface surface, int x, int y)
        {}

        internal virtual void CopyDevice(byte[] data, uint wDest, uint hDest, int rasterOperation, double a)
        {}

        internal virtual void CopyDevice(IntPtr hDC, uint wDest, uint hDest, int rasterOperation, double a)
        {}

        internal virtual void ToggleQueue(byte[] data, uint wDest, uint hDest, int rasterOperation, double a)
        {}

        internal virtual void ToggleQueue(IntPtr hDC, uint wDest, uint hDest, int rasterOperation, double a)
        {}

        internal virtual void CloneDevice(IntPtr hDC, uint wDest, uint hDest, int rasterOperation, double a)
        {}

        internal virtual void BuildPartition(byte[] data, uint wDest, uint hDest, int rasterOperation, double a)
        {}

        internal virtual void BuildPartition(IntPtr hDC, uint wDest, uint hDest, int rasterOperation, double a)
        {}

        internal virtual void EnableContext(byte[] data, uint wDest, uint hDest, int rasterOperation, byte[] context, uint bpp, double a)
        {}

        internal virtual void EnableContext(IntPtr hDC, uint wDest, uint hDest, int rasterOperation, byte[] context, uint bpp, double a)
        {}

        internal virtual void BatchBuildXmlFile(byte[] data, uint wDest, uint hDest, int rasterOperation, byte[] context, double a)
        {
        }

        internal virtual void BatchBuildXmlFile(IntPtr hDC, uint wDest, uint hDest, int rasterOperation, byte[] context, double a)
        {
        }

        internal virtual void ChangeEditor(double a, double b, double c, double d, AuroraColor clr, AuroraColor clr1, bool enabled)
        {
        }

        internal virtual void ToggleSelection(AuroraSurface surface, double dwRop)
        {
        }
    }
    

    [SuppressUnmanagedCodeSecurity]
    class MethodProvider : BitmapDictionary, IDisposable
    {
        internal IntPtr timerID;
        bool disposed;

        /// <summary>
        /// The context draws onto the surface's handle, so the surface has to stay undisposed for
        /// as long as this context is used.
        /// </summary>
        internal MethodProvider(AuroraSurface surface)
        {
            timerID = AuroraNative.CreateGraphics(surface.handle);

            if (timerID == IntPtr.Zero)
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
                if (timerID != IntPtr.Zero)
                    AuroraNative.DestroyGraphics(timerID);

                disposed = true;
            }
        }

        ~MethodProvider()
        {
            Dispose(false);
        }

        /// <summary>
        /// Overrides the base Dispose, so disposing through a BitmapDictionary reference still
        /// releases the native context.
        /// </summary>
        public override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        internal override void AttachEmulator(double a, double b, double c, double d, double e, double f)
        {
            AuroraNative.SetPageTransform(timerID, a, b, c, d, e, f);
        }

        internal override void LoadDisk(double a, double b, double c, double d, double e, double f)
        {
            AuroraNative.SetViewTransform(timerID, a, b, c, d, e, f);
        }

        internal override void ConnectPath(double a, double b, double c, double d)
        {
            AuroraNative.Clear(timerID, a, b, c, d);
        }

        /// <summary>
        /// A nonzero native result is reported as InvalidOperationException; the other setters here
        /// ignore their native result.
        /// </summary>
        internal override void SelectActivator(int value)
        {
            if (AuroraNative.SaveState(timerID, value) != 0)
                throw new InvalidOperationException(WindowProvider.BatchBuildMethod(64));
        }

        internal override void CheckBuilder(int value)
        {
            AuroraNative.RestoreState(timerID, value);
        }

        internal override void CloseConnection(int value)
        {
            AuroraNative.SetBlendMode(timerID, value);
        }

        internal override void SelectAssistant(double a, double b, double c, double d, double e, double f)
        {
            AuroraNative.SetTransform(timerID, a, b, c, d, e, f);
        }

        /// <summary>
        /// Starts from the identity matrix (1,0,0,1,0,0), so that is the result if the native call
        /// writes nothing back.
        /// </summary>
        internal override MivaFen.Graphics.PdfMatrix ReplaceFile()
        {
            double a = 1;
            double b = 0;
            double c = 0;
            double d = 1;
            double e = 0;
            double f = 0;

            AuroraNative.GetTransform(timerID, ref a, ref b, ref c, ref d, ref e, ref f);
            return new MivaFen.Graphics.PdfMatrix(a, b, c, d, e, f);
        }

        /// <summary>
        /// Same identity starting values as ReplaceFile.
        /// </summary>
        internal override MivaFen.Graphics.PdfMatrix ShowDockingPane()
        {
            double a = 1;
            double b = 0;
            double c = 0;
            double d = 1;
            double e = 0;
            double f = 0;

            AuroraNative.GetPageTransform(timerID, ref a, ref b, ref c, ref d, ref e, ref f);
            return new MivaFen.Graphics.PdfMatrix(a, b, c, d, e, f);
        }

        internal override void GenerateMenuItem(AuroraPen hDC, AuroraPath hPen)
        {
            AuroraNative.StrokePath(timerID, hDC.handle, hPen.handle);
        }

        internal override void EditToolbar(AuroraBrush hDC, AuroraPath hBrush, int dwRop, int wdkLogicalOperation)
        {
            AuroraNative.FillPath(timerID, hDC.handle, hBrush.handle, dwRop, wdkLogicalOperation);
        }

        internal override void DeletePath(AuroraPattern hdc, double wMatrix)
        {
            AuroraNative.FillPattern(timerID, hdc.handle, wMatrix);
        }

        /// <summary>
        /// The brush is required, but hDC may be null and is then passed as a zero handle.
        /// </summary>
        internal override void OpenDevice(AuroraPath hBrush, AuroraPen hDC, byte wfgBrushType, byte wbkBrushStyle)
        {
            IntPtr wDC = hDC == null ? IntPtr.Zero : hDC.handle;
            
            AuroraNative.ClipPath(timerID, hBrush.handle, wDC, wfgBrushType, wbkBrushStyle);
        }

        /// <summary>
        /// Native side takes edges, not a size: x 10, y 5, width 20, height 30 become 10, 5, 30,
        /// 35.
        /// </summary>
        internal override void OpenToolbar(int xSrc, int ySrc, int width, int height)
        {
            AuroraNative.ClipRectangle(timerID, xSrc, ySrc, xSrc + width, ySrc + height);
        }

        /// <summary>
        /// A null surface is passed down as a zero handle instead of throwing.
        /// </summary>
        internal override void SaveQueue(AuroraSurface surface)
        {
            if (surface != null)
                AuroraNative.SetSoftMask(timerID, surface.handle);

            else
                AuroraNative.SetSoftMask(timerID, IntPtr.Zero);
        }

        /// <summary>
        /// Native side returns left, top, right and bottom; converting back to a size gives, for
        /// 10, 5, 30, 35, width 20 and height 30.
        /// </summary>
        internal override void ToggleAspect(ref int x, ref int y, ref int width, ref int height)
        {
            int xp = 0;
            int yp = 0;

            AuroraNative.GetClipBounds(timerID, ref x, ref y, ref xp, ref yp);

            width = xp - x;
            height = yp - y;
        }

        internal override void HideDialog(AuroraSurface surface, int x, int y)
        {
            AuroraNative.DrawSurface(timerID, surface.handle, x, y);
        }


        internal override void CopyDevice(byte[] devCaps, uint wDest, uint hDest, int rasterOperation, double a)
        {
            AuroraNative.DrawBgrImage(timerID, devCaps, wDest, hDest, rasterOperation, a);
        }

        internal override void CopyDevice(IntPtr hDC, uint wDest, uint hDest, int rasterOperation, double a)
        {
            AuroraNative.DrawBgrImagePointer(timerID, hDC, wDest, hDest, rasterOperation, a);
        }

        internal override void ToggleQueue(byte[] hDC, uint wDest, uint hDest, int rasterOperation, double a)
        {
            AuroraNative.DrawArgbImage(timerID, hDC, wDest, hDest, rasterOperation, a);
        }

        internal override void ToggleQueue(IntPtr hDC, uint wDest, uint hDest, int rasterOperation, double a)
        {
            AuroraNative.DrawArgbImagePointer(timerID, hDC, wDest, hDest, rasterOperation, a);
        }

        internal override void CloneDevice(IntPtr hDC, uint wDest, uint hDest, int rasterOperation, double a)
        {
            AuroraNative.DrawCmykImagePointer(timerID, hDC, wDest, hDest, rasterOperation, a);
        }
    
        internal override void BuildPartition(byte[] hDC, uint wDest, uint hDest, int rasterOperation, double a)
        {
            AuroraNative.DrawBgraImage(timerID, hDC, wDest, hDest, rasterOperation, a);
        }

        internal override void BuildPartition(IntPtr hDC, uint wDest, uint hDest, int rasterOperation, double a)
        {
            AuroraNative.DrawBgraImagePointer(timerID, hDC, wDest, hDest, rasterOperation, a);
        }

        internal override void EnableContext(byte[] hDC, uint wDest, uint hDest, int rasterOperation, byte[] context, uint bpp, double a)
        {
            AuroraNative.DrawIndexedImage(timerID, hDC, wDest, hDest, rasterOperation, context, bpp, a);
        }

        internal override void EnableContext(IntPtr hDC, uint wDest, uint hDest, int rasterOperation, byte[] context, uint bpp, double a)
        {
            AuroraNative.DrawIndexedImagePointer(timerID, hDC, wDest, hDest, rasterOperation, context, bpp, a);
        }

        internal override void BatchBuildXmlFile(byte[] hDC, uint wDest, uint hDest, int rasterOperation, byte[] context, double a)
        {
            AuroraNative.DrawPaletteImage(timerID, hDC, wDest, hDest, rasterOperation, context, a);
        }

        internal override void BatchBuildXmlFile(IntPtr hDC, uint wDest, uint hDest, int rasterOperation, byte[] context, double a)
        {
            AuroraNative.DrawPaletteImagePointer(timerID, hDC, wDest, hDest, rasterOperation, context, a);
        }

        /// <summary>
        /// Both colours are packed with AuroraColor.ToPackedColor, and the flag is passed as
        /// 1 or 0.
        /// </summary>
        internal override void ChangeEditor(double a, double b, double c, double d, AuroraColor clr, AuroraColor clr1, bool enabled)
        {
            AuroraNative.FillAxialGradient(timerID, a, b, c, d, clr.ToPackedColor(), clr1.ToPackedColor(), enabled ? 1 : 0);
        }

        internal override void ToggleSelection(AuroraSurface surface, double dwRop)
        {
            AuroraNative.CompositeSurface(timerID, surface.handle, dwRop);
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
