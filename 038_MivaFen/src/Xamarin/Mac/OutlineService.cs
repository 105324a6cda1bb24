/*
 * Keeps a stack of BookmarkQueue entries whose depth is capped by the scope's CheckDatabase.
 * ExtractWindow and JoinPlugin only build entries and never push them; ExtractWindow always sets
 * ChangeNode to false. PrintDockingPane pushes. ChangeNode pops and PrintServer peeks, and both
 * return null on an empty stack.
 */
namespace MivaFen.Xamarin.Mac
{
    internal class OutlineService
    {
        private System.Collections.Generic.Stack<BookmarkQueue> entries;
        internal OutlineService()
        {
            entries = new System.Collections.Generic.Stack<BookmarkQueue>();
        }
        internal int DetachQueue
        {
            get { return entries.Count; }
        }
        internal BookmarkQueue ExtractWindow(int index, DirectoryLoader loader)
        {
            return new BookmarkQueue()
            {
                JoinPlugin = index,
                PrintDockingPane = loader,
                ChangeNode = false
            };
        }
        internal BookmarkQueue JoinPlugin(int index, DirectoryLoader loader, bool flag)
        {
            return new BookmarkQueue()
            {
                JoinPlugin = index,
                PrintDockingPane = loader,
                ChangeNode = flag
            };
        }
        internal void PrintDockingPane(DeploymentScope scope, BookmarkQueue entry)
        {
            // The push is silently dropped once the stack holds CheckDatabase + 2 entries, so with
            // CheckDatabase 0 at most two entries are kept.
            if (entries.Count < scope.CheckDatabase + 2)
            {
                entries.Push(entry);
            }
        }
        internal BookmarkQueue ChangeNode()
        {
            BookmarkQueue result = null;
            if (entries.Count > 0)
            {
                result = entries.Pop();
            }
            return result;
        }
        internal BookmarkQueue PrintServer()
        {
            BookmarkQueue result = null;
            if (entries.Count > 0)
            {
                result = entries.Peek();
            }
            return result;
        }
    }
}
