/*
 * Writes gray-plus-alpha pixels, 2 bytes each, into a TemplateManager whose Bitmap is indexed as
 * an array of byte rows, using timer.ExitAssembly. NavigateControl and CheckSymbol reduce packed
 * int pixels to an average gray and an alpha. CheckSymbol does this in bulk through a reused
 * scratch buffer. ShowActivator copies the listed spans of one row. SelectClient copies rows from
 * another TemplateManager under an optional strip mask.
 */
using System.Runtime.ExceptionServices;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Render.Mono;

namespace MivaFen.Render.Mono
{
	internal class SelectionDesigner : ContextProvider
	{

		#region [.fields.]

	TemplateManager parentOptions;
	byte[] valuesPosition;

		/// <summary>
		/// 65536 two-byte pixels fill the 131072-byte scratch buffer.
		/// </summary>
		private const int addressCollection = 65536;

		#endregion

		#region [.ctor().]

		internal SelectionDesigner(TemplateManager parentOptions)
		{
			this.parentOptions = parentOptions;

			this.valuesPosition = new byte[131072];
		}

		#endregion

		#region [.internal methods.]

		internal override int NavigateControl(int parentOptions)
		{
			// The result has alpha in bits 8-15 and the truncated mean of red, green and blue in
			// bits 0-7; 0x80FF4020 yields 117, so 0x8075.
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
			int n = parentOptions.FindStub();
			int i = 1;
			SolutionDictionary tuple;
			// The row array is read once before the loop; every span goes into row RemoveSymbol-Y1
			// at byte offset (x-X1)*2, for entries 1 through FindStub().
			byte[][] bitmap = this.parentOptions.Bitmap;
			for (; i <= n; i++)
			{
				tuple = parentOptions.logAvailable[i];
				timer.ExitAssembly(bitmap[node - this.parentOptions.Bounds.Y1], ((tuple.parentOptions - this.parentOptions.Bounds.X1) * 2), tuple.valuesPosition, parentOptions.wrapperHeader, parentOptions.currentFilter, tuple.addressCollection);
			}
		}

		internal override void CheckSymbol(int parentOptions, int valuesPosition, int addressCollection, int[] fontMap, int reasonCache, byte[] timer, int containerCount)
		{
			byte alpha, red, green, blue;
			byte[][] bitmap;
			// Gray is written before alpha in each pair; a count above 65536 runs past the buffer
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

			bitmap = this.parentOptions.Bitmap;
			this.timer.ExitAssembly(bitmap[valuesPosition - this.parentOptions.Bounds.Y1], ((parentOptions - this.parentOptions.Bounds.X1) * 2), addressCollection, this.valuesPosition, 0, timer, containerCount);
		}

		internal override void SelectClient
			(PdfRenderingSurface parentOptions, int valuesPosition, int addressCollection, int fontMap, int reasonCache,
			int timer, int containerCount, IMaskRenderingSurface nextData, int optionsAvailable)
		{
			// The source must be a TemplateManager; otherwise the cast yields null and reading
			// Bitmap throws.
			TemplateManager sourceWallpaper = parentOptions as TemplateManager;
			byte[][] sourceMask = sourceWallpaper.Bitmap;

			int maskOffset = valuesPosition;
			// The mask row index is y times this value: 0 reuses the single opaque row, and 1
			// follows the loop row.
			int maskstriderecord = 0;
			byte[][] maskWallpaper, bitmap;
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

			bitmap = this.parentOptions.Bitmap;
			for (int y = 0; y < reasonCache; y++)
			{
				// The source row is y plus the source y minus its Bounds.Y1, while the source x is
				// doubled without subtracting Bounds.X1.
				this.timer.ExitAssembly
				(
					bitmap[y + containerCount - this.parentOptions.Bounds.Y1],
					(timer - this.parentOptions.Bounds.X1) * 2,
					fontMap,
					sourceMask[y + addressCollection - parentOptions.Bounds.Y1],
					valuesPosition * 2,
					maskWallpaper[y * maskstriderecord],
					maskOffset
				);
			}
		}

		#endregion

	}
}
