/*
 * Reads a header at nextLock once, in the constructor, and acts on its first byte. Method 1
 * records one of the FunctionHelper members chosen by the value at offset 3. Method 2 copies a
 * profile byte array whose length comes from offset 3. Any other first byte leaves ClearControl,
 * ListFile and SearchAddin at their defaults.
 */
namespace MivaFen.Uwp
{
  internal sealed class QueueDictionary : RegistryScope
{
    private FormSet method;
    private FunctionHelper colorSpace;
    private byte[] profile;
    static QueueDictionary()
		{
			RegistryScope.pathID = 1668246642;
		}
		internal QueueDictionary(BitmapInvoker reader, int offset) : base(reader, offset)
		{
			SortAssembly();
		}
		internal FormSet ClearControl
		{
			get
			{
				return method;
			}

			private set
			{
				method = value;
			}
		}
		internal FunctionHelper ListFile
		{
			get
			{
				return colorSpace;
			}

			private set
			{
				colorSpace = value;
			}
		}
		internal byte[] SearchAddin
		{
			get
			{
				return profile;
			}

			private set
			{
				profile = value;
			}
		}
		private void SortAssembly()
		{
			byte[] header = new byte[256];
			windowMap.DetachActivator(nextLock);
			// Only 11 of the 256 bytes are read; both methods use just bytes 0 and 3 onward.
			windowMap.BatchBuildDevice(header, 0, 11);
			int profileLength;

			switch (header[0])
			{
				case 0x01:
					ClearControl = FormSet.nextLine;
					// 0x10, 0x11, 0x12 and 0x14 map to specific members; any other value,
					// including 0x13, gives lastReason.
					switch (DiskScope.EnableCondition(header, 3))
					{
						case 0x10:
							ListFile = FunctionHelper.activeCategory;
							break;

						case 0x11:
							ListFile = FunctionHelper.nextLine;
							break;

						case 0x12:
							ListFile = FunctionHelper.manager;
							break;

						case 0x14:
							ListFile = FunctionHelper.idToken;
							break;

						default:
								ListFile = FunctionHelper.lastReason;
							break;
					}
					break;

				case 0x02:
					ClearControl = FormSet.activeCategory;
					profileLength = DiskScope.EnableCondition(header, 3);
					// The length must fit in the region after the 3-byte prefix. A 100-byte region
					// allows at most 97, and a negative or larger length throws DriveSet before
					// anything is allocated.
					if (profileLength < 0 || profileLength > lineCollection - nextLock - 3)
					{
						throw new DriveSet("Invalid colour profile length.");
					}
					SearchAddin = new byte[profileLength];
					// Seeks back to nextLock+3 so the copy starts right after the prefix, whatever
					// the earlier 11-byte read left as the position.
					windowMap.DetachActivator(nextLock + 3);
					windowMap.BatchBuildDevice(SearchAddin, 0, profileLength);

					break;
			}
		}
	}
}
