/*
 * Parses a GDEF table header and follows its nonzero offsets, each measured from the table start.
 * They lead to the glyph class definition, the attachment list, the mark attachment class
 * definition and, from minor version 2, the mark glyph sets. The ligature caret offset is only
 * stored, not followed. ReduceToolbox then turns a glyph's class into a bit value built from the
 * constants here, putting the mark class into the high byte for mark glyphs.
 */
using Mivoza.IO;
using MivaFen.Graphics.Fonts.Otf;
using System.IO;

namespace MivaFen.Win
{
	/// <summary>
	/// Support for the GDEF table
	/// </summary>
	internal class PathCollection : OtfTable
	{
		internal const int nextVariable = 0x2;
		internal const int windowInitialized = 0x4;
		internal const int sessionList = 0x8;
		internal const int timerInstance = 0x10;
		internal const int variableDisposed = 0x20;
		internal const int rootVariable = 0x40;

		/// <summary>
		/// Combination of the three highest bits: 0x10 | 0x20 | 0x40 gives 0x70.
		/// </summary>
		internal const int propStoreSet = 0x70; 

		private ushort optionsHandle;
		private ushort wrapperDisposed;
		private QueueEditor lockLength;
		private FormInfo caption;
		private ushort previousColor;
		private QueueEditor previousSession;
		private DatabaseQueue rootSession;


		/// <summary>
		///  Sets the table tag
		/// </summary>
		internal PathCollection ()
		{
			tag = 0x47444546;
		}

		/// <summary>
		///  Major version of GDEF table
		/// </summary>
		internal ushort EditVector { get { return optionsHandle; } set { optionsHandle = value; } }

		/// <summary>
		///  Minor version of GDEF table
		/// </summary>
		internal ushort CheckDisk { get { return wrapperDisposed; } set { wrapperDisposed = value; } }

		/// <summary>
		///  Glyph class definition table
		/// </summary>
		internal QueueEditor SearchDeployment { get { return lockLength; } set { lockLength = value; } }

		/// <summary>
		///  Attachment point list table
		/// </summary>
		internal FormInfo BuildDrive { get { return caption; } set { caption = value; } }

		/// <summary>
		///  Offset to ligature caret list table
		/// </summary>
		internal ushort ClearReference { get { return previousColor; } set { previousColor = value; } }


		/// <summary>
		///  Mark attachment class definition table
		/// </summary>
		internal QueueEditor SearchFunction { get { return previousSession; } set { previousSession = value; } }

		/// <summary>
		///  Mark glyph sets table
		/// </summary>
		internal DatabaseQueue ReduceAddin { get { return rootSession; } set { rootSession = value; } }

		/// <summary>
		///  Identify if this table has a glyph class definition table
		/// </summary>
		internal bool SearchComponent => lockLength != null;

		/// <summary>
		///  Reads the table and its subtables
		/// </summary>
		internal static PathCollection SearchAspect (Stream nextWrapper, uint lockList)
		{
			long optionsHandle = nextWrapper.Position;
			PathCollection wrapperDisposed = new PathCollection ();
			if (lockList > 0) {
				wrapperDisposed.IsValid = optionsHandle + lockList <= nextWrapper.Length;
			}

			wrapperDisposed.optionsHandle = AllocateOutline (nextWrapper, ref wrapperDisposed.isValid);
			wrapperDisposed.wrapperDisposed = AllocateOutline (nextWrapper, ref wrapperDisposed.isValid);
			// Offsets are read into locals in header order. A zero offset means the subtable is
			// absent, and its property stays null.
			ushort classDefOffset = AllocateOutline (nextWrapper, ref wrapperDisposed.isValid);
			ushort version = AllocateOutline (nextWrapper, ref wrapperDisposed.isValid);
			wrapperDisposed.previousColor = AllocateOutline (nextWrapper, ref wrapperDisposed.isValid);
			ushort currentAddress = AllocateOutline (nextWrapper, ref wrapperDisposed.isValid);
			ushort keywordsCache = 0;
			// The mark glyph sets offset is only present from minor version 2, so it is read only
			// for those tables.
			if (wrapperDisposed.wrapperDisposed >= 2) {
				keywordsCache = AllocateOutline (nextWrapper, ref wrapperDisposed.isValid);
			}

			if (classDefOffset > 0) {
				// Get the glyph class definition table
				long filterHeader = nextWrapper.Seek (optionsHandle + classDefOffset, SeekOrigin.Begin);

				wrapperDisposed.lockLength = QueueEditor.SearchAspect (nextWrapper);
			}
			if (version > 0) {
				long previousGenerator = nextWrapper.Seek (optionsHandle + version, SeekOrigin.Begin);
				wrapperDisposed.BuildDrive = FormInfo.SearchAspect (nextWrapper);
			}
			if (currentAddress > 0) {
				long wrapperID = nextWrapper.Seek (optionsHandle + currentAddress, SeekOrigin.Begin);
				wrapperDisposed.previousSession = QueueEditor.SearchAspect (nextWrapper);
			}
			if (keywordsCache > 0) {
				long cancelID = nextWrapper.Seek (optionsHandle + keywordsCache, SeekOrigin.Begin);
				wrapperDisposed.rootSession = DatabaseQueue.SearchAspect (nextWrapper);
			}

			return wrapperDisposed;
		}

		/// <summary>
		/// Needs the glyph class table, so callers check SearchComponent first. Class 1 gives 0x2
		/// and class 2 gives 0x4. Class 3 gives 0x8 with the mark attachment class shifted into the
		/// high byte. Any other class gives 0.
		/// </summary>
		internal short ReduceToolbox (int nextWrapper)
		{
			int keywordsCache = lockLength.UncheckStream (nextWrapper);
			switch (keywordsCache) {
				case 1 :
					return nextVariable;
				case 2 :
					return windowInitialized;
				case 3 :
					keywordsCache = 0;
					if (previousSession != null) {
						keywordsCache = previousSession.UncheckStream (nextWrapper);
					}
					// For a class 3 glyph with mark class 5, the result is 0x8 | (5 << 8) = 0x508.
					// Without a mark class table the high byte stays 0.
					return (short) (sessionList | (keywordsCache << 8));
				default :
					return 0;
			}
		}
	}
}
