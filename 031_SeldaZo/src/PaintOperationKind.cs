/*
 * Paint operations as int values; FillAndStroke is 3, the bitwise OR of Fill (1) and Stroke (2).
 */
namespace SeldaZo
{
	internal enum PaintOperationKind : int
	{
		None = 0,
		Fill = 1,
		Stroke = 2,
		FillAndStroke = 3,
	};
}
