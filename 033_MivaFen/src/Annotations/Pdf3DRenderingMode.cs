/*
 * Lists fifteen 3D rendering modes numbered in declaration order, from Solid at 0 to
 * ShadedIllustration at 14.
 */
namespace MivaFen.Annotations
{
	public enum Pdf3DRenderingMode
	{
		Solid,
		SolidWireframe,
		Transparent,
		TransparentWireframe,
		BoundingBox,
		TransparentBoundingBox,
		TransparentBoundingBoxOutline,
		Wireframe,
		ShadedWireframe,
		HiddenWireframe,
		Vertices,
		ShadedVertices,
		Illustration,
		SolidOutline,
		ShadedIllustration
	}
}
