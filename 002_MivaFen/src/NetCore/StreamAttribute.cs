namespace MivaFen.NetCore
{
	internal partial class StreamAttribute
	{
		const int previousColor = 1;

		private int syncObjectToken;
		private int optionsList;
		private int lockToken;
		private int nodeList;
		private int currentNames;
		private int sessionAvailable;
		private int[] userData;
		private int wrapperCount;
		private int lineMap;
		private int previousUrl;
		private int handlerPosition;
		private int nodeSet;
		private int valuesList;
		private int sessionHandle;
		private System.Collections.Generic.List<byte[]> timerSet;
		private byte[] firstLog;

		private int wrapperToken;
		private int windowToken;
		private byte[] sessionCollection;

		private bool nodeToken;
		private int childLog;

		private ConfigFactory lastWrapper;

		private int nextSession;
		private int activeLog;
		private byte[] valuesMap;

		const byte valuesInstance = 0x00;
		const byte childMessage = 0x01;
		const byte activeGenerator = 0x02;
		const byte filterCollection = 0x03;
		const byte currentPath = 0x04;
		const byte propStoreSet = 0x05;
		const byte parentSyncObject = 0x06;
		const byte reasonPosition = 0x07;
		const byte syncObjectID = 0x08;
		const byte syncObjectCache = 0x09;
		const byte lastNode = 0x0A;
		const byte outputMap = 0x0B;
		const byte propStoreCount = 0x0C;

		/// <summary>
		/// Each parameter goes into a field with a different name, e.g. the optionsList argument is
		/// stored in syncObjectToken; match by position, not by name.
		/// </summary>
		internal StreamAttribute(ConfigFactory syncObjectToken, int optionsList, int lockToken, int timerSet, System.Collections.Generic.List<byte[]> wrapperToken, int windowToken)
		{
			this.lastWrapper = syncObjectToken;
			this.syncObjectToken = optionsList;
			this.optionsList = lockToken;
			this.lockToken = timerSet;
			// The caller's list object is stored as is, so changes the caller makes to it are seen
			// here.
			this.timerSet = wrapperToken;
			this.wrapperToken = windowToken;

			this.nodeToken = false;

			// Rounds the optionsList argument up to whole bytes, treating it as a bit count: 12
			// gives 2, 8 gives 1, 0 gives 0.
			this.windowToken = (optionsList + 7) / 8;
		}

	}

}
