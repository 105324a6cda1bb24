// ReSharper disable once CheckNamespace

namespace MivaFen.Inspector
{
    abstract class DatabaseService
    {
        protected DatabaseService() { }

        /// <summary>
        /// The base overload below returns null; this one forwards the whole array as offset 0 and
        /// full length, so overrides serve both.
        /// </summary>
        internal byte[] Allocate(byte[] firstContainer)
        {
            return Allocate(firstContainer, 0, firstContainer.Length);
        }

        internal virtual byte[] Allocate(byte[] firstContainer,
            int activeAddress, int userDataDisposed)
        {
            return null;
        }
    }
}
