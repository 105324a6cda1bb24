/*
 * AspectEventArgs parses a header, then an inline list of ConnectionTable records that all share
 * one flag word, then follows an optional offset into the inherited lockSet. ConnectionTable reads
 * one variable-length record. Each bit of the flag word, tested from the lowest up, adds one
 * 16-bit field in that order, so the flag decides both which fields are filled and how far the
 * stream advances.
 */
namespace MivaFen.Xamarin.Android {
	using System.IO;
	using MivaFen.Graphics.Fonts.Otf;

	internal class AspectEventArgs : Component {
		private ConnectionTable[] rootContainer;

		internal AspectEventArgs()
			: base() {
		}
		internal ConnectionTable[] AddStore {
			get {
				return this.rootContainer;
			}
		}
		/// <summary>
		/// The list is read immediately after the four header fields, so the stream must not move
		/// between them; the offset is followed only afterwards.
		/// </summary>
		internal static new AspectEventArgs SplitTeltanex(Stream windowSet) {
			long tableOffset = windowSet.Position;
			var result = new AspectEventArgs();

			result.windowPosition = OtfTable.FormatResource(windowSet, ref result.isValid);
			ushort selectedRecordOffset = OtfTable.Navigate(windowSet, ref result.isValid);
			result.variableSet = OtfTable.FormatResource(windowSet, ref result.isValid);
			ushort varSelectCount = OtfTable.Navigate(windowSet, ref result.isValid);

			// varSelectCount of zero gives an empty array, and no record bytes are consumed.
			result.rootContainer = new ConnectionTable[varSelectCount];
			for (int i = 0; i < varSelectCount; i++)
				result.rootContainer[i] = ConnectionTable.ListBitmap(windowSet, result.variableSet);

			if (selectedRecordOffset > 0) {
				long p = windowSet.Seek(tableOffset + selectedRecordOffset, SeekOrigin.Begin);
				result.lockSet = AssistantSettings.ResolveCommand(windowSet);
			}
			return result;
		}

		public override string ToString() {
			return TextFileStack.ShowDomain(132098);
		}
	}

	internal class ConnectionTable : OtfTable {
		/// <summary>
		/// Keeps the flag word the record was read with, so a caller can tell which of the fields
		/// below were present rather than left at zero.
		/// </summary>
		private short valuesCollection;
		/// <summary>
		/// Bit values tested in ListBitmap. The eight fields below are declared in the same order
		/// as the bits are checked.
		/// </summary>
		internal const short nextContainer = 1;
		internal const short queryEnabled = 2;
		internal const short colorPosition = 4;
		internal const short activeReason = 8;
		internal const short managerID = 16;
		internal const short colorHandle = 32;
		internal const short activeOptions = 64;
		internal const short idID = 128;
		private short namesToken;
		private short versionPosition;
		private short addressToken;
		private short cancelID;
		private ushort handlerCount;
		private ushort cancelCache;
		private ushort previousLine;
		private ushort versionMap;

		public ConnectionTable() {
		}

		internal short TestTextFile {
			get {
				return this.valuesCollection;
			}
		}

		internal short FormatAddin {
			get {
				return this.namesToken;
			}
		}
		internal short ReduceDatabase {
			get {
				return this.versionPosition;
			}
		}
		internal short DetachContext {
			get {
				return this.addressToken;
			}
		}
		internal short AddView {
			get {
				return this.cancelID;
			}
		}

		/// <summary>
		/// Example: flag 5 (bits 1 and 4) reads two 16-bit values, into namesToken and then
		/// addressToken. A flag of 0 reads nothing. The first four fields are read signed through
		/// FormatResource, and the last four unsigned through Navigate.
		/// </summary>
		internal static ConnectionTable ListBitmap(Stream windowSet, short currentHandler) {
			var result = new ConnectionTable();

			result.valuesCollection = currentHandler;
			if ((currentHandler & nextContainer) == nextContainer)
				result.namesToken = OtfTable.FormatResource(windowSet, ref result.isValid);

			if ((currentHandler & queryEnabled) == queryEnabled)
				result.versionPosition = OtfTable.FormatResource(windowSet, ref result.isValid);

			if ((currentHandler & colorPosition) == colorPosition)
				result.addressToken = OtfTable.FormatResource(windowSet, ref result.isValid);

			if ((currentHandler & activeReason) == activeReason)
				result.cancelID = OtfTable.FormatResource(windowSet, ref result.isValid);

			if ((currentHandler & managerID) == managerID)
				result.handlerCount = OtfTable.Navigate(windowSet, ref result.isValid);

			if ((currentHandler & colorHandle) == colorHandle)
				result.cancelCache = OtfTable.Navigate(windowSet, ref result.isValid);

			if ((currentHandler & activeOptions) == activeOptions)
				result.previousLine = OtfTable.Navigate(windowSet, ref result.isValid);

			if ((currentHandler & idID) == idID)
				result.versionMap = OtfTable.Navigate(windowSet, ref result.isValid);

			return result;
		}
	}
}
