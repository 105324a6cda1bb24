/*
 * Writes ARGB pixels and gray/alpha spans into a strip surface whose Bitmap is an array of byte
 * rows, and hands each row to managerCache.NavigateActivity. Every destination is the row at y
 * minus Bounds.Y1, at a column of x minus Bounds.X1. AddOutline first turns ints into gray/alpha
 * byte pairs in a reused scratch buffer. LoadRegistry and ReduceMemory pass existing byte data
 * through unchanged.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    internal class ActivatorLayout : FunctionManager{
		PdfGray8StripRenderingSurface dataSet;
		/// <summary>
		/// Scratch of gray/alpha pairs sized for 65536 pixels; an AddOutline call with more pixels
		/// runs past its end.
		/// </summary>
		byte[] keywordsList;
		const int lineList = 65536;
		internal ActivatorLayout(PdfGray8StripRenderingSurface dataSet) {
			this.dataSet = dataSet;
			keywordsList = new byte[lineList * 2];
		}
		internal override int JoinBuilder(int dataSet) {
			// Packs a pixel to (alpha << 8) | gray, where gray is the truncated mean of R, G and
			// B; 0x80FF0000 gives A=128 and gray 255/3=85, so the result is 0x8055.
			byte Alpha = (byte)((int)(((uint)(dataSet & unchecked((int)0xff000000))) >> 24));
			byte R = (byte)((int)((uint)(dataSet & 0x00ff0000) >> 16));
			byte G = (byte)((dataSet & 0x0000ff00) >> 8);
			byte B = (byte)((dataSet & 0x000000ff));
			byte Gray = (byte)((R + G + B) / 3);
			return (Alpha << 8) | Gray;
		}
		internal override void LoadRegistry(ViewOptions dataSet) {
			var keywordsList = dataSet.OrderComponent;
			int count = dataSet.CheckActivity();
			// Entries are read from fontCache index 1 through count inclusive.
			for (int i = 1; i <= count; i++) {
				var position = dataSet.fontCache[i];
				managerCache.NavigateActivity(
					this.dataSet.Bitmap[keywordsList - this.dataSet.Bounds.Y1],
					position.dataSet - this.dataSet.Bounds.X1,
					position.keywordsList,
					dataSet.idCache,
					dataSet.activeContainer,
					position.lineList);
			}
		}
		internal override void AddOutline(int dataSet, int keywordsList, int lineList, int[] valuesHandle, int previousQuery, byte[] managerCache, int outputDisposed) {
			byte r, g, b, a;
			for (int i = 0; i < lineList; i++) {
				a = (byte)((valuesHandle[previousQuery + i] >> 24) & 255);
				r = (byte)((valuesHandle[previousQuery + i] >> 16) & 255);
				g = (byte)((valuesHandle[previousQuery + i] >> 8) & 255);
				b = (byte)((valuesHandle[previousQuery + i]) & 255);
				this.keywordsList[2 * i] = (byte)((r + g + b) / 3);
				this.keywordsList[(2 * i) + 1] = a;
			}
			byte[][] tmpRasters = this.dataSet.Bitmap;
			this.managerCache.NavigateActivity(tmpRasters[keywordsList - this.dataSet.Bounds.Y1], dataSet - this.dataSet.Bounds.X1, lineList, this.keywordsList, 2 * previousQuery, managerCache, outputDisposed);
		}
		internal override void ReduceMemory(PdfRenderingSurface dataSet, int keywordsList, int lineList, int valuesHandle, int previousQuery, int managerCache, int outputDisposed, IMaskRenderingSurface rootSyncObject, int captionInitialized) {
			byte[][] layerTable = ((ResourceEditor)dataSet).Bitmap;
			int optionValue = keywordsList;
			int rowWidth = 0;
			byte[][] tmpRasters;
			// With no mask, a single row of 0xff bytes is used and rowWidth stays 0, so every pass
			// reads row 0 from offset 0; with a mask, rowWidth 1 moves each pass to mask row i.
			if (rootSyncObject == null) {
				captionInitialized = 0;
				optionValue = 0;
				tmpRasters = new byte[1][];
				tmpRasters[0] = new byte[dataSet.Width];
				for (int i = 0; i < tmpRasters[0].Length; i++) {
					tmpRasters[0][i] = 0xff;
				}
			} else {
				rowWidth = 1;
				tmpRasters = ((PdfGray8StripRenderingSurface)rootSyncObject).Bitmap;
			}
			byte[][] rasters = this.dataSet.Bitmap;
			for (int i = 0; i < previousQuery; i++){
				this.managerCache.NavigateActivity(rasters[i + outputDisposed - this.dataSet.Bounds.Y1], managerCache - this.dataSet.Bounds.X1, valuesHandle, layerTable[i  + lineList - dataSet.Bounds.Y1], 2 * keywordsList, tmpRasters[i * rowWidth], optionValue);
			}
		}
    }
}
