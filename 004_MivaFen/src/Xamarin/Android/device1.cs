/*
 * OutlineLayout peeks at a 16-bit type word and hands the stream to the parser for that type;
 * ContextOptions is the type-2 parser. ContextOptions reads a fixed header, then a grid of
 * AddinSerializer records inline, then follows three optional offsets relative to the table start.
 * SplitDisk and ShowBitmap on the base class both delegate to lockSet, the structure read through
 * the coverage offset.
 */
namespace MivaFen.Xamarin.Android {
	using System.IO;
	using MivaFen.Graphics.Fonts.Otf;

	internal class OutlineLayout : OutlineHelper {
		protected ushort windowPosition;
		protected short nameInitialized;
		protected short dataCount;
		protected AssistantSettings lockSet;

		public OutlineLayout() : base() {
		}

		internal ushort TestTextFile {
			get {
				return this.windowPosition;
			}
			set {
				this.windowPosition = value;
			}
		}

		internal static new OutlineLayout ResolveCommand(Stream windowSet) {
			long recordOffset = windowSet.Position;
			OutlineLayout result = null;
			// A local flag is used here because no result object exists yet to hold it.
			bool isValid = true;

			ushort type = OtfTable.Navigate(windowSet, ref isValid);

			if (isValid) {
				// Rewinds over the type word just read, so the chosen parser sees it as its own
				// first field; ContextOptions reads it back into windowPosition.
				long r = windowSet.Seek(-2, SeekOrigin.Current);

				switch (type) {
					case 1:
						result = Solution.CleanActivity(windowSet);
						break;
					case 2:
						result = ContextOptions.SplitTeltanex(windowSet);
						break;
					// Any type other than 1 or 2, or a failed type read, leaves the result null.
					default:
						break;
				}
			}

			return result;
		}

		internal override bool SplitDisk(int windowSet) {
			return this.lockSet.SplitDisk(windowSet);
		}

		internal int ShowBitmap(int windowSet) {
			return this.lockSet.AllocateSolution(windowSet);
		}
	}
	internal class ContextOptions : OutlineLayout {
		private PaneConverter valuesCollection;
		private PaneConverter containerSet;
		private AddinSerializer[][] nameDisposed;
		internal ContextOptions() {
		}

		internal PaneConverter PrintPlugin {
			get {
				return this.valuesCollection;
			}
		}
		internal PaneConverter PublishPlugin {
			get {
				return this.containerSet;
			}
		}
		internal AddinSerializer[][] FindBookmark {
			get {
				return this.nameDisposed;
			}
		}

		internal static ContextOptions SplitTeltanex(Stream windowSet) {
			long tableOffset = windowSet.Position;
			var result = new ContextOptions();

			result.windowPosition = OtfTable.Navigate(windowSet, ref result.isValid);
			ushort coverageOffset = OtfTable.Navigate(windowSet, ref result.isValid);
			result.nameInitialized = OtfTable.FormatResource(windowSet, ref result.isValid);
			result.dataCount = OtfTable.FormatResource(windowSet, ref result.isValid);
			ushort shiftOffset = OtfTable.Navigate(windowSet, ref result.isValid);
			ushort threshOffset = OtfTable.Navigate(windowSet, ref result.isValid);
			ushort constShiftOffset = OtfTable.Navigate(windowSet, ref result.isValid);
			ushort constThreshOffset = OtfTable.Navigate(windowSet, ref result.isValid);

			// The grid is stored inline straight after the header, so it must be read before any
			// of the seeks below. constShiftOffset gives the rows and constThreshOffset the
			// columns; for example, 2 and 3 read six records in row order. Each record is given
			// the two format words read above.
			result.nameDisposed = new AddinSerializer[constShiftOffset][];

			for (int j = 0; j < constShiftOffset; j++) {
				result.nameDisposed[j] = new AddinSerializer[constThreshOffset];
				for (int i = 0; i < constThreshOffset; i++)
					result.nameDisposed[j][i] = AddinSerializer.ResolveCommand(windowSet, false, result.nameInitialized, result.dataCount);
			}

			if (coverageOffset > 0) {
				long p = windowSet.Seek(tableOffset + coverageOffset, SeekOrigin.Begin);
				result.lockSet = AssistantSettings.ResolveCommand(windowSet);
			}
			if (shiftOffset > 0) {
				long p = windowSet.Seek(tableOffset + shiftOffset, SeekOrigin.Begin);
				result.valuesCollection = PaneConverter.ResolveCommand(windowSet);
			}
			if (threshOffset > 0) {
				long p = windowSet.Seek(tableOffset + threshOffset, SeekOrigin.Begin);
				result.containerSet = PaneConverter.ResolveCommand(windowSet);
			}

			return result;
		}

		public override string ToString() {
			return TextFileStack.ShowDomain(131960);
		}
	}
}
