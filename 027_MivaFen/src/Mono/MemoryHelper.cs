/*
 * Holds a set of mutable internal fields with no behaviour of its own; the empty constructor
 * leaves every field at its default until callers set it.
 */
namespace MivaFen.Mono {
	internal class MemoryHelper {
		internal byte parentUserData;
		internal uint urlEnabled;
		internal uint categoryHeader;
		internal int propStoreHeader;
		internal int childSyncObject;
		internal uint pathMap;
		internal uint propStoreSet;
		internal bool cancelToken;
		internal int generatorInstance;
		internal bool keywordsPosition;
		internal ActivityStack syncObjectSet;
		internal bool fontHandle;
		public MemoryHelper() {
		}
	}
}
