/*
 * Writes pixels into a PdfByteRenderingSurface, 4 bytes per destination pixel, relative to its
 * Bounds origin, through timer.ReplaceVector. ShowActivator copies the spans of one SymbolOptions
 * row. CheckSymbol repacks int pixels into a reused scratch buffer before the copy. SelectClient
 * copies a rectangle from another byte surface row by row, masked by an optional gray surface or
 * by an all-opaque row.
 */
using System.Runtime.ExceptionServices;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Render.Mono;

namespace MivaFen.Render.Mono
{
	internal class ContextType : ContextProvider
	{

		#region [.fields.]

		private PdfByteRenderingSurface parentOptions;
		private byte[] valuesPosition;

		/// <summary>
		/// 32768 four-byte pixels exactly fill the 131072-byte scratch buffer.
		/// </summary>
		private const int addressCollection = 32768;

		#endregion

		#region [.ctor().]

		internal ContextType(PdfByteRenderingSurface parentOptions)
		{
			this.parentOptions = parentOptions;

			this.valuesPosition = new byte[131072];
		}

		#endregion

		#region [.internal methods.]

		internal override void ShowActivator(SymbolOptions parentOptions)
		{
			int node = parentOptions.RemoveSymbol;
			// Slot 0 of logAvailable is skipped; entries 1 through FindStub() each give one span
			// on row RemoveSymbol.
			for (int i = 1, n = parentOptions.FindStub(); i <= n; i++)
			{
				SolutionDictionary tuple = parentOptions.logAvailable[i];

				timer.ReplaceVector(this.parentOptions.Bitmap, ((node - this.parentOptions.Bounds.Y1) * this.parentOptions.Width + (tuple.parentOptions - this.parentOptions.Bounds.X1)) * 4, tuple.valuesPosition, parentOptions.wrapperHeader, parentOptions.currentFilter, tuple.addressCollection);
			}
		}

		internal override void CheckSymbol(int parentOptions, int valuesPosition, int addressCollection, int[] fontMap, int reasonCache, byte[] timer, int containerCount)
		{
			// Bits 16-23, 8-15, 0-7 and 24-31 land in bytes 0 to 3 of each pixel, so 0x80FF4020
			// becomes FF 40 20 80; more than 32768 pixels overruns the buffer and throws.
			for (int i = 0; i < addressCollection; i++)
			{
				this.valuesPosition[4 * i + 3] = (byte)((fontMap[reasonCache + i] >> 24) & 0xFF);
				this.valuesPosition[4 * i] = (byte)((fontMap[reasonCache + i] >> 16) & 0xFF);
				this.valuesPosition[4 * i + 1] = (byte)((fontMap[reasonCache + i] >> 8) & 0xFF);
				this.valuesPosition[4 * i + 2] = (byte)(fontMap[reasonCache + i] & 0xFF);
			}

			// For X1=10, Y1=20, Width=100, x=15 and y=22 the offset is ((22-20)*100+5)*4 = 820.
			this.timer.ReplaceVector(this.parentOptions.Bitmap, ((valuesPosition - this.parentOptions.Bounds.Y1) * this.parentOptions.Width + (parentOptions - this.parentOptions.Bounds.X1)) * 4, addressCollection, this.valuesPosition, 0, timer, containerCount);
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
			// A null mask becomes one row of 255s read with stride 0 and offset 0 for every row.
			if (nextData == null)
			{
				maskOffset = 0;
				maskstriderecord = 0;
				maskWallpaper = new byte[parentOptions.Width];
				for (int i = 0; i < maskWallpaper.Length; i++)
					maskWallpaper[i] = 255;
			}
			else
			{
				maskWallpaper = (nextData as PdfGray8RenderingSurface).Bitmap;
			}

			for (int y = 0; y < reasonCache; y++)
			{
				// The source offset subtracts the source Bounds.Y1 from the row but adds the x
				// argument unshifted; both offsets count 4 bytes per pixel.
				this.timer.ReplaceVector
				(
					this.parentOptions.Bitmap,
					((y + containerCount - this.parentOptions.Bounds.Y1) * this.parentOptions.Width + (timer - this.parentOptions.Bounds.X1)) * 4,
					fontMap,
					sourceMask,
					((y + addressCollection - parentOptions.Bounds.Y1) * parentOptions.Width + valuesPosition) * 4,
					maskWallpaper,
					y * maskstriderecord + maskOffset
				);
			}
		}

		#endregion

	}
}
