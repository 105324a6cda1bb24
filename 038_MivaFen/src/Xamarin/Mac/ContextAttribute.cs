/*
 * Holds a flat record of internal unsigned fields, mostly ushort and ulong with several single
 * bytes and one byte array. It has no behavior of its own, so any meaning comes from the code that
 * reads and writes the fields.
 */
namespace MivaFen.Xamarin.Mac
{
	internal class ContextAttribute
	{
		internal ushort fontHeader;

		internal ulong reasonPosition;

		/// <summary>
		/// The only reference-type field; it stays null until a caller assigns an array.
		/// </summary>
		internal byte[] messageToken;

		internal ushort outputHeader;

		internal ushort dataList;

		internal ushort nodeCollection;

		internal ushort variableList;

		internal ushort valuesList;

		internal ushort childSession;

		internal ushort categoryEnabled;

		internal byte colorEnabled;

		internal byte childData;

		internal byte activeFilter;

		internal ushort reasonCache;

		internal byte windowCollection;

		internal ushort nodeInstance;

		internal ushort childKeywords;

		internal byte messageCache;

		internal ushort containerSet;

		internal ushort valuesEnabled;

		internal byte namesToken;

		internal byte containerPosition;

		internal byte lineMap;

		internal byte currentHandler;

		internal ushort timerList;

		internal ulong fontList;

		internal ulong variableLength;

		internal ulong nodeList;

		internal ulong nextKeywords;

		internal ushort nextId;

		internal ulong firstFont;

		internal ulong uriHeader;

		internal ulong lastVersion;

		internal ulong previousReason;

		internal ulong containerMap;

		internal ulong addressPosition;

		public ContextAttribute()
		{
		}
	}
}
