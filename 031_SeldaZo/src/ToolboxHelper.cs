/*
 * Groups five public double fields with no behavior of its own.
 */
namespace SeldaZo
{
    internal class ToolboxHelper
    {
        internal double nextPath;

        internal double userDataHeader;

        internal double variableHandle;

        internal double categoryAvailable;

        internal double currentPropStore;
    }
}
