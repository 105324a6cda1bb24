/*
 * Base class whose virtual hooks all do nothing; FormatSelection returns 0 and leaves x and y
 * unchanged unless overridden.
 */
namespace SeldaZo
{
    using MivaFen.Rendering.Core;

    internal class PaneQueue
    {
        public PaneQueue()
        {
        }

        internal virtual void EditDeployment(double x, double y, int command)
        {
        }

        internal virtual void CloneAssistant(int index)
        {
        }

        internal virtual int FormatSelection(ref double x, ref double y)
        {
            return 0;
        }

        internal virtual void RebuildQueue()
        {
        }
    }
}
