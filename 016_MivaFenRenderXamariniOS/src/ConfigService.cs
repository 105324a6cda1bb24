/*
 * Base class whose virtual members do nothing; ExitNetwork returns 0 and leaves x and y unchanged.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	internal class ConfigService
	{
		public ConfigService()
		{
		}

		internal virtual void SaveProject(double x, double y, int u)
		{
		}
		internal virtual void Connect(int sp)
		{
		}
		internal virtual int ExitNetwork(ref double x, ref double y)
		{
			return 0;
		}
		internal virtual void IncreaseFunction()
		{
		}
	}
}
