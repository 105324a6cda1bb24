/*
 * Enumeration with three members holding consecutive values zero through two.
 */
namespace MivaFen.Mono
{
    internal enum ActionSerializer
    {
        C = 0,
        A = 1,
        B = 2
    }
}
