/*
 * Wraps a native drawing engine in managed classes: brushes, paths, tiling patterns and pixel
 * surfaces each own one native handle, and AuroraGraphics draws with them onto a surface. Each
 * wrapper creates its handle in the constructor and throws OutOfMemoryException when the native
 * call returns zero. Each releases the handle once, through Dispose or the finalizer. A graphics
 * object needs a live surface, and a pattern needs a surface for its tile, so those surfaces must
 * stay undisposed while they are in use. ResourceAssemblyLoader separately hooks the application
 * domain's resolve events so that an assembly stored as a manifest resource can be loaded on
 * demand.
 */
using System;
using System.Reflection;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;

namespace Mivoza.Graphics.Wpf.Aurora
{
    /// <summary>
    /// Holds the version strings as compile-time constants; the instance constructor does nothing.
    /// </summary>
    class VersionConstants
    {
        const string productVersion = "15.4.1";

        internal const string assemblyVersion = "15.4.1.0";

        internal const string fileVersion = "15.4.1";

        public VersionConstants()
        {
        }
    }

    /// <summary>
    /// Attribute that takes a single string argument; its constructor discards the value and stores
    /// nothing.
    /// </summary>
    class AssemblyInfoAttribute : System.Attribute
    {
        public AssemblyInfoAttribute(string str)
        {
        }
    }
    /// <summary>
    /// Owns one native solid brush, created from an AuroraColor and later recoloured or given a
    /// pattern.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    class AuroraBrush : IDisposable
    {
        /// <summary>
        /// Native brush handle, read directly by AuroraGraphics.FillPath; it is never zero after
        /// construction, because the constructor throws first.
        /// </summary>
        internal IntPtr handle;
        /// <summary>
        /// Set once the handle is destroyed, so that a second Dispose or a later finalizer run does
        /// not destroy it again.
        /// </summary>
        bool disposed;

        internal AuroraBrush(AuroraColor color)
        {
            // The colour's four doubles are passed as the packed Channels struct, in alpha, red,
            // green, blue order, and not as a packed uint.
            this.handle = AuroraNative.CreateSolidBrush(color.channels);

            if (this.handle == IntPtr.Zero)
                throw new OutOfMemoryException(WindowProvider.BatchBuildMethod(1));
        }

        /// <summary>
        /// The disposing flag is not inspected: explicit disposal and finalization both release the
        /// native handle in the same way.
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


        ~AuroraBrush()
        {
            // Reached only when Dispose was never called, because Dispose suppresses finalization.
            Dispose(false);
        }


        public void Dispose()
        {
            Dispose(true);
            // Without this call the finalizer would still run later; it would find disposed set
            // and do nothing, but only after extra GC work.
            GC.SuppressFinalize(this);
        }


        /// <summary>
        /// Forwards the four components unchanged, in alpha, red, green, blue order, with no range
        /// check.
        /// </summary>
        internal void SetColor(double a, double r, double g, double b)
        {
            AuroraNative.SetBrushColor(handle, a, r, g, b);
        }

        internal void SetPattern(AuroraPattern pattern)
        {
            // Only the pattern's handle is passed, so the pattern must stay undisposed while the
            // brush uses it.
            AuroraNative.SetBrushPattern(handle, pattern.handle);
        }
    };

    /// <summary>
    /// Loads an assembly whose bytes are kept as a manifest resource of this assembly, and answers
    /// resource lookups from that loaded assembly.
    /// </summary>
    class ResourceAssemblyLoader
    {
        /// <summary>
        /// Assigned once in the static constructor, and null until that assignment finishes.
        /// </summary>
        static readonly Assembly resourceAssembly;

        static ResourceAssemblyLoader()
        {            
            // Both handlers are registered before Assembly.Load below, so that they are already in
            // place when that load asks for the name built by GetResourceName.
            AppDomain.CurrentDomain.ResourceResolve += new ResolveEventHandler(OnResourceResolve);
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(OnAssemblyResolve);

            Assembly assembly = Assembly.GetExecutingAssembly();
            string name = GetResourceName(assembly);
            // The name ends with '&'. OnAssemblyResolve accepts any requested name that starts
            // with this string.
            resourceAssembly = Assembly.Load(name);
        }
    
        public ResourceAssemblyLoader()
        {}

        /// <summary>
        /// Empty on purpose in effect: the first call to this static method makes the runtime run
        /// the static constructor, which performs the real setup.
        /// </summary>
        internal static void Initialize()
        {}

        /// <summary>
        /// Recomputes the resource name on every call rather than reading a field, so it does not
        /// depend on static field state.
        /// </summary>
        private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            string name = GetResourceName(assembly);

            // Example: for an executing assembly named "Mivoza.Graphics.Wpf.Aurora", a request for
            // "Mivoza.Graphics.Wpf.Aurora&, Version=..." matches here.
            if (args.Name.StartsWith(name))
            {
                // The manifest resource is stored under the same '&'-suffixed name that is used
                // for the assembly request.
                Stream stream = assembly.GetManifestResourceStream(name);
                // The raw resource stream goes through ConnectionResolver.SelectAssistant, and the
                // byte array it returns is what gets loaded.
                byte[] data = ConnectionResolver.SelectAssistant(97, stream);
                return Assembly.Load(data);
            }
            else
            {
                // Returning null lets the runtime go on with its normal handling for names this
                // loader does not serve.
                return null;
            }
        }

        /// <summary>
        /// Builds the resource name from the simple assembly name, which is the text before the
        /// first comma of FullName, followed by '&amp;'.
        /// </summary>
        private static string GetResourceName(Assembly assembly)
        {
            string name = assembly.FullName;
            Int32 index = name.IndexOf(',');
            // A full name with no comma (index -1) is used whole.
            if (index >= 0)
            {
                name = name.Substring(0, index);
            }

            return name + '&';
        }

        /// <summary>
        /// Serves a resource request only when the loaded resource assembly contains a manifest
        /// resource with exactly the requested name.
        /// </summary>
        private static Assembly OnResourceResolve(object sender, ResolveEventArgs args)
        {
            if (resourceAssembly != null)
            {
                foreach (string name in resourceAssembly.GetManifestResourceNames())
                {
                    // Plain string equality, so matching is case-sensitive and the whole name must
                    // be equal.
                    if (name == args.Name) 
                        return resourceAssembly;
                }

                return null;
            }

            // Reached only while resourceAssembly is still null, so this returns null.
            return resourceAssembly;
        }
    };

    /// <summary>
    /// Holds four colour components in fixed order; ToPackedColor expects each of them between 0
    /// and 1.
    /// </summary>
    class AuroraColor
    {
        /// <summary>
        /// Passed by value to the native brush constructor, and read by ToPackedColor.
        /// </summary>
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
        /// Packs the colour as 0xAARRGGBB: each component is scaled to 0-255 and rounded by adding
        /// 0.5 before truncation.
        /// </summary>
        internal uint ToPackedColor()
        {
            // Example: alpha 1.0, red 0.5, green 0, blue 0 give 255, 128, 0, 0, which is
            // 0xFF800000. A component above 1, such as 1.2 giving 306, is more than 255, and the
            // addition carries it into the next higher byte.
            return ((uint)((channels.alpha * 255.0) + 0.5) << 24) + ((uint)((channels.red * 255.0) + 0.5) << 16) + ((uint)((channels.green * 255.0) + 0.5) << 8) + (uint)((channels.blue * 255.0) + 0.5);
        }

        /// <summary>
        /// Sequential layout with Pack = 1 keeps the fields in declared order with no padding, so
        /// reordering them changes what the native brush call receives.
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
        /// <summary>
        /// Stored as a plain object and not read by any method of this class.
        /// </summary>
        internal object bounds;

        internal GraphicsContext()
        {}

        public virtual void Dispose()
        {}

        internal virtual void SetPageTransform(double m11, double m12, double m21, double m22, double tx, double ty)
        {}

        internal virtual void SetViewTransform(double m11, double m12, double m21, double m22, double tx, double ty)
        {}

        internal virtual void Clear(double r, double g, double b, double a)
        {}

        internal virtual void SaveState(int value)
        {}
        internal virtual void RestoreState(int value)
        {}
        internal virtual void SetBlendMode(int value)
        {}
        internal virtual void SetTransform(double m11, double m12, double m21, double m22, double tx, double ty)
        {}

        /// <summary>
        /// The base returns a default-constructed PdfMatrix without consulting any native state.
        /// </summary>
        internal virtual MivaFen.Graphics.PdfMatrix GetTransform()
        {
            return new MivaFen.Graphics.PdfMatrix();
        }

        internal virtual MivaFen.Graphics.PdfMatrix GetPageTransform()
        {
            return new MivaFen.Graphics.PdfMatrix();
        }

        internal virtual void StrokePath(AuroraPen pen, AuroraPath path)
        {}
        internal virtual void FillPath(AuroraBrush brush, AuroraPath path, int fillMode, int fullCover)
        {}
        internal virtual void FillPattern(AuroraPattern pattern, double alpha)
        {}
        internal virtual void ClipPath(AuroraPath path, AuroraPen pen, byte fillMode, byte isTextPath)
        {}
        internal virtual void ClipRectangle(int x, int y, int width, int height)
        {}
        internal virtual void SetSoftMask(AuroraSurface surface)
        {}

        /// <summary>
        /// The base reports an empty clip by zeroing the size, and leaves x and y as the caller
        /// passed them.
        /// </summary>
        internal virtual void GetClipBounds(ref int x, ref int y, ref int width, ref int height)
        {
            width = 0;
            height = 0;
        }

        internal virtual void DrawSurface(AuroraSurface surface, int x, int y)
        {}

        internal virtual void DrawBgrImage(byte[] imageData, uint width, uint height, int stride, double alpha)
        {}

        internal virtual void DrawBgrImage(IntPtr imageData, uint width, uint height, int stride, double alpha)
        {}

        internal virtual void DrawArgbImage(byte[] imageData, uint width, uint height, int stride, double alpha)
        {}

        internal virtual void DrawArgbImage(IntPtr imageData, uint width, uint height, int stride, double alpha)
        {}

        internal virtual void DrawCmykImage(IntPtr imageData, uint width, uint height, int stride, double alpha)
        {}

        internal virtual void DrawBgraImage(byte[] imageData, uint width, uint height, int stride, double alpha)
        {}

        internal virtual void DrawBgraImage(IntPtr imageData, uint width, uint height, int stride, double alpha)
        {}

        internal virtual void DrawIndexedImage(byte[] imageData, uint width, uint height, int stride, byte[] palette, uint bits, double alpha)
        {}

        internal virtual void DrawIndexedImage(IntPtr imageData, uint width, uint height, int stride, byte[] palette, uint bits, double alpha)
        {}

        internal virtual void DrawPaletteImage(byte[] imageData, uint width, uint height, int stride, byte[] palette, double alpha)
        {
        }

        internal virtual void DrawPaletteImage(IntPtr imageData, uint width, uint height, int stride, byte[] palette, double alpha)
        {
        }

        internal virtual void FillAxialGradient(double x1, double y1, double x2, double y2, AuroraColor startColor, AuroraColor endColor, bool extend)
        {
        }

        internal virtual void CompositeSurface(AuroraSurface surface, double alpha)
        {
        }
    }
    

    /// <summary>
    /// Forwards every GraphicsContext operation to one native graphics context bound to a surface.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    class AuroraGraphics : GraphicsContext, IDisposable
    {
        /// <summary>
        /// Native context handle, created from a surface handle. The surface must outlive this
        /// object, because only its handle is passed.
        /// </summary>
        internal IntPtr handle;
        bool disposed;

        internal AuroraGraphics(AuroraSurface surface)
        {
            // Only surface.handle is used, so passing an already disposed surface passes a
            // destroyed handle.
            handle = AuroraNative.CreateGraphics(surface.handle);

            if (handle == IntPtr.Zero)
                throw new OutOfMemoryException(WindowProvider.BatchBuildMethod(125));
        }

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

        internal override void SetPageTransform(double m11, double m12, double m21, double m22, double tx, double ty)
        {
            AuroraNative.SetPageTransform(handle, m11, m12, m21, m22, tx, ty);
        }

        internal override void SetViewTransform(double m11, double m12, double m21, double m22, double tx, double ty)
        {
            AuroraNative.SetViewTransform(handle, m11, m12, m21, m22, tx, ty);
        }

        internal override void Clear(double r, double g, double b, double a)
        {
            AuroraNative.Clear(handle, r, g, b, a);
        }

        internal override void SaveState(int value)
        {
            // A nonzero native result is treated as failure and raised as an exception, while
            // RestoreState ignores its native result.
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

        internal override void SetTransform(double m11, double m12, double m21, double m22, double tx, double ty)
        {
            AuroraNative.SetTransform(handle, m11, m12, m21, m22, tx, ty);
        }

        internal override MivaFen.Graphics.PdfMatrix GetTransform()
        {
            // The locals start at identity values (1, 0, 0, 1, 0, 0) and are passed by ref for the
            // native call to overwrite.
            double m11 = 1;
            double m12 = 0;
            double m21 = 0;
            double m22 = 1;
            double tx = 0;
            double ty = 0;

            // The six values are returned in m11, m12, m21, m22, tx, ty order, the same order used
            // by SetTransform.
            AuroraNative.GetTransform(handle, ref m11, ref m12, ref m21, ref m22, ref tx, ref ty);
            return new MivaFen.Graphics.PdfMatrix(m11, m12, m21, m22, tx, ty);
        }

        /// <summary>
        /// Same identity starting values as GetTransform.
        /// </summary>
        internal override MivaFen.Graphics.PdfMatrix GetPageTransform()
        {
            double m11 = 1;
            double m12 = 0;
            double m21 = 0;
            double m22 = 1;
            double tx = 0;
            double ty = 0;

            AuroraNative.GetPageTransform(handle, ref m11, ref m12, ref m21, ref m22, ref tx, ref ty);
            return new MivaFen.Graphics.PdfMatrix(m11, m12, m21, m22, tx, ty);
        }

        internal override void StrokePath(AuroraPen pen, AuroraPath path)
        {
            // Both pen and path are required, because their handles are read without a null check.
            AuroraNative.StrokePath(handle, pen.handle, path.handle);
        }

        internal override void FillPath(AuroraBrush brush, AuroraPath path, int fillMode, int fullCover)
        {
            // fillMode and fullCover are passed through as raw integers without validation.
            AuroraNative.FillPath(handle, brush.handle, path.handle, fillMode, fullCover);
        }

        internal override void FillPattern(AuroraPattern pattern, double alpha)
        {
            AuroraNative.FillPattern(handle, pattern.handle, alpha);
        }

        /// <summary>
        /// The path is required, but pen may be null and is then passed as a zero handle.
        /// </summary>
        internal override void ClipPath(AuroraPath path, AuroraPen pen, byte fillMode, byte isTextPath)
        {
            // A null pen becomes IntPtr.Zero here, while a null path throws on the next line.
            IntPtr penHandle = pen == null ? IntPtr.Zero : pen.handle;
            
            AuroraNative.ClipPath(handle, path.handle, penHandle, fillMode, isTextPath);
        }

        internal override void ClipRectangle(int x, int y, int width, int height)
        {
            // The native call takes corners, not a size. For example, x 10, y 20, width 5, height
            // 8 gives the rectangle (10, 20) to (15, 28).
            AuroraNative.ClipRectangle(handle, x, y, x + width, y + height);
        }

        internal override void SetSoftMask(AuroraSurface surface)
        {
            // Passing null sends a zero handle, which is the only way through this class to pass
            // no mask.
            if (surface != null)
                AuroraNative.SetSoftMask(handle, surface.handle);

            else
                AuroraNative.SetSoftMask(handle, IntPtr.Zero);
        }

        internal override void GetClipBounds(ref int x, ref int y, ref int width, ref int height)
        {
            int right = 0;
            int bottom = 0;

            // The native call fills the right and bottom edges into these locals, and x and y
            // directly.
            AuroraNative.GetClipBounds(handle, ref x, ref y, ref right, ref bottom);

            // Converts the corners back to a size. For example, left 10 and right 15 give width 5,
            // the reverse of ClipRectangle.
            width = right - x;
            height = bottom - y;
        }

        internal override void DrawSurface(AuroraSurface surface, int x, int y)
        {
            AuroraNative.DrawSurface(handle, surface.handle, x, y);
        }


        /// <summary>
        /// The byte[] overloads pass managed arrays, while the IntPtr overloads call the separate
        /// ...Pointer entry points with caller-owned memory that must stay valid for the call.
        /// </summary>
        internal override void DrawBgrImage(byte[] imageData, uint width, uint height, int stride, double alpha)
        {
            AuroraNative.DrawBgrImage(handle, imageData, width, height, stride, alpha);
        }

        internal override void DrawBgrImage(IntPtr imageData, uint width, uint height, int stride, double alpha)
        {
            AuroraNative.DrawBgrImagePointer(handle, imageData, width, height, stride, alpha);
        }

        internal override void DrawArgbImage(byte[] imageData, uint width, uint height, int stride, double alpha)
        {
            AuroraNative.DrawArgbImage(handle, imageData, width, height, stride, alpha);
        }

        internal override void DrawArgbImage(IntPtr imageData, uint width, uint height, int stride, double alpha)
        {
            AuroraNative.DrawArgbImagePointer(handle, imageData, width, height, stride, alpha);
        }

        /// <summary>
        /// CMYK data can be drawn only from a pointer: neither this class nor its base has a byte[]
        /// overload for it.
        /// </summary>
        internal override void DrawCmykImage(IntPtr imageData, uint width, uint height, int stride, double alpha)
        {
            AuroraNative.DrawCmykImagePointer(handle, imageData, width, height, stride, alpha);
        }
    
        internal override void DrawBgraImage(byte[] imageData, uint width, uint height, int stride, double alpha)
        {
            AuroraNative.DrawBgraImage(handle, imageData, width, height, stride, alpha);
        }

        internal override void DrawBgraImage(IntPtr imageData, uint width, uint height, int stride, double alpha)
        {
            AuroraNative.DrawBgraImagePointer(handle, imageData, width, height, stride, alpha);
        }

        /// <summary>
        /// bits is forwarded alongside the palette, while DrawPaletteImage takes no bit depth.
        /// </summary>
        internal override void DrawIndexedImage(byte[] imageData, uint width, uint height, int stride, byte[] palette, uint bits, double alpha)
        {
            AuroraNative.DrawIndexedImage(handle, imageData, width, height, stride, palette, bits, alpha);
        }

        internal override void DrawIndexedImage(IntPtr imageData, uint width, uint height, int stride, byte[] palette, uint bits, double alpha)
        {
            AuroraNative.DrawIndexedImagePointer(handle, imageData, width, height, stride, palette, bits, alpha);
        }

        internal override void DrawPaletteImage(byte[] imageData, uint width, uint height, int stride, byte[] palette, double alpha)
        {
            AuroraNative.DrawPaletteImage(handle, imageData, width, height, stride, palette, alpha);
        }

        internal override void DrawPaletteImage(IntPtr imageData, uint width, uint height, int stride, byte[] palette, double alpha)
        {
            AuroraNative.DrawPaletteImagePointer(handle, imageData, width, height, stride, palette, alpha);
        }

        /// <summary>
        /// Both colours are packed with AuroraColor.ToPackedColor, and the flag is passed as
        /// 1 or 0.
        /// </summary>
        internal override void FillAxialGradient(double x1, double y1, double x2, double y2, AuroraColor startColor, AuroraColor endColor, bool extend)
        {
            // extend is turned into 1 or 0 here, because the native function takes an integer.
            AuroraNative.FillAxialGradient(handle, x1, y1, x2, y2, startColor.ToPackedColor(), endColor.ToPackedColor(), extend ? 1 : 0);
        }

        internal override void CompositeSurface(AuroraSurface surface, double alpha)
        {
            AuroraNative.CompositeSurface(handle, surface.handle, alpha);
        }
    }

    /// <summary>
    /// Owns a native path, built either point by point or in bulk with SetData.
    /// </summary>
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
            // The two counts are passed straight to the native constructor, with no check here.
            handle = AuroraNative.CreatePath(operatorCount, operandCount);

            if (handle == IntPtr.Zero)
                throw new OutOfMemoryException(WindowProvider.BatchBuildMethod(194));
        }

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

        /// <summary>
        /// Each builder method appends to the native path in call order, so MoveTo usually comes
        /// before LineTo or CurveTo for a subpath.
        /// </summary>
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
            // Takes two control points and an end point, in the order x1, y1, x2, y2, x3, y3.
            AuroraNative.CurveTo(handle, x1, y1, x2, y2, x3, y3);
        }

        internal void ClosePath()
        {
            AuroraNative.ClosePath(handle);
        }

        internal void SetData(byte[] operators, double[] operands)
        {
            // The lengths come from the arrays themselves, so a null array throws before the
            // native call is made.
            AuroraNative.CopyPathData(handle, operators, operators.Length, operands, operands.Length);
        }
    };

    /// <summary>
    /// Owns a native tiling pattern built from a surface that serves as the tile.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    class AuroraPattern : IDisposable
    {
        internal IntPtr handle;
        bool disposed;

        internal AuroraPattern(AuroraSurface surface, double xStep, double yStep, double bboxLlx, double bboxLly, double bboxUrx, double bboxUry, double matrixM11, double matrixM12, double matrixM21, double matrixM22, double matrixTx, double matrixTy, int argbFill)
        {
            // The step sizes, the bounding box as lower-left and upper-right corners, the six
            // matrix values and argbFill all go through unchanged to the native call.
            handle = AuroraNative.CreateTilingPattern(surface.handle, xStep, yStep, bboxLlx, bboxLly, bboxUrx, bboxUry, matrixM11, matrixM12, matrixM21, matrixM22, matrixTx, matrixTy, argbFill);

            if (handle == IntPtr.Zero)
                throw new OutOfMemoryException(WindowProvider.BatchBuildMethod(255));
        }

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

    /// <summary>
    /// Owns a native pixel surface, either full colour or a one-byte mask, with its size kept on
    /// the managed side.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    class AuroraSurface : IDisposable
    {
        /// <summary>
        /// Set to 4 when the surface is built with fullColor and 1 otherwise; sub-surfaces copy it
        /// from their source.
        /// </summary>
        int bytesPerPixel;
        internal IntPtr handle;
        /// <summary>
        /// Always derived as right minus left. For example, left 10 and right 110 give width 100.
        /// </summary>
        internal int width;
        internal int height;
        bool disposed;

        internal AuroraSurface(int left, int top, int right, int bottom)
            : this(left, top, right, bottom, true)
        { }

        internal AuroraSurface(int left, int top, int right, int bottom, bool fullColor)
        {
            this.width = right - left;
            this.height = bottom - top;

            if (fullColor == true)
            {
                bytesPerPixel = 4;
                // Full-colour surfaces use CreateSurface, and mask surfaces use CreateMaskSurface.
                handle = AuroraNative.CreateSurface(left, top, right, bottom);
            }
            else
            {
                bytesPerPixel = 1;
                handle = AuroraNative.CreateMaskSurface(left, top, right, bottom);
            }

            if (handle == IntPtr.Zero)
                throw new OutOfMemoryException(WindowProvider.BatchBuildMethod(381));
        }

        /// <summary>
        /// Only the fullColor path uses pixels; the other path creates the same surface as the
        /// constructor without a device context.
        /// </summary>
        internal AuroraSurface(IntPtr pixels, int left, int top, int right, int bottom, bool fullColor)
        {
            this.width = right - left;
            this.height = bottom - top;

            if (fullColor == true)
            {
                bytesPerPixel = 4;
                // Only this branch reads pixels, so in the mask branch the pixels pointer is
                // ignored.
                handle = AuroraNative.CreateSurfaceFromPixels(pixels, left, top, right, bottom);
            }
            else
            {
                bytesPerPixel = 1;
                handle = AuroraNative.CreateMaskSurface(left, top, right, bottom);
            }

            if (handle == IntPtr.Zero)
                throw new OutOfMemoryException(WindowProvider.BatchBuildMethod(381));
        }

        /// <summary>
        /// Creates a surface over a region of an existing one. The source's handle is used, so the
        /// source should stay undisposed while this one is in use.
        /// </summary>
        internal AuroraSurface(AuroraSurface source, int left, int top, int right, int bottom)
        {
            // Inherits the source's pixel format instead of taking a fullColor flag.
            this.bytesPerPixel = source.bytesPerPixel;
            this.width = right - left;
            this.height = bottom - top;

            this.handle = AuroraNative.CreateSubSurface(source.handle, left, top, right, bottom);

            if (handle == IntPtr.Zero)
                throw new OutOfMemoryException(WindowProvider.BatchBuildMethod(381));
        }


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
            // The stored width and height are passed in the slots where the four-argument overload
            // passes x2 and y2.
            AuroraNative.ClearSurfaceRectangle(this.handle, x, y, this.width, this.height);
        }

        internal void Clear(int x1, int y1, int x2, int y2)
        {
            // The four coordinates are forwarded unchanged to the same native call used by the
            // two-argument overload.
            AuroraNative.ClearSurfaceRectangle(this.handle, x1, y1, x2, y2);
        }

        internal void CopyTo(byte[] pixels)
        {
            // The caller supplies the buffer; this method neither sizes nor allocates it.
            AuroraNative.ReadSurfaceData(handle, pixels);
        }

        internal void CopyFrom(byte[] pixels)
        {
            // Writes the caller's buffer into the surface, the reverse of CopyTo, with no size
            // check here.
            AuroraNative.WriteSurfaceData(handle, pixels);
        }
    };
}
