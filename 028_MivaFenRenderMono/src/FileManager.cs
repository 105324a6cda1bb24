/*
 * Writes gray-plus-alpha pixels into a PdfByteRenderingSurface through timer.CleanVector.
 * Destination offsets are plain pixel indexes, not byte counts. NavigateControl and CheckSymbol
 * turn packed ints into an average gray with alpha; CheckSymbol fills a reused scratch buffer two
 * bytes per pixel. ShowActivator copies the spans listed for one row. SelectClient copies a source
 * rectangle row by row under an optional gray mask.
 */
using System.Runtime.ExceptionServices;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Render.Mono;

namespace MivaFen.Render.Mono
{
	internal class FileManager : ContextProvider
	{
		#region [.fields.]

	PdfByteRenderingSurface parentOptions;
	byte[] valuesPosition;

		/// <summary>
		/// 16384 two-byte pixels fill the 32768-byte scratch buffer.
		/// </summary>
		private const int addressCollection = 16384;

		#endregion

		#region [.ctor().]

		internal FileManager(PdfByteRenderingSurface parentOptions)
		{
			this.parentOptions = parentOptions;

			this.valuesPosition = new byte[32768];
		}

		#endregion

		#region [.internal methods.]

		internal override int NavigateControl(int parentOptions)
		{
			// Alpha goes to bits 8-15 and the truncated mean of red, green and blue to bits 0-7;
			// 0x80FF4020 gives 351/3 = 117, so 0x8075.
			byte alpha = (byte)((parentOptions >> 24) & 0xFF);
			byte red = (byte)((parentOptions >> 16) & 0xFF);
			byte green = (byte)((parentOptions >> 8) & 0xFF);
			byte blue = (byte)(parentOptions & 0xFF);
			byte gray = (byte)((red + green + blue) / 3);
			int result = (alpha << 8) | gray;
			return result;
		}

		internal override void ShowActivator(SymbolOptions parentOptions)
		{
			int node = parentOptions.RemoveSymbol;
			// Slot 0 of logAvailable is skipped. For X1=10, Y1=20, Width=100, row 22 and x=15, the
			// offset is 2*100+5 = 205 with no byte multiplier.
			for (int i = 1, n = parentOptions.FindStub(); i <= n; i++)
			{
				SolutionDictionary tuple = parentOptions.logAvailable[i];

				timer.CleanVector(this.parentOptions.Bitmap, (node - this.parentOptions.Bounds.Y1) * this.parentOptions.Width + (tuple.parentOptions - this.parentOptions.Bounds.X1), tuple.valuesPosition, parentOptions.wrapperHeader, parentOptions.currentFilter, tuple.addressCollection);
			}
		}

		internal override void CheckSymbol(int parentOptions, int valuesPosition, int addressCollection, int[] fontMap, int reasonCache, byte[] timer, int containerCount)
		{
			{
				byte alpha, red, green, blue;
				// Each pixel becomes gray then alpha; more than 16384 pixels overruns the buffer
				// and throws IndexOutOfRangeException.
				for (int i = 0; i < addressCollection; i++)
				{
					alpha = (byte)((fontMap[reasonCache + i] >> 24) & 0xFF);
					red = (byte)((fontMap[reasonCache + i] >> 16) & 0xFF);
					green = (byte)((fontMap[reasonCache + i] >> 8) & 0xFF);
					blue = (byte)(fontMap[reasonCache + i] & 0xFF);
					this.valuesPosition[2 * i] = (byte)((red + green + blue) / 3);
					this.valuesPosition[2 * i + 1] = alpha;
				}
			}

			// The destination offset is in pixels, but the source offset is 0
			// because the scratch is filled from its start, 2 bytes per pixel.
			this.timer.CleanVector(this.parentOptions.Bitmap, (valuesPosition - this.parentOptions.Bounds.Y1) * this.parentOptions.Width + (parentOptions - this.parentOptions.Bounds.X1), addressCollection, this.valuesPosition, 0, timer, containerCount);
		}

		internal override void SelectClient
			(PdfRenderingSurface parentOptions, int valuesPosition, int addressCollection, int fontMap, int reasonCache,
			int timer, int containerCount, IMaskRenderingSurface nextData, int optionsAvailable)
		{
			PdfByteRenderingSurface sourceWallpaper = parentOptions as PdfByteRenderingSurface;
			byte[] sourceMask = sourceWallpaper.Bitmap;

			int maskOffset = valuesPosition;
			int maskstriderecord = parentOptions.Width;
			byte[] maskWallpaper;
			// A null mask becomes a single row of 255s, read with stride 0 and offset 0 for every
			// row.
			if (nextData == null)
			{
				maskOffset = 0;
				maskstriderecord = 0;
				maskWallpaper = new byte[parentOptions.Width];
				for (int i = 0; i < parentOptions.Width; i++)
					maskWallpaper[i] = 255;
			}
			else
			{
				maskWallpaper = (nextData as PdfGray8RenderingSurface).Bitmap;
			}

			for (int y = 0; y < reasonCache; y++)
			{
				// The destination offset is in pixels while the source offset counts 2 bytes per
				// pixel and adds the source x without subtracting its Bounds.X1; the mask index is
				// y times the source width plus the source x.
				this.timer.CleanVector
				(
					this.parentOptions.Bitmap,
					(y + containerCount - this.parentOptions.Bounds.Y1) * this.parentOptions.Width + (timer - this.parentOptions.Bounds.X1),
					fontMap,
					sourceMask,
					((y + addressCollection - parentOptions.Bounds.Y1) * parentOptions.Width + valuesPosition) * 2,
					maskWallpaper,
					y * maskstriderecord + maskOffset
				);
			}
		}

		#endregion

	}
}
