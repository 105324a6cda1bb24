/*
 * Holds a string, an EditorDesigner and a blend mode that starts as Normal; the copying
 * constructor takes the blend mode and builds a fresh EditorDesigner from the source's.
 */
using MivaFen.Graphics;

namespace MivaFen.Render.Uwp
{
    internal class BookmarkTable
    {
        internal string parentLine;
        internal EditorDesigner childLock;
        internal PdfBlendMode currentUrl;

        internal BookmarkTable()
        {
            currentUrl = PdfBlendMode.Normal;
        }

        internal BookmarkTable(BookmarkTable transformTable)
        {
            childLock = new EditorDesigner(transformTable.childLock);
            currentUrl = transformTable.currentUrl;
        }
    }
}
