using MivaFen.Graphics;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Per-context graphics state pairing the mask state with the blend mode; the mode defaults to
    /// Normal.
    /// </summary>
    class DrawingContextState
    {
        internal string name;

        internal ClipMaskState maskState;

        internal PdfBlendMode blendMode;

        internal DrawingContextState()
        {
            this.blendMode = PdfBlendMode.Normal;
        }

        // Copy constructor.
        internal DrawingContextState(DrawingContextState source)
        {
            // The mask state is copied with the ClipMaskState copy constructor, while
            // name is left null rather than copied.
            maskState = new ClipMaskState(source.maskState);
            blendMode = source.blendMode;
        }
    }
}
