/*
 * Holds a clip mask surface and the rectangle it applies to, and forwards pixel-index and mask-row
 * lookups to that surface. StreamHelper reads clip coverage through it in DeleteFile.
 * AllocateContext, or the five-argument constructor, must set a mask before OrderAssistant or
 * PrintResource is called, because the default constructor leaves it null.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
	class PackageLayout
	{
		int jmpx;
		int jmpy;
		int jmpWidth;
		int jmpHeight;
		internal IMaskRenderingSurface managerDisposed;

		internal PackageLayout()
		{
			jmpx = 0;
			jmpy = 0;
			jmpWidth = 0;
			jmpHeight = 0;
			managerDisposed = null;
		}

		internal PackageLayout(IMaskRenderingSurface mask, int jmpx, int jmpy, int jmpWidth, int jmpHeight)
		{
			this.AllocateContext(mask, jmpx, jmpy, jmpWidth, jmpHeight);
		}

        internal int OrderAssistant(int x, int y)
        {
            return managerDisposed.GetIndexForPixel(x, y, jmpx, jmpy, jmpWidth);
        }

        internal byte[] PrintResource(int y)
        {
            return managerDisposed.GetMaskLine(y, jmpy);
        }

		internal void AllocateContext(IMaskRenderingSurface mask, int sx, int sy, int sw, int sh)
		{
			this.managerDisposed = mask;
			this.jmpx = sx;
			this.jmpy = sy;
			this.jmpWidth = sw;
			this.jmpHeight = sh;
		}
	}
}
