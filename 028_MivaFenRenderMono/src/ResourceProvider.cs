/*
 * Looks up a ushort from nodeInstance by character code. Codes above handlerID yield 0.
 */
namespace MivaFen.Render.Mono
{
    internal class ResourceProvider
    {
        internal uint syncObjectHandle;
        internal ushort[] firstNode;
        internal ushort[] nodeInstance;
        internal uint handlerID;

        public ResourceProvider()
        {
        }

        internal ushort AddOutline(ushort ACharCode)
        {
            ushort result = 0;
            // The comparison includes handlerID itself, so nodeInstance must have at least
            // handlerID+1 entries.
            if (ACharCode <= handlerID)
            {
                result = nodeInstance[ACharCode];
            }
            return result;
        }
    }
}
