/*
 * Parses a nested family of binary records from a stream, each held in an OtfTable subclass whose
 * static OrderDirectory reads fields in a fixed order and passes the validity flag by reference to
 * every primitive read. SelectionSerializer reads a header, then an array of 8-byte entries; each
 * entry becomes an ActionStream, which follows its own offset to a BuilderSettings subtable.
 * BuilderSettings reads a BookmarkTable header and dispatches on its first field to one of five
 * reader types; the three shown here answer GeneratePartition lookups from different layouts.
 * Offsets are added to a base position handed down by the caller, so readers seek absolutely
 * instead of continuing sequentially, and declared counts are capped to what the stream still
 * holds.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
namespace MivaFen.Uwp
{
	/// <summary>
	/// Header record that owns the ActionStream array; its properties expose the two ushort header
	/// fields and that array, while the other header values stay in private fields.
	/// </summary>
	internal class SelectionSerializer : OtfTable
	{
		private uint cancelInstance;
		private uint logLength;
		private SymbolInvoker optionsID;
		private SymbolInvoker currentNode;
		private ushort uriList;
		private ushort valuesCollection;
		private byte firstFont;
		private byte outputDisposed;
		private byte firstCancel;
		private byte syncObjectInstance;
		private ActionStream[] nameCount;
		internal ushort RebuildFunction => uriList;
		internal ushort SearchMethod => valuesCollection;
		internal ActionStream[] DeleteCommand => nameCount;
		/// <summary>
		/// The header spans 48 bytes: four uints, two 12-byte SymbolInvoker records, two ushorts
		/// and four bytes. colorInitialized is the absolute base that the first uint is added to in
		/// order to locate the entry array.
		/// </summary>
		internal static SelectionSerializer OrderDirectory(Stream versionID, uint lastData, uint colorInitialized)
		{
			long position = versionID.Position;
			SelectionSerializer selectionSerializer = new SelectionSerializer();
			// A nonzero lastData is the caller's declared size; if that many bytes don't remain
			// the record is marked invalid up front, but reading still goes on.
			if (lastData > 0)
			{
				selectionSerializer.IsValid = position + lastData <= versionID.Length;
			}
			// Offset of the entry array, counted from colorInitialized.
			uint num = OtfTable.BuildReference(versionID, ref selectionSerializer.isValid);
			selectionSerializer.cancelInstance = OtfTable.BuildReference(versionID, ref selectionSerializer.isValid);
			// Declared number of 8-byte entries; it is capped before the array is allocated.
			selectionSerializer.logLength = OtfTable.BuildReference(versionID, ref selectionSerializer.isValid);
			_ = OtfTable.BuildReference(versionID, ref selectionSerializer.isValid);
			selectionSerializer.optionsID = SymbolInvoker.OrderDirectory(versionID, 0u);
			selectionSerializer.currentNode = SymbolInvoker.OrderDirectory(versionID, 0u);
			selectionSerializer.uriList = OtfTable.QuoteFile(versionID, ref selectionSerializer.isValid);
			selectionSerializer.valuesCollection = OtfTable.QuoteFile(versionID, ref selectionSerializer.isValid);
			selectionSerializer.firstFont = OtfTable.BatchBuildXmlFile(versionID, ref selectionSerializer.isValid);
			selectionSerializer.outputDisposed = OtfTable.BatchBuildXmlFile(versionID, ref selectionSerializer.isValid);
			selectionSerializer.firstCancel = OtfTable.BatchBuildXmlFile(versionID, ref selectionSerializer.isValid);
			selectionSerializer.syncObjectInstance = OtfTable.BatchBuildXmlFile(versionID, ref selectionSerializer.isValid);
			versionID.Seek(colorInitialized + num, SeekOrigin.Begin);
			// Entries that still fit: with 100 bytes after the array start, at most 12 entries are
			// read even if the header declares more, and IsValid turns false.
			long num3 = (versionID.Length - ((long)colorInitialized + num)) / 8;
			uint num4 = selectionSerializer.logLength;
			if (num4 > num3)
			{
				selectionSerializer.IsValid = false;
				num4 = (uint)System.Math.Max(0L, num3);
			}
			selectionSerializer.nameCount = new ActionStream[num4];
			for (uint num2 = 0u; num2 < num4; num2++)
			{
				// Every entry is located by absolute offset because ActionStream leaves the stream
				// inside its subtable, not after its 8 bytes; entry 3 starts 24 bytes past the
				// array start.
				long position2 = versionID.Seek(colorInitialized + num + (num2 * 8), SeekOrigin.Begin);
				// Offsets stored in an entry count from the array start, so that sum is passed as
				// the base.
				selectionSerializer.nameCount[num2] = ActionStream.OrderDirectory(versionID, 0u, colorInitialized + num);
			}
			return selectionSerializer;
		}
	}
	/// <summary>
	/// Reads a fixed run of 12 bytes, storing one unsigned and nine signed values; it shares its
	/// tag value with FileStream and TreeNodeScope.
	/// </summary>
	internal class SymbolInvoker : OtfTable
	{
		private sbyte filterEnabled;
		private sbyte propStoreInstance;
		private byte colorCollection;
		private sbyte queryEnabled;
		private sbyte lastLog;
		private sbyte rootFilter;
		private sbyte previousFont;
		private sbyte userData;
		private sbyte keywordsCache;
		private sbyte activeReason;
		internal SymbolInvoker()
		{
			tag = 1128418371u;
		}
		/// <summary>
		/// SelectionSerializer passes lastData 0 here, so no up-front bounds check is made for
		/// these records.
		/// </summary>
		internal static SymbolInvoker OrderDirectory(Stream versionID, uint lastData)
		{
			long position = versionID.Position;
			SymbolInvoker symbolInvoker = new SymbolInvoker();
			if (lastData > 0)
			{
				symbolInvoker.IsValid = position + lastData <= versionID.Length;
			}
			symbolInvoker.filterEnabled = (sbyte)OtfTable.BatchBuildXmlFile(versionID, ref symbolInvoker.isValid);
			symbolInvoker.propStoreInstance = (sbyte)OtfTable.BatchBuildXmlFile(versionID, ref symbolInvoker.isValid);
			symbolInvoker.colorCollection = OtfTable.BatchBuildXmlFile(versionID, ref symbolInvoker.isValid);
			symbolInvoker.queryEnabled = (sbyte)OtfTable.BatchBuildXmlFile(versionID, ref symbolInvoker.isValid);
			symbolInvoker.lastLog = (sbyte)OtfTable.BatchBuildXmlFile(versionID, ref symbolInvoker.isValid);
			symbolInvoker.rootFilter = (sbyte)OtfTable.BatchBuildXmlFile(versionID, ref symbolInvoker.isValid);
			symbolInvoker.previousFont = (sbyte)OtfTable.BatchBuildXmlFile(versionID, ref symbolInvoker.isValid);
			symbolInvoker.userData = (sbyte)OtfTable.BatchBuildXmlFile(versionID, ref symbolInvoker.isValid);
			symbolInvoker.keywordsCache = (sbyte)OtfTable.BatchBuildXmlFile(versionID, ref symbolInvoker.isValid);
			symbolInvoker.activeReason = (sbyte)OtfTable.BatchBuildXmlFile(versionID, ref symbolInvoker.isValid);
			byte b = OtfTable.BatchBuildXmlFile(versionID, ref symbolInvoker.isValid);
			byte b2 = OtfTable.BatchBuildXmlFile(versionID, ref symbolInvoker.isValid);
			return symbolInvoker;
		}
	}
	/// <summary>
	/// 8-byte entry: a ushort pair bounding an inclusive range, a uint subtable offset, and the
	/// BuilderSettings subtable read from that offset.
	/// </summary>
	internal class ActionStream : OtfTable
	{
		private ushort nodeDisposed;
		private ushort firstHandler;
		private BuilderSettings userDataDisposed;
		internal ushort JoinServer => nodeDisposed;
		internal ushort DeployCondition => firstHandler;
		internal BuilderSettings SelectProcess => userDataDisposed;
		internal static ActionStream OrderDirectory(Stream versionID, uint lastData, uint colorInitialized)
		{
			long position = versionID.Position;
			ActionStream actionStream = new ActionStream();
			if (lastData > 0)
			{
				actionStream.IsValid = position + lastData <= versionID.Length;
			}
			actionStream.nodeDisposed = OtfTable.QuoteFile(versionID, ref actionStream.isValid);
			actionStream.firstHandler = OtfTable.QuoteFile(versionID, ref actionStream.isValid);
			// Subtable offset, counted from the colorInitialized base rather than from this entry.
			uint num = OtfTable.BuildReference(versionID, ref actionStream.isValid);
			// The stream is left inside the subtable afterwards, which is why SelectionSerializer
			// seeks to each entry itself.
			long position2 = versionID.Seek((long)colorInitialized + (long)num, SeekOrigin.Begin);
			// Number of values in the inclusive range: first 10 and last 20 give 11. If last is
			// below first, the unsigned subtraction wraps to a very large count, which
			// GroupFactory then caps to what the stream holds.
			actionStream.userDataDisposed = BuilderSettings.OrderDirectory(versionID, (uint)actionStream.firstHandler - (uint)actionStream.nodeDisposed + 1u);
			return actionStream;
		}
	}
	/// <summary>
	/// 8-byte header at the start of every BuilderSettings subtable: a ushort format selector, a
	/// second ushort and a uint.
	/// </summary>
	internal class BookmarkTable : OtfTable
	{
		private ushort lineCollection;
		private ushort dataToken;
		private uint categoryList;
		internal ushort RegisterTextFile => lineCollection;
		internal ushort ViewConfig => dataToken;
		internal uint CleanControl => categoryList;
		internal static BookmarkTable OrderDirectory(Stream versionID, uint lastData)
		{
			long position = versionID.Position;
			BookmarkTable bookmarkTable = new BookmarkTable();
			if (lastData > 0)
			{
				bookmarkTable.IsValid = position + lastData <= versionID.Length;
			}
			bookmarkTable.lineCollection = OtfTable.QuoteFile(versionID, ref bookmarkTable.isValid);
			bookmarkTable.dataToken = OtfTable.QuoteFile(versionID, ref bookmarkTable.isValid);
			bookmarkTable.categoryList = OtfTable.BuildReference(versionID, ref bookmarkTable.isValid);
			return bookmarkTable;
		}
	}
	/// <summary>
	/// Base for the subtable readers; it keeps the header read before dispatch so the result can
	/// report it through ConnectContext.
	/// </summary>
	internal class BuilderSettings : OtfTable
	{
		protected BookmarkTable nameAvailable;
		internal BookmarkTable ConnectContext => nameAvailable;
		/// <summary>
		/// Reads the 8-byte header, then lets the format-specific reader continue right after it;
		/// lastData is the range count from ActionStream and is passed on only to formats 1 and 3.
		/// </summary>
		internal static BuilderSettings OrderDirectory(Stream versionID, uint lastData)
		{
			BuilderSettings builderSettings = null;
			BookmarkTable bookmarkTable = BookmarkTable.OrderDirectory(versionID, 0u);
			switch (bookmarkTable.RegisterTextFile)
			{
			case 1:
				builderSettings = MemoryHelper.OrderDirectory(versionID, lastData);
				break;
			case 2:
				builderSettings = EditorResolver.OrderDirectory(versionID);
				break;
			case 3:
				builderSettings = GroupFactory.OrderDirectory(versionID, lastData);
				break;
			case 4:
				builderSettings = BitmapSettings.OrderDirectory(versionID);
				break;
			case 5:
				builderSettings = DirectoryInvoker.OrderDirectory(versionID);
				break;
			}
			// A format outside 1 to 5 leaves the result null, so the caller gets null and no
			// header is attached.
			if (builderSettings != null)
			{
				builderSettings.nameAvailable = bookmarkTable;
			}
			return builderSettings;
		}
		/// <summary>
		/// Default lookup for formats without their own override: every query maps to 0, the same
		/// value the subclasses here return for an absent key.
		/// </summary>
		internal virtual uint GeneratePartition(ushort versionID, ushort lastData)
		{
			return 0u;
		}
	}
	/// <summary>
	/// Format 3: a dense array of ushort values, one per position in the range.
	/// </summary>
	internal class GroupFactory : BuilderSettings
	{
		private ushort[] lastCategory;
		internal static GroupFactory OrderDirectory(Stream versionID, uint lastData)
		{
			GroupFactory groupFactory = new GroupFactory();
			// Each value is 2 bytes, so the count is capped at half the bytes left; 7 bytes left
			// allows 3 values.
			long num = (versionID.Length - versionID.Position) / 2;
			uint num2 = lastData;
			if (num2 > num)
			{
				groupFactory.IsValid = false;
				num2 = (uint)System.Math.Max(0L, num);
			}
			groupFactory.lastCategory = new ushort[num2];
			OtfTable.DisconnectOptions(versionID, groupFactory.lastCategory, ref groupFactory.isValid);
			return groupFactory;
		}
		/// <summary>
		/// Indexes by the first argument minus the second: with second 10 and first 13 the result
		/// is element 3. A first argument below the second, or an index past the array end, gives
		/// 0.
		/// </summary>
		internal override uint GeneratePartition(ushort versionID, ushort lastData)
		{
			if (versionID < lastData || versionID - lastData >= lastCategory.Length)
			{
				return 0u;
			}
			return lastCategory[versionID - lastData];
		}
	}
	/// <summary>
	/// Format 4: a stored count followed by ushort key/value pairs, kept in a dictionary.
	/// </summary>
	internal class BitmapSettings : BuilderSettings
	{
		private Dictionary<ushort, ushort> firstData;
		internal static BitmapSettings OrderDirectory(Stream versionID)
		{
			BitmapSettings bitmapSettings = new BitmapSettings();
			// The stored uint is one less than the pair count and is summed in long so a maximal
			// value cannot wrap; a stored 2 means 3 pairs, 6 ushorts, 12 bytes.
			long num = (long)OtfTable.BuildReference(versionID, ref bitmapSettings.isValid) + 1;
			// Each pair takes 4 bytes, which bounds how many pairs can be read.
			long num2 = (versionID.Length - versionID.Position) / 4;
			if (num > num2)
			{
				bitmapSettings.IsValid = false;
				num = System.Math.Max(0L, num2);
			}
			ushort[] array = new ushort[num * 2];
			OtfTable.DisconnectOptions(versionID, array, ref bitmapSettings.isValid);
			bitmapSettings.firstData = new Dictionary<ushort, ushort>();
			// When a key repeats, the later pair overwrites the earlier one.
			for (int i = 0; i < array.Length; i += 2)
			{
				bitmapSettings.firstData[array[i]] = array[i + 1];
			}
			return bitmapSettings;
		}
		/// <summary>
		/// Looks up only the first argument; the second is ignored, and a missing key gives 0.
		/// </summary>
		internal override uint GeneratePartition(ushort versionID, ushort lastData)
		{
			if (!firstData.ContainsKey(versionID))
			{
				return 0u;
			}
			return firstData[versionID];
		}
	}
	/// <summary>
	/// Format 5: a uint multiplier, an 8-byte FileStream record and a list of ushort keys whose
	/// positions are scaled by the multiplier.
	/// </summary>
	internal class DirectoryInvoker : BuilderSettings
	{
		private uint queryHeader;
		/// <summary>
		/// FileStream here is the record class declared in this namespace, not
		/// System.IO.FileStream, because types of the enclosing namespace are found before using
		/// imports.
		/// </summary>
		private FileStream nextUserData;
		private ushort[] categoryDisposed;
		internal static DirectoryInvoker OrderDirectory(Stream versionID)
		{
			DirectoryInvoker directoryInvoker = new DirectoryInvoker();
			directoryInvoker.queryHeader = OtfTable.BuildReference(versionID, ref directoryInvoker.isValid);
			directoryInvoker.nextUserData = FileStream.OrderDirectory(versionID, 0u);
			uint num = OtfTable.BuildReference(versionID, ref directoryInvoker.isValid);
			// Keys are 2 bytes each, so the key count is capped at half the bytes left.
			long num2 = (versionID.Length - versionID.Position) / 2;
			if (num > num2)
			{
				directoryInvoker.IsValid = false;
				num = (uint)System.Math.Max(0L, num2);
			}
			directoryInvoker.categoryDisposed = new ushort[num];
			OtfTable.DisconnectOptions(versionID, directoryInvoker.categoryDisposed, ref directoryInvoker.isValid);
			return directoryInvoker;
		}
		/// <summary>
		/// Returns the key's index times queryHeader: a key at index 3 with queryHeader 12 gives
		/// 36. Only the first match counts, the product is computed in long and truncated to uint,
		/// and a key at index 0 gives 0 just like a missing key.
		/// </summary>
		internal override uint GeneratePartition(ushort versionID, ushort lastData)
		{
			int num = System.Array.IndexOf(categoryDisposed, versionID);
			if (num == -1)
			{
				return 0u;
			}
			return (uint)((long)num * (long)queryHeader);
		}
	}
	/// <summary>
	/// Reads a fixed run of 8 bytes, four unsigned and four signed, exposed through read-only
	/// properties.
	/// </summary>
	internal class FileStream : OtfTable
	{
		private byte variableHandle;
		private byte rootLock;
		private sbyte previousGenerator;
		private sbyte lockLength;
		private byte parentUri;
		private sbyte lineSet;
		private sbyte fontCount;
		private byte currentColor;
		internal byte IncreaseFile => variableHandle;
		internal byte PublishCondition => rootLock;
		internal sbyte OpenBitmap => previousGenerator;
		internal sbyte ToggleDialog => lockLength;
		internal byte TestClient => parentUri;
		internal sbyte CleanProject => lineSet;
		internal sbyte ShowStream => fontCount;
		internal byte TogglePage => currentColor;
		internal FileStream()
		{
			tag = 1128418371u;
		}
		internal static FileStream OrderDirectory(Stream versionID, uint lastData)
		{
			long position = versionID.Position;
			FileStream fileStream = new FileStream();
			if (lastData > 0)
			{
				fileStream.IsValid = position + lastData <= versionID.Length;
			}
			fileStream.variableHandle = OtfTable.BatchBuildXmlFile(versionID, ref fileStream.isValid);
			fileStream.rootLock = OtfTable.BatchBuildXmlFile(versionID, ref fileStream.isValid);
			fileStream.previousGenerator = (sbyte)OtfTable.BatchBuildXmlFile(versionID, ref fileStream.isValid);
			fileStream.lockLength = (sbyte)OtfTable.BatchBuildXmlFile(versionID, ref fileStream.isValid);
			fileStream.parentUri = OtfTable.BatchBuildXmlFile(versionID, ref fileStream.isValid);
			fileStream.lineSet = (sbyte)OtfTable.BatchBuildXmlFile(versionID, ref fileStream.isValid);
			fileStream.fontCount = (sbyte)OtfTable.BatchBuildXmlFile(versionID, ref fileStream.isValid);
			fileStream.currentColor = OtfTable.BatchBuildXmlFile(versionID, ref fileStream.isValid);
			return fileStream;
		}
	}
	/// <summary>
	/// Reads the same first five bytes as FileStream and stops there, with the same tag value.
	/// </summary>
	internal class TreeNodeScope : OtfTable
	{
		private byte variableHandle;
		private byte rootLock;
		private sbyte previousTimer;
		private sbyte idLength;
		private byte lockInstance;
		internal byte IncreaseFile => variableHandle;
		internal byte PublishCondition => rootLock;
		internal sbyte DisconnectProject => previousTimer;
		internal sbyte Show => idLength;
		internal byte DeleteForm => lockInstance;
		internal TreeNodeScope()
		{
			tag = 1128418371u;
		}
		internal static TreeNodeScope OrderDirectory(Stream versionID, uint lastData)
		{
			long position = versionID.Position;
			TreeNodeScope treeNodeScope = new TreeNodeScope();
			if (lastData > 0)
			{
				treeNodeScope.IsValid = position + lastData <= versionID.Length;
			}
			treeNodeScope.variableHandle = OtfTable.BatchBuildXmlFile(versionID, ref treeNodeScope.isValid);
			treeNodeScope.rootLock = OtfTable.BatchBuildXmlFile(versionID, ref treeNodeScope.isValid);
			treeNodeScope.previousTimer = (sbyte)OtfTable.BatchBuildXmlFile(versionID, ref treeNodeScope.isValid);
			treeNodeScope.idLength = (sbyte)OtfTable.BatchBuildXmlFile(versionID, ref treeNodeScope.isValid);
			treeNodeScope.lockInstance = OtfTable.BatchBuildXmlFile(versionID, ref treeNodeScope.isValid);
			return treeNodeScope;
		}
	}
}
