namespace Mivoza.Graphics.Uwp.Skia
{
	internal
	#if MIVOZA_INTERNALS_VISIBLE
	public
	#endif
	class
	MeshVertex
	{
		internal double x, y, r, g, b;
	}
}
