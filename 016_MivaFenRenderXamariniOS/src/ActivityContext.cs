/*
 * Point carrying an extra integer u, linked through DeltaModified into a chain.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	internal class ActivityContext : DeploymentProvider
	{
		internal int u;
		internal ActivityContext DeltaModified;

		internal ActivityContext(double x, double y, int u)
			: base(x, y)
		{
			this.u = u;
		}
	}
}
