/*
 * Base whose virtual members do nothing; QuoteAction returns 0.
 */
namespace MivaFen.Render.Xamarin.Android
{
	class ServerSet
	{
        internal virtual int QuoteAction(ref double x, ref double y)
		{
			return 0;
		}

        internal virtual void DisconnectBookmark(int width)
		{
		}
	}
}
