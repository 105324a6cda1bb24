/*
 * Writes 2-byte-per-pixel spans, gray then alpha, into a surface whose rows are byte arrays,
 * passing each span to pathSet.UpdateSelection. Packed ARGB colours are turned to gray by
 * averaging red, green and blue with integer division, both for a single colour in FindPane and
 * for a span in CheckVector. Destination positions are shifted by the surface Bounds, and every x
 * is doubled to give a byte offset. NavigateGroup copies a rectangle row by row from another
 * surface of the same type.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;
namespace MivaFen.Render.Xamarin.Mac
{
	internal class ProcessFactory : ResourceAttribute
	{
		ContextFactory surface;
		/// <summary>
		/// Scratch buffer shared by CheckVector calls; it fits 65536 two-byte samples, so count
		/// must not exceed 65536.
		/// </summary>
		byte[] samples;

		const int SampleCount = 65536;

		internal ProcessFactory(ContextFactory surface)
		{
			this.surface = surface;

			//kernel image data, where 1 sample = 2 bytes of L and A
			samples = new byte[131072]; //65536 * 2
		}

		internal override int FindPane(int color)
		{
			byte alpha = (byte)((color >> 24) & 0xff);
			byte red = (byte)((color >> 16) & 0xff);
			byte green = (byte)((color >> 8) & 0xff);
			byte blue = (byte)(color & 0xff);
			// The sum of the three channels is taken as an int before dividing, so it cannot wrap.
			// For example, 0xFF306090 gives (48 + 96 + 144) / 3 = 96, and the method returns
			// 0xFF60.
			byte gray = (byte)(((int)red + (int)green + (int)blue) / 3);
			return (alpha << 8) | gray;
		}
	
		internal override void BuildAspect(PathSettings settings)
		{
			int row = settings.ClearMenu;
			int count = settings.AddStub();

			ContextType entry;
			byte[][] surfacePixels = this.surface.Bitmap;
			//first is now index 1
			for(int i = 1; i <= count; i++)
			{
				entry = settings.userDataHeader[i];
				pathSet.UpdateSelection(surfacePixels[row - this.surface.Bounds.Y1], (entry.activeOptions - this.surface.Bounds.X1) * 2, entry.parentFilter, settings.urlEnabled, 
				                        settings.activePropStore, entry.messageCount);
			}
		}

		internal override void CheckVector(int x, int y, int count, int[] colors, int offset, byte[] mask, int maskOffset)
		{
			byte red, green, blue, alpha;
			byte[][] surfacePixels;

			for(int i = 0; i < count; i++)
			{
				alpha = (byte)((colors[offset + i] >> 24) & 0xff);
				red = (byte)((colors[offset + i] >> 16) & 0xff);
				green = (byte)((colors[offset + i] >> 8) & 0xff);
				blue = (byte)((colors[offset + i]) & 0xff);
				// Each sample stores the averaged gray at the even index and alpha at the odd
				// index.
				this.samples[2 * i] = (byte)(((int)red + (int)green + (int)blue) / 3);
				this.samples[2 * i + 1] = alpha;
			}

			surfacePixels = this.surface.Bitmap;
			// Samples are written from 0, so the source offset passed is 0.
			this.pathSet.UpdateSelection(surfacePixels[y - this.surface.Bounds.Y1], (x - this.surface.Bounds.X1) * 2, 
			                             count, this.samples, 0, mask, maskOffset);
		}

		internal override void NavigateGroup(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskOffset)
		{
			byte[][] sourcePixels = ((ContextFactory)source).Bitmap;
			int maskX = sourceX;
			int maskStep = 0;

			byte[][] maskPixels;
			// With no mask, one all-0xff row of the source width is reused for every row (maskStep
			// 0) and read from 0. A given mask instead steps one row per copied row and is read
			// from sourceX.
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
				maskStep = 1;
				maskPixels = ((PdfGray8StripRenderingSurface)mask).Bitmap;
			}

			byte[][] surfacePixels = this.surface.Bitmap;
			for(int j = 0; j < height; j++)
				this.pathSet.UpdateSelection(surfacePixels[j + destY - this.surface.Bounds.Y1], (destX - this.surface.Bounds.X1) * 2, width,      sourcePixels[j + sourceY - source.Bounds.Y1], sourceX * 2, maskPixels[j * maskStep], maskX);
		}
	}
}
