/*
 * Carries one int and one byte array as open fields, with no logic.
 */
namespace MivaFen.Inspector
{
    internal class AssistantOptions
    {
        internal int lineAvailable;
        internal byte[] managerInitialized;
    }
}
