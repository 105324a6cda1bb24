/*
 * Base class whose virtual methods do nothing until a subclass overrides them; here UnregisterForm
 * returns 0 and leaves x and y unchanged.
 */
namespace SeldaZo
{
    internal class StreamList
    {
        public StreamList()
        {
        }

        internal virtual void ChangeCondition(double x, double y, int value)
        {
        }

        internal virtual void DisconnectTemplate(int value)
        {
        }

        internal virtual int UnregisterForm(ref double x, ref double y)
        {
            return 0;
        }

        internal virtual void CloneSolution()
        {
        }
    }
}
