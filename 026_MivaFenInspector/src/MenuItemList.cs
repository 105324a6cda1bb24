/*
 * Base transform whose LoadDirectory returns null for any input; subclasses override it.
 */
namespace MivaFen.Inspector
{
    internal class MenuItemList
    {
        public MenuItemList()
        {
        }

        internal virtual byte[] LoadDirectory(byte[] logID)
        {
            return null;
        }
    }
}
