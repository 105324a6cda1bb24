/*
 * Holds a mask surface together with a box and passes pixel-index and mask-row lookups to it,
 * adding the box offsets each lookup needs. The parameterless constructor leaves the surface null,
 * so InsertAssembly must be called before either lookup.
 */
namespace MivaFen.Render.Uwp
{
	using MivaFen.Rendering.RenderingSurfaces;

    internal class ResourceOptions
    {
		internal ResourceOptions()
        {
			minx = 0;
			miny = 0;
			maxx = 0;
			maxy = 0;
			containerID = null;
        }

        internal ResourceOptions(IMaskRenderingSurface bmp, 
																int minx, int miny, 
																int maxx, int maxy)
        {
			InsertAssembly(bmp, minx, miny, maxx, maxy);
        }

		/// <summary>
		/// The index is found on the surface from (x,y), the box origin and maxx.
		/// </summary>
		internal int ExtractAssembly(int x, int y)
        {
			return containerID.GetIndexForPixel(x, y, minx, miny, maxx);
        }

		internal byte[] AllocateTreeNode(int y)
        {
			return containerID.GetMaskLine(y, miny);
        }

        internal void InsertAssembly(IMaskRenderingSurface bmp, 
			int minx, int miny, 
			int maxx, int maxy)
        {
			this.containerID = bmp;
			this.minx = minx;
			this.miny = miny;
			this.maxx = maxx;
			this.maxy = maxy;
        }

		int minx, miny;
		int maxx, maxy;
        internal IMaskRenderingSurface containerID;
    }
}
