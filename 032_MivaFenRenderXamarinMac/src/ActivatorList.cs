/*
 * Writes 4-byte-per-pixel spans into a strip surface whose rows are byte arrays, passing each span
 * to pathSet.OrderNetwork with a destination row and a byte offset. BuildAspect walks the entries
 * held in a PathSettings. CheckVector first repacks packed ARGB ints into the shared samples
 * buffer in R, G, B, A byte order. NavigateGroup copies a rectangle row by row from another strip
 * surface. Every destination position is shifted by the surface Bounds, so Bitmap row 0 and byte 0
 * match Y1 and X1.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
namespace MivaFen.Render.Xamarin.Mac
{
	internal class ActivatorList : ResourceAttribute
	{
		PdfStripRenderingSurface<byte> surface;
		/// <summary>
		/// Scratch buffer reused by every CheckVector call; it holds 65536 four-byte samples, so a
		/// call with count above 65536 runs past its end.
		/// </summary>
		byte[] samples;

		const int SampleCount = 65536;

		internal ActivatorList(PdfStripRenderingSurface<byte> surface)
		{
			this.surface = surface;

			//kernel image data, where 1 sample = 4 bytes of R, G, B, A
			samples = new byte[262144]; //65536 * 4
		}

		internal override void BuildAspect(PathSettings settings)
		{			
			int row = settings.ClearMenu;
			int count = settings.AddStub();

			//first is now index 1
			for(int i = 1; i <= count; i++)
			{
				ContextType entry = settings.userDataHeader[i];
				pathSet.OrderNetwork(this.surface.Bitmap[row - this.surface.Bounds.Y1], (entry.activeOptions - this.surface.Bounds.X1) * 4, entry.parentFilter, settings.urlEnabled,
				                     settings.activePropStore, entry.messageCount);
			}
		}

		internal override void CheckVector(int x, int y, int count, int[] colors, int offset, byte[] mask, int maskOffset)
		{
			byte alpha, red, green;

			for(int i = 0; i < count; i++)
			{
				alpha = (byte)((colors[offset + i] >> 24) & 0xff);
				red = (byte)((colors[offset + i] >> 16) & 0xff);
				green = (byte)((colors[offset + i] >> 8) & 0xff);
				// Blue is the low byte and lands at index 2; for example 0x80FF4000 becomes the
				// bytes FF, 40, 00, 80.
				this.samples[4 * i + 2] = (byte)(colors[offset + i] & 0xff);
				this.samples[4 * i] = red;
				this.samples[4 * i + 1] = green;
				this.samples[4 * i + 3] = alpha;
			}

			// Samples are written from index 0, so the source offset given is 0.
			this.pathSet.OrderNetwork(this.surface.Bitmap[y - this.surface.Bounds.Y1], (x - this.surface.Bounds.X1) * 4, count,
			                          this.samples, 0, mask, maskOffset);
		}

		internal override void NavigateGroup(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskOffset)
		{
			byte[][] sourcePixels = ((PdfStripRenderingSurface<byte>)source).Bitmap;
			int maskX = sourceX;
			int maskStep = 0;

			byte[][] maskPixels;
			// With no mask, one row of 0xff bytes as wide as the source is used instead, and
			// maskStep 0 makes every copied row reuse that row, read from position 0.
			if(mask == null)
			{
				maskOffset = 0;
				maskX = 0;
				maskPixels = new byte[1][];
				maskPixels[0] = new byte[source.Width];
				for(int i = 0; i < maskPixels[0].Length; i++)
					maskPixels[0][i] = 0xff;
			}
			else
			{
				// A given mask advances one row per copied row, starting at mask row 0, and is
				// read from sourceX.
				maskStep = 1;
				maskPixels = ((PdfGray8StripRenderingSurface)mask).Bitmap;
			}

			for(int j = 0; j < height; j++)
				this.pathSet.OrderNetwork(this.surface.Bitmap[j + destY - this.surface.Bounds.Y1], (destX - this.surface.Bounds.X1) * 4, width,      sourcePixels[j + sourceY - source.Bounds.Y1], sourceX * 4, maskPixels[j * maskStep], maskX);
		}
	}
}
