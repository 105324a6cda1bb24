/*
 * Delegate type that maps a MenuItemManager to an integer result.
 */
namespace MivaFen.Uwp
{
    internal delegate int MemoryOptions(MenuItemManager context);
}
