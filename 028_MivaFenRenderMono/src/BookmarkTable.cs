/*
 * One span record: destination column, byte count and source offset.
 */
namespace MivaFen.Render.Mono
{
    internal class BookmarkTable
    {
        internal int fontMap;

        internal int namesMap;

        internal int pathPosition;
    }
}
