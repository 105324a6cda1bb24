/*
 * Base span renderer whose virtual members do nothing, return null or return their input
 * unchanged. Subclasses override them to write scanline spans, solid rows and masked blocks.
 */
namespace MivaFen.Render.Xamarin.Android {
	using MivaFen.Rendering.RenderingSurfaces;

	internal class IconInvoker {
		/// <summary>
		/// Blender used by the subclasses; assign it before rendering.
		/// </summary>
		internal StoreSettings propStoreHeader;

		public IconInvoker() {
		}

		internal virtual void GenerateResource(ProjectDictionary scanline) {
		}

		internal virtual void TogglePane(int x,int y,int length,int[] colors,int colorOffset,byte[] covers,int coverOffset) {
		}

		internal virtual void OpenTextFile(PdfRenderingSurface source,int sourceX,int sourceY,int width,int height,int destinationX,int destinationY,IMaskRenderingSurface mask,int maskOffset) {
		}

		internal virtual IMaskRenderingSurface DisconnectBookmark() {
			return null;
		}

		internal virtual int HidePackage(int value) {
			return value;
		}
	}
}
