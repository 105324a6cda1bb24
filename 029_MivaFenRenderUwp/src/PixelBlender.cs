/*
 * Defines the blend entry points for a run of count pixels. Each overload takes a destination in
 * one buffer layout, either a source buffer or one packed color, and a coverage mask holding one
 * byte per pixel from maskOffset. Subclasses supply the formula by overriding the layouts they
 * handle.
 */
using System;

namespace MivaFen.Render.Uwp
{
	internal class PixelBlender
	{
		public PixelBlender()
		{
		}

		/// <summary>
		/// Packed 32-bit pixels. A blender that does not override a throwing overload raises
		/// NotSupportedException when that layout is used.
		/// </summary>
		internal virtual void BlendRgba(Int32[] dst, Int32 dstOffset, Int32 count, Int32[] src, Int32 srcOffset, Byte[] mask, Int32 maskOffset)
		{
			throw new NotSupportedException();
		}

		internal virtual void BlendRgba(Int32[] dst, Int32 dstOffset, Int32 count, Int32 color, Byte[] mask, Int32 maskOffset)
		{
			throw new NotSupportedException();
		}

		internal virtual void BlendRgba(Byte[] dst, Int32 dstOffset, Int32 count, Byte[] src, Int32 srcOffset, Byte[] mask, Int32 maskOffset)
		{
			throw new NotSupportedException();
		}

		internal virtual void BlendRgba(Byte[] dst, Int32 dstOffset, Int32 count, Int32 color, Byte[] mask, Int32 maskOffset)
		{
			throw new NotSupportedException();
		}

		internal virtual void BlendGray(Byte[] dst, Int32 dstOffset, Int32 count, Byte[] src, Int32 srcOffset, Byte[] mask, Int32 maskOffset)
		{
			throw new NotSupportedException();
		}

		internal virtual void BlendGray(Byte[] dst, Int32 dstOffset, Int32 count, Int32 color, Byte[] mask, Int32 maskOffset)
		{
			throw new NotSupportedException();
		}

		internal virtual void BlendGrayAlpha(Byte[] dst, Int32 dstOffset, Int32 count, Byte[] src, Int32 srcOffset, Byte[] mask, Int32 maskOffset)
		{
			throw new NotSupportedException();
		}

		internal virtual void BlendGrayAlpha(Byte[] dst, Int32 dstOffset, Int32 count, Int32 color, Byte[] mask, Int32 maskOffset)
		{
			throw new NotSupportedException();
		}

		internal virtual void BlendRgb(Byte[] dst, Int32 dstOffset, Int32 count, Byte[] src, Int32 srcOffset, Byte[] mask, Int32 maskOffset)
		{
			throw new NotSupportedException();
		}

		internal virtual void BlendRgb(Byte[] dst, Int32 dstOffset, Int32 count, Int32 color, Byte[] mask, Int32 maskOffset)
		{
		}
	}
}
