/*
 * Reads a long, fixed-order run of metric fields from a stream into private fields and exposes
 * each one through a property. The first ushort read decides how much of an optional tail exists.
 * A value above 0 adds two 32-bit values and a value above 1 adds two more shorts; a lower value
 * leaves them at zero or derives one from the caller's argument. TypoLeading is never read; it is
 * computed from the three typo metrics. A length check sets the validity flag, which is then
 * passed by reference through every read.
 */
using System.ComponentModel;
using System.IO;

namespace MivaFen.Graphics.Fonts.Otf
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class OtfOS2Table : OtfTable
	{
		/// <summary>
		/// First value read; the tail reads at the end of ViewDrive depend on whether it is above 0
		/// or above 1.
		/// </summary>
		private ushort rootGenerator;

		private short outputDisposed;

		private ushort currentFilter;

		private ushort previousHandler;

		private ushort rootOutput;

		private short lineList;

		private short valuesCache;

		private short childPath;

		private short rootFilter;

		private short parentSession;

		private short captionEnabled;

		private short messageCollection;

		private short reasonID;

		private short queryToken;

		private short namesList;

		private short handlerSet;

		/// <summary>
		/// Ten raw bytes copied from the stream without any decoding.
		/// </summary>
		private byte[] previousNames;

		private uint versionDisposed;

		private uint parentContainer;

		private uint firstUrl;

		private uint outputEnabled;

		private uint variableAvailable;

		private ushort currentVariable;

		private ushort namePosition;

		private ushort currentMessage;

		private short namesInitialized;

		private short nextVersion;

		private short generatorToken;

		private short nextData;

		private ushort lastUrl;

		private ushort valuesLength;

		/// <summary>
		/// This field and the next stay 0 unless the first value read is above 0.
		/// </summary>
		private int messageInitialized;

		private int rootQuery;

		/// <summary>
		/// Stays 0 unless the first value read is above 1.
		/// </summary>
		private short timerCount;

		/// <summary>
		/// Read from the stream when the first value is above 1; otherwise derived from the uriMap
		/// argument.
		/// </summary>
		private short colorInstance;

		internal OtfOS2Table()
		{
			tag = 1330851634u;
		}

		/// <summary>
		/// Exposes the first value read, which ViewDrive uses to choose how much of the optional
		/// tail to read.
		/// </summary>
		internal ushort ConnectIcon
		{
			get
			{
				return rootGenerator;
			}
			set
			{
				rootGenerator = value;
			}
		}

		internal short EditGroup
		{
			get
			{
				return outputDisposed;
			}
			set
			{
				outputDisposed = value;
			}
		}

		internal ushort SortConfig
		{
			get
			{
				return currentFilter;
			}
			set
			{
				currentFilter = value;
			}
		}

		internal ushort NavigateSymbol
		{
			get
			{
				return previousHandler;
			}
			set
			{
				previousHandler = value;
			}
		}

		internal ushort UpdateDomain
		{
			get
			{
				return rootOutput;
			}
			set
			{
				rootOutput = value;
			}
		}

		internal short DisposeForm
		{
			get
			{
				return lineList;
			}
			set
			{
				lineList = value;
			}
		}

		internal short ProcessClient
		{
			get
			{
				return valuesCache;
			}
			set
			{
				valuesCache = value;
			}
		}

		internal short IncreaseDeployment
		{
			get
			{
				return childPath;
			}
			set
			{
				childPath = value;
			}
		}

		internal short ShowStore
		{
			get
			{
				return rootFilter;
			}
			set
			{
				rootFilter = value;
			}
		}

		internal short ProcessOutline
		{
			get
			{
				return parentSession;
			}
			set
			{
				parentSession = value;
			}
		}

		internal short ShowAspect
		{
			get
			{
				return captionEnabled;
			}
			set
			{
				captionEnabled = value;
			}
		}

		internal short InsertAspect
		{
			get
			{
				return messageCollection;
			}
			set
			{
				messageCollection = value;
			}
		}

		internal short ReplacePath
		{
			get
			{
				return reasonID;
			}
			set
			{
				reasonID = value;
			}
		}

		internal short ReduceAssembly
		{
			get
			{
				return queryToken;
			}
			set
			{
				queryToken = value;
			}
		}

		internal short ViewImage
		{
			get
			{
				return namesList;
			}
			set
			{
				namesList = value;
			}
		}

		internal short ReplaceForm
		{
			get
			{
				return handlerSet;
			}
			set
			{
				handlerSet = value;
			}
		}

		/// <summary>
		/// Returns the stored array itself, so changing its elements changes the table's data.
		/// </summary>
		internal byte[] DetachStub
		{
			get
			{
				return previousNames;
			}
			set
			{
				previousNames = value;
			}
		}

		internal uint CloneNode
		{
			get
			{
				return versionDisposed;
			}
			set
			{
				versionDisposed = value;
			}
		}

		internal uint ProcessDisk
		{
			get
			{
				return parentContainer;
			}
			set
			{
				parentContainer = value;
			}
		}

		internal uint Change
		{
			get
			{
				return firstUrl;
			}
			set
			{
				firstUrl = value;
			}
		}

		internal uint PrintDatabase
		{
			get
			{
				return outputEnabled;
			}
			set
			{
				outputEnabled = value;
			}
		}

		internal uint FreeDeployment
		{
			get
			{
				return variableAvailable;
			}
			set
			{
				variableAvailable = value;
			}
		}

		internal ushort DeployWindow
		{
			get
			{
				return currentVariable;
			}
			set
			{
				currentVariable = value;
			}
		}

		internal ushort DeployView
		{
			get
			{
				return namePosition;
			}
			set
			{
				namePosition = value;
			}
		}

		internal ushort AllocateCommand
		{
			get
			{
				return currentMessage;
			}
			set
			{
				currentMessage = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public short STypoAscender
		{
			get
			{
				return namesInitialized;
			}
			set
			{
				namesInitialized = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public short STypoDescender
		{
			get
			{
				return nextVersion;
			}
			set
			{
				nextVersion = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public short STypoLineGap
		{
			get
			{
				return generatorToken;
			}
			set
			{
				generatorToken = value;
			}
		}

		/// <summary>
		/// Not stored in the stream; ViewDrive sets it from the ascender, descender and line gap.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public short TypoLeading
		{
			get
			{
				return nextData;
			}
			set
			{
				nextData = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public ushort UsWinAscent
		{
			get
			{
				return lastUrl;
			}
			set
			{
				lastUrl = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public ushort UsWinDescent
		{
			get
			{
				return valuesLength;
			}
			set
			{
				valuesLength = value;
			}
		}

		/// <summary>
		/// Zero when the first value read is 0.
		/// </summary>
		internal int ProcessDeployment
		{
			get
			{
				return messageInitialized;
			}
			set
			{
				messageInitialized = value;
			}
		}

		internal int HideView
		{
			get
			{
				return rootQuery;
			}
			set
			{
				rootQuery = value;
			}
		}

		/// <summary>
		/// Zero unless the first value read is above 1.
		/// </summary>
		internal short FindCommand
		{
			get
			{
				return timerCount;
			}
			set
			{
				timerCount = value;
			}
		}

		internal short PublishNode
		{
			get
			{
				return colorInstance;
			}
			set
			{
				colorInstance = value;
			}
		}

		/// <summary>
		/// Reads every field in the listed order, so the stream must sit at the table's start, and
		/// moving any call shifts all later values. timerID is the table length and is checked
		/// against the stream only when it is non-zero. uriMap is used only when the first value is
		/// 0 or 1.
		/// </summary>
		internal static OtfOS2Table ViewDrive(Stream handlerHeader, uint timerID, int uriMap)
		{
			long position = handlerHeader.Position;
			OtfOS2Table otfOS2Table = new OtfOS2Table();
			if (timerID > 0)
			{
				otfOS2Table.IsValid = position + timerID <= handlerHeader.Length;
			}
			// Must be read first, because the branches at the end test it.
			otfOS2Table.rootGenerator = IncreaseCommand(handlerHeader, ref otfOS2Table.isValid);
			otfOS2Table.outputDisposed = CheckSolution(handlerHeader, ref otfOS2Table.isValid);
			otfOS2Table.currentFilter = IncreaseCommand(handlerHeader, ref otfOS2Table.isValid);
			otfOS2Table.previousHandler = IncreaseCommand(handlerHeader, ref otfOS2Table.isValid);
			otfOS2Table.rootOutput = IncreaseCommand(handlerHeader, ref otfOS2Table.isValid);
			otfOS2Table.lineList = CheckSolution(handlerHeader, ref otfOS2Table.isValid);
			otfOS2Table.valuesCache = CheckSolution(handlerHeader, ref otfOS2Table.isValid);
			otfOS2Table.childPath = CheckSolution(handlerHeader, ref otfOS2Table.isValid);
			otfOS2Table.rootFilter = CheckSolution(handlerHeader, ref otfOS2Table.isValid);
			otfOS2Table.parentSession = CheckSolution(handlerHeader, ref otfOS2Table.isValid);
			otfOS2Table.captionEnabled = CheckSolution(handlerHeader, ref otfOS2Table.isValid);
			otfOS2Table.messageCollection = CheckSolution(handlerHeader, ref otfOS2Table.isValid);
			otfOS2Table.reasonID = CheckSolution(handlerHeader, ref otfOS2Table.isValid);
			otfOS2Table.queryToken = CheckSolution(handlerHeader, ref otfOS2Table.isValid);
			otfOS2Table.namesList = CheckSolution(handlerHeader, ref otfOS2Table.isValid);
			otfOS2Table.handlerSet = CheckSolution(handlerHeader, ref otfOS2Table.isValid);
			// The buffer is allocated here so the helper can fill it in place.
			otfOS2Table.previousNames = new byte[10];
			JoinAssistant(handlerHeader, otfOS2Table.previousNames, ref otfOS2Table.isValid);
			otfOS2Table.versionDisposed = LoadSolution(handlerHeader, ref otfOS2Table.isValid);
			otfOS2Table.parentContainer = LoadSolution(handlerHeader, ref otfOS2Table.isValid);
			otfOS2Table.firstUrl = LoadSolution(handlerHeader, ref otfOS2Table.isValid);
			otfOS2Table.outputEnabled = LoadSolution(handlerHeader, ref otfOS2Table.isValid);
			otfOS2Table.variableAvailable = LoadSolution(handlerHeader, ref otfOS2Table.isValid);
			otfOS2Table.currentVariable = IncreaseCommand(handlerHeader, ref otfOS2Table.isValid);
			otfOS2Table.namePosition = IncreaseCommand(handlerHeader, ref otfOS2Table.isValid);
			otfOS2Table.currentMessage = IncreaseCommand(handlerHeader, ref otfOS2Table.isValid);
			otfOS2Table.namesInitialized = CheckSolution(handlerHeader, ref otfOS2Table.isValid);
			otfOS2Table.nextVersion = CheckSolution(handlerHeader, ref otfOS2Table.isValid);
			otfOS2Table.generatorToken = CheckSolution(handlerHeader, ref otfOS2Table.isValid);
			// Derived, not read. Ascender 800, descender -200 and gap 90 give 800 - (-200) + 90 =
			// 1090. The short cast keeps only the low 16 bits if the sum leaves the short range.
			otfOS2Table.nextData = (short)(otfOS2Table.STypoAscender - otfOS2Table.STypoDescender + otfOS2Table.STypoLineGap);
			otfOS2Table.lastUrl = IncreaseCommand(handlerHeader, ref otfOS2Table.isValid);
			otfOS2Table.valuesLength = IncreaseCommand(handlerHeader, ref otfOS2Table.isValid);
			otfOS2Table.messageInitialized = 0;
			otfOS2Table.rootQuery = 0;
			if (otfOS2Table.rootGenerator > 0)
			{
				// The uint values are cast to int in an unchecked context, so a value above
				// int.MaxValue comes out negative.
				otfOS2Table.messageInitialized = (int)LoadSolution(handlerHeader, ref otfOS2Table.isValid);
				otfOS2Table.rootQuery = (int)LoadSolution(handlerHeader, ref otfOS2Table.isValid);
			}
			if (otfOS2Table.rootGenerator > 1)
			{
				otfOS2Table.timerCount = CheckSolution(handlerHeader, ref otfOS2Table.isValid);
				otfOS2Table.colorInstance = CheckSolution(handlerHeader, ref otfOS2Table.isValid);
			}
			else
			{
				// Uses 70 percent of uriMap, truncated toward zero: 1000 gives 700, and 1001 gives
				// 700.7, stored as 700.
				otfOS2Table.colorInstance = (short)(0.7 * (double)uriMap);
			}
			return otfOS2Table;
		}
	}
}
