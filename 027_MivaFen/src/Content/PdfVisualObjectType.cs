/*
 * Five visual object kinds, Path at 0 through Shading at 4.
 */
namespace MivaFen.Content
{
public enum PdfVisualObjectType
{
Path,
Text,
Image,
FormXObject,
Shading,
}
}
