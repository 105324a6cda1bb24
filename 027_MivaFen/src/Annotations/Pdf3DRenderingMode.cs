/*
 * Fifteen rendering modes valued 0 to 14 by order; Solid is 0 and so the default,
 * ShadedIllustration is 14.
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
ShadedIllustration,
}
}
