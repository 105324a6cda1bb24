/*
 * Parses a fixed sequence of ushort and short fields from a stream and exposes them as properties,
 * several paired with a scaled integer. The scaling divisor is passed to the constructor by
 * ViewDrive and kept in addressID; it is not read from the stream. Each scaled property computes
 * value * 1000 / addressID on every access with integer division, so results truncate toward zero
 * and nothing is cached.
 */
using System.ComponentModel;

namespace MivaFen.Graphics.Fonts.Otf
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class OtfHheaTable : OtfTable
	{
		/// <summary>
		/// Scale divisor from the constructor; every scaled property divides by it, so zero makes
		/// those getters throw DivideByZeroException.
		/// </summary>
		private int addressID;

		private ushort handlerHeader;

		private ushort timerID;

		private short lastKeywords;

		private short syncObjectMap;

		private short colorMap;

		private ushort userDataInstance;

		private short reasonDisposed;

		private short outputCache;

		private short optionsHeader;

		private short currentManager;

		private short lockPosition;

		private short queryCollection;

		private short childTimer;

		private short variableCount;

		private short userDataPosition;

		private short queryID;

		private short lineToken;

		private ushort keywordsHandle;

		/// <summary>
		/// Stores the divisor without validation; ViewDrive passes its uriMap argument here.
		/// </summary>
		internal OtfHheaTable(int handlerHeader)
		{
			tag = 1751672161u;
			addressID = handlerHeader;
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

		[EditorBrowsable(EditorBrowsableState.Never)]
		public short Ascender
		{
			get
			{
				return lastKeywords;
			}
			set
			{
				lastKeywords = value;
			}
		}

		/// <summary>
		/// Example: Ascender 1854 with divisor 2048 gives 1854000 / 2048 = 905, the 905.27
		/// truncated. The product is computed in int after promotion from short, so it cannot
		/// overflow for any short input.
		/// </summary>
		internal int LoadProcess => lastKeywords * 1000 / addressID;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public short Descender
		{
			get
			{
				return syncObjectMap;
			}
			set
			{
				syncObjectMap = value;
			}
		}

		/// <summary>
		/// A negative value truncates toward zero: -434 with divisor 2048 gives -434000 / 2048 =
		/// -211, not -212.
		/// </summary>
		internal int ListPlugin => syncObjectMap * 1000 / addressID;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public short LineGap
		{
			get
			{
				return colorMap;
			}
			set
			{
				colorMap = value;
			}
		}

		internal int CheckForm => colorMap * 1000 / addressID;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public ushort AdvanceWidthMax
		{
			get
			{
				return userDataInstance;
			}
			set
			{
				userDataInstance = value;
			}
		}

		/// <summary>
		/// AdvanceWidthMax is unsigned, so the result is never negative for a positive divisor, and
		/// 65535 * 1000 still fits in int.
		/// </summary>
		internal int SelectXmlFile => userDataInstance * 1000 / addressID;

		internal short ReplaceMethod
		{
			get
			{
				return reasonDisposed;
			}
			set
			{
				reasonDisposed = value;
			}
		}

		internal int EnableToolbox => reasonDisposed * 1000 / addressID;

		internal short ToggleEmulator
		{
			get
			{
				return outputCache;
			}
			set
			{
				outputCache = value;
			}
		}

		internal int QuotePath => outputCache * 1000 / addressID;

		internal short BatchBuildActivity
		{
			get
			{
				return optionsHeader;
			}
			set
			{
				optionsHeader = value;
			}
		}

		internal int DeploySymbol => optionsHeader * 1000 / addressID;

		internal short NavigateBookmark
		{
			get
			{
				return currentManager;
			}
			set
			{
				currentManager = value;
			}
		}

		internal short IncreaseServer
		{
			get
			{
				return lockPosition;
			}
			set
			{
				lockPosition = value;
			}
		}

		internal short RebuildBitmap
		{
			get
			{
				return queryCollection;
			}
			set
			{
				queryCollection = value;
			}
		}

		internal short FormatMethod
		{
			get
			{
				return childTimer;
			}
			set
			{
				childTimer = value;
			}
		}

		internal short DisableAssistant
		{
			get
			{
				return variableCount;
			}
			set
			{
				variableCount = value;
			}
		}

		internal short CloseDockingPane
		{
			get
			{
				return userDataPosition;
			}
			set
			{
				userDataPosition = value;
			}
		}

		internal short AllocateGroup
		{
			get
			{
				return queryID;
			}
			set
			{
				queryID = value;
			}
		}

		internal short ReplaceRegistry
		{
			get
			{
				return lineToken;
			}
			set
			{
				lineToken = value;
			}
		}

		internal ushort ResolveOutline
		{
			get
			{
				return keywordsHandle;
			}
			set
			{
				keywordsHandle = value;
			}
		}

		/// <summary>
		/// Reads the table at the current stream position; uriMap becomes the scale divisor and
		/// timerID is the declared byte length, with zero skipping the bounds check.
		/// </summary>
		internal static OtfHheaTable ViewDrive(System.IO.Stream handlerHeader, uint timerID, int uriMap)
		{
			long position = handlerHeader.Position;
			OtfHheaTable otfHheaTable = new OtfHheaTable(uriMap);
			if (timerID > 0)
			{
				otfHheaTable.IsValid = position + timerID <= handlerHeader.Length;
			}
			// Reads follow the exact order of the field declarations after addressID, one helper
			// call per field with isValid passed by ref; the unsigned reads are the first two, the
			// sixth and the last.
			otfHheaTable.handlerHeader = IncreaseCommand(handlerHeader, ref otfHheaTable.isValid);
			otfHheaTable.timerID = IncreaseCommand(handlerHeader, ref otfHheaTable.isValid);
			otfHheaTable.lastKeywords = CheckSolution(handlerHeader, ref otfHheaTable.isValid);
			otfHheaTable.syncObjectMap = CheckSolution(handlerHeader, ref otfHheaTable.isValid);
			otfHheaTable.colorMap = CheckSolution(handlerHeader, ref otfHheaTable.isValid);
			otfHheaTable.userDataInstance = IncreaseCommand(handlerHeader, ref otfHheaTable.isValid);
			otfHheaTable.reasonDisposed = CheckSolution(handlerHeader, ref otfHheaTable.isValid);
			otfHheaTable.outputCache = CheckSolution(handlerHeader, ref otfHheaTable.isValid);
			otfHheaTable.optionsHeader = CheckSolution(handlerHeader, ref otfHheaTable.isValid);
			otfHheaTable.currentManager = CheckSolution(handlerHeader, ref otfHheaTable.isValid);
			otfHheaTable.lockPosition = CheckSolution(handlerHeader, ref otfHheaTable.isValid);
			otfHheaTable.queryCollection = CheckSolution(handlerHeader, ref otfHheaTable.isValid);
			otfHheaTable.childTimer = CheckSolution(handlerHeader, ref otfHheaTable.isValid);
			otfHheaTable.variableCount = CheckSolution(handlerHeader, ref otfHheaTable.isValid);
			otfHheaTable.userDataPosition = CheckSolution(handlerHeader, ref otfHheaTable.isValid);
			otfHheaTable.queryID = CheckSolution(handlerHeader, ref otfHheaTable.isValid);
			otfHheaTable.lineToken = CheckSolution(handlerHeader, ref otfHheaTable.isValid);
			otfHheaTable.keywordsHandle = IncreaseCommand(handlerHeader, ref otfHheaTable.isValid);
			return otfHheaTable;
		}
	}
}
