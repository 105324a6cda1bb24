/*
 * Holds two float coordinates and an integer kind; both of its constructors are private.
 */
namespace MivaFen.Render.Uwp
{
	internal class PageScope
	{
		internal float versionID;

		internal float lastData;

		internal int colorInitialized;

		private PageScope()
		{
		}

		private PageScope(float x, float y, int kind = 0)
		{
			versionID = x;
			lastData = y;
			colorInitialized = kind;
		}
	}
}
