/*
 * Two-member enumeration; A is zero, the default of any unset field.
 */
namespace MivaFen.Mono
{
    internal enum DockingPaneSet
    {
        A = 0,
        B
    }
}
