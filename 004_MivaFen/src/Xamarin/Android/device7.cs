/*
 * StubInfo holds the header shared by subtable lists: a type word, a flag word cast to
 * ComponentEditor, an offset count with its offsets, and an extra word present only when the
 * sessionSet flag is set. ConnectDialog fills these fields on a subclass instance;
 * DeviceCollection calls it before seeking to each offset. Partition separately reads a counted
 * list of value-and-offset pairs and builds one DialogDictionary from the data at each offset.
 */
namespace MivaFen.Xamarin.Android {
	using System.IO;
	using MivaFen.Graphics;
	using MivaFen.Graphics.Fonts.Otf;

	internal class StubInfo : OtfTable {
		protected ushort previousQuery;
		protected ComponentEditor messagePosition;
		protected ushort idDisposed;
		protected ushort[] nodePosition;
		protected ushort activeCategory;

		internal StubInfo()
			: base() {
		}
		internal ushort ClearSolution {
			get {
				return this.previousQuery;
			}
			set {
				this.previousQuery = value;
			}
		}
		internal ComponentEditor CloneComponent {
			get {
				return this.messagePosition;
			}
			set {
				this.messagePosition = value;
			}
		}
		internal ushort BatchBuildActivator {
			get {
				return this.idDisposed;
			}
			set {
				this.idDisposed = value;
			}
		}
		internal ushort[] SaveAspect {
			get {
				return this.nodePosition;
			}
			set {
				this.nodePosition = value;
			}
		}
		internal ushort BatchBuildWindow {
			get {
				return this.activeCategory;
			}
			set {
				this.activeCategory = value;
			}
		}

		/// <summary>
		/// Packs the flags into the low bits and, when sessionSet is set, activeCategory into the
		/// bits above them. For example, activeCategory 3 with flags F gives 3 &lt;&lt; 16 | F,
		/// that is 196608 + F.
		/// </summary>
		internal int AttachBitmap() {
			int result = (int)this.messagePosition;
			if ((this.messagePosition & ComponentEditor.sessionSet) == ComponentEditor.sessionSet)
				result = this.activeCategory << 16 | result;

			return result;
		}
		internal virtual bool CopyBookmark() {
			return false;
		}

		internal virtual bool SplitDisk(int windowSet) {
			return false;
		}

		/// <summary>
		/// Reads the fields in stream order. nodePosition is sized from idDisposed before it is
		/// filled, so a zero count gives an empty array. activeCategory is read after the offsets
		/// only when the flag bit is set, which leaves the stream just past the header either way.
		/// </summary>
		internal static void ConnectDialog(StubInfo windowSet, Stream currentHandler) {
			windowSet.previousQuery = OtfTable.Navigate(currentHandler, ref windowSet.isValid);
			windowSet.messagePosition = (ComponentEditor)OtfTable.Navigate(currentHandler, ref windowSet.isValid);
			windowSet.idDisposed = OtfTable.Navigate(currentHandler, ref windowSet.isValid);
			windowSet.nodePosition = new ushort[windowSet.idDisposed];
			OtfTable.CheckClient(currentHandler, windowSet.nodePosition, ref windowSet.isValid);

			if ((windowSet.CloneComponent & ComponentEditor.sessionSet) == ComponentEditor.sessionSet)
				windowSet.activeCategory = OtfTable.Navigate(currentHandler, ref windowSet.isValid);
		}
	}

	internal class Partition : OtfTable {
		private DialogDictionary[] caption;

		internal Partition()
			: base() {
		}

		internal DialogDictionary[] ListProcess {
			get {
				return this.caption;
			}
			set {
				this.caption = value;
			}
		}

		internal static Partition ResolveCommand(Stream windowSet, int currentHandler, PdfTrueTypeFontFeatures activeTimer) {
			long headerOffset = windowSet.Position;
			var result = new Partition();

			if (currentHandler > 0)
				result.IsValid = headerOffset + currentHandler <= windowSet.Length;

			// All pairs are read before any seek, because seeking would lose the place in the pair
			// list. Each offset is then taken relative to headerOffset.
			int classCount = OtfTable.Navigate(windowSet, ref result.isValid);
			int[] lookupFlag = new int[classCount];
			int[] describeOffset = new int[classCount];

			for (int i = 0; i < classCount; i++) {
				lookupFlag[i] = (int)OtfTable.AddDockingPane(windowSet, ref result.isValid);
				describeOffset[i] = OtfTable.Navigate(windowSet, ref result.isValid);
			}

			result.caption = new DialogDictionary[classCount];

			for (int i = 0; i < classCount; i++) {
				long p = windowSet.Seek(headerOffset + describeOffset[i], SeekOrigin.Begin);
				result.caption[i] = new DialogDictionary();
				result.caption[i].QuoteLine = (DiskAttribute)lookupFlag[i];
				result.caption[i].PrintProject = ComponentTable.ResolveCommand(windowSet, 0);
			}

			return result;
		}
	}
}
