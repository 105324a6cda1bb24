/*
 * Five internal named constants, implicitly numbered 0 (reasonCount) through 4 (lineHeader).
 */
using model = MivaFen.Rendering.Core;
using graphics = MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Android
{
    internal enum ProcessCollection
    {
        reasonCount,
        nextNames,
        lastCaption,
        windowEnabled,
        lineHeader,
    }
}
