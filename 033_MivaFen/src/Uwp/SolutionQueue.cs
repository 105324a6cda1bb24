/*
 * Base class whose convenience overload forwards the whole array; the default implementation
 * returns null unless a subclass overrides it.
 */
namespace MivaFen.Uwp
{
    abstract class SolutionQueue
    {
        protected SolutionQueue()
        {
        }

        internal byte[] ConnectOptions(byte[] plainText)
        {
            return ConnectOptions(plainText, 0, plainText.Length);
        }

        internal virtual byte[] ConnectOptions(byte[] plainText, int offset, int length)
        {
            return null;
        }
    }
}
