/*
 * Orthographic is 0 and Perspective is 1, so the default value is Orthographic.
 */
namespace MivaFen.Annotations
{
public enum Pdf3DProjectionType
{
Orthographic,
Perspective,
}
}
