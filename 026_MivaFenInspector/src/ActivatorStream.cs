/*
 * Base class with two empty virtual ToggleDatabase hooks, so a subclass overrides only the
 * overload it needs.
 */
namespace MivaFen.Inspector
{
    public abstract class ActivatorStream
    {
        protected ActivatorStream()
        {
        }

        internal virtual void ToggleDatabase(ControlHelper result, BitmapStream imageInfo)
        {
        }

        internal virtual void ToggleDatabase(PaneDesigner result, StreamType imageInfo)
        {
        }
    }
}
