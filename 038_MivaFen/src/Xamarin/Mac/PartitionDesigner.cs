/*
 * Builds a tree of table objects from a seekable stream, parsing the tables that the stream holds
 * nested inside one another. Each static factory first records the stream position where its table
 * starts, then treats the ushort offsets it reads as relative to that start. A parent reads counts
 * and offset arrays, seeks to start plus each offset, and hands the stream to a child factory
 * chosen by a format or type number. The reads pass each table's inherited isValid flag by ref, so
 * they all report into that one flag. After parsing, ExitImage and RebuildDialog query the tree,
 * forwarding to child tables.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
	internal class FileTree : PartitionDesigner
	{
		public FileTree()
			: base()
		{
		}

		/// <summary>
		/// Reads a header of two ushorts and a uint size, then dispatches on the second ushort,
		/// which is also returned through lockHandle so the caller learns the wrapped type. Type 7
		/// yields null, type 8 throws NotImplementedException, and any value outside 1 to 8 falls
		/// through to null.
		/// </summary>
		internal static PartitionDesigner QuoteTextFile(Stream previousFilter, PackageTable firstValues, out ushort lockHandle)
		{
			long offset = previousFilter.Position;

			bool isValid = true;
			ushort type = OtfTable.SelectCommand(previousFilter, ref isValid);
			lockHandle = OtfTable.SelectCommand(previousFilter, ref isValid);
			uint size = OtfTable.RegisterOptions(previousFilter, ref isValid);

			// The wrapped table is parsed from the header start plus size; with the header at 100
			// and size 8, the child factory begins at 108.
			long seek = previousFilter.Seek(offset + size, SeekOrigin.Begin);

			switch (lockHandle)
			{
				case 1:
					return MenuItemEditor.QuoteTextFile(previousFilter);
				case 2:
					return LineService.QuoteTextFile(previousFilter);
				case 3:
					return ProjectHelper.QuoteTextFile(previousFilter);
				case 4:
					return StreamSet.QuoteTextFile(previousFilter);
				case 5:
					// Only types 5 and 6 receive the PackageTable; the other child factories take
					// the stream alone.
					return AspectLayout.QuoteTextFile(previousFilter, firstValues);
				case 6:
					return ReferenceHelper.QuoteTextFile(previousFilter, firstValues);
				case 7:
					return null;
				case 8:
					throw new NotImplementedException();
			}

			return null;
		}

		public override string ToString()
		{
			return "[░ Top Commissioner ░]";
		}
	}

	internal class PartitionDesigner : OtfTable
	{
		/// <summary>
		/// Holds the table's type number, which PageDesigner assigns after parsing each child.
		/// </summary>
		private int urlCache;

		public PartitionDesigner()
			: base()
		{
		}

		internal int PrintFile
		{
			get
			{
				return urlCache;
			}
			set
			{
				urlCache = value;
			}
		}

		/// <summary>
		/// The base versions either throw or return a neutral value (-1 or null), so only
		/// subclasses that override them can be queried.
		/// </summary>
		internal virtual bool ReplaceMenuItem()
		{
			throw new NotImplementedException();
		}

		internal virtual bool ExitImage(int previousFilter)
		{
			throw new NotImplementedException();
		}

		internal virtual int ClearImage(int previousFilter)
		{
			return -1;
		}

		internal virtual ushort[] RebuildDialog(params ushort[] previousFilter)
		{
			return null;
		}
	}

	internal class LineService : PartitionDesigner
	{
		#region members

		private ushort firstPropStore;
		private ushort currentFont;
		private ClientInvoker firstCategory;
		private int[][] previousPropStore;

		#endregion

		public LineService()
			: base()
		{ }

		internal ushort AddResource
		{
			get
			{
				return firstPropStore;
			}
			set
			{
				firstPropStore = value;
			}
		}

		internal ushort HideLine
		{
			get
			{
				return currentFont;
			}
			set
			{
				currentFont = value;
			}
		}

		internal ClientInvoker ProcessAddin
		{
			get
			{
				return firstCategory;
			}
			set
			{
				firstCategory = value;
			}
		}

		internal int[][] IncreaseActivity
		{
			get
			{
				return previousPropStore;
			}
			set
			{
				previousPropStore = value;
			}
		}

		/// <summary>
		/// The second ushort is an offset from the table start to a ClientInvoker, and a count is
		/// followed by that many offsets. Each of those offsets points to a ushort length followed
		/// by that many values.
		/// </summary>
		internal static LineService QuoteTextFile(Stream previousFilter)
		{
			long offset = previousFilter.Position;

			LineService actuator = new LineService();

			actuator.firstPropStore = OtfTable.SelectCommand(previousFilter, ref actuator.isValid);
			actuator.currentFont = OtfTable.SelectCommand(previousFilter, ref actuator.isValid);

			ushort newTargetCount = OtfTable.SelectCommand(previousFilter, ref actuator.isValid);
			ushort[] lastLine = new ushort[newTargetCount];

			// lastLine is filled before any seek, so the offsets must be read while the stream
			// still sits right after the count.
			OtfTable.UpdateNetwork(previousFilter, lastLine, ref actuator.isValid);

			// An offset of zero means no ClientInvoker, so ProcessAddin stays null.
			if (actuator.currentFont > 0L)
			{
				long seek = previousFilter.Seek(offset + actuator.currentFont, SeekOrigin.Begin);

				actuator.firstCategory = ClientInvoker.QuoteTextFile(previousFilter);
			}

			// One jagged row per offset; a count of zero gives an empty array and reads nothing
			// further.
			actuator.previousPropStore = new int[newTargetCount][];
			for (int i = 0; i < newTargetCount; i++)
			{
				long seek = previousFilter.Seek(offset + lastLine[i], SeekOrigin.Begin);

				ushort interpolatorCount = OtfTable.SelectCommand(previousFilter, ref actuator.isValid);
				actuator.previousPropStore[i] = new int[interpolatorCount];

				OtfTable.UpdateNetwork(previousFilter, actuator.previousPropStore[i], ref actuator.isValid);
			}

			return actuator;
		}

		/// <summary>
		/// Depends on ProcessAddin, which is only parsed when its offset is nonzero.
		/// </summary>
		internal override bool ExitImage(int previousFilter)
		{
			return firstCategory.ExitImage(previousFilter);
		}

		/// <summary>
		/// Replaces each input id that ProcessAddin maps to a valid row with that row's values, and
		/// keeps unmatched ids as they are. Example: input [5, 9], SplitMemory(5) = 0 with row 0 =
		/// [12, 13], SplitMemory(9) = -1, gives [12, 13, 9]. Without a ProcessAddin, the input
		/// array is returned unchanged.
		/// </summary>
		internal override ushort[] RebuildDialog(params ushort[] previousFilter)
		{
			if (firstCategory != null)
			{
				List<ushort> lastCategory = new List<ushort>();
				for (int i = 0; i < previousFilter.Length; i++)
				{
					int index = firstCategory.SplitMemory(previousFilter[i]);
					if (index >= 0 && index < previousPropStore.Length)
					{
						for (int j = 0; j < previousPropStore[index].Length; j++)
						{
							// Row values are stored as int and narrowed back to ushort here.
							lastCategory.Add((ushort)previousPropStore[index][j]);
						}
					}
					else
					{
						lastCategory.Add(previousFilter[i]);
					}
				}

				previousFilter = lastCategory.ToArray();
			}

			return previousFilter;
		}

		public override string ToString()
		{
			return "actuator";
		}
	}

	internal class ReferenceToken : OtfTable
	{
		private ushort lastLine;
		private short lastCategory;
		private short activeData;
		private ushort childLine;

		public ReferenceToken()
			: base()
		{ }

		internal short DisconnectActivator
		{
			get
			{
				return lastCategory;
			}
		}

		internal short FormatCommand
		{
			get
			{
				return activeData;
			}
		}

		/// <summary>
		/// Reads a format ushort and two signed values; format 2 adds one more ushort, and format 3
		/// consumes two more ushorts after them.
		/// </summary>
		internal static ReferenceToken QuoteTextFile(Stream previousFilter)
		{
			ReferenceToken collection = new ReferenceToken();

			collection.lastLine = OtfTable.SelectCommand(previousFilter, ref collection.isValid);

			collection.lastCategory = OtfTable.UpdateTextFile(previousFilter, ref collection.isValid);
			collection.activeData = OtfTable.UpdateTextFile(previousFilter, ref collection.isValid);

			if (collection.lastLine == 2)
			{
				collection.childLine = OtfTable.SelectCommand(previousFilter, ref collection.isValid);
			}
			if (collection.lastLine == 3)
			{
				ushort sxOpt = OtfTable.SelectCommand(previousFilter, ref collection.isValid);
				ushort syOpt = OtfTable.SelectCommand(previousFilter, ref collection.isValid);
			}

			return collection;
		}

		/// <summary>
		/// For each of formats 1 to 3, the two outputs are the two signed values widened to double.
		/// Any other format throws, so the output parameters are only set for those three formats.
		/// </summary>
		internal void EnableOptions(OtfFont previousFilter, out double firstValues, out double lockHandle)
		{
			switch (lastLine)
			{
				case 1:
					{
						firstValues = lastCategory;
						lockHandle = activeData;

						break;
					}
				case 2:
					{
						firstValues = lastCategory;
						lockHandle = activeData;

						break;
					}

				case 3:
					{
						firstValues = lastCategory;
						lockHandle = activeData;

						break;
					}
				default:
					{
						throw new NotImplementedException();
					}
			}
		}
	}

	internal class PageDesigner : OutlineOptions
	{
		private PartitionDesigner[] captionEnabled;

		internal PageDesigner()
			: base()
		{ }

		internal PartitionDesigner[] UpdateAssistant
		{
			get
			{
				return captionEnabled;
			}
		}

		/// <summary>
		/// A positive firstValues is the expected table length: IsValid becomes false if start plus
		/// that length runs past the end of the stream. Passing 0 skips this check.
		/// </summary>
		internal static PageDesigner QuoteTextFile(Stream previousFilter, int firstValues, BookmarkService lockHandle)
		{
			long offset = previousFilter.Position;

			PageDesigner collection = new PageDesigner();

			if (firstValues > 0)
			{
				collection.IsValid = (offset + firstValues) <= previousFilter.Length;
			}

			// FormatEmulator fills optionsID and previousReason, which the loop below depends on,
			// so it must run first.
			OutlineOptions.FormatEmulator(collection, previousFilter);

			ushort group_clientID = 0;

			collection.captionEnabled = new PartitionDesigner[collection.previousReason.Length];

			for (int i = 0; i < collection.previousReason.Length; i++)
			{
				// Each child is parsed at the table start plus its stored offset, and the type
				// number selects the child factory.
				long seek = previousFilter.Seek(offset + collection.previousReason[i], SeekOrigin.Begin);

				switch (collection.optionsID)
				{
					case 1:
						{
							collection.captionEnabled[i] = MemoryInvoker.QuoteTextFile(previousFilter);
							break;
						}
					case 2:
						{
							collection.captionEnabled[i] = ImageAttribute.QuoteTextFile(previousFilter);
							break;
						}
					case 3:
						{
							collection.captionEnabled[i] = ContextManager.QuoteTextFile(previousFilter);
							break;
						}
					case 4:
						{
							collection.captionEnabled[i] = DriveHelper.QuoteTextFile(previousFilter);
							break;
						}
					case 5:
						{
							collection.captionEnabled[i] = NodeStream.QuoteTextFile(previousFilter);
							break;
						}
					case 6:
						{
							collection.captionEnabled[i] = NodeInfo.QuoteTextFile(previousFilter);
							break;
						}
					case 7:
						{
							collection.captionEnabled[i] = AspectLayout.QuoteTextFile(previousFilter, null);
							break;
						}
					case 8:
						{
							collection.captionEnabled[i] = ReferenceHelper.QuoteTextFile(previousFilter, null);
							break;
						}
					case 9:
						{
							// Type 9 alone reports a further type number through group_clientID,
							// which replaces 9 as the child's PrintFile below.
							collection.captionEnabled[i] = PaneStream.QuoteTextFile(previousFilter, lockHandle, out group_clientID);
							break;
						}
				}
				collection.captionEnabled[i].PrintFile = (collection.optionsID == 9) ? group_clientID : collection.optionsID;
			}
			return collection;
		}

		internal override bool ReplaceMenuItem()
		{
			return false;
		}

		/// <summary>
		/// Asks each child in order and stops at the first that returns true; with no children the
		/// result is false.
		/// </summary>
		internal override bool ExitImage(int previousFilter)
		{
			bool exitSymbol = false;

			for (int i = 0; i < captionEnabled.Length; i++)
			{
				exitSymbol = captionEnabled[i].ExitImage(previousFilter);
				if (exitSymbol)
				{
					break;
				}
			}

			return exitSymbol;
		}

		public override string ToString()
		{
			return "[parent toolbar client]";
		}
	}

	/// <summary>
	/// Named values 1 to 9, the same range of type numbers that PageDesigner switches on.
	/// </summary>
	internal class AddinLoader
	{
		internal const ushort previousFilter = 1;
		internal const ushort firstValues = 2;
		internal const ushort lockHandle = 3;
		internal const ushort nextPath = 4;
		internal const ushort childManager = 5;
		internal const ushort variableDisposed = 6;
		internal const ushort urlPosition = 7;
		internal const ushort parentPropStore = 8;
		internal const ushort valuesAvailable = 9;
	}

	internal class DriveLayout : OtfTable
	{
		private ushort optionsAvailable;
		private GroupStack timer;
		private GroupStack rootPath;

		public DriveLayout()
			: base()
		{ }

		internal ushort DeleteConnection
		{
			get
			{
				return optionsAvailable;
			}
		}

		internal GroupStack RemoveMenuItem
		{
			get
			{
				return timer;
			}
		}

		internal GroupStack PrintMemory
		{
			get
			{
				return rootPath;
			}
		}

		/// <summary>
		/// firstValues says whether a leading ushort is present. lockHandle and nextPath are bit
		/// masks, each parsed into a GroupStack only when nonzero, so a zero mask leaves that
		/// property null.
		/// </summary>
		internal static DriveLayout QuoteTextFile(Stream previousFilter, bool firstValues, short lockHandle, short nextPath)
		{
			DriveLayout collection = new DriveLayout();

			if (firstValues)
			{
				collection.optionsAvailable = OtfTable.SelectCommand(previousFilter, ref collection.isValid);
			}

			if (lockHandle != 0)
			{
				// The two GroupStack blocks are read back to back, first for lockHandle and then
				// for nextPath, so their order matches the stream.
				collection.timer = GroupStack.DeployXmlFile(previousFilter, lockHandle);
			}

			if (nextPath != 0)
			{
				collection.rootPath = GroupStack.DeployXmlFile(previousFilter, nextPath);
			}

			return collection;
		}
	}

	internal class GroupStack : OtfTable
	{
		private short firstPropStore;

		/// <summary>
		/// Bit values for the mask in DeployXmlFile; each set bit adds one 16-bit field.
		/// </summary>
		internal const short generatorCollection = 1;
		internal const short childNode = 2;
		internal const short addressAvailable = 4;
		internal const short firstLine = 8;
		internal const short uriEnabled = 16;
		internal const short nameAvailable = 32;
		internal const short filterList = 64;
		internal const short currentId = 128;

		private short reasonLength;
		private short previousContainer;
		private short nodeToken;
		private short firstUrl;
		private ushort reasonList;
		private ushort previousAddress;
		private ushort timerCache;
		private ushort firstMessage;

		public GroupStack()
			: base()
		{ }

		internal short AddResource
		{
			get
			{
				return firstPropStore;
			}
		}

		internal short RemoveMethod
		{
			get
			{
				return reasonLength;
			}
		}

		internal short ExitSymbol
		{
			get
			{
				return previousContainer;
			}
		}

		internal short IncreaseStore
		{
			get
			{
				return nodeToken;
			}
		}

		internal short NavigateGroup
		{
			get
			{
				return firstUrl;
			}
		}

		/// <summary>
		/// The mask firstValues decides which fields follow, read in ascending bit order. Bits 1 to
		/// 8 yield signed values and bits 16 to 128 unsigned ones. Example: mask 5 (1 | 4) reads
		/// two shorts into RemoveMethod and IncreaseStore, and leaves the others at 0.
		/// </summary>
		internal static GroupStack DeployXmlFile(Stream previousFilter, short firstValues)
		{
			GroupStack collection = new GroupStack();

			collection.firstPropStore = firstValues;

			if ((firstValues & 1) == 1)
			{
				collection.reasonLength = OtfTable.UpdateTextFile(previousFilter, ref collection.isValid);
			}

			if ((firstValues & 2) == 2)
			{
				collection.previousContainer = OtfTable.UpdateTextFile(previousFilter, ref collection.isValid);
			}

			if ((firstValues & 4) == 4)
			{
				collection.nodeToken = OtfTable.UpdateTextFile(previousFilter, ref collection.isValid);
			}

			if ((firstValues & 8) == 8)
			{
				collection.firstUrl = OtfTable.UpdateTextFile(previousFilter, ref collection.isValid);
			}

			if ((firstValues & 16) == 16)
			{
				collection.reasonList = OtfTable.SelectCommand(previousFilter, ref collection.isValid);
			}

			if ((firstValues & 32) == 32)
			{
				collection.previousAddress = OtfTable.SelectCommand(previousFilter, ref collection.isValid);
			}

			if ((firstValues & 64) == 64)
			{
				collection.timerCache = OtfTable.SelectCommand(previousFilter, ref collection.isValid);
			}

			if ((firstValues & 128) == 128)
			{
				collection.firstMessage = OtfTable.SelectCommand(previousFilter, ref collection.isValid);
			}

			return collection;
		}

	}

	internal class DeploymentDictionary : OtfTable
	{
		private ushort lockInstance;
		private ushort[] activeManager;
		private OutlineOptions[] logAvailable;

		internal DeploymentDictionary()
			: base()
		{ }

		internal ushort EditTreeNode
		{
			get
			{
				return lockInstance;
			}
			set
			{
				lockInstance = value;
			}
		}

		internal ushort[] RemoveWindow
		{
			get
			{
				return activeManager;
			}
			set
			{
				activeManager = value;
			}
		}

		internal OutlineOptions[] DeleteTemplate
		{
			get
			{
				return logAvailable;
			}
			set
			{
				logAvailable = value;
			}
		}

		/// <summary>
		/// Reads a count and that many offsets, then parses a child at each offset. NodeSerializer
		/// is used when a PackageTable is given, otherwise PageDesigner when a BookmarkService is
		/// given; with neither, every DeleteTemplate entry stays null.
		/// </summary>
		internal static DeploymentDictionary QuoteTextFile(Stream previousFilter, int firstValues, PackageTable lockHandle, BookmarkService nextPath)
		{
			long offset = previousFilter.Position;

			DeploymentDictionary collection = new DeploymentDictionary();

			if (firstValues > 0)
			{
				collection.IsValid = (offset + firstValues) <= previousFilter.Length;
			}

			collection.lockInstance = OtfTable.SelectCommand(previousFilter, ref collection.isValid);

			collection.activeManager = new ushort[collection.lockInstance];
			OtfTable.UpdateNetwork(previousFilter, collection.activeManager, ref collection.isValid);

			collection.logAvailable = new OutlineOptions[collection.lockInstance];
			if (lockHandle != null)
			{
				for (int i = 0; i < collection.lockInstance; i++)
				{
					long seek = previousFilter.Seek(offset + collection.activeManager[i], SeekOrigin.Begin);
					// Children get length 0, which skips their own bounds check; only this table's
					// length is checked against the stream.
					collection.logAvailable[i] = NodeSerializer.QuoteTextFile(previousFilter, 0, lockHandle);
				}
			}
			else if (nextPath != null)
			{
				for (int i = 0; i < collection.lockInstance; i++)
				{
					long seek = previousFilter.Seek(offset + collection.activeManager[i], SeekOrigin.Begin);
					collection.logAvailable[i] = PageDesigner.QuoteTextFile(previousFilter, 0, nextPath);
				}
			}

			return collection;
		}
	}

	/// <summary>
	/// Shared header for lookup-style tables: a type number, a flag word, an offset count and its
	/// offsets, plus one extra ushort stored only when the childManager flag is set.
	/// </summary>
	internal class OutlineOptions : OtfTable
	{
		#region members

		protected ushort optionsID;

		protected IconToken fontCount;
		protected ushort handlerCount;
		protected ushort[] previousReason;
		protected ushort managerHeader;

		#endregion

		internal OutlineOptions()
			: base()
		{ }

		internal ushort RemoveCondition
		{
			get
			{
				return optionsID;
			}
			set
			{
				optionsID = value;
			}
		}

		internal IconToken Change
		{
			get
			{
				return fontCount;
			}
			set
			{
				fontCount = value;
			}
		}

		internal ushort UnregisterPane
		{
			get
			{
				return handlerCount;
			}
			set
			{
				handlerCount = value;
			}
		}

		internal ushort[] ClearVector
		{
			get
			{
				return previousReason;
			}
			set
			{
				previousReason = value;
			}
		}

		internal ushort ChangePage
		{
			get
			{
				return managerHeader;
			}
			set
			{
				managerHeader = value;
			}
		}

		/// <summary>
		/// Puts the flag word in the low 16 bits and, when childManager is set, managerHeader in
		/// the high 16 bits. Example: managerHeader 3 with such flags F gives (3 &lt;&lt; 16) | F,
		/// that is 196608 + F.
		/// </summary>
		internal int SelectBitmap()
		{
			int newRoot = (int)fontCount;

			if ((fontCount & IconToken.childManager) == IconToken.childManager)
			{
				newRoot = (managerHeader << 16) | newRoot;
			}

			return newRoot;
		}

		internal virtual bool ReplaceMenuItem()
		{
			throw new NotImplementedException();
		}

		internal virtual bool ExitImage(int previousFilter)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// The read order is fixed by the stream layout: type, flags, count, offsets, then the
		/// optional ushort, which is read only after the flags are known.
		/// </summary>
		internal static void FormatEmulator(OutlineOptions previousFilter, Stream firstValues)
		{
			previousFilter.optionsID = OtfTable.SelectCommand(firstValues, ref previousFilter.isValid);

			previousFilter.fontCount = (IconToken)OtfTable.SelectCommand(firstValues, ref previousFilter.isValid);
			previousFilter.handlerCount = OtfTable.SelectCommand(firstValues, ref previousFilter.isValid);

			previousFilter.previousReason = new ushort[previousFilter.handlerCount];
			OtfTable.UpdateNetwork(firstValues, previousFilter.previousReason, ref previousFilter.isValid);

			if ((previousFilter.Change & IconToken.childManager) == IconToken.childManager)
			{
				previousFilter.managerHeader = OtfTable.SelectCommand(firstValues, ref previousFilter.isValid);
			}
		}
	}

	internal class TemplateEventArgs : List<NetworkSettings>
	{
		internal TemplateEventArgs()
			: base()
		{ }
	}
}
