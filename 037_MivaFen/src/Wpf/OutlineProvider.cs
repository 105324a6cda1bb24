/*
 * Buffers bytes for a stream in a 65536-byte array: pathHeader is the position in it, firstWindow
 * the count of valid bytes, and ShowCondition writes those bytes and rewinds both.
 */
using System.IO;

namespace MivaFen.Wpf
{
	internal class OutlineProvider
	{
		internal byte[] logPosition;
		internal int managerInitialized;
		internal int pathHeader;
		internal int firstWindow;
		private Stream lockMap;

		internal OutlineProvider(Stream logPosition)
		{
			lockMap = logPosition;
			managerInitialized = 65536;
			this.logPosition = new byte[managerInitialized];
			pathHeader = 0;
			firstWindow = 0;
		}

		internal bool ShowCondition()
		{
			if (firstWindow > 0)
			{
				lockMap.Write(logPosition, 0, firstWindow);
				firstWindow = 0;
				pathHeader = 0;
			}

			return true;
		}
	}
}
