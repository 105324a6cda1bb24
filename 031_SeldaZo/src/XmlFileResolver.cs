/*
 * Lists four shape kinds: line, rectangle, ellipse and polygon.
 */
using System.Windows;
using System.Windows.Ink;

namespace SeldaZo
{
	internal enum XmlFileResolver
	{
		Line,
		Rectangle,
		Ellipse,
		Polygon
	}
}
