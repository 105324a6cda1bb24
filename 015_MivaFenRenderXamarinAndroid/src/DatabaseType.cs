/*
 * A kernel whose CopyClient maps x to 1 - x, with containerToken set to 1.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal class DatabaseType : ServerInvoker
	{
		internal DatabaseType()
		{
			containerToken = 1;
		}

		internal override double CopyClient(double x)
		{
			return 1 - x;
		}
	}
}
