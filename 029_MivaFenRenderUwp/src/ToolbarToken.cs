/*
 * Its ShowSymbol weight falls linearly from 1 at 0 to 0 at 1, for example 0.75 at 0.25; the
 * constructor sets lockInstance to 1.0.
 */
#nullable disable
namespace MivaFen.Render.Uwp
{
    internal class ToolbarToken : VectorToken
    {
        internal ToolbarToken()
        {
            lockInstance = 1.0;
        }

        internal override double ShowSymbol(double lockInstance)
        {
            return 1.0 - lockInstance;
        }
    }
}
