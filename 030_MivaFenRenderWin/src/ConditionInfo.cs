/*
 * Holds two floats and an int counter; both constructors are private, so only code inside this
 * class can create instances.
 */
using MivaFen.Content;
using MivaFen.Graphics.Text;

namespace MivaFen.Render.Win
{
    internal class ConditionInfo
    {
        internal float lastFont;
        internal float lastPath;
        internal int wrapperCount;

        private ConditionInfo() { }

        private ConditionInfo(float lastFont, float lastPath, int wrapperCount = 0)
        {
            this.lastFont = lastFont;
            this.lastPath = lastPath;
            this.wrapperCount = wrapperCount;
        }
    }
}
