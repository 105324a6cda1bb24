/*
 * Linked node whose nodePosition holds the command type, while childLog and childMessage hold the
 * values s and a.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	internal class ViewOptions
	{
		internal int nodePosition;
		internal double childLog;
		internal double childMessage;
		internal ViewOptions versionDisposed = null;

		internal ViewOptions(double s, double a, int ctype)
		{
			this.nodePosition = ctype;
			this.childLog = s;
			this.childMessage = a;
		}
	}
}
