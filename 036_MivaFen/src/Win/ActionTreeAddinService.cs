/*
 * Plain record of one fixed-layout binary header. QuoteMenu in ComponentStackAddinService fills
 * every field in declaration order from the reader, and EditPlugin then reads a few of the fields
 * as settings and others as stream offsets.
 */
namespace MivaFen.Win
{
	internal class ActionTreeAddinService
	{
		internal ushort uriHeader;

		internal ulong keywordsCollection;

		/// <summary>
		/// Filled with the 60 bytes that follow keywordsCollection.
		/// </summary>
		internal byte[] versionToken;

		internal ushort dataHeader;

		internal ushort currentCaption;

		internal ushort namesInstance;

		internal ushort currentName;

		internal ushort parentOutput;

		internal ushort variableEnabled;

		internal ushort currentOutput;

		internal byte propStoreInitialized;

		internal byte activeManager;

		internal byte parentCaption;

		internal ushort containerHandle;

		internal byte handlerPosition;

		internal ushort activeCaption;

		internal ushort timerCount;

		internal byte lastKeywords;

		internal ushort pathInitialized;

		internal ushort currentHandler;

		internal byte currentId;

		internal byte nextSession;

		internal byte syncObjectAvailable;

		internal byte nextValues;

		internal ushort handlerList;

		internal ulong idInitialized;

		internal ulong captionCount;

		internal ulong firstFilter;

		internal ulong versionList;

		internal ushort sessionSet;

		/// <summary>
		/// EditPlugin seeks to this absolute stream offset to read the second record;
		/// categoryCollection and fontInstance below are offsets in the same way.
		/// </summary>
		internal ulong containerMap;

		internal ulong categoryCollection;

		internal ulong nameLength;

		internal ulong childId;

		internal ulong childLock;

		internal ulong fontInstance;

		public ActionTreeAddinService()
		{
		}
	}
}
