/*
 * Holds two ProjectEventArgs values given at construction and never reassigned; SortAddin returns
 * the first and CopyAddin returns the second, unchanged.
 */
namespace MivaFen.Wpf
{
    internal sealed class DeploymentDesigner
    {
        ProjectEventArgs first;
        ProjectEventArgs second;

        internal DeploymentDesigner(ProjectEventArgs first, ProjectEventArgs second)
        {
            this.first = first;
            this.second = second;
        }

        internal ProjectEventArgs SortAddin()
        {
            return first;
        }

        internal ProjectEventArgs CopyAddin()
        {
            return second;
        }
    }
}
