/*
 * Base renderer whose virtual methods do nothing; ExtractTreeNode returns null and
 * ClearDockingPane returns its argument unchanged. Subclasses override them and use the childPath
 * helper for pixel work.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	internal class NodeProvider
	{
		internal TreeNodeSerializer childPath;
		internal virtual void TestPage(MenuService scanline)
		{
		}
		internal virtual void JoinMenu(int x, int y, int length, int[] colors, int colorOffset, byte[] covers, int coverOffset)
		{
		}
		internal virtual void AddMemory(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface source, int sourceX, int sourceY, int length, int rows, int targetX, int targetY, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int maskIndex)
		{
		}
		internal virtual MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface ExtractTreeNode()
		{
			return null;
		}
		internal virtual int ClearDockingPane(int value)
		{
			return value;
		}
	}
}
