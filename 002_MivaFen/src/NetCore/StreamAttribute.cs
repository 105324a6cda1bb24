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

		private TiffCompressionCode lastWrapper;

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
		internal StreamAttribute(TiffCompressionCode syncObjectToken, int optionsList, int lockToken, int timerSet, System.Collections.Generic.List<byte[]> wrapperToken, int windowToken)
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

		/// <summary>
		/// Decodes the strips into rows of packed bits, 0 for black: compression 2 as CCITT
		/// one-dimensional rows that each start on a byte, 4 as Group 4. Strips with fill order 2
		/// store the lowest bit of each byte first and are reversed before decoding.
		/// </summary>
		internal MivaFen.Core.PdfBlockStream ResolveTextFile()
		{
			MivaFen.Core.PdfBlockStream rows = new MivaFen.Core.PdfBlockStream();
			int rowsPerStrip = lockToken > 0 ? lockToken : optionsList;
			for (int i = 0; i < timerSet.Count; i++)
			{
				byte[] strip = (byte[])timerSet[i].Clone();
				for (int j = 0; wrapperToken == 2 && j < strip.Length; j++)
				{
					int value = strip[j];
					int reversed = 0;
					for (int bit = 0; bit < 8; bit++)
					{
						reversed = (reversed << 1) | ((value >> bit) & 1);
					}
					strip[j] = (byte)reversed;
				}

				MivaFen.Core.Cos.PdfCosDictionary parms = new MivaFen.Core.Cos.PdfCosDictionary();
				parms[MivaFen.Core.PdfNames.K] = new MivaFen.Core.Cos.PdfCosNumber(lastWrapper == TiffCompressionCode.CcittFax4 ? -1 : 0);
				parms[MivaFen.Core.PdfNames.EncodedByteAlign] = new MivaFen.Core.Cos.PdfCosBoolean(lastWrapper == TiffCompressionCode.CcittRle);
				parms[MivaFen.Core.PdfNames.Columns] = new MivaFen.Core.Cos.PdfCosNumber(syncObjectToken);
				parms[MivaFen.Core.PdfNames.Rows] = new MivaFen.Core.Cos.PdfCosNumber(System.Math.Min(rowsPerStrip, optionsList - i * rowsPerStrip));
				new CcittDecoder(parms).Decode(new System.IO.MemoryStream(strip), rows);
			}
			rows.Position = 0;
			return rows;
		}

	}

}
