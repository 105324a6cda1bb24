/*
 * Builds a singly linked chain of typed points and reuses its nodes across passes: a head node at
 * (0, 0, 0) is created once, each ResolvePage overwrites or appends the node after the current one
 * and moves to it, and ViewConnection rewinds to the head so that the next pass overwrites the
 * same nodes.
 */
namespace MivaFen.Render.Xamarin.Android
{
    internal class MemoryDictionary
    {
        private PageDesigner headPage;
        private PageDesigner currentPage;

        internal MemoryDictionary()
        {
            IncreaseControl();
        }

        internal PageDesigner ResolvePage(double x, double y, int type)
        {
            PageDesigner res = currentPage.generatorCount;
            if (res == null)
            {
                res = new PageDesigner(x, y, type);
                currentPage.generatorCount = res;
            }
            else
            {
                res.x = x;
                res.y = y;
                res.type = type;
            }
            currentPage = currentPage.generatorCount;
            return res;
        }

        internal void ViewConnection()
        {
            currentPage = headPage;
        }

        /// <summary>
        /// Starts a fresh chain; earlier nodes are no longer reachable from the head.
        /// </summary>
        internal void IncreaseControl()
        {
            headPage = currentPage = new PageDesigner(0, 0, 0);
        }
    }

    internal class PageDesigner: DatabaseProvider
    {
        internal int type;

        internal PageDesigner generatorCount;

        internal PageDesigner(double x, double y, int type)
            : base(x, y)
        {
            this.type = type;
        }
    }
}
