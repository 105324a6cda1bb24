/*
 * Parses a fixed-layout record from a stream into a table object whose properties expose each
 * field. ViewDrive records the start position, optionally checks that the declared length fits in
 * the stream, then reads every field in one fixed order through helpers returning ushort, short,
 * uint or double. Each helper receives the table's isValid field by ref, so each one can update
 * the validity flag; the method itself has no early exit. The units value and the four bounds are
 * public, the rest internal.
 */
using System.ComponentModel;

namespace MivaFen.Graphics.Fonts.Otf
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class OtfHeadTable : OtfTable
	{
		private ushort handlerHeader;

		private ushort timerID;

		private double firstAddress;

		private uint idID;

		private uint reasonList;

		private ushort nodeHeader;

		private ushort addressID;

		private double optionsInitialized;

		private double keywordsSet;

		private short childValues;

		private short managerSet;

		private short cancelAvailable;

		private short uriHandle;

		private ushort nameMap;

		private ushort firstFont;

		private short outputSet;

		private short rootCategory;

		private short versionList;

		internal OtfHeadTable()
		{
			// Fixes the tag for this table kind here, rather than reading it from the stream.
			tag = 1751474532u;
		}

		internal ushort GeneratePath
		{
			get
			{
				return handlerHeader;
			}
			set
			{
				handlerHeader = value;
			}
		}

		internal ushort GenerateBuilder
		{
			get
			{
				return timerID;
			}
			set
			{
				timerID = value;
			}
		}

		internal double PrintStub
		{
			get
			{
				return firstAddress;
			}
			set
			{
				firstAddress = value;
			}
		}

		internal uint ClearIcon
		{
			get
			{
				return idID;
			}
			set
			{
				idID = value;
			}
		}

		internal uint ProcessSymbol
		{
			get
			{
				return reasonList;
			}
			set
			{
				reasonList = value;
			}
		}

		internal ushort QuoteAddin
		{
			get
			{
				return nodeHeader;
			}
			set
			{
				nodeHeader = value;
			}
		}

		/// <summary>
		/// Backed by the seventh value ViewDrive reads, the ushort that follows the two ushorts,
		/// one double, two uints and one ushort before it.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ushort UnitsPerEm
		{
			get
			{
				return addressID;
			}
			set
			{
				addressID = value;
			}
		}

		internal double SearchDatabase
		{
			get
			{
				return optionsInitialized;
			}
			set
			{
				optionsInitialized = value;
			}
		}

		internal double RebuildResource
		{
			get
			{
				return keywordsSet;
			}
			set
			{
				keywordsSet = value;
			}
		}

		/// <summary>
		/// XMin, YMin, XMax and YMax are read as four consecutive short values in that order, so
		/// reordering these properties is harmless but reordering the reads is not.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public short XMin
		{
			get
			{
				return childValues;
			}
			set
			{
				childValues = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public short YMin
		{
			get
			{
				return managerSet;
			}
			set
			{
				managerSet = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public short XMax
		{
			get
			{
				return cancelAvailable;
			}
			set
			{
				cancelAvailable = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public short YMax
		{
			get
			{
				return uriHandle;
			}
			set
			{
				uriHandle = value;
			}
		}

		internal ushort ClearToolbox
		{
			get
			{
				return nameMap;
			}
			set
			{
				nameMap = value;
			}
		}

		internal ushort SearchLine
		{
			get
			{
				return firstFont;
			}
			set
			{
				firstFont = value;
			}
		}

		internal short NavigateAction
		{
			get
			{
				return outputSet;
			}
			set
			{
				outputSet = value;
			}
		}

		internal short SplitConfig
		{
			get
			{
				return rootCategory;
			}
			set
			{
				rootCategory = value;
			}
		}

		internal short BuildOptions
		{
			get
			{
				return versionList;
			}
			set
			{
				versionList = value;
			}
		}

		/// <summary>
		/// Reads the table from the stream's current position; timerID is the declared byte length,
		/// and zero skips the bounds check, leaving IsValid as it was after construction.
		/// </summary>
		internal static OtfHeadTable ViewDrive(System.IO.Stream handlerHeader, uint timerID)
		{
			long position = handlerHeader.Position;
			OtfHeadTable otfHeadTable = new OtfHeadTable();
			if (timerID > 0)
			{
				// Compared in long arithmetic, so a large uint length cannot wrap: position 100,
				// length 54 and stream length 150 give 154 > 150, so IsValid is false. Reading
				// continues either way.
				otfHeadTable.IsValid = position + timerID <= handlerHeader.Length;
			}
			// Inside this static method handlerHeader and timerID are the stream and length
			// parameters, while otfHeadTable.handlerHeader and otfHeadTable.timerID are instance
			// fields. Each read advances the stream, so the statement order must match the byte
			// layout exactly.
			otfHeadTable.handlerHeader = IncreaseCommand(handlerHeader, ref otfHeadTable.isValid);
			otfHeadTable.timerID = IncreaseCommand(handlerHeader, ref otfHeadTable.isValid);
			otfHeadTable.firstAddress = DisconnectQueue(handlerHeader, ref otfHeadTable.isValid);
			otfHeadTable.idID = LoadSolution(handlerHeader, ref otfHeadTable.isValid);
			otfHeadTable.reasonList = LoadSolution(handlerHeader, ref otfHeadTable.isValid);
			otfHeadTable.nodeHeader = IncreaseCommand(handlerHeader, ref otfHeadTable.isValid);
			otfHeadTable.addressID = IncreaseCommand(handlerHeader, ref otfHeadTable.isValid);
			uint num = LoadSolution(handlerHeader, ref otfHeadTable.isValid);
			LoadSolution(handlerHeader, ref otfHeadTable.isValid);
			uint num2 = LoadSolution(handlerHeader, ref otfHeadTable.isValid);
			uint num3 = LoadSolution(handlerHeader, ref otfHeadTable.isValid);
			otfHeadTable.childValues = CheckSolution(handlerHeader, ref otfHeadTable.isValid);
			otfHeadTable.managerSet = CheckSolution(handlerHeader, ref otfHeadTable.isValid);
			otfHeadTable.cancelAvailable = CheckSolution(handlerHeader, ref otfHeadTable.isValid);
			otfHeadTable.uriHandle = CheckSolution(handlerHeader, ref otfHeadTable.isValid);
			otfHeadTable.nameMap = IncreaseCommand(handlerHeader, ref otfHeadTable.isValid);
			otfHeadTable.firstFont = IncreaseCommand(handlerHeader, ref otfHeadTable.isValid);
			otfHeadTable.outputSet = CheckSolution(handlerHeader, ref otfHeadTable.isValid);
			otfHeadTable.rootCategory = CheckSolution(handlerHeader, ref otfHeadTable.isValid);
			otfHeadTable.versionList = CheckSolution(handlerHeader, ref otfHeadTable.isValid);
			return otfHeadTable;
		}
	}
}
