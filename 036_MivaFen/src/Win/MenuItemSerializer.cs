/*
 * Two-valued enum whose members take implicit values 0 and 1.
 */
namespace MivaFen.Win
{
    internal enum MenuItemSerializer
    {
        previousFont,
        containerToken
    }
}
