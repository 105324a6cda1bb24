namespace SeldaZo
{
	/// <summary>
	/// Holds a mask rendering surface together with the offsets and
	/// sizes that are passed to it when pixels and lines are looked up.
	/// </summary>
	internal class BitmapSite
	{
		int bitmapOffset;
		int pitch;
		int maxIndex;
		int width;
		internal MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface surface;

		internal BitmapSite()
		{
			bitmapOffset = 0;
			pitch = 0;
			maxIndex = 0;
			width = 0;
			surface = null;
		}

		internal BitmapSite(MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface surface, int bitmapOffset, int pitch, int maxIndex, int width)
		{
			TestSelection(surface, bitmapOffset, pitch, maxIndex, width);
		}


		/// <summary>
		/// Looks up the index of the pixel at the given column and row. The offset, pitch and
		/// maximum index stored in this site go with it. The parameterless constructor leaves
		/// surface null, so TestSelection or the five-argument constructor must run before this is
		/// called.
		/// </summary>
		internal int UpdateComponent(int column, int row)
		{
			return surface.GetIndexForPixel(column, row, this.bitmapOffset, this.pitch, maxIndex);
		}

		internal byte[] IncreaseIcon(int row)
		{
			return surface.GetMaskLine(row, pitch);
		}

		/// <summary>
		/// Replaces all five values at once, so one site can be pointed at another surface and
		/// reused.
		/// </summary>
		internal void TestSelection(MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface surface, int bitmapOffset, int pitch, int maxIndex, int width)
		{
			this.surface = surface;
			this.bitmapOffset = bitmapOffset;
			this.pitch = pitch;
			this.maxIndex = maxIndex;
			this.width = width;
		}
	}
}
