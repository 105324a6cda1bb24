/*
 * Base class whose two virtual methods return null and int.MaxValue for any input unless a
 * subclass overrides them.
 */
namespace MivaFen.Xamarin.iOS
{
	internal class ContextType
	{
        internal virtual byte[] ConnectComponent(byte[] data)
        {
            return null;
        }

        internal virtual int TestLine(byte[] data)
        {
            return int.MaxValue;
        }
    }
}
