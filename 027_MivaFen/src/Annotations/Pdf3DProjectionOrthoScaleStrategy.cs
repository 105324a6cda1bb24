/*
 * Five ortho scale strategies, valued 0 to 4 in declaration order, Width through Absolute.
 */
namespace MivaFen.Annotations
{
public enum Pdf3DProjectionOrthoScaleStrategy
{
Width,
Height,
Min,
Max,
Absolute,
}
}
