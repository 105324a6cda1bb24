/*
 * Explicit values 0 to 21 with none skipped; Unknown is 0, and _3D starts with an underscore
 * because C# names cannot start with a digit.
 */
namespace MivaFen.Annotations
{
public enum PdfAnnotationType
{
Unknown = 0,
Text = 1,
FreeText = 2,
RubberStamp = 3,
FileAttachment = 4,
Square = 5,
CloudSquare = 6,
Circle = 7,
Line = 8,
Link = 9,
Ink = 10,
TextMarkup = 11,
Widget = 12,
_3D = 13,
Screen = 14,
RichMedia = 15,
Polyline = 16,
Polygon = 17,
CloudPolygon = 18,
Sound = 19,
Redaction = 20,
Popup = 21,
}
}
