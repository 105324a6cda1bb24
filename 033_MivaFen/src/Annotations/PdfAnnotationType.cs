/*
 * Lists annotation kinds numbered in declaration order from Unknown at 0. The 3D kind is spelled
 * _3D because identifiers cannot start with a digit.
 */
namespace MivaFen.Annotations { 
	public enum PdfAnnotationType
	{
		Unknown,
		Text,
		FreeText,
		RubberStamp,
		FileAttachment,
		Square,
		CloudSquare,
		Circle,
		Line,
		Link,
		Ink,
		TextMarkup,
		Widget,
		_3D,
		Screen,
		RichMedia,
		Polyline,
		Polygon,
		CloudPolygon,
		Sound,
        Redaction,
        Popup
	}
}
