/*
 * Base for the surface writers that receive rasterized spans. Each method here does nothing or
 * returns its input unchanged, and subclasses override the ones their surface supports. queryMap
 * is the blending helper that the byte-surface subclasses call.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    internal class ContextQueue
    {
        internal AspectDesigner queryMap;

        internal virtual void FreeSelection(StubHelper previousFont)
        {
        }

        internal virtual void BuildControl(int previousFont, int containerToken, int reasonSet, int[] idInitialized, int sessionSet, byte[] queryMap, int outputMap)
        {
        }

        internal virtual void CopyTextFile(PdfRenderingSurface previousFont, int containerToken, int reasonSet, int idInitialized, int sessionSet, int queryMap, int outputMap, IMaskRenderingSurface idEnabled, int currentVersion)
        {
        }

        /// <summary>
        /// Null tells the caller this surface offers no mask surface.
        /// </summary>
        internal virtual IMaskRenderingSurface ProcessFunction()
        {
            return null;
        }

        internal virtual int SplitSolution(int previousFont)
        {
            return previousFont;
        }
    }
}
