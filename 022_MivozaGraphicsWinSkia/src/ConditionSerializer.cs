/*
 * Holds three string constants, two of them equal; the class has no methods or state.
 */
using MivaFen.Graphics;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Win.Skia
{
    class ConditionSerializer
    {
        const string valuesCount = "15.1.2";
        internal const string handlerCollection = "15.1.2.0";
        internal const string userDataLength = "15.1.2";
    }
}
