/*
 * Reads a fixed-layout record from the current stream position, then follows an offset to an array
 * of 8-byte entries that MenuType parses one by one. Each header value is read in order and passes
 * the shared isValid flag by reference, so any reported problem stays on the record. The entry
 * array sits at optionsHandle plus an offset from the header. Its count is capped to what the
 * stream can still hold.
 */
using System.IO;
using Mivoza.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Win
{
	/// <summary>
	/// Support for a bitmap size record
	/// </summary>
	internal class BookmarkOptions : OtfTable
	{
		private uint keywordsCache;
		private uint filterHeader;
		private ResourceStream previousGenerator;
		private ResourceStream filterToken;
		private ushort wrapperID;
		private ushort cancelID;
		private byte urlToken;
		private byte messageID;
		private byte propStore;
		private byte rootCaption;
		/// <summary>
		/// Entries parsed from the array. Its length is the header count after capping, so it can
		/// be shorter than filterHeader.
		/// </summary>
		private MenuType[] nodeCache;

		internal BookmarkOptions ()
		{
		}

		internal ushort DeleteTeltanex { get { return wrapperID; } }

		internal ushort TestDisk { get { return cancelID; } }

		internal MenuType [] OpenReference { get { return nodeCache; } }

		/// <summary>
		///  Reads the record and its index subtable entries
		/// </summary>
		internal static BookmarkOptions SearchAspect (Stream nextWrapper, uint lockList, uint optionsHandle)
		{
			long wrapperDisposed = nextWrapper.Position;
			BookmarkOptions currentAddress = new BookmarkOptions ();

			// A positive length marks the record invalid when it would run past the stream end. A
			// zero length skips this check.
			if (lockList > 0) {
				currentAddress.IsValid = wrapperDisposed + lockList <= nextWrapper.Length;
			}
			// Read the data
			uint keywordsCache = RebuildSelection (nextWrapper, ref currentAddress.isValid);
			currentAddress.keywordsCache = RebuildSelection (nextWrapper, ref currentAddress.isValid);
			currentAddress.filterHeader = RebuildSelection (nextWrapper, ref currentAddress.isValid);
			uint previousGenerator = RebuildSelection (nextWrapper, ref currentAddress.isValid);
			currentAddress.previousGenerator = ResourceStream.SearchAspect (nextWrapper, 0);
			currentAddress.filterToken = ResourceStream.SearchAspect (nextWrapper, 0);
			currentAddress.wrapperID = AllocateOutline (nextWrapper, ref currentAddress.isValid);
			currentAddress.cancelID = AllocateOutline (nextWrapper, ref currentAddress.isValid);
			currentAddress.urlToken = BatchBuildSymbol (nextWrapper, ref currentAddress.isValid);
			currentAddress.messageID = BatchBuildSymbol (nextWrapper, ref currentAddress.isValid);
			currentAddress.propStore = BatchBuildSymbol (nextWrapper, ref currentAddress.isValid);
			currentAddress.rootCaption = BatchBuildSymbol (nextWrapper, ref currentAddress.isValid);

			// OK now do the things that require random access
			long generatorFilter = nextWrapper.Seek (optionsHandle + keywordsCache, SeekOrigin.Begin);
			// The count is capped at the 8-byte entries left after the array start. With 100 bytes
			// in the stream and the array at 60, at most 5 entries are read even if the header
			// asks for 9, and the record is marked invalid.
			uint entryCount = currentAddress.filterHeader;
			long availableEntries = (nextWrapper.Length - generatorFilter) / 8;
			if (entryCount > availableEntries) {
				currentAddress.isValid = false;
				entryCount = availableEntries > 0 ? (uint) availableEntries : 0;
			}
			currentAddress.nodeCache = new MenuType [entryCount];
			for (uint wrapperID = 0; wrapperID < entryCount; wrapperID++) {
				// Seeking before every entry keeps the 8-byte stride from the array start,
				// wherever MenuType left the stream.
				long recordPosition = nextWrapper.Seek (optionsHandle + keywordsCache + wrapperID * 8, SeekOrigin.Begin);
				currentAddress.nodeCache [wrapperID] = MenuType.SearchAspect (nextWrapper, 0, optionsHandle + keywordsCache);
			}
			return currentAddress;
		}
	}


}
