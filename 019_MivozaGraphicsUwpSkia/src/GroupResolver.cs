/*
 * Holds one shading vertex: OptionsService writes its transformed x and y into the first two
 * fields and color fractions into the last three.
 */
namespace Mivoza.Graphics.Uwp.Skia
{
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.PdfFunctions;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.RenderingSurfaces;

    internal class GroupResolver
    {
        internal double keywordsToken;
        internal double idInitialized;
        internal double pathAvailable;
        internal double handler;
        internal double nodeMap;
    }
}
