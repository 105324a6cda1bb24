/*
 * Wraps a mask surface together with an offset and a width, and forwards pixel-index and mask-line
 * lookups to it using those values.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class MenuType
	{
		private int offsetX;

		private int offsetY;

		private int width;

		private int height;

		internal IMaskRenderingSurface propStoreHeader;

		/// <summary>
		/// Leaves propStoreHeader null, so SortVector and AddIcon throw a NullReferenceException
		/// until InsertMenu supplies a mask.
		/// </summary>
		internal MenuType()
		{
			offsetX = 0;
			offsetY = 0;
			width = 0;
			height = 0;
			propStoreHeader = null;
		}

		internal MenuType(IMaskRenderingSurface mask, int offsetX, int offsetY, int width, int height)
		{
			InsertMenu(mask, offsetX, offsetY, width, height);
		}

		internal int SortVector(int x, int y)
		{
			return propStoreHeader.GetIndexForPixel(x, y, offsetX, offsetY, width);
		}

		internal byte[] AddIcon(int line)
		{
			return propStoreHeader.GetMaskLine(line, offsetY);
		}

		/// <summary>
		/// Replaces all stored values; the five-argument constructor also goes through here.
		/// </summary>
		internal void InsertMenu(IMaskRenderingSurface mask, int offsetX, int offsetY, int width, int height)
		{
			propStoreHeader = mask;
			this.offsetX = offsetX;
			this.offsetY = offsetY;
			this.width = width;
			this.height = height;
		}
	}
}
