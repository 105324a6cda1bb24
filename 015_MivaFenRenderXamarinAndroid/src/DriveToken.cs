/*
 * Binds a mask surface to a rectangle and forwards pixel-index and row lookups to that surface,
 * passing the rectangle's origin and width.
 */
namespace MivaFen.Render.Xamarin.Android {
	using MivaFen.Rendering.RenderingSurfaces;

	internal class DriveToken {
		private int maskX;
		private int maskY;
		private int maskWidth;
		private int maskHeight;
		internal IMaskRenderingSurface queryInitialized;
		/// <summary>
		/// This leaves the surface null, so TogglePane must supply one before OpenPath or
		/// GenerateResource is used.
		/// </summary>
		internal DriveToken() {
			maskX = 0;
			maskY = 0;
			maskWidth = 0;
			maskHeight = 0;
			queryInitialized = null;
		}

		internal DriveToken(IMaskRenderingSurface mask,int x,int y,int width,int height) {
			TogglePane(mask,x,y,width,height);
		}

		internal int OpenPath(int x,int y) {
			return queryInitialized.GetIndexForPixel(x,y,maskX,maskY,maskWidth);
		}

		internal byte[] GenerateResource(int y) {
			return queryInitialized.GetMaskLine(y,maskY);
		}

		/// <summary>
		/// Every field is replaced, so one token can be rebound between draws.
		/// </summary>
		internal void TogglePane(IMaskRenderingSurface mask,int x,int y,int width,int height) {
			queryInitialized = mask;
			maskX = x;
			maskY = y;
			maskWidth = width;
			maskHeight = height;
		}
	}
}
