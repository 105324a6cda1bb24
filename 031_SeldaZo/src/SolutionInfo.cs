/*
 * Base whose virtual members do nothing by default; DeployTreeNode leaves x and y untouched and
 * returns 0.
 */
namespace SeldaZo
{
    internal class SolutionInfo
    {
        internal virtual void SortTextFile(double x, double y, int command)
        {}

        internal virtual void TestPackage(int command)
        {}

        internal virtual int DeployTreeNode(ref double x, ref double y)
        {
            return 0;
        }

        internal virtual void CloneNetwork()
        {}
    }
}
