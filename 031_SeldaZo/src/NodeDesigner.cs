/*
 * Collects one row of coverage bytes and groups adjacent cells into spans. GenerateView sizes the
 * buffers and picks either the mask surface or handlerMap as the target. DisconnectAspect starts a
 * row, and ListPath and InsertMenuItem add cells or runs. ConnectFile can then scale the covers by
 * a clip mask, and renderers read lastSession, handlerMap and rootOptions.
 */
using MivaFen.Rendering.RenderingSurfaces;
namespace SeldaZo {
	class NodeDesigner {
		int minX;
		int capacity;
		int lastX;
		int currentY;
		int spanCount;
		int coverOffset;
		IMaskRenderingSurface maskSurface;
		internal bool managerEnabled;
		internal DriveSet filterLength;
		internal byte[] handlerMap;
		/// <summary>
		/// Slots 1 through spanCount are in use; slot 0 is never written.
		/// </summary>
		internal ControlSerializer[] lastSession;
		internal int rootOptions;
		internal NodeDesigner() {
			minX = 0;
			capacity = 0;
			// Sits far from any x, so the first cell never looks adjacent, while lastX + 1 still
			// cannot overflow.
			lastX = int.MaxValue - 15;
			handlerMap = null;
			lastSession = null;
			spanCount = 0;
			coverOffset = 0;
		}
		internal void GenerateView(int minX, int maxX, IMaskRenderingSurface mask) {
			maskSurface = mask;
			coverOffset = 0;
			// One slot per x plus the unused slot 0. For example, minX 10 and maxX 19 give 10
			// cells and 11 slots.
			int Size = maxX - minX + 2;
			if(Size > capacity) {
				// With a mask, covers go to the mask surface, so no handlerMap is kept. A later
				// call without a mask reallocates it.
				handlerMap = (mask != null) ? null : new byte[Size];
				ControlSerializer[] spans = new ControlSerializer[Size];
				if(lastSession == null)
					lastSession = spans;
				else {
					System.Array.Copy(lastSession, spans, lastSession.Length);
					lastSession = spans;
				}
				for(int index = capacity; index < Size; index++)
					lastSession[index] = new ControlSerializer();
				capacity = Size;
			} else if(mask == null && (handlerMap == null || handlerMap.Length < Size))
				handlerMap = new byte[Size];
			lastX = int.MaxValue - 15;
			this.minX = minX;
			spanCount = 0;
		}
		internal void ListPath(int x, int cover) {
			if(managerEnabled)
				cover = 255;
			x -= minX;
			if(maskSurface != null) {
				int maskIndex = maskSurface.GetIndexForPixel(x, currentY, maskSurface.MaskBounds.X1 - minX,
					maskSurface.MaskBounds.Y1, maskSurface.MaskBounds.Width);
				maskSurface.GetMaskLine(x, currentY)[maskIndex] = (byte)cover;
			} else
				handlerMap[coverOffset + x] = (byte)cover;
			// A cell right after the last one extends the current span. Otherwise a new span
			// records its absolute start and its offset into handlerMap.
			if(x == lastX + 1)
				lastSession[spanCount].dataInitialized++;
			else {
				spanCount++;
				lastSession[spanCount].queryToken = x + minX;
				lastSession[spanCount].dataInitialized = 1;
				lastSession[spanCount].currentNames = x;
			}
			lastX = x;
		}
		internal void InsertMenuItem(int x, int length, int cover) {
			if(managerEnabled)
				cover = 255;
			x -= minX;
			if(maskSurface != null) {
				int maskIndex = maskSurface.GetIndexForPixel(x, currentY, maskSurface.MaskBounds.X1 - minX,
					maskSurface.MaskBounds.Y1, maskSurface.MaskBounds.Width);
				MenuItemDesigner.EnableTextFile(maskSurface.GetMaskLine(x, currentY), maskIndex, (byte)cover,
					length);
			} else
				MenuItemDesigner.EnableTextFile(handlerMap, coverOffset + x, (byte)cover, length);
			if(x == lastX + 1)
				lastSession[spanCount].dataInitialized += length;
			else {
				spanCount++;
				lastSession[spanCount].queryToken = x + minX;
				lastSession[spanCount].dataInitialized = length;
				lastSession[spanCount].currentNames = x;
			}
			// A run at 5 of length 3 sets lastX to 7, so a cell at 8 extends it into one span of
			// 4.
			lastX = x + length - 1;
		}
		internal void ConnectFile(int y) {
			currentY = y;
			// Call this after the row's cells are in. Each cover is scaled as (255 + a * b) >> 8,
			// so 255 with 255 stays 255, 128 with 255 gives 128, and 0 stays 0.
			if(filterLength != null) {
				int dataSize;
				byte[] data;
				if(maskSurface != null) {
					int maskIndex;
					byte[] mask;
					for(int spanIndex = 1; spanIndex <= EditAssistant(); spanIndex++) {
						maskIndex = maskSurface.GetIndexForPixel(lastSession[spanIndex].queryToken, y, maskSurface.MaskBounds.X1,
							maskSurface.MaskBounds.Y1, maskSurface.MaskBounds.Width);
						mask = maskSurface.GetMaskLine(lastSession[spanIndex].queryToken, y);
						dataSize = filterLength.EnableFile(lastSession[spanIndex].queryToken, y);
						data = filterLength.ListVector(y);
						for(int index = 0; index < lastSession[spanIndex].dataInitialized; index++)
							mask[maskIndex + index] = (byte)((255 + mask[maskIndex + index] * data[dataSize + index]) >> 8);
					}
				} else {
					for(int spanIndex = 1; spanIndex <= EditAssistant(); spanIndex++) {
						dataSize = filterLength.EnableFile(lastSession[spanIndex].queryToken, y);
						data = filterLength.ListVector(y);
						for(int index = 0; index < lastSession[spanIndex].dataInitialized; index++)
							handlerMap[coverOffset + lastSession[spanIndex].currentNames + index] = (byte)((255 +
								handlerMap[coverOffset + lastSession[spanIndex].currentNames + index] * data[dataSize + index]) >> 8);
					}
				}
			}
		}
		internal void DisconnectAspect(int y) {
			lastX = int.MaxValue - 15;
			spanCount = 0;
			currentY = y;
		}
		internal int AttachQueue {
			get {
				return currentY;
			}
		}
		internal int EditAssistant() {
			return spanCount;
		}
	}
}
