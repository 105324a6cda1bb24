/*
 * Two members: C is zero, the default value, and A is one.
 */
namespace MivaFen.Mono
{
    internal enum ResourceService
    {
        C,
        A
    }
}
