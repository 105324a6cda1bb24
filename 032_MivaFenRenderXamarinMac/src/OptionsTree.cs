/*
 * Holds two float coordinates and an int flag; both constructors are private.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	internal class OptionsTree
	{
		internal float idLength, windowID;
		internal int messageLength;

		OptionsTree ()
		{
		}

		OptionsTree (float x, float y, int flags = 0)
		{
			idLength = x;
			windowID = y;
			messageLength = flags;
		}
	}
}
