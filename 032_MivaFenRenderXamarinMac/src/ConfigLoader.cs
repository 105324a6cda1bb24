/*
 * Base whose members are empty virtual hooks; the ref-taking Extract leaves u and v unchanged and
 * returns 0.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	internal class ConfigLoader
	{
		public ConfigLoader()
		{
		}

		internal virtual void NotifyProcess(double u, double v, int idx)
		{
		}

		internal virtual void Extract(int idx)
		{
		}

		internal virtual int Extract(ref double u, ref double v)
		{
			return 0;
		}

		internal virtual void Next()
		{
		}
	}
}
