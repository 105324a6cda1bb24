/*
 * Five action modes, valued zero through four in order.
 */
namespace MivaFen.Wpf
{
    internal enum ActionMode
    {
        Mode0,
        Mode1,
        Mode2,
        Mode3,
        Mode4,
    }
}
