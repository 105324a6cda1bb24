/*
 * Blends a source span into a destination span in place, pixel by pixel, under an 8-bit coverage
 * mask. Each pixel is combined with a screen-style rule on alpha-scaled channels, result = s + d -
 * s*d/255, where products use the shortcut (a*b + 255) >> 8 in place of a division by 255. Each
 * method walks count pixels from the given offsets and skips any pixel whose mask byte is 0 or
 * whose masked source alpha is 0. The overloads differ only in pixel layout: packed ARGB ints,
 * 4-byte RGBA, 3-byte RGB over an opaque destination, and 1-byte gray from a 2-byte gray-alpha
 * source; one int color can stand in for the source array. No fields are shown, so calls share no
 * state and may come in any order.
 */
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Supplies the StubFactory blend overrides; the constructor does nothing, so one instance can
	/// serve any number of calls on any buffers.
	/// </summary>
	internal class ToolbarResolver : StubFactory
	{
		#region ~Constructors and Destructors~
		public ToolbarResolver()
		{
		}
		#endregion ~Constructors and Destructors~

		#region ~Methods~
		// Instance methods
		internal override void InsertBuilder(int[] destination, int destinationOffset, int count, 
			int[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte destAlpha;
			byte destRed;
			byte destGreen;
			byte destBlue;
			byte destRedScaled;
			byte destGreenScaled;
			byte destBlueScaled;
			byte srcAlpha;
			byte srcRed;
			byte srcGreen;
			byte srcBlue;
			byte srcRedScaled;
			byte srcGreenScaled;
			byte srcBlueScaled;
			int index;
			index = 0;
			// Pixel index runs 0..count-1; destination, source and mask are each read from their
			// own offset, and nothing checks bounds, so every array must hold count pixels past
			// its offset or the runtime throws IndexOutOfRangeException partway through a span.
			for (;index < count; index++)
			{
				// A zero mask byte leaves the destination untouched and reads neither source nor
				// destination for that pixel.
				if (mask[maskOffset + index] == 0)
				{
					continue;
				}
				// Source ints are packed ARGB: alpha in bits 24-31, red 16-23, green 8-15, blue
				// 0-7.
				srcAlpha = (byte)(source[sourceOffset + index] >> 24 & 255);
				srcRed = (byte)(source[sourceOffset + index] >> 16 & 255);
				srcGreen = (byte)(source[sourceOffset + index] >> 8 & 255);
				srcBlue = (byte)(source[sourceOffset + index] & 255);
				// Partial coverage scales every channel, alpha included, by mask/255; for example
				// alpha 255 with mask 128 gives (255*128+255)>>8 = 32895>>8 = 128. A mask of 255
				// skips this step, since the shortcut would give the same value.
				if (mask[maskOffset + index] < 255)
				{
					srcRed = (byte)(srcRed * mask[maskOffset + index] + 255 >> 8);
					srcGreen = (byte)(srcGreen * mask[maskOffset + index] + 255 >> 8);
					srcBlue = (byte)(srcBlue * mask[maskOffset + index] + 255 >> 8);
					srcAlpha = (byte)(srcAlpha * mask[maskOffset + index] + 255 >> 8);
				}
				// After scaling, alpha is 0 only if the source alpha was 0, because a mask above 0
				// keeps a nonzero product nonzero; such pixels are skipped.
				if (srcAlpha == 0)
				{
					continue;
				}
				// The colour channels are weighted by source alpha before combining; with alpha
				// 255 a channel is unchanged, e.g. (200*255+255)>>8 = 51255>>8 = 200.
				srcRedScaled = (byte)(srcRed * srcAlpha + 255 >> 8);
				srcGreenScaled = (byte)(srcGreen * srcAlpha + 255 >> 8);
				srcBlueScaled = (byte)(srcBlue * srcAlpha + 255 >> 8);
				destAlpha = (byte)(destination[destinationOffset + index] >> 24 & 255);
				destRed = (byte)(destination[destinationOffset + index] >> 16 & 255);
				destGreen = (byte)(destination[destinationOffset + index] >> 8 & 255);
				destBlue = (byte)(destination[destinationOffset + index] & 255);
				// The destination colour is weighted by its own alpha in the same way, so a
				// transparent destination contributes 0 to the combine.
				destRedScaled = (byte)(destRed * destAlpha + 255 >> 8);
				destGreenScaled = (byte)(destGreen * destAlpha + 255 >> 8);
				destBlueScaled = (byte)(destBlue * destAlpha + 255 >> 8);
				// Screen combine: with scaled source 200 and destination 100, 200 + 100 -
				// ((20000+255)>>8) = 300 - 79 = 221. Because the product term rounds up, the
				// result stays within 0..255 for byte inputs, so the cast does not wrap.
				destRed = (byte)(srcRedScaled + destRedScaled - (srcRedScaled * destRedScaled + 255 >> 8));
				destGreen = (byte)(srcGreenScaled + destGreenScaled - (srcGreenScaled * destGreenScaled + 255 >> 8));
				destBlue = (byte)(srcBlueScaled + destBlueScaled - (srcBlueScaled * destBlueScaled + 255 >> 8));
				// Alpha uses the same rule, so the coverage only grows: 128 over 128 gives 256 -
				// 64 = 192.
				destAlpha = (byte)(srcAlpha + destAlpha - (srcAlpha * destAlpha + 255 >> 8));
				// Channels are repacked into ARGB; an alpha of 128 or more sets the sign bit, so
				// the stored int is negative, which is expected.
				destination[destinationOffset + index] = (destAlpha << 24) + (destRed << 16) + (destGreen << 8) + destBlue;
			}
		}
		
		/// <summary>
		/// Same blend as the array overload, but every pixel takes its source from the one packed
		/// ARGB color, so only the mask varies along the span.
		/// </summary>
		internal override void InsertBuilder(int[] destination, int destinationOffset, int count, 
			int color, byte[] mask, int maskOffset)
		{
			byte destAlpha;
			byte destRed;
			byte destGreen;
			byte destBlue;
			byte destRedScaled;
			byte destGreenScaled;
			byte destBlueScaled;
			byte srcAlpha;
			byte srcRed;
			byte srcGreen;
			byte srcBlue;
			byte srcRedScaled;
			byte srcGreenScaled;
			byte srcBlueScaled;
			int index;
			index = 0;
			for (;index < count; index++)
			{
				if (mask[maskOffset + index] == 0)
				{
					continue;
				}
				// The color is unpacked again on each pixel, because the mask step below
				// overwrites these locals.
				srcAlpha = (byte)(color >> 24 & 255);
				srcRed = (byte)(color >> 16 & 255);
				srcGreen = (byte)(color >> 8 & 255);
				srcBlue = (byte)(color & 255);
				if (mask[maskOffset + index] < 255)
				{
					srcRed = (byte)(srcRed * mask[maskOffset + index] + 255 >> 8);
					srcGreen = (byte)(srcGreen * mask[maskOffset + index] + 255 >> 8);
					srcBlue = (byte)(srcBlue * mask[maskOffset + index] + 255 >> 8);
					srcAlpha = (byte)(srcAlpha * mask[maskOffset + index] + 255 >> 8);
				}
				if (srcAlpha == 0)
				{
					continue;
				}
				srcRedScaled = (byte)(srcRed * srcAlpha + 255 >> 8);
				srcGreenScaled = (byte)(srcGreen * srcAlpha + 255 >> 8);
				srcBlueScaled = (byte)(srcBlue * srcAlpha + 255 >> 8);
				destAlpha = (byte)(destination[destinationOffset + index] >> 24 & 255);
				destRed = (byte)(destination[destinationOffset + index] >> 16 & 255);
				destGreen = (byte)(destination[destinationOffset + index] >> 8 & 255);
				destBlue = (byte)(destination[destinationOffset + index] & 255);
				destRedScaled = (byte)(destRed * destAlpha + 255 >> 8);
				destGreenScaled = (byte)(destGreen * destAlpha + 255 >> 8);
				destBlueScaled = (byte)(destBlue * destAlpha + 255 >> 8);
				destRed = (byte)(srcRedScaled + destRedScaled - (srcRedScaled * destRedScaled + 255 >> 8));
				destGreen = (byte)(srcGreenScaled + destGreenScaled - (srcGreenScaled * destGreenScaled + 255 >> 8));
				destBlue = (byte)(srcBlueScaled + destBlueScaled - (srcBlueScaled * destBlueScaled + 255 >> 8));
				destAlpha = (byte)(srcAlpha + destAlpha - (srcAlpha * destAlpha + 255 >> 8));
				destination[destinationOffset + index] = (destAlpha << 24) + (destRed << 16) + (destGreen << 8) + destBlue;
			}
		}
		
		/// <summary>
		/// Byte-array form where source and destination both hold 4 bytes per pixel in R, G, B, A
		/// order, so pixel i starts at offset + 4*i.
		/// </summary>
		internal override void InsertBuilder(byte[] destination, int destinationOffset, int count, 
			byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			byte destAlpha;
			byte destRed;
			byte destGreen;
			byte destBlue;
			byte destRedScaled;
			byte destGreenScaled;
			byte destBlueScaled;
			byte srcAlpha;
			byte srcRed;
			byte srcGreen;
			byte srcBlue;
			byte srcRedScaled;
			byte srcGreenScaled;
			byte srcBlueScaled;
			int index;
			index = 0;
			for (;index < count; index++)
			{
				if (mask[maskOffset + index] == 0)
				{
					continue;
				}
				// Source channels are read in R, G, B, A order, unlike the ARGB bit order of the
				// int overloads.
				srcRed = source[sourceOffset + 4 * index];
				srcGreen = source[sourceOffset + 4 * index + 1];
				srcBlue = source[sourceOffset + 4 * index + 2];
				srcAlpha = source[sourceOffset + 4 * index + 3];
				if (mask[maskOffset + index] < 255)
				{
					srcRed = (byte)(srcRed * mask[maskOffset + index] + 255 >> 8);
					srcGreen = (byte)(srcGreen * mask[maskOffset + index] + 255 >> 8);
					srcBlue = (byte)(srcBlue * mask[maskOffset + index] + 255 >> 8);
					srcAlpha = (byte)(srcAlpha * mask[maskOffset + index] + 255 >> 8);
				}
				if (srcAlpha == 0)
				{
					continue;
				}
				srcRedScaled = (byte)(srcRed * srcAlpha + 255 >> 8);
				srcGreenScaled = (byte)(srcGreen * srcAlpha + 255 >> 8);
				srcBlueScaled = (byte)(srcBlue * srcAlpha + 255 >> 8);
				// The destination is read at the same 4-byte stride and later rewritten in the
				// same order.
				destRed = destination[destinationOffset + 4 * index];
				destGreen = destination[destinationOffset + 4 * index + 1];
				destBlue = destination[destinationOffset + 4 * index + 2];
				destAlpha = destination[destinationOffset + 4 * index + 3];
				destRedScaled = (byte)(destRed * destAlpha + 255 >> 8);
				destGreenScaled = (byte)(destGreen * destAlpha + 255 >> 8);
				destBlueScaled = (byte)(destBlue * destAlpha + 255 >> 8);
				destRed = (byte)(srcRedScaled + destRedScaled - (srcRedScaled * destRedScaled + 255 >> 8));
				destGreen = (byte)(srcGreenScaled + destGreenScaled - (srcGreenScaled * destGreenScaled + 255 >> 8));
				destBlue = (byte)(srcBlueScaled + destBlueScaled - (srcBlueScaled * destBlueScaled + 255 >> 8));
				destAlpha = (byte)(srcAlpha + destAlpha - (srcAlpha * destAlpha + 255 >> 8));
				// All four bytes are written back even when the blend leaves some of them
				// unchanged.
				destination[destinationOffset + 4 * index] = destRed;
				destination[destinationOffset + 4 * index + 1] = destGreen;
				destination[destinationOffset + 4 * index + 2] = destBlue;
				destination[destinationOffset + 4 * index + 3] = destAlpha;
			}
		}
		
		/// <summary>
		/// Solid-color form for a 4-byte RGBA destination: the color argument is still packed ARGB
		/// and is unpacked by bit position, then stored in R, G, B, A byte order.
		/// </summary>
		internal override void InsertBuilder(byte[] destination, int destinationOffset, int count, 
			int color, byte[] mask, int maskOffset)
		{
			byte destAlpha;
			byte destRed;
			byte destGreen;
			byte destBlue;
			byte destRedScaled;
			byte destGreenScaled;
			byte destBlueScaled;
			byte srcAlpha;
			byte srcRed;
			byte srcGreen;
			byte srcBlue;
			byte srcRedScaled;
			byte srcGreenScaled;
			byte srcBlueScaled;
			int index;
			index = 0;
			for (;index < count; index++)
			{
				if (mask[maskOffset + index] == 0)
				{
					continue;
				}
				// Bits 24-31 of the color are alpha here, even though the destination keeps alpha
				// in the fourth byte.
				srcAlpha = (byte)(color >> 24 & 255);
				srcRed = (byte)(color >> 16 & 255);
				srcGreen = (byte)(color >> 8 & 255);
				srcBlue = (byte)(color & 255);
				if (mask[maskOffset + index] < 255)
				{
					srcRed = (byte)(srcRed * mask[maskOffset + index] + 255 >> 8);
					srcGreen = (byte)(srcGreen * mask[maskOffset + index] + 255 >> 8);
					srcBlue = (byte)(srcBlue * mask[maskOffset + index] + 255 >> 8);
					srcAlpha = (byte)(srcAlpha * mask[maskOffset + index] + 255 >> 8);
				}
				if (srcAlpha == 0)
				{
					continue;
				}
				srcRedScaled = (byte)(srcRed * srcAlpha + 255 >> 8);
				srcGreenScaled = (byte)(srcGreen * srcAlpha + 255 >> 8);
				srcBlueScaled = (byte)(srcBlue * srcAlpha + 255 >> 8);
				destRed = destination[destinationOffset + 4 * index];
				destGreen = destination[destinationOffset + 4 * index + 1];
				destBlue = destination[destinationOffset + 4 * index + 2];
				destAlpha = destination[destinationOffset + 4 * index + 3];
				destRedScaled = (byte)(destRed * destAlpha + 255 >> 8);
				destGreenScaled = (byte)(destGreen * destAlpha + 255 >> 8);
				destBlueScaled = (byte)(destBlue * destAlpha + 255 >> 8);
				destRed = (byte)(srcRedScaled + destRedScaled - (srcRedScaled * destRedScaled + 255 >> 8));
				destGreen = (byte)(srcGreenScaled + destGreenScaled - (srcGreenScaled * destGreenScaled + 255 >> 8));
				destBlue = (byte)(srcBlueScaled + destBlueScaled - (srcBlueScaled * destBlueScaled + 255 >> 8));
				destAlpha = (byte)(srcAlpha + destAlpha - (srcAlpha * destAlpha + 255 >> 8));
				destination[destinationOffset + 4 * index] = destRed;
				destination[destinationOffset + 4 * index + 1] = destGreen;
				destination[destinationOffset + 4 * index + 2] = destBlue;
				destination[destinationOffset + 4 * index + 3] = destAlpha;
			}
		}
		
		/// <summary>
		/// Blends a 4-byte RGBA source into a 3-byte RGB destination that carries no alpha; the
		/// destination is treated as fully opaque.
		/// </summary>
		internal override void SaveGroup(byte[] destination, int destinationOffset, int count, 
			byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			// Fixed at 255 because the destination has no alpha byte; it is never reassigned, so
			// the result alpha is neither computed nor stored.
			byte destAlpha = 255;
			byte destRed;
			byte destGreen;
			byte destBlue;
			byte destRedScaled;
			byte destGreenScaled;
			byte destBlueScaled;
			byte srcAlpha;
			byte srcRed;
			byte srcGreen;
			byte srcBlue;
			byte srcRedScaled;
			byte srcGreenScaled;
			byte srcBlueScaled;
			int index;
			index = 0;
			for (;index < count; index++)
			{
				if (mask[maskOffset + index] == 0)
				{
					continue;
				}
				srcRed = source[sourceOffset + 4 * index];
				srcGreen = source[sourceOffset + 4 * index + 1];
				srcBlue = source[sourceOffset + 4 * index + 2];
				srcAlpha = source[sourceOffset + 4 * index + 3];
				if (mask[maskOffset + index] < 255)
				{
					srcRed = (byte)(srcRed * mask[maskOffset + index] + 255 >> 8);
					srcGreen = (byte)(srcGreen * mask[maskOffset + index] + 255 >> 8);
					srcBlue = (byte)(srcBlue * mask[maskOffset + index] + 255 >> 8);
					srcAlpha = (byte)(srcAlpha * mask[maskOffset + index] + 255 >> 8);
				}
				if (srcAlpha == 0)
				{
					continue;
				}
				srcRedScaled = (byte)(srcRed * srcAlpha + 255 >> 8);
				srcGreenScaled = (byte)(srcGreen * srcAlpha + 255 >> 8);
				srcBlueScaled = (byte)(srcBlue * srcAlpha + 255 >> 8);
				// The destination stride is 3 while the source stride is 4, so the same index i
				// maps to offset + 3*i here and offset + 4*i in the source.
				destRed = destination[destinationOffset + 3 * index];
				destGreen = destination[destinationOffset + 3 * index + 1];
				destBlue = destination[destinationOffset + 3 * index + 2];
				// With alpha 255 this scaling keeps the value, e.g. (100*255+255)>>8 = 25755>>8 =
				// 100, so an opaque destination enters the combine at full strength.
				destRedScaled = (byte)(destRed * destAlpha + 255 >> 8);
				destGreenScaled = (byte)(destGreen * destAlpha + 255 >> 8);
				destBlueScaled = (byte)(destBlue * destAlpha + 255 >> 8);
				destRed = (byte)(srcRedScaled + destRedScaled - (srcRedScaled * destRedScaled + 255 >> 8));
				destGreen = (byte)(srcGreenScaled + destGreenScaled - (srcGreenScaled * destGreenScaled + 255 >> 8));
				destBlue = (byte)(srcBlueScaled + destBlueScaled - (srcBlueScaled * destBlueScaled + 255 >> 8));
				// Only the three colour bytes are written; the next pixel starts right after them.
				destination[destinationOffset + 3 * index] = destRed;
				destination[destinationOffset + 3 * index + 1] = destGreen;
				destination[destinationOffset + 3 * index + 2] = destBlue;
			}
		}
		
		/// <summary>
		/// Solid-color form for the 3-byte RGB destination; the color is packed ARGB, and its
		/// alpha, after mask scaling, weights the colour before the combine.
		/// </summary>
		internal override void SaveGroup(byte[] destination, int destinationOffset, int count, 
			int color, byte[] mask, int maskOffset)
		{
			// Opaque destination as in the array overload above.
			byte destAlpha = 255;
			byte destRed;
			byte destGreen;
			byte destBlue;
			byte destRedScaled;
			byte destGreenScaled;
			byte destBlueScaled;
			byte srcAlpha;
			byte srcRed;
			byte srcGreen;
			byte srcBlue;
			byte srcRedScaled;
			byte srcGreenScaled;
			byte srcBlueScaled;
			int index;
			index = 0;
			for (;index < count; index++)
			{
				if (mask[maskOffset + index] == 0)
				{
					continue;
				}
				// Unpacked on each pixel because the mask step overwrites these locals.
				srcAlpha = (byte)(color >> 24 & 255);
				srcRed = (byte)(color >> 16 & 255);
				srcGreen = (byte)(color >> 8 & 255);
				srcBlue = (byte)(color & 255);
				if (mask[maskOffset + index] < 255)
				{
					srcRed = (byte)(srcRed * mask[maskOffset + index] + 255 >> 8);
					srcGreen = (byte)(srcGreen * mask[maskOffset + index] + 255 >> 8);
					srcBlue = (byte)(srcBlue * mask[maskOffset + index] + 255 >> 8);
					srcAlpha = (byte)(srcAlpha * mask[maskOffset + index] + 255 >> 8);
				}
				if (srcAlpha == 0)
				{
					continue;
				}
				srcRedScaled = (byte)(srcRed * srcAlpha + 255 >> 8);
				srcGreenScaled = (byte)(srcGreen * srcAlpha + 255 >> 8);
				srcBlueScaled = (byte)(srcBlue * srcAlpha + 255 >> 8);
				destRed = destination[destinationOffset + 3 * index];
				destGreen = destination[destinationOffset + 3 * index + 1];
				destBlue = destination[destinationOffset + 3 * index + 2];
				destRedScaled = (byte)(destRed * destAlpha + 255 >> 8);
				destGreenScaled = (byte)(destGreen * destAlpha + 255 >> 8);
				destBlueScaled = (byte)(destBlue * destAlpha + 255 >> 8);
				destRed = (byte)(srcRedScaled + destRedScaled - (srcRedScaled * destRedScaled + 255 >> 8));
				destGreen = (byte)(srcGreenScaled + destGreenScaled - (srcGreenScaled * destGreenScaled + 255 >> 8));
				destBlue = (byte)(srcBlueScaled + destBlueScaled - (srcBlueScaled * destBlueScaled + 255 >> 8));
				destination[destinationOffset + 3 * index] = destRed;
				destination[destinationOffset + 3 * index + 1] = destGreen;
				destination[destinationOffset + 3 * index + 2] = destBlue;
			}
		}
		
		/// <summary>
		/// Grayscale blend: the source holds 2 bytes per pixel, gray then alpha, and the
		/// destination holds 1 gray byte per pixel treated as opaque.
		/// </summary>
		internal override void EditServer(byte[] destination, int destinationOffset, int count, 
			byte[] source, int sourceOffset, byte[] mask, int maskOffset)
		{
			// Fixed at 255 because the destination has no alpha; only gray is combined and stored.
			byte destAlpha = 255;
			byte destGray;
			byte destGrayScaled;
			byte srcAlpha;
			byte srcGray;
			byte srcGrayScaled;
			int index;
			index = 0;
			for (;index < count; index++)
			{
				if (mask[maskOffset + index] == 0)
				{
					continue;
				}
				// The source stride is 2 while the destination stride is 1, so both are indexed
				// from their own offsets.
				srcGray = source[sourceOffset + 2 * index];
				srcAlpha = source[sourceOffset + 2 * index + 1];
				if (mask[maskOffset + index] < 255)
				{
					// Partial coverage scales gray and alpha by mask/255, as in the colour
					// overloads.
					srcGray = (byte)(srcGray * mask[maskOffset + index] + 255 >> 8);
					srcAlpha = (byte)(srcAlpha * mask[maskOffset + index] + 255 >> 8);
				}
				if (srcAlpha == 0)
				{
					continue;
				}
				// Gray is weighted by the masked source alpha, so half coverage of white 255 at
				// alpha 255 enters the combine as about 64, not 128.
				srcGrayScaled = (byte)(srcGray * srcAlpha + 255 >> 8);
				destGray = destination[destinationOffset + index];
				destGrayScaled = (byte)(destGray * destAlpha + 255 >> 8);
				// Screen combine on one channel: source 64 over destination 100 gives 164 -
				// ((6400+255)>>8) = 164 - 25 = 139.
				destGray = (byte)(srcGrayScaled + destGrayScaled - (srcGrayScaled * destGrayScaled + 255 >> 8));
				destination[destinationOffset + index] = destGray;
			}
		}
		
		/// <summary>
		/// Solid-color grayscale form; only the low 16 bits of color are read, so the upper bits
		/// have no effect.
		/// </summary>
		internal override void EditServer(byte[] destination, int destinationOffset, int count, 
			int color, byte[] mask, int maskOffset)
		{
			byte destAlpha = 255;
			byte destGray;
			byte destGrayScaled;
			byte srcAlpha;
			byte srcGray;
			byte srcGrayScaled;
			int index;
			index = 0;
			for (;index < count; index++)
			{
				if (mask[maskOffset + index] == 0)
				{
					continue;
				}
				// Alpha comes from bits 8-15 and gray from bits 0-7, not from ARGB positions.
				srcAlpha = (byte)(color >> 8 & 255);
				srcGray = (byte)(color & 255);
				if (mask[maskOffset + index] < 255)
				{
					srcGray = (byte)(srcGray * mask[maskOffset + index] + 255 >> 8);
					srcAlpha = (byte)(srcAlpha * mask[maskOffset + index] + 255 >> 8);
				}
				if (srcAlpha == 0)
				{
					continue;
				}
				// From here on the steps match the gray array overload: weight by alpha, then
				// screen over the opaque destination byte.
				srcGrayScaled = (byte)(srcGray * srcAlpha + 255 >> 8);
				destGray = destination[destinationOffset + index];
				destGrayScaled = (byte)(destGray * destAlpha + 255 >> 8);
				destGray = (byte)(srcGrayScaled + destGrayScaled - (srcGrayScaled * destGrayScaled + 255 >> 8));
				destination[destinationOffset + index] = destGray;
			}
		}
		#endregion ~Methods~
	}
	/// <summary>
	/// Delegate taking the rendering graphics state and returning nothing; no method bound to it is
	/// shown here.
	/// </summary>
	internal delegate void ProjectStack(PdfRenderingGraphicsState gs);
	/// <summary>
	/// Int-backed enum with three consecutive values, 0 to 2.
	/// </summary>
	internal enum SelectionDictionary : int
	{
		keywordsInitialized = 0,
		firstHandler = 1,
		captionToken = 2,
	} // End of SelectionDictionary enum
	/// <summary>
	/// Same signature as ProjectStack, but a separate delegate type, so instances of one cannot be
	/// assigned to the other without conversion.
	/// </summary>
	internal delegate void ToolbarEventArgs(PdfRenderingGraphicsState gs);
}
