/*
 * Holds a rectangle with x in rootSyncObject, y in childReason, width in uriLength and height in
 * timerList, plus three node links that the constructor leaves null.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal class TemplateLoader
	{
		internal int rootSyncObject;

		internal int childReason;

		internal int uriLength;

		internal int timerList;

		internal TemplateLoader colorToken;

		internal TemplateLoader categoryID;

		internal TemplateLoader logDisposed;

		internal TemplateLoader(int x, int y, int width, int height)
		{
			rootSyncObject = x;
			childReason = y;
			timerList = height;
			uriLength = width;
		}

		internal void Replace(int x, int y, int width, int height)
		{
			rootSyncObject = x;
			childReason = y;
			timerList = height;
			uriLength = width;
		}

		internal void CloneDockingPane(int x, int y)
		{
			rootSyncObject = x;
			childReason = y;
		}

		internal void AttachControl(int width, int height)
		{
			timerList = height;
			uriLength = width;
		}

		/// <summary>
		/// Adjusts size in place; e.g. width 10 with deltaWidth -3 becomes 7, and the position is
		/// left unchanged.
		/// </summary>
		internal void ShowControl(int deltaWidth, int deltaHeight)
		{
			timerList += deltaHeight;
			uriLength += deltaWidth;
		}
	}
}
