/*
 * Writes gray/alpha data into a PdfByteRenderingSurface at two bytes per pixel, so every
 * destination offset is ((y - Bounds.Y1) * Width + (x - Bounds.X1)) * 2, passed to
 * managerCache.AttachFile. AddOutline turns ints into gray/alpha pairs in a scratch buffer read
 * from its start. LoadRegistry and ReduceMemory pass existing byte data through, and ReduceMemory
 * uses either a mask row or a row of 0xff.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    internal class MenuItemDesigner : FunctionManager {
		PdfByteRenderingSurface dataSet;
		byte[] mode;
		const int count = 16384;
		internal MenuItemDesigner(PdfByteRenderingSurface dataSet) {
			this.dataSet = dataSet;
            mode = new byte[count * 2];
		}
		internal override int JoinBuilder(int dataSet) {
			// The signed shift sign-extends when alpha is 128 or more, but in the default
			// unchecked context the byte cast keeps only the low eight bits, so Alpha still equals
			// bits 24–31.
			byte Alpha = (byte)(((dataSet & unchecked((int)0xff000000)) >> 24));
			byte R = (byte)((dataSet & 0x00ff0000) >> 16);
			byte G = (byte)((dataSet & 0x0000ff00) >> 8);
			byte B = (byte)((dataSet & 0x000000ff));
			byte Gray = (byte)((R + G + B) / 3);
			return (Alpha << 8) | Gray;
		}
		internal override void LoadRegistry(ViewOptions dataSet) {
			var requestID = dataSet.OrderComponent;
			int count = dataSet.CheckActivity();
			for (int i = 1; i <= count; i++) {
				var position = dataSet.fontCache[i];
				// Example: with Width 100, Y1 20 and X1 10, an entry at x 15 on row 22 gives (2 *
				// 100 + 5) * 2 = 410.
				managerCache.AttachFile(
					this.dataSet.Bitmap, 
					(((requestID - this.dataSet.Bounds.Y1) * this.dataSet.Width + (position.dataSet - this.dataSet.Bounds.X1)) * 2), 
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
			this.managerCache.AttachFile(this.dataSet.Bitmap, (((keywordsList - this.dataSet.Bounds.Y1) * this.dataSet.Width + (dataSet - this.dataSet.Bounds.X1)) * 2), lineList, this.mode, 0, managerCache, outputDisposed);
		}
		internal override void ReduceMemory(PdfRenderingSurface dataSet, int keywordsList, int lineList, int valuesHandle, int previousQuery, int managerCache, int outputDisposed, IMaskRenderingSurface rootSyncObject, int captionInitialized) {
			byte[] layerTable = ((PdfByteRenderingSurface)dataSet).Bitmap;
			int optionValue = keywordsList;
			int rowWidth = dataSet.Width;
			byte[] tmpRasters;
            // With no mask, rowWidth and optionValue are zeroed, so every row pass reads the
            // single 0xff row from index 0.
            if (rootSyncObject == null) {
				captionInitialized = 0;
				optionValue = 0;
                rowWidth = 0;
				tmpRasters = new byte[dataSet.Width];
				for (int i = 0; i < tmpRasters.Length; i++) {
					tmpRasters[i] = 0xff;
				}
			} else {
				tmpRasters = ((PdfGray8RenderingSurface)rootSyncObject).Bitmap;
            }
			for (int i = 0; i < previousQuery; i++){
				this.managerCache.AttachFile(this.dataSet.Bitmap, (((i + outputDisposed - this.dataSet.Bounds.Y1) * this.dataSet.Width + (managerCache - this.dataSet.Bounds.X1)) * 2), valuesHandle, layerTable, ((i + lineList - dataSet.Bounds.Y1) * dataSet.Width + keywordsList) * 2, tmpRasters, i * rowWidth + optionValue);
			}
		}
    }
}
