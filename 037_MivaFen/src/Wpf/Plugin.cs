#if WIN8 || WPF_RENDERING || NETSTANDARD2_0 || NETCOREAPP3_1

using System.IO;

namespace MivaFen.Wpf
{
	internal class Plugin
	{
		internal byte[] handlerHeader;
		internal int timerID;
		internal int uriMap;
		internal int reasonHeader;
		private Stream output;

		internal Plugin(Stream stream)
		{
			output = stream;
			timerID = 65536;
			handlerHeader = new byte[timerID];
			uriMap = 0;
			reasonHeader = 0;
		}

		internal bool ConnectPath()
		{
			if (reasonHeader > 0)
			{
				output.Write(handlerHeader, 0, reasonHeader);
				reasonHeader = 0;
				uriMap = 0;
			}
			return true;
		}
	}
}
#endif
