/*
 * Declares every canvas operation as a virtual member: transforms, clipping, blend and quality
 * settings, path, pattern and gradient fills, raw-pixel image drawing and surface compositing. In
 * this class each body does nothing or returns a default value. NativeCanvas derives from it,
 * overrides every member and forwards each call to a native handle. Callers holding a CanvasBase
 * reference can call any operation, and on a plain CanvasBase the call has no effect.
 */
using System;
using MivaFen;
using MivaFen.Graphics;

namespace Mivoza.Graphics.Wpf.Aurora
{
	internal class CanvasBase
	{
		/// <summary>
		/// Nothing in this class or in NativeCanvas reads or writes this field.
		/// </summary>
		internal object tag;

		internal CanvasBase()
		{
		}

		/// <summary>
		/// This is public and virtual, but the class does not implement IDisposable; NativeCanvas
		/// overrides it and adds the interface.
		/// </summary>
		public virtual void Dispose()
		{
		}

		internal virtual void ConcatTransform(double m11, double m12, double m21, double m22, double offsetX, double offsetY)
		{
		}

		internal virtual void SetTransform(double m11, double m12, double m21, double m22, double offsetX, double offsetY)
		{
		}

		internal virtual void ClipRectangle(double x, double y, double width, double height)
		{
		}

		internal virtual void SetBlendMode(int mode)
		{
		}

		internal virtual void SetRenderingOption(int option)
		{
		}

		internal virtual void SetQuality(int quality)
		{
		}

		internal virtual void SetTextTransform(double m11, double m12, double m21, double m22, double offsetX, double offsetY)
		{
		}

		internal virtual PdfMatrix GetTransform()
		{
			// Built with the parameterless constructor, unlike NativeCanvas, which builds its
			// matrix from values read back from the native canvas.
			return new PdfMatrix();
		}

		internal virtual PdfMatrix GetTextTransform()
		{
			return new PdfMatrix();
		}

		internal virtual void StrokePath(NativePen pen, NativePath path)
		{
		}

		internal virtual void FillPath(NativeBrush brush, NativePath path, int fillRule, int flags)
		{
		}

		internal virtual void FillPattern(NativePattern pattern, double opacity)
		{
		}

		internal virtual void RenderPath(NativePath path, NativePen pen, byte fillRule, byte flags)
		{
		}

		internal virtual void SetClipBounds(int x, int y, int width, int height)
		{
		}

		internal virtual void SetMask(NativeSurface mask)
		{
		}

		internal virtual void GetClipBounds(ref int x, ref int y, ref int width, ref int height)
		{
			// Only width and height are written, so x and y come back exactly as the caller passed
			// them while the reported area is empty.
			width = 0;
			height = 0;
		}

		internal virtual void DrawSurface(NativeSurface surface, int x, int y)
		{
		}

		internal virtual void DrawImage(byte[] pixels, uint width, uint height, int stride, double opacity)
		{
		}

		internal virtual void DrawImage(IntPtr pixels, uint width, uint height, int stride, double opacity)
		{
		}

		internal virtual void DrawStencil(byte[] pixels, uint width, uint height, int stride, double opacity)
		{
		}

		internal virtual void DrawStencil(IntPtr pixels, uint width, uint height, int stride, double opacity)
		{
		}

		internal virtual void DrawGrayImage(IntPtr pixels, uint width, uint height, int stride, double opacity)
		{
		}

		internal virtual void DrawAlphaImage(byte[] pixels, uint width, uint height, int stride, double opacity)
		{
		}

		internal virtual void DrawAlphaImage(IntPtr pixels, uint width, uint height, int stride, double opacity)
		{
		}

		internal virtual void DrawMaskedImage(byte[] pixels, uint width, uint height, int stride, byte[] mask, uint maskStride, double opacity)
		{
		}

		internal virtual void DrawMaskedImage(IntPtr pixels, uint width, uint height, int stride, byte[] mask, uint maskStride, double opacity)
		{
		}

		internal virtual void DrawKeyedImage(byte[] pixels, uint width, uint height, int stride, byte[] colorKey, double opacity)
		{
		}

		internal virtual void DrawKeyedImage(IntPtr pixels, uint width, uint height, int stride, byte[] colorKey, double opacity)
		{
		}

		internal virtual void FillGradient(double x1, double y1, double x2, double y2, ColorValue startColor, ColorValue endColor, bool extend)
		{
		}

		internal virtual void CompositeSurface(NativeSurface surface, double opacity)
		{
		}
	}
}
