/*
 * Names whether a path is filled, stroked, both (3 = 1 + 2), or neither.
 */
namespace MivaFen.Render.Uwp;

internal enum PathOperation
{
    None = 0,
    Fill = 1,
    Stroke = 2,
    FillAndStroke = 3
}
