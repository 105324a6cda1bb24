/*
 * Parses one range record: header offsets and counts, two AddinScope values, a pair of ushort
 * range bounds and four bytes. Then it reads an array of AddinTable entries found at an offset
 * from the base passed in. QueueQueue uses the range bounds and the entries to look up values.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Mono
{
	internal class StoreSerializer : OtfTable
	{
		private uint handlerAvailable;

		private uint wrapperEnabled;

		private AddinScope managerDisposed;

		private AddinScope messageAvailable;

		private ushort childPath;

		private ushort dataInstance;

		private byte currentSession;

		private byte optionsList;

		private byte syncObjectInitialized;

		private byte logLength;

		private AddinTable[] uriID;

		internal ushort UnregisterBookmark
		{
			get
			{
				return this.childPath;
			}
		}

		internal ushort BatchBuildCondition
		{
			get
			{
				return this.dataInstance;
			}
		}

		internal AddinTable[] ChangeResource
		{
			get
			{
				return this.uriID;
			}
		}

		internal StoreSerializer()
		{
		}

		internal static StoreSerializer LoadGroup(Stream activeUserData, uint generatorHandle, uint filterList)
		{
			long position = activeUserData.Position;
			StoreSerializer storeSerializer = new StoreSerializer();
			if (generatorHandle > 0u)
			{
				storeSerializer.IsValid = (position + (long)((ulong)generatorHandle) <= activeUserData.Length);
			}
			// This offset is later added to filterList, the enclosing table's start, to find the
			// entry array.
			uint offset = OtfTable.CloneVector(activeUserData, ref storeSerializer.isValid);
			storeSerializer.handlerAvailable = OtfTable.CloneVector(activeUserData, ref storeSerializer.isValid);
			storeSerializer.wrapperEnabled = OtfTable.CloneVector(activeUserData, ref storeSerializer.isValid);
			// Read and discarded so that the following fields are read from the right position.
			OtfTable.CloneVector(activeUserData, ref storeSerializer.isValid);
			storeSerializer.managerDisposed = AddinScope.LoadGroup(activeUserData, 0u);
			storeSerializer.messageAvailable = AddinScope.LoadGroup(activeUserData, 0u);
			// UnregisterBookmark and BatchBuildCondition form the inclusive range that
			// NavigateMemory tests.
			storeSerializer.childPath = OtfTable.ExitBitmap(activeUserData, ref storeSerializer.isValid);
			storeSerializer.dataInstance = OtfTable.ExitBitmap(activeUserData, ref storeSerializer.isValid);
			storeSerializer.currentSession = OtfTable.SearchDrive(activeUserData, ref storeSerializer.isValid);
			storeSerializer.optionsList = OtfTable.SearchDrive(activeUserData, ref storeSerializer.isValid);
			storeSerializer.syncObjectInitialized = OtfTable.SearchDrive(activeUserData, ref storeSerializer.isValid);
			storeSerializer.logLength = OtfTable.SearchDrive(activeUserData, ref storeSerializer.isValid);
			activeUserData.Seek((long)((ulong)(filterList + offset)), SeekOrigin.Begin);
			long num2 = activeUserData.Length - (long)((ulong)(filterList + offset));
			if (num2 < 0L)
			{
				num2 = 0L;
			}
			// Entries are counted as 8 bytes each. For example, with base 1000, offset 200 and
			// stream length 1300, only 100 bytes remain. A count of 20 is then marked invalid and
			// cut to 12.
			if ((long)((ulong)storeSerializer.wrapperEnabled) * 8L > num2)
			{
				storeSerializer.isValid = false;
				storeSerializer.wrapperEnabled = (uint)(num2 / 8L);
			}
			storeSerializer.uriID = new AddinTable[(int)storeSerializer.wrapperEnabled];
			uint num = 0u;
			while (num < storeSerializer.wrapperEnabled)
			{
				// Seeking to each entry's slot before reading keeps entries 8 bytes apart, however
				// much the previous AddinTable read consumed. Each entry resolves its own offsets
				// from the array start.
				activeUserData.Seek((long)((ulong)(filterList + offset + num * 8u)), SeekOrigin.Begin);
				storeSerializer.uriID[(int)num] = AddinTable.LoadGroup(activeUserData, 0u, filterList + offset);
				num += 1u;
			}
			return storeSerializer;
		}
	}
}
