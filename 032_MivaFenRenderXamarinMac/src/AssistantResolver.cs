/*
 * Linear weight 1 - x, so a distance of 0.25 weighs 0.75; keywords is set to 1 here.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Linear (triangle) filter with support 1.
    /// </summary>
    internal class AssistantResolver : ConditionLoader
    {
        internal AssistantResolver()
        {
            this.keywords = 1;
        }

        internal override double HideCondition(double x)
        {
            return 1d - x;
        }
    }
}
