/*
 * Copies a whole table from the stream into memory and serves image data from that copy by offset.
 * SearchAspect must run first, because ExitPane seeks within the in-memory stream it creates.
 * ExitPane then picks by format number whether to parse a PageSite or a DirectoryToken before the
 * length-prefixed image bytes.
 */
using System.IO;
using Mivoza.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	/// <summary>
	/// Support for the CBDT table
	/// </summary>
	internal class PageSettings : OtfTable
	{
		private const int nextWrapper = 4;

		private MemoryStream lockList;


		/// <summary>
		///  Sets the table tag
		/// </summary>
		internal PageSettings ()
		{
			tag = 0x43424454;
		}

		/// <summary>
		///  Reads the table data into memory
		/// </summary>
		internal static PageSettings SearchAspect (Stream nextWrapper, uint lockList)
		{
			long optionsHandle = nextWrapper.Position;
			PageSettings wrapperDisposed = new PageSettings ();

			if (lockList > 0) {
				wrapperDisposed.IsValid = optionsHandle + lockList <= nextWrapper.Length;
			}

			// Keep a copy of the data for random access
			long dataLength = lockList;
			// The copy is cut to the bytes left in the stream. A 200-byte table starting 100 bytes
			// before the end yields 100 bytes and an invalid table.
			long availableLength = nextWrapper.Length - optionsHandle;
			if (dataLength > availableLength) {
				wrapperDisposed.IsValid = false;
				dataLength = availableLength > 0 ? availableLength : 0;
			}
			wrapperDisposed.tableData = new byte[dataLength];
			int currentAddress = nextWrapper.Read (wrapperDisposed.tableData, 0, (int) dataLength);
			wrapperDisposed.lockList = new MemoryStream (wrapperDisposed.tableData);

			return wrapperDisposed;
		}

		internal byte [] ExitPane (uint nextWrapper, ushort lockList, out PageSite optionsHandle, out DirectoryToken wrapperDisposed)
		{
			optionsHandle = null;
			wrapperDisposed = null;
			byte [] previousGenerator = null;
			bool filterToken = true;
			long wrapperID = this.lockList.Seek (nextWrapper, SeekOrigin.Begin);
			// Formats 17 and 18 read their metrics record before the image data, and format 19
			// reads the data alone. Any other format returns null with both out values null.
			switch (lockList) {
				case 17 :
					optionsHandle = PageSite.SearchAspect (this.lockList, 0);
					previousGenerator = ReadImageData (ref filterToken);
					break;
				case 18 :
					wrapperDisposed = DirectoryToken.SearchAspect (this.lockList, 0);
					previousGenerator = ReadImageData (ref filterToken);
					break;
				case 19 :
					previousGenerator = ReadImageData (ref filterToken);
					break;
			}
			return previousGenerator;
		}

		private byte [] ReadImageData (ref bool valid)
		{
			// The 32-bit length prefix is capped at what remains. A prefix of 50 with 30 bytes
			// left gives a 30-byte array and clears valid.
			uint dataLength = RebuildSelection (lockList, ref valid);
			long availableLength = lockList.Length - lockList.Position;
			if (dataLength > availableLength) {
				valid = false;
				dataLength = availableLength > 0 ? (uint) availableLength : 0;
			}
			byte [] data = new byte[dataLength];
			lockList.Read (data, 0, data.Length);
			return data;
		}
	}
}
