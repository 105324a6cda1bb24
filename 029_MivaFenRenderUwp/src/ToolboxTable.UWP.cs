/*
 * All methods have empty bodies: calls have no effect, and FormatCommand leaves x and y unchanged
 * and always returns 0.
 */
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Uwp
{
    internal class ToolboxTable
    {
        internal void RebuildCondition()
        {
        }

        internal void DeployCondition(double x, double y, int type)
        {
        }

        void AllocateControl()
        {
        }

        void OpenDatabase(int bubbleBlockSize)
        {
        }

        internal int FormatCommand(ref double x, ref double y)
        {
            return 0;
        }
    }
}
