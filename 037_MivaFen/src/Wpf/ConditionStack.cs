/*
 * Carries a flat set of public numeric fields and one byte array with no methods, so whoever
 * builds or reads it assigns and uses each field directly.
 */
using MivaFen.Graphics.Colorspace;

namespace MivaFen.Wpf
{
	/// <summary>
	/// Nothing here initializes the fields, so a new instance has every number at zero and filterID
	/// null until its creator fills them in. The fields differ in width between byte, ushort and
	/// ulong.
	/// </summary>
	internal class ConditionStack
	{
		internal ushort activeName;
		internal ulong keywordsDisposed;
		internal byte[] filterID;
		internal ushort cancelCollection;
		internal ushort handlerCollection;
		internal ushort activeVariable;
		internal ushort lockCount;
		internal ushort lockID;
		internal ushort valuesHandle;
		internal ushort address;
		internal byte timerSet;
		internal byte queryCollection;
		internal byte nameSet;
		internal ushort userDataID;
		internal byte previousPath;
		internal ushort currentCategory;
		internal ushort lockInitialized;
		internal byte firstSession;
		internal ushort fontEnabled;
		internal ushort previousLock;
		internal byte cancelInitialized;
		internal byte firstAddress;
		internal byte lastFont;
		internal byte childManager;
		internal ushort filterDisposed;
		internal ulong previousOptions;
		internal ulong parentSyncObject;
		internal ulong versionInstance;
		internal ulong optionsLength;
		internal ushort lineToken;
		internal ulong optionsList;
		internal ulong childSyncObject;
		internal ulong caption;
		internal ulong filterSet;
		internal ulong syncObjectInstance;
		internal ulong lastPropStore;
	}
}
