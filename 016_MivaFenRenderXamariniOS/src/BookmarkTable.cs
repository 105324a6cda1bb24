/*
 * Keeps a reusable chain of DirectoryManager nodes, linked through handlerHandle, behind a head
 * node built as (short.MaxValue, short.MaxValue, 0, 0). SaveMenu rewinds to the head so that later
 * EnableDialog calls refill old nodes instead of allocating new ones. RemoveProject drops the
 * whole chain.
 */
namespace MivaFen.Render.Xamarin.iOS;

internal class BookmarkTable
{
    private DirectoryManager first;
    private DirectoryManager current;

    internal BookmarkTable()
    {
        RemoveProject();
    }

    internal DirectoryManager EnableDialog(int x1, int y1, int x2, int y2)
    {
        // An existing next node is refilled and its currentCaption and queryHeader are cleared, so
        // nothing from an earlier pass survives.
        DirectoryManager l_Node = this.current.handlerHandle;

        if (l_Node == null)
        {
            l_Node = new DirectoryManager(x1, y1, x2, y2);
            this.current.handlerHandle = l_Node;
        }
        else
        {
            l_Node.versionAvailable = x1;
            l_Node.previousCancel = y1;
            l_Node.valuesID = x2;
            l_Node.addressAvailable = y2;
            l_Node.currentCaption = null;
            l_Node.queryHeader = null;
        }

        this.current = this.current.handlerHandle;

        return l_Node;
    }

    internal void SaveMenu()
    {
        current = first;
    }

    internal void RemoveProject()
    {
        first = current = new DirectoryManager(short.MaxValue, short.MaxValue, 0, 0);
    }
}
