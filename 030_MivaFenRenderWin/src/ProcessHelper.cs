/*
 * Every member has an empty body: the void methods do nothing, and JoinImage returns 0 without
 * changing its ref arguments.
 */
namespace MivaFen.Render.Win
{
    internal class ProcessHelper
    {
        internal void FreeTreeNode()
        {
        }

        internal void CloseCondition(double start, double end, int count)
        {
        }

        private void JoinToolbox()
        {
        }

        private void NavigateView(int index)
        {
        }

        internal int JoinImage(ref double start, ref double end)
        {
            return 0;
        }
    }
}
