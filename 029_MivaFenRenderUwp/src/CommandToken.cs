/*
 * Sets nameMap to 1 and maps each value to its complement, so 0.25 becomes 0.75.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Uwp
{
    internal class CommandToken : EmulatorScope
    {
        internal CommandToken() : base()
        {
            nameMap = 1.0F;
        }

        internal override double DisconnectActivity(double value)
        {
            return 1.0F - value;
        }
    }
}
