using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
    ////base class to push/pop pixels.
    ////to/from our sources.
    internal class DialogDictionary
    {
        /// <summary>
        /// The blender that every derived class hands its rows to.
        /// </summary>
        internal IconAttribute pathMap;

        /// <summary>
        /// Spans from the template scope are read from index 1 through the count it returns.
        /// </summary>
        internal virtual void ViewImage(TemplateScope e)
        {
            ////do nothing, implemented by derived classes.
        }

        internal virtual void CloneDirectory(int DestStart, int y0, int lineLength, int[] scanLineRaster, int StartPos, byte[] StripRaster, int StripStart)
        {
            ////do nothing, implemented by derived classes.
        }

        internal virtual void ToggleGroup(PdfRenderingSurface SrcSurface, int SrcX, int lineLength, int DestStart,
            int y0, int StripStart, int StripPos, IMaskRenderingSurface MaskSurface, int MaskIndex)
        {
            ////do nothing, implemented by derived classes.
        }

        internal virtual IMaskRenderingSurface AttachPage()
        {
            ////this is only implemented by
            ////AddinAttribute.cs, which when requested
            ////returns this.targetSurface,
            ////all other classes return null.

            return null;
        }

        /// <summary>
        /// Converts a packed colour into the target's pixel format. Here it passes through
        /// unchanged; the grey target overrides it.
        /// </summary>
        internal virtual int DisableAddin(int color)
        {
            return color;
        }
    }
}
