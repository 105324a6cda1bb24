/*
 * Defines a public enum whose four members are implicitly numbered zero through three.
 */
namespace MivaFen.Inspector
{
    public enum TeltanexFactory
    {
        lineAvailable,
        managerInitialized,
        activeMessage,
        lastPropStore,
    }
}
