/*
 * Plain record of internal, mutable numeric fields plus one byte array, with no behavior of its
 * own. Having no constructor, every number starts at zero and keywordsMap starts null until other
 * code assigns the fields.
 */
namespace MivaFen.Xamarin.iOS
{
	internal class DialogSettings
	{
        internal ushort activeValues;
        internal ulong urlDisposed;
        /// <summary>
        /// The only reference-typed field, so it is the one that can be null or shared between
        /// instances.
        /// </summary>
        internal byte[] keywordsMap;
        internal ushort versionSet;
        internal ushort valuesLength;
        internal ushort nextData;
        internal ushort variable;
        internal ushort handlerInstance;
        internal ushort namesSet;
        internal ushort lastUrl;
        internal byte variableAvailable;
        internal byte addressCount;
        internal byte filterHandle;
        internal ushort idCollection;
        internal byte childReason;
        internal ushort queryInstance;
        internal ushort timerID;
        internal byte userDataCache;
        internal ushort keywordsID;
        internal ushort previousReason;
        internal byte outputCollection;
        internal byte parentKeywords;
        internal byte session;
        internal byte rootSession;
        internal ushort currentCancel;
        internal ulong messageID;
        internal ulong syncObjectCount;
        internal ulong wrapperToken;
        internal ulong reasonHeader;
        internal ushort nameEnabled;
        internal ulong parentName;
        internal ulong sessionDisposed;
        internal ulong captionInitialized;
        internal ulong colorMap;
        internal ulong optionsDisposed;
        internal ulong lineList;
    }
}
