/*
 * Paint targets as int values; Fill and Stroke share values 1 and 2 with PaintOperationKind.
 */
namespace SeldaZo
{
	internal enum PaintTargetKind : int
	{
		None = 0,
		Fill = 1,
		Stroke = 2,
	};
}
