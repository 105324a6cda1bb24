/*
 * Writes 4-byte pixels into a PdfStripRenderingSurface<byte>, whose Bitmap holds one byte array
 * per row, through timer.ReplaceVector. Rows are picked by index and offsets are counted within a
 * row. CheckSymbol repacks int pixels into a reused scratch buffer. SelectClient copies a source
 * strip surface row by row under an optional strip mask.
 */
using System.Runtime.ExceptionServices;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Render.Mono;

namespace MivaFen.Render.Mono
{
	internal class PackageHelper : ContextProvider
	{

		#region [.fields.]

	PdfStripRenderingSurface<byte> parentOptions;
	byte[] valuesPosition;

		/// <summary>
		/// 65536 four-byte pixels fill the 262144-byte scratch buffer.
		/// </summary>
		private const int addressCollection = 65536;

		#endregion

		#region [.ctor().]

		internal PackageHelper(PdfStripRenderingSurface<byte> parentOptions)
		{
			this.parentOptions = parentOptions;

			this.valuesPosition = new byte[262144];
		}

		#endregion

		#region [.internal methods.]

		internal override void ShowActivator(SymbolOptions parentOptions)
		{
			int node = parentOptions.RemoveSymbol;
			// Entries 1 through FindStub() are used; each is written into row RemoveSymbol-Y1 at
			// byte offset (x-X1)*4.
			for (int i = 1, n = parentOptions.FindStub(); i <= n; i++)
			{
				SolutionDictionary tuple = parentOptions.logAvailable[i];

				timer.ReplaceVector(this.parentOptions.Bitmap[node - this.parentOptions.Bounds.Y1], ((tuple.parentOptions - this.parentOptions.Bounds.X1) * 4), tuple.valuesPosition, parentOptions.wrapperHeader, parentOptions.currentFilter, tuple.addressCollection);
			}
		}

		internal override void CheckSymbol(int parentOptions, int valuesPosition, int addressCollection, int[] fontMap, int reasonCache, byte[] timer, int containerCount)
		{
			// Bits 16-23, 8-15, 0-7 and 24-31 fill bytes 0 to 3, so 0x80FF4020 becomes FF 40 20
			// 80; more than 65536 pixels throws.
			for (int i = 0; i < addressCollection; i++)
			{
				this.valuesPosition[4 * i + 3] = (byte)(fontMap[reasonCache + i] >> 24 & 0xFF);
				this.valuesPosition[4 * i] = (byte)((fontMap[reasonCache + i] >> 16) & 0xFF);
				this.valuesPosition[4 * i + 1] = (byte)((fontMap[reasonCache + i] >> 8) & 0xFF);
				this.valuesPosition[4 * i + 2] = (byte)(fontMap[reasonCache + i] & 0xFF);
			}

			// The scratch buffer is filled from index 0, so 0 is passed as its
			// start offset.
			this.timer.ReplaceVector(this.parentOptions.Bitmap[valuesPosition - this.parentOptions.Bounds.Y1], ((parentOptions - this.parentOptions.Bounds.X1) * 4), addressCollection, this.valuesPosition, 0, timer, containerCount);
		}

		internal override void SelectClient
			(PdfRenderingSurface parentOptions, int valuesPosition, int addressCollection, int fontMap, int reasonCache,
			int timer, int containerCount, IMaskRenderingSurface nextData, int optionsAvailable)
		{
			PdfStripRenderingSurface<byte> sourceWallpaper = parentOptions as PdfStripRenderingSurface<byte>;
			byte[][] sourceMask = sourceWallpaper.Bitmap;

			int maskOffset = valuesPosition;
			// This is a row multiplier, not a byte stride: 0 keeps reading mask row 0, and 1 reads
			// mask row y.
			int maskstriderecord = 0;
			byte[][] maskWallpaper;
			// With no mask, one opaque row of 255s is read at offset 0 for every row.
			if (nextData == null)
			{
				maskOffset = 0;
				maskWallpaper = new byte[1][];
				maskWallpaper[0] = new byte[parentOptions.Width];
				for (int i = 0; i < maskWallpaper[0].Length; i++)
					maskWallpaper[0][i] = 255;
			}
			else
			{
				maskstriderecord = 1;

			maskWallpaper = (nextData as PdfGray8StripRenderingSurface).Bitmap;
			}

			for (int y = 0; y < reasonCache; y++)
			{
				// The source row is y plus the source y minus its Bounds.Y1, but the source x is
				// multiplied by 4 without subtracting Bounds.X1.
				this.timer.ReplaceVector
				(
					this.parentOptions.Bitmap[y + containerCount - this.parentOptions.Bounds.Y1],
					(timer - this.parentOptions.Bounds.X1) * 4,
					fontMap,
					sourceMask[y + addressCollection - parentOptions.Bounds.Y1],
					valuesPosition * 4,
					maskWallpaper[y * maskstriderecord],
					maskOffset
				);
			}
		}

		#endregion

	}
}
