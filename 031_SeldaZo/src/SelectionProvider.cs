/*
 * Base with no-op virtuals: UncheckStore leaves x and y unchanged and returns 0.
 */
namespace SeldaZo
{
    internal class SelectionProvider
    {
        internal virtual int UncheckStore(ref double x, ref double y)
        {
            return 0;
        }

        internal virtual void EnableMethod(int command)
        {}
    }
}
