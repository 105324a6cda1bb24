/*
 * Enumerates the three path paint operations, with explicit values zero through two.
 */
namespace MivaFen.Render.Mono
{
    internal enum PathPaintOperation
    {
        Fill = 0,
        Stroke = 1,
        Clip = 2,
    }
}
