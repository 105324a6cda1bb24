/*
 * Does the same gray/alpha writing as the strip version, but into a PdfByteRenderingSurface whose
 * Bitmap is one flat byte array. Every destination is therefore a single index, (y - Bounds.Y1) *
 * Width + (x - Bounds.X1). LoadRegistry forwards existing spans, and AddOutline converts ints
 * through a 16384-pixel scratch first. ReduceMemory copies rows from another byte surface, and all
 * three go through managerCache.NavigateActivity.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    internal class BuilderTree : FunctionManager {
		PdfByteRenderingSurface dataSet;
		/// <summary>
		/// Gray/alpha pairs for up to 16384 pixels, refilled on every AddOutline call.
		/// </summary>
		byte[] mode;
		const int count = 16384;
		internal BuilderTree(PdfByteRenderingSurface dataSet) {
			this.dataSet = dataSet;
            mode = new byte[count * 2];
		}
		internal override int JoinBuilder(int dataSet) {
			byte Alpha = (byte)((int)(((uint)(dataSet & unchecked((int)0xff000000))) >> 24));
			byte R = (byte)((int)((uint)(dataSet & 0x00ff0000) >> 16));
			byte G = (byte)((dataSet & 0x0000ff00) >> 8);
			byte B = (byte)((dataSet & 0x000000ff));
			byte Gray = (byte)((R + G + B) / 3);
			return (Alpha << 8) | Gray;
		}
		internal override void LoadRegistry(ViewOptions dataSet) {
			var Y = dataSet.OrderComponent;
			int count = dataSet.CheckActivity();
			for (int i = 1; i <= count; i++) {
				var position = dataSet.fontCache[i];
				// Destination index example: with Width 100, X1=10 and Y1=20, an entry at x=15 on
				// row 22 gives 2 * 100 + 5 = 205.
				managerCache.NavigateActivity(
					this.dataSet.Bitmap, 
					(Y - this.dataSet.Bounds.Y1) * this.dataSet.Width + (position.dataSet - this.dataSet.Bounds.X1), 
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
				this.mode[2 * i] = (byte)((r + g + b) / 3);
				this.mode[(2 * i) + 1] = a;
			}

			// The scratch is read from its start; the destination offset stays a pixel index.
			this.managerCache.NavigateActivity(this.dataSet.Bitmap, (keywordsList - this.dataSet.Bounds.Y1) * this.dataSet.Width + (dataSet - this.dataSet.Bounds.X1), lineList, this.mode, 0, managerCache, outputDisposed);
		}
		internal override void ReduceMemory(PdfRenderingSurface dataSet, int keywordsList, int lineList, int valuesHandle, int previousQuery, int managerCache, int outputDisposed, IMaskRenderingSurface rootSyncObject, int captionInitialized) {
			byte[] layerTable = ((PdfByteRenderingSurface)dataSet).Bitmap;
			int optionValue = keywordsList;
			// rowWidth steps the flat mask by one row per loop pass; without a mask it drops to 0,
			// so each pass reads the same 0xff row from index 0.
			int rowWidth = dataSet.Width;
			byte[] tmpRasters;
			if (rootSyncObject == null) {
				captionInitialized = 0;
				optionValue = 0;
                rowWidth = 0;
                tmpRasters = new byte[dataSet.Width];
				for (int i = 0; i < dataSet.Width; i++) {
					tmpRasters[i] = 0xff;
				}
			} else {
				tmpRasters = ((PdfGray8RenderingSurface)rootSyncObject).Bitmap;
            }
			for (int i = 0; i < previousQuery; i++){
				// The source offset is doubled as a byte offset into two-byte pixels, while the
				// destination index stays in pixels.
				this.managerCache.NavigateActivity(this.dataSet.Bitmap, (i + outputDisposed - this.dataSet.Bounds.Y1) * this.dataSet.Width + (managerCache - this.dataSet.Bounds.X1), valuesHandle, layerTable, ((i + lineList - dataSet.Bounds.Y1) * dataSet.Width + (keywordsList - dataSet.Bounds.X1)) * 2, tmpRasters, i * rowWidth + optionValue);
			}
		}
    }
}
