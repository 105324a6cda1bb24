/*
 * Path point holding x in nodePosition, y in childLog and a command flag in childMessage, plus an
 * optional next-node link.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	internal class ProcessDictionary
	{
		internal double nodePosition;
		internal double childLog;
		internal int childMessage;
		internal ProcessDictionary versionDisposed = null;

		internal ProcessDictionary(double x, double y, int ctype)
		{
			this.nodePosition = x;
			this.childLog = y;
			this.childMessage = ctype;
		}
	}
}
