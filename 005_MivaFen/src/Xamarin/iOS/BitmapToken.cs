/*
 * Reads a variable-length record from a stream, where a bitmask decides which fields are present.
 * Each set bit selects one field, and fields are read in ascending bit order. The four low bits
 * read signed 16-bit values through FreeDialog, and the four high bits read unsigned values
 * through FreeDrive. Read failures are collected in the inherited isValid flag. Only the mask and
 * the first four values are exposed through properties.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
	internal class BitmapToken : OtfTable
	{
		/// <summary>
		/// Mask passed to CloseServer, kept unchanged so callers can tell which fields were
		/// actually read.
		/// </summary>
		private short currentValues;

		/// <summary>
		/// These flag values equal the literal masks tested in CloseServer, one bit per optional
		/// field.
		/// </summary>
		internal const short propStoreCount = 1;
		internal const short currentGenerator = 2;
		internal const short firstValues = 4;
		internal const short logCollection = 8;
		internal const short rootGenerator = 16;
		internal const short urlID = 32;
		internal const short nextName = 64;
		internal const short lastTimer = 128;

		private short showXmlFile;
		private short executeSwitch;
		private short tokenId;
		private short optionItems;
		private ushort displayModel;
		private ushort methodCacheArea;
		private ushort methodLength;
		private ushort informationTimer;

		public BitmapToken () {}

		internal short UncheckMenu {
			get { return currentValues; }
		}

		internal short ShowXmlFile {
			get { return showXmlFile; }
		}

		internal short AllocateCommand {
			get { return executeSwitch; }
		}

		internal short FindPage {
			get { return tokenId; }
		}

		internal short TestTextFile {
			get { return optionItems; }
		}

		/// <summary>
		/// The mask must be read from the stream before this call, because it decides how many
		/// bytes are consumed here. For example, mask 5 (1 | 4) reads two shorts, into showXmlFile
		/// and then tokenId, and leaves executeSwitch at zero.
		/// </summary>
		internal static BitmapToken CloseServer (Stream wrapperHeader, short syncObjectCollection)
		{
			BitmapToken record = new BitmapToken ();

			record.currentValues = syncObjectCollection;
			if ((syncObjectCollection & 1) == 1)
				record.showXmlFile = OtfTable.FreeDialog (wrapperHeader, ref record.isValid);
			if ((syncObjectCollection & 2) == 2)
				record.executeSwitch = OtfTable.FreeDialog (wrapperHeader, ref record.isValid);
			if ((syncObjectCollection & 4) == 4)
				record.tokenId = OtfTable.FreeDialog (wrapperHeader, ref record.isValid);
			if ((syncObjectCollection & 8) == 8)
				record.optionItems = OtfTable.FreeDialog (wrapperHeader, ref record.isValid);
			// The upper four bits read unsigned words into fields that no property exposes; they
			// still advance the stream.
			if ((syncObjectCollection & 16) == 16)
				record.displayModel = OtfTable.FreeDrive (wrapperHeader, ref record.isValid);
			if ((syncObjectCollection & 32) == 32)
				record.methodCacheArea = OtfTable.FreeDrive (wrapperHeader, ref record.isValid);
			if ((syncObjectCollection & 64) == 64)
				record.methodLength = OtfTable.FreeDrive (wrapperHeader, ref record.isValid);
			if ((syncObjectCollection & 128) == 128)
				record.informationTimer = OtfTable.FreeDrive (wrapperHeader, ref record.isValid);

			return record;
		}
	}
}
