namespace MivaFen.Inspector
{
	/// <summary>
	/// A vertex of a shading mesh: its position (X, Y) and its three colour components, which
	/// MeshShadingReader reads in place and ShadingRasterizer interpolates along the triangle edges.
	/// </summary>
	internal class ShadingVertex
	{
		internal double X;
		internal double Y;
		internal double Red;
		internal double Green;
		internal double Blue;
	}
}
