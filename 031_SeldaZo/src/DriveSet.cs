/*
 * Pairs a mask surface with an offset and a size, so callers can look up a pixel's index and a row
 * of mask bytes.
 */
using MivaFen.Rendering.RenderingSurfaces;
namespace SeldaZo {
	class DriveSet {
		int offsetX;
		int offsetY;
		int width;
		int height;
		internal IMaskRenderingSurface activeValues;
		internal DriveSet() {
			offsetX = 0;
			offsetY = 0;
			width = 0;
			height = 0;
			activeValues = null;
		}
		internal DriveSet(IMaskRenderingSurface mask, int x, int y, int width, int height) {
			DetachTeltanex(mask, x, y, width, height);
		}
		/// <summary>
		/// Requires a mask set by the five-argument constructor or by DetachTeltanex; the default
		/// constructor leaves it null.
		/// </summary>
		internal int EnableFile(int x, int y) {
			return activeValues.GetIndexForPixel(x, y, offsetX, offsetY,
				width);
		}
		internal byte[] ListVector(int y) {
			return activeValues.GetMaskLine(y, offsetY);
		}
		internal void DetachTeltanex(IMaskRenderingSurface mask, int x, int y, int width, int height) {
			activeValues = mask;
			offsetX = x;
			offsetY = y;
			this.width = width;
			this.height = height;
		}
	}
}
