/*
 * A static class holding ten internal int constants. Being const, their values are compiled into
 * each reader, so callers must be rebuilt after a change.
 */
using MivaFen.Core.Cos;
using MivaFen.Core;

namespace MivaFen.Wpf
{
	internal static class TemplateEventArgs
	{
		internal const int urlList = 0xF;
		/// <summary>
		/// Has the same value, 0xF (15), as urlList.
		/// </summary>
		internal const int colorHeader = 0xF;
		internal const int propStoreAvailable = 0x00;
		internal const int nodeCount = 0x01;
		internal const int activeVersion = 0x02;
		internal const int keywordsCache = -2;
		internal const int keywordsPosition = -3;
		internal const int currentWrapper = -5;
		internal const int lastId = 0x4000;
		internal const int lastPath = 0x400;
	}
}
