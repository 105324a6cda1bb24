/*
 * Holds a mutable rectangle: position in messageInitialized and userDataCache, width in
 * currentData, height in timerEnabled, plus three links to other instances. Its methods set the
 * whole box, the position or the size, or grow the size by deltas.
 */
namespace SeldaZo
{
	internal class GroupAttribute
	{
		internal int messageInitialized;

		internal int userDataCache;

		internal int currentData;

		internal int timerEnabled;

		internal GroupAttribute captionDisposed;

		internal GroupAttribute outputToken;

		internal GroupAttribute filterDisposed;

		internal GroupAttribute(int x, int y, int width, int height)
		{
			messageInitialized = x;
			userDataCache = y;
			timerEnabled = height;
			currentData = width;
		}

		internal void PrintDevice(int x, int y, int width, int height)
		{
			messageInitialized = x;
			userDataCache = y;
			timerEnabled = height;
			currentData = width;
		}

		internal void UnregisterToolbar(int x, int y)
		{
			messageInitialized = x;
			userDataCache = y;
		}

		internal void UncheckDeployment(int width, int height)
		{
			timerEnabled = height;
			currentData = width;
		}

		internal void PublishFunction(int width, int height)
		{
			timerEnabled += height;
			currentData += width;
		}
	}
}
