/*
 * Holds two public unsigned values, both zero at construction, with no behavior of its own.
 */
using System.Windows.Forms;
namespace MivaFen.Inspector
{
    internal class CommandHelperAspectDesigner
    {
        public uint firstContainer = 0;
        public uint activeAddress = 0;

        public CommandHelperAspectDesigner()
        {
        }
    }
}
