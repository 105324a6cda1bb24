/*
 * Implements a rendering surface that stores one int per pixel, with four channels and alpha
 * tracked, typed as BgraInt. Clear packs pixels as alpha, red, green, blue from the high byte
 * down. Every constructor funnels into ViewAssistant, which sets width, height, buffer and bounds.
 * DisablePage rearranges each pixel's bytes, optionally blending over white. FreeContext streams
 * the pixels out in fixed-size chunks, and ReadProcessedImageLine copies one row with each 4-byte
 * group rotated. CreateCompatibleSurface makes a sub-surface positioned in the same coordinate
 * space and can copy pixels into it.
 */
using System;
using System.ComponentModel;
using System.IO;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
namespace SeldaZo;
internal class GroupFactory : PdfIntRenderingSurface
{
	/// <summary>
	/// Width and height only; the surface sits at the origin.
	/// </summary>
	internal GroupFactory(int lastPropStore, int userDataSet)
		: this(0, 0, lastPropStore, userDataSet)
	{
	}

	internal GroupFactory()
	{
		// Yields a zero-size surface with an empty pixel array.
		ExitResource(0, 0, 0, 0);
	}

	internal GroupFactory(int lastPropStore, int userDataSet, int nextFilter, int generatorID)
	{
		ExitResource(lastPropStore, userDataSet, nextFilter, generatorID);
	}

	internal GroupFactory(int[] lastPropStore, int userDataSet, int nextFilter, int generatorID, int variableLength)
	{
		ViewAssistant(lastPropStore, userDataSet, nextFilter, generatorID, variableLength);
	}

	internal override void ExitResource(int lastPropStore, int userDataSet, int nextFilter, int generatorID)
	{
		ViewAssistant(null, lastPropStore, userDataSet, nextFilter, generatorID);
	}

	/// <summary>
	/// Parameters are buffer, x, y, width, height. Bounds become (x, y)-(x+width, y+height). A null
	/// buffer is replaced by a new zeroed array of width*height ints, while a supplied buffer is
	/// used as given.
	/// </summary>
	internal void ViewAssistant(int[] lastPropStore, int userDataSet, int nextFilter, int generatorID, int variableLength)
	{
		hasAlphaChannel = true;
		categoryAvailable = generatorID;
		firstUrl = variableLength;
		base.bitmap = lastPropStore;
		if (lastPropStore == null)
		{
			base.bitmap = new int[generatorID * variableLength];
		}
		channelCount = 4;
		type = PdfRenderingSurfaceType.BgraInt;
		Bounds = new BoundingBox(userDataSet, nextFilter, userDataSet + categoryAvailable, nextFilter + firstUrl);
	}

	internal override void DisablePage()
	{
		// Blending path: a pixel with alpha 255 keeps its colour, alpha 0 becomes white, and
		// anything else is mixed toward white.
		if (DisconnectIcon)
		{
			int i = 0;
			for (; i < base.bitmap.Length; i++)
			{
				byte b = (byte)((uint)(base.bitmap[i] >> 16) & 0xFFu);
				byte b2 = (byte)((uint)(base.bitmap[i] >> 8) & 0xFFu);
				byte b3 = (byte)((uint)base.bitmap[i] & 0xFFu);
				byte b4 = (byte)(base.bitmap[i] >> 24);
				if (b4 < 255)
				{
					if (b4 == 0)
					{
						int num = 255;
						b3 = (byte)num;
						b2 = (byte)num;
						b = (byte)num;
					}
					else
					{
						// Blend toward white with a shift instead of a divide. For alpha 128 and
						// channel 0: (128*0 + 128*255) >> 8 = 32640 >> 8 = 127.
						int num2 = (256 - b4) * 255;
						b = (byte)(b4 * b + num2 >> 8);
						b2 = (byte)(b4 * b2 + num2 >> 8);
						b3 = (byte)(b4 * b3 + num2 >> 8);
					}
				}
				// The output order is reversed, with the former low byte now on top, and the low
				// byte is forced to 255.
				base.bitmap[i] = (b3 << 24) + (b2 << 16) + (b << 8) + 255;
			}
			return;
		}
		// Without blending, each int's four bytes are only reversed, so ARGB becomes BGRA in the
		// high-to-low order.
		for (int j = 0; j < base.bitmap.Length; j++)
		{
			byte b5 = (byte)((uint)(base.bitmap[j] >> 24) & 0xFFu);
			byte b6 = (byte)((uint)(base.bitmap[j] >> 16) & 0xFFu);
			byte b7 = (byte)((uint)(base.bitmap[j] >> 8) & 0xFFu);
			byte b8 = (byte)((uint)base.bitmap[j] & 0xFFu);
			base.bitmap[j] = (b8 << 24) + (b7 << 16) + (b6 << 8) + b5;
		}
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
	{
		GroupFactory template = new GroupFactory(x, y, width, height);
		if (copyData)
		{
			for (int i = 0; i < height; i++)
			{
				// Copies a row of `width` pixels, with positions taken relative to this surface's
				// Bounds and a row stride of the full width. Example: with Bounds X1=10, Y1=20,
				// width 100, x=15, y=25, row 0 starts at source index (25-20)*100 + 5 = 505.
				Array.Copy(base.bitmap, (y - Bounds.Y1 + i) * categoryAvailable + (x - Bounds.X1), template.bitmap, i * width, width);
			}
		}
		return template;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public override void Clear(byte r, byte g, byte b, byte a)
	{
		int num = (a << 24) + (r << 16) + (g << 8) + b;
		for (int i = 0; i < base.bitmap.Length; i++)
		{
			base.bitmap[i] = num;
		}
	}

	internal override void FreeContext(Stream lastPropStore)
	{
		// Writes at most 8192 pixels (32768 bytes) per Write call. For example, 10000 pixels go
		// out as 8192 and then 1808. An empty bitmap writes nothing.
		int num = Math.Min(8192, base.bitmap.Length);
		int num2 = base.bitmap.Length;
		int num3 = 0;
		int num4 = 0;
		byte[] array = new byte[32768];
		while (num2 > 0)
		{
			num4 = 0;
			for (int i = 0; i < num; i++)
			{
				// Each pixel is emitted as bits 8-15, 16-23, 24-31 and then 0-7 of its int.
				array[4 * num4] = (byte)((uint)(base.bitmap[num3] >> 8) & 0xFFu);
				array[4 * num4 + 1] = (byte)((uint)(base.bitmap[num3] >> 16) & 0xFFu);
				array[4 * num4 + 2] = (byte)((uint)(base.bitmap[num3] >> 24) & 0xFFu);
				array[4 * num4 + 3] = (byte)((uint)base.bitmap[num3] & 0xFFu);
				num3++;
				num4++;
			}
			lastPropStore.Write(array, 0, num4 * 4);
			num2 -= num;
			num = Math.Min(8192, num2);
		}
	}

	internal override bool ReduceBookmark(int lastPropStore, int userDataSet)
	{
		// Reports whether a width*height area fits in the current pixel array, without checking
		// the bounds.
		return lastPropStore * userDataSet <= base.bitmap.Length;
	}

	internal override void ExitMethod(object lastPropStore)
	{
		// Replaces the pixel buffer outright; the cast fails for anything other than an int[].
		base.bitmap = (int[])lastPropStore;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	public override void ReadProcessedImageLine(int y, byte[] buffer, int offset, int count)
	{
		int num = Bounds.Width * 4;
		// Copies row y as Bounds.Width*4 bytes. The offset is y times the row size, measured from
		// the buffer start and not from Bounds.Y1.
		Buffer.BlockCopy(Bitmap, y * num, buffer, offset, num);
		int i = offset;
		for (; i < num + offset; i += 4)
		{
			// Rotates each 4-byte group left by one, so bytes [b0,b1,b2,b3] become [b1,b2,b3,b0].
			byte b = buffer[i];
			buffer[i] = buffer[i + 1];
			buffer[i + 1] = buffer[i + 2];
			buffer[i + 2] = buffer[i + 3];
			buffer[i + 3] = b;
		}
	}
}
