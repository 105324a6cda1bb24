/*
 * Writes pixels into a PdfByteRenderingSurface, 3 bytes per destination pixel, with offsets taken
 * relative to the surface's Bounds origin. ShowActivator copies the spans listed in a
 * SymbolOptions onto one row. CheckSymbol repacks int pixels into the shared scratch buffer first.
 * SelectClient walks the rows of a source surface with an optional gray mask. All three paths end
 * in timer.DisposeOptions.
 */
using System.Runtime.ExceptionServices;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Render.Mono;

namespace MivaFen.Render.Mono
{
	internal class ConditionInvoker : ContextProvider
	{

		#region [.fields.]

		PdfByteRenderingSurface parentOptions;
		byte[] valuesPosition;

		/// <summary>
		/// 16384 four-byte pixels exactly fill the 65536-byte scratch buffer made in the
		/// constructor.
		/// </summary>
		private const int addressCollection = 16384;

		#endregion

		#region [.ctor().]

		internal ConditionInvoker(PdfByteRenderingSurface parentOptions)
		{
			this.parentOptions = parentOptions;

			this.valuesPosition = new byte[65536];
		}

		#endregion

		#region [.internal methods.]

		internal override void ShowActivator(SymbolOptions parentOptions)
		{
			int node = parentOptions.RemoveSymbol;
			// Entries are read from index 1 through FindStub() inclusive, so slot 0 of
			// logAvailable is skipped; each entry supplies a start x and the arguments for one
			// span on row RemoveSymbol.
			for (int i = 1, n = parentOptions.FindStub(); i <= n; i++)
			{
				SolutionDictionary tuple = parentOptions.logAvailable[i];

				timer.DisposeOptions(this.parentOptions.Bitmap, ((node - this.parentOptions.Bounds.Y1) * this.parentOptions.Width + (tuple.parentOptions - this.parentOptions.Bounds.X1)) * 3, tuple.valuesPosition, parentOptions.wrapperHeader, parentOptions.currentFilter, tuple.addressCollection);
			}
		}

		internal override void CheckSymbol(int parentOptions, int valuesPosition, int addressCollection, int[] fontMap, int reasonCache, byte[] timer, int containerCount)
		{
			// Splits each int of fontMap, starting at reasonCache, into bits 16-23, 8-15, 0-7 and
			// 24-31 in that byte order, so 0x80FF4020 becomes FF 40 20 80; a count above 16384
			// runs past the buffer and throws IndexOutOfRangeException.
			for (int i = 0; i < addressCollection; i++)
			{
				this.valuesPosition[4 * i + 3] = (byte)((fontMap[reasonCache + i] >> 24) & 0xFF);
				this.valuesPosition[4 * i] = (byte)((fontMap[reasonCache + i] >> 16) & 0xFF);
				this.valuesPosition[4 * i + 1] = (byte)((fontMap[reasonCache + i] >> 8) & 0xFF);
				this.valuesPosition[4 * i + 2] = (byte)(fontMap[reasonCache + i] & 0xFF);
			}

			// With Bounds X1=10, Y1=20, Width=100, x=15 and y=22 the destination offset is
			// ((22-20)*100+(15-10))*3 = 615; the scratch is passed from offset 0.
			this.timer.DisposeOptions(this.parentOptions.Bitmap, ((valuesPosition - this.parentOptions.Bounds.Y1) * this.parentOptions.Width + (parentOptions - this.parentOptions.Bounds.X1)) * 3, addressCollection, this.valuesPosition, 0, timer, containerCount);
		}

		internal override void SelectClient
			(PdfRenderingSurface parentOptions, int valuesPosition, int addressCollection, int fontMap, int reasonCache,
			int timer, int containerCount, IMaskRenderingSurface nextData, int optionsAvailable)
		{
			// The source must be a PdfByteRenderingSurface; any other type makes the cast null and
			// the Bitmap read throws.
			PdfByteRenderingSurface sourceWallpaper = parentOptions as PdfByteRenderingSurface;
			byte[] sourceMask = sourceWallpaper.Bitmap;

			int maskOffset = valuesPosition;
			int maskstriderecord = parentOptions.Width;
			byte[] maskWallpaper;
			// With no mask, a single row of 255s is used, and stride 0 with offset 0 makes every
			// row read that same row.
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
				// Source offsets count 4 bytes per pixel and shift both coordinates by the source
				// Bounds, while the mask index is y*Width plus the source x.
				this.timer.DisposeOptions
				(
					this.parentOptions.Bitmap,
					((y + containerCount - this.parentOptions.Bounds.Y1) * this.parentOptions.Width + (timer - this.parentOptions.Bounds.X1)) * 3,
					fontMap,
					sourceMask,
					((y + addressCollection - parentOptions.Bounds.Y1) * parentOptions.Width + (valuesPosition - parentOptions.Bounds.X1)) * 4,
					maskWallpaper,
					y * maskstriderecord + maskOffset
				);
			}
		}

		#endregion

	}
}
