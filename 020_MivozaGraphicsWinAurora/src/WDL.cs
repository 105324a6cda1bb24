/*
 * Wraps handles returned by ComponentList in managed objects for bitmaps, paths, brushes, tiling
 * patterns and a drawing context, with GraphicsContext as a do-nothing base that NativeGraphics
 * overrides. A NativeGraphics is built on a NativeBitmap's handle, and paths, brushes, patterns
 * and bitmaps reach it through their Handle fields when filling, stroking, clipping or
 * compositing. Each wrapper's constructor throws OutOfMemoryException when ComponentList returns
 * IntPtr.Zero, taking its message from StringResources. Each wrapper frees its handle at most
 * once, from Dispose or the finalizer. StringResources fills a shared byte table in its static
 * constructor, and GetString later reads length-prefixed UTF-16 strings from it by byte offset.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;

namespace Mivoza.Graphics.Win.Aurora
{
    class VersionInfo
    {
        /// <summary>
        /// Private, so only the two internal constants can be used outside this class.
        /// </summary>
        private const string ShortVersion = "15.1.0";
        internal const string AssemblyVersion = "15.1.0.0";
        internal const string FileVersion = "15.1.0";
    }

    class NativeColor
    {
        /// <summary>
        /// Sequential layout with Pack = 1 keeps the four doubles in declaration order with no
        /// padding between them, so the struct keeps a fixed layout when NativeBrush passes it by
        /// value to ComponentList.SortMethod.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct ColorComponents
        {
            internal double Red;
            internal double Green;
            internal double Blue;
            internal double Alpha;
        }

        /// <summary>
        /// Mutable struct field: the constructor writes into it in place, and NativeBrush reads it
        /// whole.
        /// </summary>
        internal ColorComponents Components;

        internal NativeColor(double red, double green, double blue, double alpha)
        {
            this.Components.Red = red;
            this.Components.Green = green;
            this.Components.Blue = blue;
            this.Components.Alpha = alpha;
        }

        /// <summary>
        /// Packs the colour as RGBA, one byte each, with red in the top byte and alpha in the
        /// bottom. Each channel is scaled by 255 and rounded by adding 0.5 before truncating; for
        /// example red 1.0 gives 255, shifted to 0xFF000000, and green 0.5 gives 128, shifted to
        /// 0x00800000. Channels are kept apart only while each lies in 0..1, because the shifted
        /// parts are combined with + rather than masked.
        /// </summary>
        internal uint ToPackedValue()
        {
            return ((uint)(Components.Red * 255 + 0.5) << 24) +
                ((uint)(Components.Green * 255 + 0.5) << 16) +
                ((uint)(Components.Blue * 255 + 0.5) << 8) +
                (uint)(Components.Alpha * 255 + 0.5);
        }
    }

    /// <summary>
    /// Fallback drawing target whose members all do nothing or return defaults. NativeGraphics
    /// overrides every member, so callers can hold either type through this base.
    /// </summary>
    class GraphicsContext
    {
        /// <summary>
        /// Free slot for a caller's own object; nothing in this file reads it.
        /// </summary>
        internal Object Tag = null;

        internal GraphicsContext()
        {
        }

        public virtual void Dispose()
        {
        }

        internal virtual void ConcatMatrix(double a, double b, double c, double d, double e, double f)
        {
        }

        internal virtual void ConcatBaseMatrix(double a, double b, double c, double d, double e, double f)
        {
        }

        internal virtual void AddRectangle(double left, double top, double right, double bottom)
        {
        }

        internal virtual void SetBlendMode(Int32 mode)
        {
        }

        internal virtual void SetFillRule(Int32 rule)
        {
        }

        internal virtual void SetAntialiasing(Int32 level)
        {
        }

        internal virtual void SetMatrix(double a, double b, double c, double d, double e, double f)
        {
        }

        /// <summary>
        /// Both matrix getters return a default-constructed PdfMatrix here, whereas NativeGraphics
        /// returns the values read back from ComponentList.
        /// </summary>
        internal virtual MivaFen.Graphics.PdfMatrix GetBaseMatrix()
        {
            return new MivaFen.Graphics.PdfMatrix();
        }

        internal virtual MivaFen.Graphics.PdfMatrix GetMatrix()
        {
            return new MivaFen.Graphics.PdfMatrix();
        }

        internal virtual void FillPath(NativeBrush brush, NativePath path)
        {
        }

        internal virtual void StrokePath(CommandManager pen, NativePath path, Int32 firstOption, Int32 secondOption)
        {
        }

        internal virtual void FillWithPattern(NativePattern pattern, double opacity)
        {
        }

        internal virtual void ClipToPath(NativePath path, NativeBrush brush, Byte fillRule, Byte flags)
        {
        }

        internal virtual void SetClipRectangle(Int32 x, Int32 y, Int32 width, Int32 height)
        {
        }

        internal virtual void SetMask(NativeBitmap mask)
        {
        }

        /// <summary>
        /// Reports an empty clip by zeroing width and height; left and top keep whatever the caller
        /// passed in.
        /// </summary>
        internal virtual void GetClipBounds(ref Int32 left, ref Int32 top, ref Int32 width, ref Int32 height)
        {
            width = 0;
            height = 0;
        }

        internal virtual void DrawBitmap(NativeBitmap bitmap, Int32 x, Int32 y)
        {
        }

        internal virtual void DrawImage(Byte[] data, UInt32 width, UInt32 height, Int32 stride, double opacity)
        {
        }

        internal virtual void DrawImage(IntPtr data, UInt32 width, UInt32 height, Int32 stride, double opacity)
        {
        }

        internal virtual void DrawGrayImage(Byte[] data, UInt32 width, UInt32 height, Int32 stride, double opacity)
        {
        }

        internal virtual void DrawGrayImage(IntPtr data, UInt32 width, UInt32 height, Int32 stride, double opacity)
        {
        }

        internal virtual void DrawImageData(IntPtr data, UInt32 width, UInt32 height, Int32 stride, double opacity)
        {
        }

        internal virtual void DrawStencilMask(Byte[] data, UInt32 width, UInt32 height, Int32 stride, double opacity)
        {
        }

        internal virtual void DrawStencilMask(IntPtr data, UInt32 width, UInt32 height, Int32 stride, double opacity)
        {
        }

        internal virtual void DrawMaskedImage(Byte[] data, UInt32 width, UInt32 height, Int32 stride, Byte[] mask, UInt32 maskStride, double opacity)
        {
        }

        internal virtual void DrawMaskedImage(IntPtr data, UInt32 width, UInt32 height, Int32 stride, Byte[] mask, UInt32 maskStride, double opacity)
        {
        }

        internal virtual void DrawSoftMaskedImage(Byte[] data, UInt32 width, UInt32 height, Int32 stride, Byte[] mask, double opacity)
        {
        }

        internal virtual void DrawSoftMaskedImage(IntPtr data, UInt32 width, UInt32 height, Int32 stride, Byte[] mask, double opacity)
        {
        }

        internal virtual void DrawTwoColorRectangle(double left, double top, double right, double bottom, NativeColor firstColor, NativeColor secondColor, bool option)
        {
        }

        internal virtual void BlendBitmap(NativeBitmap bitmap, double opacity)
        {
        }
    }

    /// <summary>
    /// Owns one drawing handle tied to a target bitmap. Every override passes that handle as the
    /// first argument to a ComponentList call.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    class NativeGraphics : GraphicsContext, IDisposable
    {
        /// <summary>
        /// Set once in the constructor. Dispose does not reset it, so only the disposed flag guards
        /// against a second release.
        /// </summary>
        internal IntPtr handle = IntPtr.Zero;
        private bool disposed = false;

        /// <summary>
        /// Creates the context from the target bitmap's handle and throws instead of keeping a zero
        /// handle. The bitmap is not stored, so the caller must keep it alive for as long as this
        /// object draws on it.
        /// </summary>
        internal NativeGraphics(NativeBitmap target)
        {
            handle = ComponentList.DeployForm(target.Handle);
            if (handle == IntPtr.Zero)
            {
                throw new OutOfMemoryException(StringResources.GetString(125));
            }
        }

        /// <summary>
        /// The disposed flag makes a repeated Dispose or a later finalizer call a no-op, so
        /// SplitTreeNode runs at most once per handle. The disposing argument does not change what
        /// is released.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (handle != IntPtr.Zero)
                {
                    ComponentList.SplitTreeNode(handle);
                }
                disposed = true;
            }
        }

        ~NativeGraphics()
        {
            Dispose(false);
        }

        /// <summary>
        /// Overrides the base no-op Dispose. GC.SuppressFinalize stops the finalizer from running
        /// Dispose(false) again after an explicit dispose.
        /// </summary>
        public override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Passes the six affine coefficients a to f to ComponentList.UncheckOptions unchanged;
        /// ConcatBaseMatrix and SetMatrix pass the same six values to their own ComponentList
        /// calls.
        /// </summary>
        internal override void ConcatMatrix(double a, double b, double c, double d, double e, double f)
        {
            ComponentList.UncheckOptions(handle, a, b, c, d, e, f);
        }

        internal override void ConcatBaseMatrix(double a, double b, double c, double d, double e, double f)
        {
            ComponentList.AllocateRegistry(handle, a, b, c, d, e, f);
        }

        internal override void AddRectangle(double left, double top, double right, double bottom)
        {
            ComponentList.TestSolution(handle, left, top, right, bottom);
        }

        /// <summary>
        /// This is the only setter that checks a result: any nonzero return from DeleteContext
        /// raises InvalidOperationException with a message from StringResources.
        /// </summary>
        internal override void SetBlendMode(Int32 mode)
        {
            if (ComponentList.DeleteContext(handle, mode) != 0)
            {
                throw new InvalidOperationException(StringResources.GetString(64));
            }
        }

        internal override void SetFillRule(Int32 rule)
        {
            ComponentList.EditDockingPane(handle, rule);
        }

        internal override void SetAntialiasing(Int32 level)
        {
            ComponentList.SearchAddin(handle, level);
        }

        internal override void SetMatrix(double a, double b, double c, double d, double e, double f)
        {
            ComponentList.ListDockingPane(handle, a, b, c, d, e, f);
        }

        /// <summary>
        /// Seeds the six outputs with 1, 0, 0, 1, 0, 0, so any value SaveToolbar leaves unwritten
        /// keeps that entry, and if none is written the result is (1, 0, 0, 1, 0, 0). GetMatrix
        /// below works the same way with CloseForm.
        /// </summary>
        internal override MivaFen.Graphics.PdfMatrix GetBaseMatrix()
        {
            double a = 1, b = 0, c = 0, d = 1, e = 0, f = 0;
            ComponentList.SaveToolbar(handle, ref a, ref b, ref c, ref d, ref e, ref f);
            return new MivaFen.Graphics.PdfMatrix(a, b, c, d, e, f);
        }

        internal override MivaFen.Graphics.PdfMatrix GetMatrix()
        {
            double a = 1, b = 0, c = 0, d = 1, e = 0, f = 0;
            ComponentList.CloseForm(handle, ref a, ref b, ref c, ref d, ref e, ref f);
            return new MivaFen.Graphics.PdfMatrix(a, b, c, d, e, f);
        }

        internal override void FillPath(NativeBrush brush, NativePath path)
        {
            ComponentList.FormatDrive(handle, brush.Handle, path.Handle);
        }

        /// <summary>
        /// Takes the pen from the CommandManager's userDataCollection field rather than a Handle
        /// field, and passes both integer options through unchanged.
        /// </summary>
        internal override void StrokePath(CommandManager pen, NativePath path, Int32 firstOption, Int32 secondOption)
        {
            ComponentList.DetachRegistry(handle, pen.userDataCollection, path.Handle, firstOption, secondOption);
        }

        internal override void FillWithPattern(NativePattern pattern, double opacity)
        {
            ComponentList.DeleteDisk(handle, pattern.Handle, opacity);
        }

        /// <summary>
        /// A brush is optional here: null becomes IntPtr.Zero. The path must not be null, because
        /// its Handle is read directly.
        /// </summary>
        internal override void ClipToPath(NativePath path, NativeBrush brush, Byte fillRule, Byte flags)
        {
            IntPtr brushHandle = brush != null ? brush.Handle : IntPtr.Zero;
            ComponentList.CleanToolbar(handle, path.Handle, brushHandle, fillRule, flags);
        }

        /// <summary>
        /// Converts a size into far edges before the call: x = 10 with width = 20 gives right = 30.
        /// GetClipBounds reverses this conversion.
        /// </summary>
        internal override void SetClipRectangle(Int32 x, Int32 y, Int32 width, Int32 height)
        {
            ComponentList.GenerateActivator(handle, x, y, x + width, y + height);
        }

        /// <summary>
        /// Passing null sends IntPtr.Zero in place of a bitmap handle.
        /// </summary>
        internal override void SetMask(NativeBitmap mask)
        {
            if (mask != null)
            {
                ComponentList.UnregisterConfig(handle, mask.Handle);
            } else {
                ComponentList.UnregisterConfig(handle, IntPtr.Zero);
            }
        }

        /// <summary>
        /// CloneTextFile reports edges, and width and height are derived from them; for example
        /// left 10 and right 30 give width 20. Right and bottom start at 0, so if they are not
        /// written the width is -left.
        /// </summary>
        internal override void GetClipBounds(ref Int32 left, ref Int32 top, ref Int32 width, ref Int32 height)
        {
            Int32 right = 0, bottom = 0;
            ComponentList.CloneTextFile(handle, ref left, ref top, ref right, ref bottom);
            width = right - left;
            height = bottom - top;
        }

        internal override void DrawBitmap(NativeBitmap bitmap, Int32 x, Int32 y)
        {
            ComponentList.JoinDevice(handle, bitmap.Handle, x, y);
        }

        /// <summary>
        /// Each image kind has a byte-array overload and an IntPtr overload, and each overload goes
        /// to its own ComponentList function; all of them pass width, height, stride and opacity
        /// unchanged.
        /// </summary>
        internal override void DrawImage(Byte[] data, UInt32 width, UInt32 height, Int32 stride, double opacity)
        {
            ComponentList.FormatPath(handle, data, width, height, stride, opacity);
        }

        internal override void DrawImage(IntPtr data, UInt32 width, UInt32 height, Int32 stride, double opacity)
        {
            ComponentList.UpdateFunction(handle, data, width, height, stride, opacity);
        }

        internal override void DrawGrayImage(Byte[] data, UInt32 width, UInt32 height, Int32 stride, double opacity)
        {
            ComponentList.DetachNode(handle, data, width, height, stride, opacity);
        }

        internal override void DrawGrayImage(IntPtr data, UInt32 width, UInt32 height, Int32 stride, double opacity)
        {
            ComponentList.FindForm(handle, data, width, height, stride, opacity);
        }

        internal override void DrawImageData(IntPtr data, UInt32 width, UInt32 height, Int32 stride, double opacity)
        {
            ComponentList.SaveWindow(handle, data, width, height, stride, opacity);
        }

        internal override void DrawStencilMask(Byte[] data, UInt32 width, UInt32 height, Int32 stride, double opacity)
        {
            ComponentList.EnableToolbox(handle, data, width, height, stride, opacity);
        }

        internal override void DrawStencilMask(IntPtr data, UInt32 width, UInt32 height, Int32 stride, double opacity)
        {
            ComponentList.AttachResource(handle, data, width, height, stride, opacity);
        }

        internal override void DrawMaskedImage(Byte[] data, UInt32 width, UInt32 height, Int32 stride, Byte[] mask, UInt32 maskStride, double opacity)
        {
            ComponentList.RebuildForm(handle, data, width, height, stride, mask, maskStride, opacity);
        }

        internal override void DrawMaskedImage(IntPtr data, UInt32 width, UInt32 height, Int32 stride, Byte[] mask, UInt32 maskStride, double opacity)
        {
            ComponentList.CleanConnection(handle, data, width, height, stride, mask, maskStride, opacity);
        }

        internal override void DrawSoftMaskedImage(Byte[] data, UInt32 width, UInt32 height, Int32 stride, Byte[] mask, double opacity)
        {
            ComponentList.ViewActivator(handle, data, width, height, stride, mask, opacity);
        }

        internal override void DrawSoftMaskedImage(IntPtr data, UInt32 width, UInt32 height, Int32 stride, Byte[] mask, double opacity)
        {
            ComponentList.ChangeControl(handle, data, width, height, stride, mask, opacity);
        }

        /// <summary>
        /// Packs both colours with ToPackedValue and turns the flag into 1 or 0 for the call.
        /// </summary>
        internal override void DrawTwoColorRectangle(double left, double top, double right, double bottom, NativeColor firstColor, NativeColor secondColor, bool option)
        {
            ComponentList.BuildDomain(handle, left, top, right, bottom, firstColor.ToPackedValue(), secondColor.ToPackedValue(), option ? 1 : 0);
        }

        internal override void BlendBitmap(NativeBitmap bitmap, double opacity)
        {
            ComponentList.ListBookmark(handle, bitmap.Handle, opacity);
        }
    }

    /// <summary>
    /// Owns a path handle created with a starting point capacity and a fill rule; the path is built
    /// up with MoveTo, LineTo, CurveTo, ClosePath and AddSegments.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    class NativePath : IDisposable
    {
        internal IntPtr Handle = IntPtr.Zero;
        private bool disposed = false;

        internal NativePath(Int32 pointCapacity, Int32 fillRule)
        {
            this.Handle = ComponentList.EditConnection(pointCapacity, fillRule);
            if (this.Handle == IntPtr.Zero)
            {
                throw new OutOfMemoryException(StringResources.GetString(194));
            }
        }

        /// <summary>
        /// Same one-time release as NativeGraphics, here through ComponentList.CheckProject.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (this.Handle != IntPtr.Zero)
                {
                    ComponentList.CheckProject(this.Handle);
                }
                disposed = true;
            }
        }

        ~NativePath()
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
            ComponentList.ExitIcon(this.Handle, x, y);
        }

        internal void LineTo(double x, double y)
        {
            ComponentList.RegisterFile(this.Handle, x, y);
        }

        internal void CurveTo(double x1, double y1, double x2, double y2, double x3, double y3)
        {
            ComponentList.ChangeProject(this.Handle, x1, y1, x2, y2, x3, y3);
        }

        internal void ClosePath()
        {
            ComponentList.ExitEmulator(Handle);
        }

        /// <summary>
        /// Passes each array's own length as its count, so the two counts are sent separately and
        /// are not checked against each other here. A null array throws NullReferenceException when
        /// its Length is read.
        /// </summary>
        internal void AddSegments(Byte[] types, double[] points)
        {
            ComponentList.CloneControl(this.Handle, types, types.Length, points, points.Length);
        }
    }

    /// <summary>
    /// Built from a source bitmap, a six-value matrix, a left/top/right/bottom rectangle, x and y
    /// steps and a tiling type. Only the resulting handle is kept, not the bitmap.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    class NativePattern : IDisposable
    {
        internal IntPtr Handle = IntPtr.Zero;
        private bool disposed = false;

        internal NativePattern(NativeBitmap image, double a, double b, double c, double d, double e, double f, double left, double top, double right, double bottom, double stepX, double stepY, int tilingType)
        {
            this.Handle = ComponentList.DisposeDomain(image.Handle, a, b, c, d, e, f, left, top, right, bottom, stepX, stepY, tilingType);
            if (this.Handle == IntPtr.Zero)
            {
                throw new OutOfMemoryException(StringResources.GetString(255));
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (this.Handle != IntPtr.Zero)
                {
                    ComponentList.CleanPane(this.Handle);
                }
                disposed = true;
            }
        }

        ~NativePattern()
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
    /// Starts as a solid brush made from a colour's components and an opacity. The gradient and
    /// pattern setters then change the native brush in place through its handle.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    class NativeBrush : IDisposable
    {
        internal IntPtr Handle = IntPtr.Zero;
        private bool disposed = false;

        internal NativeBrush(NativeColor color, double opacity)
        {
            this.Handle = ComponentList.SortMethod(color.Components, opacity);
            if (this.Handle == IntPtr.Zero)
            {
                throw new OutOfMemoryException(StringResources.GetString(322));
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (this.Handle != IntPtr.Zero)
                {
                    ComponentList.RemovePlugin(this.Handle);
                }
                disposed = true;
            }
        }

        ~NativeBrush()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        internal void SetLinearGradient(double x0, double y0, double x1, double y1)
        {
            ComponentList.RebuildControl(this.Handle, x0, y0, x1, y1);
        }

        /// <summary>
        /// A null stops array is passed with a count of 0; otherwise the count is the array length
        /// in doubles.
        /// </summary>
        internal void SetRadialGradient(double x0, double y0, double r0, double x1, double y1, double r1, double[] stops, int extendStart, int extendEnd, double opacity)
        {
            int stopCount = stops != null ? stops.Length : 0;
            ComponentList.SelectMenuItem(this.Handle, x0, y0, r0, x1, y1, r1, stops, stopCount, extendStart, extendEnd, opacity);
        }

        /// <summary>
        /// Reads pattern.Handle directly, so the pattern must not be null and must still hold its
        /// handle.
        /// </summary>
        internal void SetPattern(NativePattern pattern)
        {
            ComponentList.CloseTextFile(this.Handle, pattern.Handle);
        }
    }

    [SuppressUnmanagedCodeSecurity]
    class NativeBitmap : IDisposable
    {
        /// <summary>
        /// Set to 4 for colour bitmaps and 1 for grayscale ones, and copied from the source in the
        /// sub-bitmap constructor.
        /// </summary>
        private int bytesPerPixel = 0;

        internal IntPtr Handle = IntPtr.Zero;
        /// <summary>
        /// Width and Height are computed as right - left and bottom - top before the native call,
        /// so a bitmap from (10, 10, 110, 60) is 100 by 50.
        /// </summary>
        internal int Width = 0;
        internal int Height = 0;

        private bool disposed;

        /// <summary>
        /// Defaults to a colour bitmap.
        /// </summary>
        internal NativeBitmap(int left, int top, int right, int bottom) :
            this(left, top, right, bottom, true)
        {
        }

        internal NativeBitmap(int left, int top, int right, int bottom, bool isColor)
        {
            this.Width = right - left;
            this.Height = bottom - top;
            if (isColor)
            {
                this.bytesPerPixel = 4;
                this.Handle = ComponentList.EnableBitmap(left, top, right, bottom);
            } else {
                this.bytesPerPixel = 1;
                this.Handle = ComponentList.LoadProcess(left, top, right, bottom);
            }
            if (this.Handle == IntPtr.Zero)
            {
                throw new OutOfMemoryException(StringResources.GetString(381));
            }
        }

        /// <summary>
        /// In the colour case the caller's data pointer goes to TestTeltanex along with the bounds;
        /// the grayscale case uses the same LoadProcess call as the constructor without data.
        /// </summary>
        internal NativeBitmap(IntPtr data, int left, int top, int right, int bottom, bool isColor)
        {
            this.Width = right - left;
            this.Height = bottom - top;
            if (isColor)
            {
                this.bytesPerPixel = 4;
                this.Handle = ComponentList.TestTeltanex(data, left, top, right, bottom);
            } else {
                this.bytesPerPixel = 1;
                this.Handle = ComponentList.LoadProcess(left, top, right, bottom);
            }
            if (this.Handle == IntPtr.Zero)
            {
                throw new OutOfMemoryException(StringResources.GetString(381));
            }
        }

        /// <summary>
        /// Builds a bitmap over the given rectangle of source through CheckBitmap and takes the
        /// source's pixel size; only the new handle is stored.
        /// </summary>
        internal NativeBitmap(NativeBitmap source, int left, int top, int right, int bottom)
        {
            this.bytesPerPixel = source.bytesPerPixel;
            this.Width = right - left;
            this.Height = bottom - top;
            this.Handle = ComponentList.CheckBitmap(source.Handle, left, top, right, bottom);
            if (this.Handle == IntPtr.Zero)
            {
                throw new OutOfMemoryException(StringResources.GetString(381));
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (Handle != IntPtr.Zero)
                {
                    ComponentList.DisconnectPartition(Handle);
                }
                disposed = true;
            }
        }

        ~NativeBitmap()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Clears from (x, y) over the bitmap's full Width and Height, not only the part remaining
        /// after the offset; ClearRegion takes an explicit size.
        /// </summary>
        internal void ClearFrom(int x, int y)
        {
            ComponentList.ToggleMenuItem(this.Handle, x, y, Width, Height);
        }

        internal void ClearRegion(int x, int y, int width, int height)
        {
            ComponentList.ToggleMenuItem(this.Handle, x, y, width, height);
        }

        /// <summary>
        /// The buffer is handed to ComponentList as it is; its size is not checked here, and
        /// WritePixels does the same in the other direction.
        /// </summary>
        internal void ReadPixels(Byte[] buffer)
        {
            ComponentList.CloneEmulator(Handle, buffer);
        }

        internal void WritePixels(Byte[] buffer)
        {
            ComponentList.RegisterComponent(Handle, buffer);
        }
    }

    /// <summary>
    /// Five plain doubles with no behaviour.
    /// </summary>
    class NativeParameters
    {
        internal double Value1;
        internal double Value2;
        internal double Value3;
        internal double Value4;
        internal double Value5;
    }

    /// <summary>
    /// Static message table used by every constructor and by SetBlendMode in this file when they
    /// throw.
    /// </summary>
    class StringResources
    {
        internal static readonly Byte[] data = null;

        /// <summary>
        /// Reads a named manifest resource from the executing assembly and passes its stream, along
        /// with a fixed value, to SelectionSite.BuildReference, whose result becomes the table. The
        /// stream is not closed here.
        /// </summary>
        static StringResources()
        {
            if (data == null)
            {
                string resourceName = "WGZpbml1bS5HcmFwaGljcy5XaW4uQXVyb3JhJA==";
                byte[] resourceNameBytes = System.Convert.FromBase64String(resourceName);
                resourceName = System.Text.Encoding.UTF8.GetString(resourceNameBytes, 0, resourceNameBytes.Length);

                Stream manifestResourceStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                data = SelectionSite.BuildReference((long)97, manifestResourceStream);
            }
        }

        /// <summary>
        /// Decodes a length prefix at offset, then reads that many bytes as UTF-16. A first byte
        /// below 0x80 is the length itself, so 0x0A gives 10 bytes, which is 5 characters. If the
        /// top bits are 10, the low six bits and the next byte form a 14-bit length, so 0x81 0x02
        /// gives 258. If the top bits are 11, the low six bits and the next three bytes form a
        /// 30-bit length, so 0xC0 0x00 0x01 0x00 gives 256.
        /// </summary>
        internal static string GetString(Int32 offset)
        {
            Int32 length = 0;
            if ((data[offset] & 0x80) == 0)
            {
                length = data[offset];
                offset++;
            } else if ((data[offset] & 0x40) == 0)
            {
                length = (data[offset] & ~0x80) << 8;
                length |= data[offset + 1];
                offset += 2;
            } else {
                length = (data[offset] & ~0xC0) << 24;
                length |= data[offset + 1] << 16;
                length |= data[offset + 2] << 8;
                length |= data[offset + 3];
                offset += 4;
            }
            // A zero-length entry returns string.Empty without decoding.
            if (length < 1)
            {
                return string.Empty;
            }
            string temp = Encoding.Unicode.GetString(data, offset, length);
            // Interning makes repeated lookups of the same entry return one shared string
            // instance.
            return string.Intern(temp);
        }
    }
}
