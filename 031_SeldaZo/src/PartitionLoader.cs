/*
 * Keeps a reusable singly linked chain of ActivityList nodes behind a sentinel head. HideAddin
 * appends after current, reusing the existing next node when there is one, PublishStub rewinds to
 * head for another pass, and NavigateServer drops the whole chain.
 */
using System.Windows;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
    internal class PartitionLoader
    {
        ActivityList head;

        ActivityList current;

        internal PartitionLoader()
        {
            NavigateServer();
        }

        internal ActivityList HideAddin(int x, int y, int width, int height)
        {
            var item = this.current.activeFont;

            // A reused node keeps its own next link, so the rest of the old chain stays available;
            // rootFilter and namesDisposed are cleared.
            if (item == null)
            {
                item = new ActivityList(x, y, width, height);
                this.current.activeFont = item;
            }
            else
            {
                item.firstFont = x;
                item.categoryMap = y;
                item.fontInstance = width;
                item.childNode = height;
                item.rootFilter = null;
                item.namesDisposed = null;
            }

            this.current = this.current.activeFont;

            return item;
        }

        internal void PublishStub()
        {
            this.current = this.head;
        }

        internal void NavigateServer()
        {
            // Sentinel at short.MaxValue with zero width and height.
            this.head = this.current = new ActivityList(short.MaxValue, short.MaxValue, 0, 0);
        }
    }
}
