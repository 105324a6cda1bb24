/*
 * Reads one value record whose fields are chosen by a bit mask. ToggleAction creates the object,
 * keeps the mask in _EarlyID and reads one field for each set bit, in ascending bit order,
 * starting at the stream's current position. The low four bits read signed values through
 * SplitBuilder and the next four read unsigned values through BuildTreeNode. Fields for clear bits
 * stay zero, and bits above 0x0080 are ignored. Callers such as AssemblySite, ControlResolver and
 * ProcessEventArgs pass in the mask and get the stream back positioned just past the record.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
	/// <summary>
	/// Class which encapsulates value record table entry.
	/// </summary>
	class ActivityCollection : MivaFen.Graphics.Fonts.Otf.OtfTable
	{

		#region ValueRecord Constants

		/// <summary>
		/// Apply placement (x placement) value.
		/// </summary>
		internal const short nextGenerator = 0x0001;
		/// <summary>
		/// Apply placement (y placement) value.
		/// </summary>
		internal const short wrapper = 0x0002;
		/// <summary>
		/// Apply advance (x advance) value.
		/// </summary>
		internal const short captionHeader = 0x0004;
		/// <summary>
		/// Apply advance (y advance) value.
		/// </summary>
		internal const short childHandler = 0x0008;
		/// <summary>
		/// Device or VariationIndex table (placement x coordinate).
		/// </summary>
		internal const short currentLog = 0x0010;
		/// <summary>
		/// Device or VariationIndex table (placement y coordinate).
		/// </summary>
		internal const short pathInitialized = 0x0020;
		/// <summary>
		/// Device or VariationIndex table (advance x coordinate).
		/// </summary>
		internal const short queryID = 0x0040;
		/// <summary>
		/// Device or VariationIndex table (advance y coordinate).
		/// </summary>
		internal const short childContainer = 0x0080;
		#endregion

		#region Past
		/// <summary>
		/// The mask the record was read with. ReduceLine returns it, and it is the only way to tell
		/// which of the other fields came from the stream and which are zero because their bit was
		/// clear.
		/// </summary>
		private short _EarlyID;
		private short _SearchWindow;
		private short _CheckWindow;
		private short _BuildContainer;
		private short _AdvanceHeight;
		private ushort _LogPane;
		private ushort _WindowInitialized;
		private ushort _MessagePane;
		private ushort _SessionPane;
		#endregion

		#region Constructors & Initializer
		public ActivityCollection()
		{
		}
		#endregion


		#region Value Record Properties

		internal short ReduceLine 
		{
			get { return _EarlyID; }
		}

		internal short DisconnectPage 
		{
			get { return _SearchWindow; }
		}

		internal short SaveReference 
		{
			get { return _CheckWindow; }
		}

		internal short SearchAddin 
		{
			get { return _BuildContainer; }
		}

		internal short SelectEmulator 
		{
			get { return _AdvanceHeight; }
		}

		#endregion

		#region Public Methods
		/// <summary>
		/// BuildParameter must sit on the first byte of the record. Example: LogWindow 0x0005 reads
		/// two signed values, the first into _SearchWindow and the second into _BuildContainer, and
		/// leaves every other field zero. A mask of 0 reads nothing and leaves the stream where it
		/// was.
		/// </summary>
		internal static ActivityCollection ToggleAction(System.IO.Stream BuildParameter, short LogWindow)
		{
			ActivityCollection ObjectSet = new ActivityCollection();
			ObjectSet._EarlyID = LogWindow;

			// The checks run in bit order because the stream holds the fields in that order.
			// Reordering them would put values into the wrong fields and shift every later read.
			if ((LogWindow & nextGenerator) == nextGenerator)
			{
				ObjectSet._SearchWindow = OtfTable.SplitBuilder(BuildParameter, ref ObjectSet.isValid);
			}
			if ((LogWindow & wrapper) == wrapper)
			{
				ObjectSet._CheckWindow = OtfTable.SplitBuilder(BuildParameter, ref ObjectSet.isValid);
			}
			if ((LogWindow & captionHeader) == captionHeader)
			{
				ObjectSet._BuildContainer = OtfTable.SplitBuilder(BuildParameter, ref ObjectSet.isValid);
			}
			if ((LogWindow & childHandler) == childHandler)
			{
				ObjectSet._AdvanceHeight = OtfTable.SplitBuilder(BuildParameter, ref ObjectSet.isValid);
			}
			if ((LogWindow & currentLog) == currentLog)
			{
				ObjectSet._LogPane = OtfTable.BuildTreeNode(BuildParameter, ref ObjectSet.isValid);
			}
			if ((LogWindow & pathInitialized) == pathInitialized)
			{
				ObjectSet._WindowInitialized = OtfTable.BuildTreeNode(BuildParameter, ref ObjectSet.isValid);
			}
			if ((LogWindow & queryID) == queryID)
			{
				ObjectSet._MessagePane = OtfTable.BuildTreeNode(BuildParameter, ref ObjectSet.isValid);
			}
			if ((LogWindow & childContainer) == childContainer)
			{
				ObjectSet._SessionPane = OtfTable.BuildTreeNode(BuildParameter, ref ObjectSet.isValid);
			}

			return ObjectSet;
		}
		#endregion
	}
}
