using MivaFen.Graphics;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Per-context graphics state pairing the mask state with the blend mode; the mode defaults to
    /// Normal.
    /// </summary>
    class SolutionEventArgs
    {
        internal string syncObjectInstance;

        internal ClipMaskState containerInitialized;

        internal PdfBlendMode lastCategory;

        internal SolutionEventArgs()
        {
            this.lastCategory = PdfBlendMode.Normal;
        }

        // Copy constructor.
        internal SolutionEventArgs(SolutionEventArgs syncObjectInstance)
        {
            // The mask state is copied with the ClipMaskState copy constructor, while
            // syncObjectInstance is left null rather than copied.
            containerInitialized = new ClipMaskState(syncObjectInstance.containerInitialized);
            lastCategory = syncObjectInstance.lastCategory;
        }
    }
}
