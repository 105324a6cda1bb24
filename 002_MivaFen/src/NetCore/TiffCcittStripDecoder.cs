namespace MivaFen.NetCore
{
	internal partial class TiffCcittStripDecoder
	{
		const int previousColor = 1;

		private int width;
		private int height;
		private int stripRowCount;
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
		private System.Collections.Generic.List<byte[]> strips;
		private byte[] firstLog;

		private int fillOrder;
		private int rowBytes;
		private byte[] sessionCollection;

		private bool nodeToken;
		private int childLog;

		private TiffCompressionCode compression;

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
		/// Each parameter goes into the field of the same name, except rowsPerStrip, which is
		/// stored in stripRowCount.
		/// </summary>
		internal TiffCcittStripDecoder(TiffCompressionCode compression, int width, int height, int rowsPerStrip, System.Collections.Generic.List<byte[]> strips, int fillOrder)
		{
			this.compression = compression;
			this.width = width;
			this.height = height;
			this.stripRowCount = rowsPerStrip;
			// The caller's list object is stored as is, so changes the caller makes to it are seen
			// here.
			this.strips = strips;
			this.fillOrder = fillOrder;

			this.nodeToken = false;

			// Rounds the width argument up to whole bytes, treating it as a bit count: 12
			// gives 2, 8 gives 1, 0 gives 0.
			this.rowBytes = (width + 7) / 8;
		}

		/// <summary>
		/// Decodes the strips into rows of packed bits, 0 for black: compression 2 as CCITT
		/// one-dimensional rows that each start on a byte, 4 as Group 4. Strips with fill order 2
		/// store the lowest bit of each byte first and are reversed before decoding.
		/// </summary>
		internal MivaFen.Core.PdfBlockStream DecodeStrips()
		{
			MivaFen.Core.PdfBlockStream rows = new MivaFen.Core.PdfBlockStream();
			int rowsPerStrip = stripRowCount > 0 ? stripRowCount : height;
			for (int i = 0; i < strips.Count; i++)
			{
				byte[] strip = (byte[])strips[i].Clone();
				for (int j = 0; fillOrder == 2 && j < strip.Length; j++)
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
				parms[MivaFen.Core.PdfNames.K] = new MivaFen.Core.Cos.PdfCosNumber(compression == TiffCompressionCode.CcittFax4 ? -1 : 0);
				parms[MivaFen.Core.PdfNames.EncodedByteAlign] = new MivaFen.Core.Cos.PdfCosBoolean(compression == TiffCompressionCode.CcittRle);
				parms[MivaFen.Core.PdfNames.Columns] = new MivaFen.Core.Cos.PdfCosNumber(width);
				parms[MivaFen.Core.PdfNames.Rows] = new MivaFen.Core.Cos.PdfCosNumber(System.Math.Min(rowsPerStrip, height - i * rowsPerStrip));
				new CcittDecoder(parms).Decode(new System.IO.MemoryStream(strip), rows);
			}
			rows.Position = 0;
			return rows;
		}

	}

}
