/*
 * Holds two doubles and an int flag value from the constructor, plus a link to another BuilderSite
 * that starts null.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal class BuilderSite
	{
		internal double logCount;
		internal double activeCaption;
		internal int keywordsInitialized;
		internal BuilderSite nameHandle;

		internal BuilderSite(double x, double y, int flags)
		{
			this.logCount = x;
			this.activeCaption = y;
			this.keywordsInitialized = flags;
			this.nameHandle = null;
		}
	}
}
