/*
 * Declares a three-member enum with implicit values 0, 1 and 2.
 */
namespace MivaFen.Render.Mono
{
    internal enum QueueFactory
    {
        activeUserData,
        generatorHandle,
        filterList
    }
}
