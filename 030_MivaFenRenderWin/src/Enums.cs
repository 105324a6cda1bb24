/*
 * Declares two internal enums numbered from zero; the second keeps the first's three member names
 * and adds a fourth.
 */
namespace MivaFen.Render.Win
{
    internal enum PageCollection
    {
        previousWindow = 0,
        childManager = 1,
        firstId = 2
    }

    internal enum WindowStream
    {
        previousWindow = 0,
        childManager = 1,
        firstId = 2,
        categoryToken = 3
    }
}
