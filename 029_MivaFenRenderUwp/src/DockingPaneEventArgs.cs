/*
 * Every method body is empty; CloseSolution returns 0 and leaves both ref arguments as they were
 * passed.
 */
#nullable disable
namespace MivaFen.Render.Uwp
{
    internal class DockingPaneEventArgs
    {
        public DockingPaneEventArgs()
        {
        }

        internal void SelectNode()
        {
        }

        internal void ShowSymbol(double lockInstance, double firstCancel, int childSession)
        {
        }

        private void ToggleAction()
        {
        }

        private void JoinBookmark(int lockInstance)
        {
        }

        internal int CloseSolution(ref double lockInstance, ref double firstCancel)
        {
            return 0;
        }
    }
}
