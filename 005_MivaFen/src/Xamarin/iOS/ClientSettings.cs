/*
 * Plain holder for a fixed header record. TextFileToken.UncheckTemplate fills every field straight
 * from the stream in declaration order, but only windowToken, syncObjectMap, optionsList,
 * outputList, addressPosition, urlInstance, activeQuery, idPosition and urlSet are read back.
 */
namespace MivaFen.Xamarin.iOS
{
	class ClientSettings
	{
		internal ushort sessionCount;
		internal ulong activePath;
		/// <summary>
		/// The only array field, set from FindClient(60). Nothing in TextFileToken reads it back.
		/// </summary>
		internal byte[] filterInitialized;
		internal ushort parentQuery;
		internal ushort optionsCollection;
		internal ushort parentFilter;
		internal ushort logToken;
		internal ushort urlSet;
		internal ushort lastNames;
		internal ushort wrapper;
		internal byte nextPropStore;
		internal byte colorToken;
		internal byte previousGenerator;
		internal ushort propStoreHandle;
		internal byte childLine;
		internal ushort managerList;
		internal ushort parentManager;
		internal byte urlInstance;
		internal ushort activeQuery;
		internal ushort idPosition;
		internal byte outputList;
		internal byte addressPosition;
		internal byte cancelPosition;
		internal byte currentCancel;
		internal ushort idCount;
		internal ulong nameList;
		internal ulong captionPosition;
		internal ulong reasonToken;
		internal ulong propStoreLength;
		internal ushort cancelLength;
		internal ulong windowToken;
		internal ulong optionsList;
		internal ulong nextTimer;
		internal ulong activeHandler;
		internal ulong wrapperPosition;
		internal ulong syncObjectMap;
		
		public ClientSettings()
		{
		}
	}
}
