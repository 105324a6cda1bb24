/*
 * Drives a native drawing surface created over a NativeBitmap, implementing each RenderSurface
 * operation as one native call that passes this surface's handle and the handles of any pen,
 * brush, path, shading or bitmap arguments. Transform and clip state live on the native side:
 * SetMatrix, ConcatMatrix, SetPatternMatrix, ClipRectangle, ClipPath and SetClipBox change it,
 * while GetMatrix, GetPatternMatrix and GetClipBox read it back. Image drawing has overloads for
 * managed arrays and raw pointers, each routed to its own native call. Creation throws
 * OutOfMemoryException on a zero handle.
 */
using System;
using System.Security;
using MivaFen.Graphics;

namespace Mivoza.Graphics.Win.Aurora
{
    [SuppressUnmanagedCodeSecurity]
    internal class NativeRenderSurface : RenderSurface, IDisposable
    {
        internal IntPtr Handle;

        private bool disposed;

        internal NativeRenderSurface(NativeBitmap bitmap)
        {
            // The surface is built on the bitmap's handle without taking ownership: disposing the
            // surface releases only its own handle, so the caller keeps and disposes the
            // NativeBitmap.
            Handle = NativeMethods.fz_new_cairo_pixmap(bitmap.Handle);
            if (Handle == IntPtr.Zero)
            {
                throw new OutOfMemoryException(StringResources.ValidationCommon_NotEnoughMemory);
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }

            if (Handle != IntPtr.Zero)
            {
                NativeMethods.fz_destroy_cairo_pixmap(Handle);
            }

            disposed = true;
        }

        ~NativeRenderSurface()
        {
            Dispose(false);
        }

        /// <summary>
        /// Overrides the base class's empty Dispose, so code holding a RenderSurface reference
        /// still releases the native handle.
        /// </summary>
        public override void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        internal override void SetMatrix(double a, double b, double c, double d, double e, double f)
        {
            NativeMethods.fz_run_display_list_with_pixmap(Handle, a, b, c, d, e, f);
        }

        internal override void ConcatMatrix(double a, double b, double c, double d, double e, double f)
        {
            NativeMethods.fz_run_display_list_with_pixmap_c(Handle, a, b, c, d, e, f);
        }

        internal override void ClipRectangle(double left, double top, double right, double bottom)
        {
            NativeMethods.fz_run_display_list_pixmap(Handle, left, top, right, bottom);
        }

        internal override void SetBlendMode(int mode)
        {
            // A nonzero result from native code is raised as InvalidOperationException; zero
            // returns normally.
            var result = NativeMethods.fz_cairo_find_kerning(Handle, mode);
            if (result != 0)
            {
                throw new InvalidOperationException(StringResources.RenderingError_InvalidArgumentError);
            }
        }

        internal override void BeginGroup(int flags)
        {
            // This class keeps no count of open groups, so any pairing with EndGroup is left to
            // the caller.
            NativeMethods.fz_cairo_add_document(Handle, flags);
        }

        internal override void EndGroup(int flags)
        {
            NativeMethods.fz_cairo_next_line(Handle, flags);
        }

        internal override void SetPatternMatrix(double a, double b, double c, double d, double e, double f)
        {
            NativeMethods.fz_cairo_handle_bookmark(Handle, a, b, c, d, e, f);
        }

        internal override PdfMatrix GetMatrix()
        {
            double matTranslationX;
            double matRotationX;
            
            double matScalingY;
            double matRotationY;
            
            double matRotationX1;
            double matRotationY1;

            // The six outputs start as 1, 0, 0, 1, 0, 0, so if native code leaves them untouched
            // the caller gets that identity pattern; they reach PdfMatrix in the same order they
            // were passed by ref.
            matTranslationX = 1;
            matRotationX = 0;
            matScalingY = 0;
            matRotationY = 1;
            matRotationX1 = 0;
            matRotationY1 = 0;

            NativeMethods.fz_cairo_draw_document(Handle, ref matTranslationX, ref matRotationX, ref matScalingY, ref matRotationY, ref matRotationX1, ref matRotationY1);

            return new PdfMatrix(matTranslationX, matRotationX, matScalingY, matRotationY, matRotationX1, matRotationY1);
        }

        internal override PdfMatrix GetPatternMatrix()
        {
            double matTranslationX;
            double matRotationX;
            
            double matScalingY;
            double matRotationY;
            
            double matRotationX1;
            double matRotationY1;

            // Starts from the same identity values as GetMatrix, but reads them back through a
            // different native call.
            matTranslationX = 1;
            matRotationX = 0;
            matScalingY = 0;
            matRotationY = 1;
            matRotationX1 = 0;
            matRotationY1 = 0;

            NativeMethods.fz_cairo_update_page(Handle, ref matTranslationX, ref matRotationX, ref matScalingY, ref matRotationY, ref matRotationX1, ref matRotationY1);

            return new PdfMatrix(matTranslationX, matRotationX, matScalingY, matRotationY, matRotationX1, matRotationY1);
        }

        internal override void StrokePath(NativePen pen, NativePath path)
        {
            // StrokePath takes the pen's handle and FillPath a brush's, each with the path handle;
            // neither method takes ownership of its arguments.
            NativeMethods.fz_cairo_draw_path(this.Handle, pen.Handle, path.Handle);
        }

        internal override void FillPath(NativeBrush brush, NativePath path, int fillRule, int flags)
        {
            NativeMethods.fz_cairo_render_page(this.Handle, brush.Handle, path.Handle, fillRule, flags);
        }

        internal override void FillShading(NativeShading shading, double opacity)
        {
            // Shading fill passes only the shading handle and opacity, with no path, unlike
            // FillPath.
            NativeMethods.fz_cairo_store_bookmark(this.Handle, shading.Handle, opacity);
        }

        internal override void ClipPath(NativePath path, NativePen pen, byte fillRule, byte flags)
        {
            // A null pen is allowed and sent as a zero handle; path must be non-null, since its
            // Handle is read directly.
            var penHandle = pen?.Handle ?? IntPtr.Zero;
            NativeMethods.fz_cairo_update_document(this.Handle, path.Handle, penHandle, fillRule, flags);
        }

        internal override void SetClipBox(int x, int y, int width, int height)
        {
            // Native code takes corner coordinates, so width and height become right and bottom: x
            // 10 with width 50 gives right 60.
            NativeMethods.fz_cairo_draw_pixel(this.Handle, x, y, x + width, y + height);
        }

        internal override void SetMask(NativeBitmap mask)
        {
            // A null mask is sent as a zero handle; both branches make the same native call.
            if (mask != null)
            {
                NativeMethods.fz_cairo_dialog_control(Handle, mask.Handle);
            }
            else
            {
                NativeMethods.fz_cairo_dialog_control(Handle, IntPtr.Zero);
            }
        }

        internal override void GetClipBox(ref int x, ref int y, ref int width, ref int height)
        {
            var right = 0;
            var bottom = 0;
            // x and y are passed by ref, so their incoming values go in and native results come
            // out, while right and bottom start at 0. Width and height are then derived from the
            // corners: x 10 and right 60 give width 50, the inverse of SetClipBox.
            NativeMethods.fz_cairo_list_text(this.Handle, ref x, ref y, ref right, ref bottom);
            width = right - x;
            height = bottom - y;
        }

        internal override void BlitBitmap(NativeBitmap bitmap, int x, int y)
        {
            // Passes the bitmap's handle with an integer position, whereas DrawBitmap below passes
            // an opacity and no position.
            NativeMethods.fz_cairo_find_memory(this.Handle, bitmap.Handle, x, y);
        }

        internal override void DrawImage(byte[] data, uint width, uint height, int stride, double opacity)
        {
            // Managed arrays and raw pointers go to different native calls; with a pointer, the
            // caller must keep the memory valid for the duration of the call.
            NativeMethods.fz_cairo_open_resource(this.Handle, data, width, height, stride, opacity);
        }

        internal override void DrawImage(IntPtr data, uint width, uint height, int stride, double opacity)
        {
            NativeMethods.fz_cairo_handle_menuitem(this.Handle, data, width, height, stride, opacity);
        }

        internal override void DrawMask(byte[] data, uint width, uint height, int stride, double opacity)
        {
            NativeMethods.fz_cairo_export_pixel(this.Handle, data, width, height, stride, opacity);
        }

        internal override void DrawMask(IntPtr data, uint width, uint height, int stride, double opacity)
        {
            NativeMethods.fz_cairo_print_memory(this.Handle, data, width, height, stride, opacity);
        }

        internal override void DrawAlphaImage(IntPtr data, uint width, uint height, int stride, double opacity)
        {
            NativeMethods.fz_cairo_backdrop_drawer(this.Handle, data, width, height, stride, opacity);
        }

        internal override void DrawStencil(byte[] data, uint width, uint height, int stride, double opacity)
        {
            NativeMethods.fz_cairo_erase_element(this.Handle, data, width, height, stride, opacity);
        }

        internal override void DrawStencil(IntPtr data, uint width, uint height, int stride, double opacity)
        {
            NativeMethods.fz_cairo_free_dialog(this.Handle, data, width, height, stride, opacity);
        }

        /// <summary>
        /// The soft-mask overloads take a separate mask array with its own stride, and both the
        /// array and pointer versions pass the mask as a managed array.
        /// </summary>
        internal override void DrawImageWithSoftMask(byte[] data, uint width, uint height, int stride, byte[] mask, uint maskStride, double opacity)
        {
            NativeMethods.fz_cairo_set_plugin(this.Handle, data, width, height, stride, mask, maskStride, opacity);
        }

        internal override void DrawImageWithSoftMask(IntPtr data, uint width, uint height, int stride, byte[] mask, uint maskStride, double opacity)
        {
            NativeMethods.fz_cairo_toggle_toolbox(this.Handle, data, width, height, stride, mask, maskStride, opacity);
        }

        internal override void DrawImageWithColorKey(byte[] data, uint width, uint height, int stride, byte[] colorKey, double opacity)
        {
            // colorKey goes to native code as a managed array without its length, so native code
            // gets no bound on it from here.
            NativeMethods.fz_cairo_open_bookmark(this.Handle, data, width, height, stride, colorKey, opacity);
        }

        internal override void DrawImageWithColorKey(IntPtr data, uint width, uint height, int stride, byte[] colorKey, double opacity)
        {
            NativeMethods.fz_cairo_find_menuitem(this.Handle, data, width, height, stride, colorKey, opacity);
        }

        internal override void FillGradientRectangle(double left, double top, double right, double bottom, NativeColor startColor, NativeColor endColor, bool vertical)
        {
            // Both colours are packed with NativeColor.ToUInt32, and vertical travels as 1 or 0
            // because the native call takes an integer.
            NativeMethods.fz_cairo_list_math(this.Handle, left, top, right, bottom, startColor.ToUInt32(), endColor.ToUInt32(), vertical ? 1 : 0);
        }

        internal override void DrawBitmap(NativeBitmap bitmap, double opacity)
        {
            NativeMethods.fz_cairo_remove_image(this.Handle, bitmap.Handle, opacity);
        }
    }
}
