/*
 * Starts urlPosition at 1.0 and mirrors each value, turning 0.25 into 0.75.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	internal class BookmarkService : DeploymentStack
	{
		internal BookmarkService()
		{
			this.urlPosition = 1.0;
		}

		internal override double ReplaceDisk(double value)
		{
			return 1.0 - value;
		}
	}
}
