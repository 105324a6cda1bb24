/*
 * Lists kinds of visual page content objects, with Path as value 0.
 */
namespace MivaFen.Content
{
	public enum PdfVisualObjectType
	{
		Path,
		Text,
		Image,
		FormXObject,
		Shading
	}
}
