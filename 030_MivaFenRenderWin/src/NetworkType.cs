/*
 * Declares the blend entry points by pixel layout: packed ARGB ints, RGBA bytes, opaque RGB bytes,
 * opaque grey bytes and grey-plus-alpha bytes. Each layout has a per-pixel-source form and a
 * single-colour form. Every base method throws NotSupportedException except the single-colour
 * InsertDisk, whose body is empty. A derived class overrides the layouts it handles, and a call to
 * any other layout throws at run time.
 */
namespace MivaFen.Render.Win
{
    internal class NetworkType
    {
        internal virtual void SelectRegistry(
            int[] outputAvailable,
            int lastId,
            int lastFilter,
            int[] handlerSet,
            int previousFilter,
            byte[] parentCancel,
            int parentTimer)
        {
            // A call reaching this base body means the derived class has no per-pixel packed ARGB
            // blend. It throws rather than leaving the destination unchanged.
            throw new System.NotSupportedException();
        }

        internal virtual void SelectRegistry(
            int[] outputAvailable,
            int lastId,
            int lastFilter,
            int handlerSet,
            byte[] previousFilter,
            int parentCancel)
        {
            throw new System.NotSupportedException();
        }

        internal virtual void SelectRegistry(
            byte[] outputAvailable,
            int lastId,
            int lastFilter,
            byte[] handlerSet,
            int previousFilter,
            byte[] parentCancel,
            int parentTimer)
        {
            throw new System.NotSupportedException();
        }

        internal virtual void SelectRegistry(
            byte[] outputAvailable,
            int lastId,
            int lastFilter,
            int handlerSet,
            byte[] previousFilter,
            int parentCancel)
        {
            throw new System.NotSupportedException();
        }

        internal virtual void CloseOptions(
            byte[] outputAvailable,
            int lastId,
            int lastFilter,
            byte[] handlerSet,
            int previousFilter,
            byte[] parentCancel,
            int parentTimer)
        {
            throw new System.NotSupportedException();
        }

        internal virtual void CloseOptions(
            byte[] outputAvailable,
            int lastId,
            int lastFilter,
            int handlerSet,
            byte[] previousFilter,
            int parentCancel)
        {
            throw new System.NotSupportedException();
        }

        internal virtual void OrderCondition(
            byte[] outputAvailable,
            int lastId,
            int lastFilter,
            byte[] handlerSet,
            int previousFilter,
            byte[] parentCancel,
            int parentTimer)
        {
            throw new System.NotSupportedException();
        }

        internal virtual void OrderCondition(
            byte[] outputAvailable,
            int lastId,
            int lastFilter,
            int handlerSet,
            byte[] previousFilter,
            int parentCancel)
        {
            throw new System.NotSupportedException();
        }

        internal virtual void InsertDisk(
            byte[] outputAvailable,
            int lastId,
            int lastFilter,
            byte[] handlerSet,
            int previousFilter,
            byte[] parentCancel,
            int parentTimer)
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Unlike every other base method, this one does not throw. A derived class without an
        /// override leaves the RGB destination unchanged.
        /// </summary>
        internal virtual void InsertDisk(
            byte[] outputAvailable,
            int lastId,
            int lastFilter,
            int handlerSet,
            byte[] previousFilter,
            int parentCancel)
        {
        }
    }
}
