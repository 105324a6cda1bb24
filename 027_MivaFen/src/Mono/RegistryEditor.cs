/*
 * Constants 0, 1 and 2; handlerID equals syncObjectHandle, both 0.
 */
namespace MivaFen.Mono
{
    internal class RegistryEditor
    {

        internal const int syncObjectHandle = 0;
        internal const int firstNode = 1;
        internal const int nodeInstance = 2;
        internal const int handlerID = 0;
    }
}
