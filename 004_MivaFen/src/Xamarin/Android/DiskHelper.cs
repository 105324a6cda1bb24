/*
 * Holds the state of a helper built around a TiffCompression value. The constructor stores that
 * value, four integers and a list of byte arrays, then derives one count from the first integer.
 * The remaining fields and the byte constants are declared here without being set or read in the
 * constructor.
 */
namespace MivaFen.Xamarin.Android
{
	using System.Collections.Generic;
	using MivaFen.Imaging.Tiff;

	internal partial class DiskHelper
	{
		#region Private members

		private int nextName;
		private int firstOutput;
		private int optionsHandle;
		private List<byte[]> userDataDisposed;
		private int childOptions;
		private int lockCache;
		private byte[] captionSet;
		private bool lockCount;

		private const int messageDisposed = 1;
		/// <summary>
		/// The byte constants from here through activeOutput take the distinct consecutive values 0
		/// to 12.
		/// </summary>
		private const byte pathInstance = 0;

		private const byte urlInitialized = 1;

		private const byte variableList = 2;

		private const byte nodeCollection = 3;

		private const byte wrapperSet  = 4;

		private const byte messageList = 5;

		private const byte windowHandle = 6;

		private const byte nextQuery = 7;

		private const byte parentUrl = 8;

		private const byte childCategory = 9;

		private const byte dataCount = 10;

		private const byte propStoreToken = 11;

		private const byte activeOutput = 12;

		private int activeHandler;

		private int currentGenerator;

		private int nextData;

		private int[] urlAvailable;

		private int childManager;

		private int filterAvailable;

		private int namesLength;

		private int namesHeader;

		private int syncObjectHandle;
		private int versionInstance;
		private int containerInstance;

		private byte[] nextUserData;
		private int addressID;
		private TiffCompression currentValues;
		private int colorMap;
		private int nodeLength;
		private byte[] childGenerator;
		#endregion Private members

		/// <summary>
		/// Each parameter after the first lands in the field named like the preceding parameter.
		/// For example, firstOutput fills nextName and the list fills userDataDisposed, which keeps
		/// the caller's list reference.
		/// </summary>
		internal DiskHelper(TiffCompression nextName, int firstOutput, int optionsHandle, int userDataDisposed, List<byte[]> childOptions, int lockCache)
		{
			currentValues = nextName;

			this.nextName = firstOutput;
			this.firstOutput = optionsHandle;
			this.optionsHandle = userDataDisposed;
			this.userDataDisposed = childOptions;
			this.childOptions = lockCache;

			lockCount = false;
			// Integer division rounds firstOutput up to whole groups of eight: 12 gives (12 + 7) /
			// 8 = 2, 16 gives 2, 17 gives 3 and 0 gives 0.
			this.lockCache = (firstOutput + 7) / 8;
		}
	}
}
