/*
 * Fixed bundle of a byte, an int and a zero-filled byte array allocated at the requested length;
 * ReduceAspect returns that array itself, so callers fill it in place.
 */
namespace MivaFen.Inspector
{
    internal class MethodSerializerAspectDesigner
    {
        private byte firstContainer;
        private int activeAddress;
        private byte[] userDataDisposed;

        internal MethodSerializerAspectDesigner(byte firstContainer, int activeAddress, int userDataDisposed)
        {
            this.firstContainer = firstContainer;
            this.activeAddress = activeAddress;
            this.userDataDisposed = new byte[userDataDisposed];
        }

        public byte OrderPackage { get { return firstContainer; } }
        public int Publish { get { return activeAddress; } }
        public byte[] ReduceAspect { get { return userDataDisposed; } }
    }
}
