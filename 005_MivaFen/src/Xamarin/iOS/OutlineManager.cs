/*
 * Holds a MenuItemService, exposed read-only through SelectDevice, which only this class or
 * subclasses can set.
 */
namespace MivaFen.Xamarin.iOS
{
    class OutlineManager
    {
        protected MenuItemService uriCache;
        public OutlineManager()
        {
        }
        internal MenuItemService SelectDevice
        {
            get
            {
                return uriCache;
            }
        }
    }
}
