/*
 * Binds a native canvas to a NativeSurface and overrides every CanvasBase operation by passing its
 * own handle, plus the handles of any NativePen, NativeBrush, NativePath, NativePattern or
 * NativeSurface arguments, to MenuItemHelper. Almost every method forwards its arguments
 * unchanged. The exceptions are the rectangle conversions in SetClipBounds and GetClipBounds, the
 * colour packing in FillGradient, the identity defaults in the transform getters and the optional
 * pen and mask arguments. SetBlendMode is the only call whose native result is checked. The canvas
 * releases its handle once, through Dispose or the finalizer.
 */
using System;
using System.Security;
using MivaFen;
using MivaFen.Graphics;

namespace Mivoza.Graphics.Wpf.Aurora
{
	[SuppressUnmanagedCodeSecurity]
	internal class NativeCanvas : CanvasBase, IDisposable
	{
		internal IntPtr handle;

		private bool disposed;

		internal NativeCanvas(NativeSurface surface)
		{
			// The native canvas is created from the surface's handle, so the surface argument must
			// be non-null.
			handle = MenuItemHelper.AttachRegistry(surface.handle);
			if (handle == IntPtr.Zero)
			{
				throw new OutOfMemoryException(StringTable.GetString(125));
			}
		}

		protected virtual void Dispose(bool disposing)
		{
			if (!disposed)
			{
				if (handle != IntPtr.Zero)
				{
					MenuItemHelper.BatchBuildIcon(handle);
				}
				disposed = true;
			}
		}

		~NativeCanvas()
		{
			Dispose(false);
		}

		/// <summary>
		/// Overrides the virtual Dispose from CanvasBase, so disposing through a base reference
		/// still releases the native canvas.
		/// </summary>
		public override void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		internal override void ConcatTransform(double m11, double m12, double m21, double m22, double offsetX, double offsetY)
		{
			// The six coefficients are passed in m11, m12, m21, m22, offsetX, offsetY order, the
			// same order GetTransform uses to rebuild a PdfMatrix.
			MenuItemHelper.RegisterAssembly(this.handle, m11, m12, m21, m22, offsetX, offsetY);
		}

		internal override void SetTransform(double m11, double m12, double m21, double m22, double offsetX, double offsetY)
		{
			MenuItemHelper.SortWindow(this.handle, m11, m12, m21, m22, offsetX, offsetY);
		}

		internal override void ClipRectangle(double x, double y, double width, double height)
		{
			MenuItemHelper.DisableMenu(this.handle, x, y, width, height);
		}

		internal override void SetBlendMode(int mode)
		{
			// Any nonzero status from the native call becomes an InvalidOperationException
			// carrying a StringTable message; every other setter ignores its native result.
			if (MenuItemHelper.DisconnectPackage(handle, mode) != 0)
			{
				throw new InvalidOperationException(StringTable.GetString(64));
			}
		}

		internal override void SetRenderingOption(int option)
		{
			MenuItemHelper.PublishIcon(handle, option);
		}

		internal override void SetQuality(int quality)
		{
			MenuItemHelper.SelectPage(handle, quality);
		}

		internal override void SetTextTransform(double m11, double m12, double m21, double m22, double offsetX, double offsetY)
		{
			MenuItemHelper.ExtractAction(this.handle, m11, m12, m21, m22, offsetX, offsetY);
		}

		internal override PdfMatrix GetTransform()
		{
			// The locals start as an identity matrix, so if the native call writes nothing back
			// the result is still a valid identity PdfMatrix.
			double m11 = 1.0;
			double m12 = 0.0;
			double m21 = 0.0;
			double m22 = 1.0;
			double offsetX = 0.0;
			double offsetY = 0.0;
			MenuItemHelper.DeleteXmlFile(handle, ref m11, ref m12, ref m21, ref m22, ref offsetX, ref offsetY);
			return new PdfMatrix(m11, m12, m21, m22, offsetX, offsetY);
		}

		internal override PdfMatrix GetTextTransform()
		{
			// The same identity defaults are used here, for the text transform read back through a
			// different native entry point.
			double m11 = 1.0;
			double m12 = 0.0;
			double m21 = 0.0;
			double m22 = 1.0;
			double offsetX = 0.0;
			double offsetY = 0.0;
			MenuItemHelper.TestActivator(handle, ref m11, ref m12, ref m21, ref m22, ref offsetX, ref offsetY);
			return new PdfMatrix(m11, m12, m21, m22, offsetX, offsetY);
		}

		internal override void StrokePath(NativePen pen, NativePath path)
		{
			MenuItemHelper.FreeTreeNode(this.handle, pen.handle, path.handle);
		}

		internal override void FillPath(NativeBrush brush, NativePath path, int fillRule, int flags)
		{
			MenuItemHelper.UpdateConfig(this.handle, brush.handle, path.handle, fillRule, flags);
		}

		internal override void FillPattern(NativePattern pattern, double opacity)
		{
			MenuItemHelper.BatchBuildEditor(this.handle, pattern.handle, opacity);
		}

		internal override void RenderPath(NativePath path, NativePen pen, byte fillRule, byte flags)
		{
			// A pen is optional: a null pen is sent as a zero handle. The path must be non-null
			// because its handle is read unconditionally.
			IntPtr penHandle = ((pen != null) ? pen.handle : IntPtr.Zero);
			MenuItemHelper.GenerateTextFile(this.handle, path.handle, penHandle, fillRule, flags);
		}

		internal override void SetClipBounds(int x, int y, int width, int height)
		{
			// The native call takes edges, not a size. For example, x = 10 and width = 20 are sent
			// as left 10 and right 30.
			MenuItemHelper.AllocateContext(this.handle, x, y, x + width, y + height);
		}

		internal override void SetMask(NativeSurface mask)
		{
			// Passing null sends a zero handle through the same native call, instead of
			// dereferencing the mask.
			if (mask != null)
			{
				MenuItemHelper.QuoteXmlFile(handle, mask.handle);
			}
			else
			{
				MenuItemHelper.QuoteXmlFile(handle, IntPtr.Zero);
			}
		}

		internal override void GetClipBounds(ref int x, ref int y, ref int width, ref int height)
		{
			int right = 0;
			int bottom = 0;
			// The native side writes x and y directly and returns right and bottom edges, which
			// are turned back into a size. For example, x = 10 and right = 30 give width 20.
			MenuItemHelper.SelectEmulator(this.handle, ref x, ref y, ref right, ref bottom);
			width = right - x;
			height = bottom - y;
		}

		internal override void DrawSurface(NativeSurface surface, int x, int y)
		{
			MenuItemHelper.SplitWindow(this.handle, surface.handle, x, y);
		}

		/// <summary>
		/// Each image method has a byte-array overload and an IntPtr overload that go to separate
		/// native entry points with otherwise identical arguments.
		/// </summary>
		internal override void DrawImage(byte[] pixels, uint width, uint height, int stride, double opacity)
		{
			MenuItemHelper.DisposeDrive(this.handle, pixels, width, height, stride, opacity);
		}

		internal override void DrawImage(IntPtr pixels, uint width, uint height, int stride, double opacity)
		{
			MenuItemHelper.FreeAssembly(this.handle, pixels, width, height, stride, opacity);
		}

		internal override void DrawStencil(byte[] pixels, uint width, uint height, int stride, double opacity)
		{
			MenuItemHelper.LoadMenuItem(this.handle, pixels, width, height, stride, opacity);
		}

		internal override void DrawStencil(IntPtr pixels, uint width, uint height, int stride, double opacity)
		{
			MenuItemHelper.UnregisterDomain(this.handle, pixels, width, height, stride, opacity);
		}

		internal override void DrawGrayImage(IntPtr pixels, uint width, uint height, int stride, double opacity)
		{
			MenuItemHelper.IncreaseDevice(this.handle, pixels, width, height, stride, opacity);
		}

		internal override void DrawAlphaImage(byte[] pixels, uint width, uint height, int stride, double opacity)
		{
			MenuItemHelper.PublishToolbar(this.handle, pixels, width, height, stride, opacity);
		}

		internal override void DrawAlphaImage(IntPtr pixels, uint width, uint height, int stride, double opacity)
		{
			MenuItemHelper.ShowCondition(this.handle, pixels, width, height, stride, opacity);
		}

		/// <summary>
		/// The mask uses its own stride, separate from the pixel stride, and is always passed as a
		/// managed array, even in the IntPtr overload below.
		/// </summary>
		internal override void DrawMaskedImage(byte[] pixels, uint width, uint height, int stride, byte[] mask, uint maskStride, double opacity)
		{
			MenuItemHelper.ExitMenu(this.handle, pixels, width, height, stride, mask, maskStride, opacity);
		}

		internal override void DrawMaskedImage(IntPtr pixels, uint width, uint height, int stride, byte[] mask, uint maskStride, double opacity)
		{
			MenuItemHelper.JoinGroup(this.handle, pixels, width, height, stride, mask, maskStride, opacity);
		}

		internal override void DrawKeyedImage(byte[] pixels, uint width, uint height, int stride, byte[] colorKey, double opacity)
		{
			MenuItemHelper.DisposeQueue(this.handle, pixels, width, height, stride, colorKey, opacity);
		}

		internal override void DrawKeyedImage(IntPtr pixels, uint width, uint height, int stride, byte[] colorKey, double opacity)
		{
			MenuItemHelper.CloneBookmark(this.handle, pixels, width, height, stride, colorKey, opacity);
		}

		internal override void FillGradient(double x1, double y1, double x2, double y2, ColorValue startColor, ColorValue endColor, bool extend)
		{
			// Both colours are packed to 32-bit values with ToPackedColor, and the bool is sent as
			// 1 or 0.
			MenuItemHelper.IncreaseWindow(this.handle, x1, y1, x2, y2, startColor.ToPackedColor(), endColor.ToPackedColor(), extend ? 1 : 0);
		}

		internal override void CompositeSurface(NativeSurface surface, double opacity)
		{
			MenuItemHelper.SelectTeltanex(this.handle, surface.handle, opacity);
		}
	}
}
