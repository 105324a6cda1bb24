/*
 * A float point with a command; both constructors are private, so only this class can create
 * instances.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	internal class FileInvoker
	{
		internal float versionMap;

		internal float uriLength;

		internal int rootVersion;

		FileInvoker()
		{
			
		}

		FileInvoker(float x, float y, int command = 0)
		{
			this.versionMap = x;
			this.uriLength = y;
			this.rootVersion = command;
		}
	}
}
