/*
 * Holds five internal double fields and has no methods or behavior of its own.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    internal class ToolbarDesigner
    {
        /// <summary>
        /// Each field starts at 0.0 until other code assigns it.
        /// </summary>
        internal double managerCache;
        internal double uriCache;
        internal double handlerInitialized;
        internal double cancelPosition;
        internal double idCache;
    }
}
