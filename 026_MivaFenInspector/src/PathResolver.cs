/*
 * Turns the bytes from AllocateBookmark into short codewords with one of three encoders, checks
 * that the codewords fit a columns-by-rows grid, and lays out that grid with trailing correction
 * codewords. It can also turn an int into run widths and draw those runs as rectangles. The
 * encoder is chosen by managerEnabled. FormatEmulator runs the chosen encoder and asks the
 * overridable hooks for grid size, correction count and a length cap. HidePath reuses that fit
 * check to binary-search the longest prefix of lineAvailable that still fits. Every constant comes
 * from PaneManagerContextEditor.SaveLine or AttachDrive, so the behaviour shown here depends on
 * the values those calls return.
 */
namespace MivaFen.Inspector {
	using System;
	using System.Collections.Generic;
	using System.IO;

	/// <summary>
	/// Abstract: subclasses give grid size, correction count, correction factors and a length cap
	/// by overriding the virtual hooks below the encoders.
	/// </summary>
	public abstract class PathResolver : AssemblyDictionary {

		/// <summary>
		/// Default codeword cap returned by UncheckAction. FormatEmulator treats anything longer as
		/// not fitting.
		/// </summary>
		protected internal static short managerInitialized;
		/// <summary>
		/// Modulus for every correction sum in EnableReference.
		/// </summary>
		protected internal static short activeMessage;
		/// <summary>
		/// Codeword that RegisterMemory emits ahead of each single byte that was escaped with
		/// childVariable.
		/// </summary>
		protected internal static short lastPropStore;
		/// <summary>
		/// Marker byte that ConnectConfig writes before a raw byte, so the pairing pass in
		/// RegisterMemory can find it.
		/// </summary>
		protected internal static byte childVariable;
		/// <summary>
		/// Padding byte written so that a marker or the final stream length lands on the required
		/// alignment.
		/// </summary>
		protected internal static byte messageCollection;
		protected internal static byte activeManager;
		protected internal static byte addressAvailable;
		protected internal static byte lockMap;
		/// <summary>
		/// rootUri, currentName, categoryEnabled and the three fields above are prefix bytes
		/// written before a table position when the encoder moves between character tables.
		/// </summary>
		protected internal static byte rootUri;
		protected internal static byte currentName;
		protected internal static byte categoryEnabled;
		/// <summary>
		/// childAddress, logHeader, sessionEnabled and dataHeader are the four character tables.
		/// FreeMenu tests membership in them, and the writers encode a character as its index in
		/// one of them.
		/// </summary>
		protected internal static byte[] childAddress;
		protected internal static byte[] logHeader;
		protected internal static byte[] sessionEnabled;
		protected internal static byte[] dataHeader;
		/// <summary>
		/// Pattern tables indexed by cluster for ProcessDomain, built by the static constructor.
		/// </summary>
		protected internal static int[][] categorySet;

		/// <summary>
		/// When true, OrderAssistant reserves the first grid slot for a length codeword, and
		/// FindProcess counts the extra space this needs.
		/// </summary>
		protected internal bool nextWrapper;
		/// <summary>
		/// Selects which encoder DetachForm runs.
		/// </summary>
		protected internal EditorFactory managerEnabled;

		/// <summary>
		/// Sets the encoder choice, the length-prefix flag and two inherited fields from SaveLine
		/// and AttachDrive.
		/// </summary>
		public PathResolver() {
			managerEnabled = (EditorFactory)PaneManagerContextEditor.SaveLine(1238437);
			reasonToken = PaneManagerContextEditor.AttachDrive(1238441);
			nextWindow = PaneManagerContextEditor.AttachDrive(1238449);
			nextWrapper = PaneManagerContextEditor.SaveLine(1238457) != 0;
		}

		/// <summary>
		/// Loads the scalar codes first. Then each table is allocated at a length read from
		/// SaveLine before ToggleDatabase fills it, so every array needs a size before it can be
		/// filled. The three int tables go into categorySet at slots that are also read from
		/// SaveLine.
		/// </summary>
		static PathResolver() {
			managerInitialized = (short)PaneManagerContextEditor.SaveLine(1238461);
			activeMessage = (short)PaneManagerContextEditor.SaveLine(1238465);
			lastPropStore = (short)PaneManagerContextEditor.SaveLine(1238469);
			childVariable = (byte)PaneManagerContextEditor.SaveLine(1238473);
			messageCollection = (byte)PaneManagerContextEditor.SaveLine(1238477);
			activeManager = (byte)PaneManagerContextEditor.SaveLine(1238481);
			addressAvailable = (byte)PaneManagerContextEditor.SaveLine(1238485);
			lockMap = (byte)PaneManagerContextEditor.SaveLine(1238489);
			rootUri = (byte)PaneManagerContextEditor.SaveLine(1238493);
			currentName = (byte)PaneManagerContextEditor.SaveLine(1238497);
			categoryEnabled = (byte)PaneManagerContextEditor.SaveLine(1238501);

			childAddress = new byte[PaneManagerContextEditor.SaveLine(1238505)];
			PaneManagerContextEditor.ToggleDatabase(childAddress, 1238509);
			logHeader = new byte[PaneManagerContextEditor.SaveLine(1238540)];
			PaneManagerContextEditor.ToggleDatabase(logHeader, 1238544);
			sessionEnabled = new byte[PaneManagerContextEditor.SaveLine(1238575)];
			PaneManagerContextEditor.ToggleDatabase(sessionEnabled, 1238579);
			dataHeader = new byte[PaneManagerContextEditor.SaveLine(1238610)];
			PaneManagerContextEditor.ToggleDatabase(dataHeader, 1238614);

			int[][] clusters = new int[PaneManagerContextEditor.SaveLine(1238645)][];
			int[] firstCluster = new int[PaneManagerContextEditor.SaveLine(1238653)];
			PaneManagerContextEditor.ToggleDatabase(firstCluster, 1238657);
			clusters[PaneManagerContextEditor.SaveLine(1238649)] = firstCluster;
			int[] secondCluster = new int[PaneManagerContextEditor.SaveLine(1242379)];
			PaneManagerContextEditor.ToggleDatabase(secondCluster, 1242383);
			clusters[PaneManagerContextEditor.SaveLine(1242375)] = secondCluster;
			int[] thirdCluster = new int[PaneManagerContextEditor.SaveLine(1246105)];
			PaneManagerContextEditor.ToggleDatabase(thirdCluster, 1246109);
			clusters[PaneManagerContextEditor.SaveLine(1246101)] = thirdCluster;
			categorySet = clusters;
		}

		/// <summary>
		/// Gets or sets the encoder selector. Setting it changes the result of DetachForm,
		/// FindProcess and HidePath.
		/// </summary>
		public EditorFactory ProcessImage {
			get {
				return managerEnabled;
			}
			set {
				managerEnabled = value;
			}
		}

		/// <summary>
		/// Runs the full encoding and fit check on every read, so the result follows the current
		/// data, encoder and nextWrapper flag. Nothing is cached.
		/// </summary>
		public bool FindProcess {
			get {
				return FormatEmulator(null, nextWrapper);
			}
		}

		/// <summary>
		/// Finds how much of the AllocateBookmark data fits by bisection. If everything fits, the
		/// full length is returned. Otherwise each probe puts a middle-length prefix into
		/// lineAvailable and asks FindProcess. A fitting prefix raises low and a failing one lowers
		/// high, until the gap closes to the step that SaveLine sets.
		/// </summary>
		public int HidePath() {
			byte[] data = AllocateBookmark();
			int low = PaneManagerContextEditor.SaveLine(1237493);
			int high = data.Length - PaneManagerContextEditor.SaveLine(1237497);
			if (FindProcess) {
				low = data.Length;
			} else {
				// The inherited lineAvailable is overwritten with trial prefixes, so keep the
				// original to put back afterwards.
				byte[] original = lineAvailable;
				while (low + PaneManagerContextEditor.SaveLine(1237513) < high) {
					// Midpoint of the current bounds. For example, bounds 0 and 40 with a divisor
					// of 2 give a probe length of 20.
					int middle = (low + high) / PaneManagerContextEditor.SaveLine(1237501);
					lineAvailable = new byte[middle];
					Array.Copy(data, PaneManagerContextEditor.SaveLine(1237505), lineAvailable, PaneManagerContextEditor.SaveLine(1237509), lineAvailable.Length);
					if (FindProcess) {
						low = middle;
					} else {
						high = middle;
					}
				}
				// Restore the real data so later calls to FindProcess and the encoders see the
				// full input again instead of the last probe.
				lineAvailable = original;
			}
			return low;
		}

		/// <summary>
		/// Classifies a byte by range. A byte equal to one constant gets a fixed answer, a byte
		/// below a lower bound gets another, and any other byte is decided by comparing it against
		/// an upper bound.
		/// </summary>
		private bool ResolveDialog(byte value) {
			int result;
			if (value == PaneManagerContextEditor.SaveLine(1237517)) {
				result = PaneManagerContextEditor.SaveLine(1237537);
			} else if (value < PaneManagerContextEditor.SaveLine(1237521)) {
				result = PaneManagerContextEditor.SaveLine(1237533);
			} else {
				result = ((value > PaneManagerContextEditor.SaveLine(1237525) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1237529)) ? 1 : 0;
			}
			return result != 0;
		}

		/// <summary>
		/// Same three-step range test as ResolveDialog, with its own constants, and it is tried
		/// right after ResolveDialog in FreeMenu.
		/// </summary>
		private bool ChangeNetwork(byte value) {
			int result;
			if (value == PaneManagerContextEditor.SaveLine(1237541)) {
				result = PaneManagerContextEditor.SaveLine(1237561);
			} else if (value < PaneManagerContextEditor.SaveLine(1237545)) {
				result = PaneManagerContextEditor.SaveLine(1237557);
			} else {
				result = ((value > PaneManagerContextEditor.SaveLine(1237549) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1237553)) ? 1 : 0;
			}
			return result != 0;
		}

		/// <summary>
		/// Tests a byte against one single value, one inclusive range and 14 more single values. A
		/// byte in any of these gets a fixed result. Any other byte is true only if it equals one
		/// further constant.
		/// </summary>
		private bool CloseAssistant(byte value) {
			bool isOther = value != PaneManagerContextEditor.SaveLine(1237565)
				&& (value < PaneManagerContextEditor.SaveLine(1237569) || value > PaneManagerContextEditor.SaveLine(1237573))
				&& value != PaneManagerContextEditor.SaveLine(1237577)
				&& value != PaneManagerContextEditor.SaveLine(1237581)
				&& value != PaneManagerContextEditor.SaveLine(1237585)
				&& value != PaneManagerContextEditor.SaveLine(1237589)
				&& value != PaneManagerContextEditor.SaveLine(1237593)
				&& value != PaneManagerContextEditor.SaveLine(1237597)
				&& value != PaneManagerContextEditor.SaveLine(1237601)
				&& value != PaneManagerContextEditor.SaveLine(1237605)
				&& value != PaneManagerContextEditor.SaveLine(1237609)
				&& value != PaneManagerContextEditor.SaveLine(1237613)
				&& value != PaneManagerContextEditor.SaveLine(1237617)
				&& value != PaneManagerContextEditor.SaveLine(1237621)
				&& value != PaneManagerContextEditor.SaveLine(1237625)
				&& value != PaneManagerContextEditor.SaveLine(1237629);
			int result = !isOther ? PaneManagerContextEditor.SaveLine(1237637) : (value == PaneManagerContextEditor.SaveLine(1237633) ? 1 : 0);
			return result != 0;
		}

		/// <summary>
		/// Tests a byte against a set of 28 single values. A member gets a fixed result, and any
		/// other byte is true only if it equals one further constant.
		/// </summary>
		private bool ReplaceMenu(byte value) {
			bool isOther = value != PaneManagerContextEditor.SaveLine(1237641)
				&& value != PaneManagerContextEditor.SaveLine(1237645)
				&& value != PaneManagerContextEditor.SaveLine(1237649)
				&& value != PaneManagerContextEditor.SaveLine(1237653)
				&& value != PaneManagerContextEditor.SaveLine(1237657)
				&& value != PaneManagerContextEditor.SaveLine(1237661)
				&& value != PaneManagerContextEditor.SaveLine(1237665)
				&& value != PaneManagerContextEditor.SaveLine(1237669)
				&& value != PaneManagerContextEditor.SaveLine(1237673)
				&& value != PaneManagerContextEditor.SaveLine(1237677)
				&& value != PaneManagerContextEditor.SaveLine(1237681)
				&& value != PaneManagerContextEditor.SaveLine(1237685)
				&& value != PaneManagerContextEditor.SaveLine(1237689)
				&& value != PaneManagerContextEditor.SaveLine(1237693)
				&& value != PaneManagerContextEditor.SaveLine(1237697)
				&& value != PaneManagerContextEditor.SaveLine(1237701)
				&& value != PaneManagerContextEditor.SaveLine(1237705)
				&& value != PaneManagerContextEditor.SaveLine(1237709)
				&& value != PaneManagerContextEditor.SaveLine(1237713)
				&& value != PaneManagerContextEditor.SaveLine(1237717)
				&& value != PaneManagerContextEditor.SaveLine(1237721)
				&& value != PaneManagerContextEditor.SaveLine(1237725)
				&& value != PaneManagerContextEditor.SaveLine(1237729)
				&& value != PaneManagerContextEditor.SaveLine(1237733)
				&& value != PaneManagerContextEditor.SaveLine(1237737)
				&& value != PaneManagerContextEditor.SaveLine(1237741)
				&& value != PaneManagerContextEditor.SaveLine(1237745)
				&& value != PaneManagerContextEditor.SaveLine(1237749);
			int result = !isOther ? PaneManagerContextEditor.SaveLine(1237757) : (value == PaneManagerContextEditor.SaveLine(1237753) ? 1 : 0);
			return result != 0;
		}

		/// <summary>
		/// If current is not mode, returns the fixed whenOtherMode answer. Otherwise it compares
		/// "value not found in table" with expected, so the same helper can test either membership
		/// or absence.
		/// </summary>
		private static bool IsInTable(SolutionProvider current, int mode, int whenOtherMode, byte[] table, byte value, int notFound, int expected) {
			int result = (int)current != mode
				? whenOtherMode
				: (((Array.IndexOf(table, value) == notFound ? 1 : 0) == expected) ? 1 : 0);
			return result != 0;
		}

		/// <summary>
		/// Picks the target table for one byte. The four table tests run first, with the current
		/// mode steering each of them. After them come the four byte-class tests in order, and a
		/// default when none of them matches. The first test that passes decides, so reordering
		/// these branches changes which target a byte gets.
		/// </summary>
		private SolutionProvider FreeMenu(byte value, SolutionProvider current) {
			if (IsInTable(current, 0, PaneManagerContextEditor.SaveLine(1237769), childAddress, value, PaneManagerContextEditor.SaveLine(1237761), PaneManagerContextEditor.SaveLine(1237765))) {
				return (SolutionProvider)PaneManagerContextEditor.SaveLine(1237773);
			} else if (IsInTable(current, PaneManagerContextEditor.SaveLine(1237777), PaneManagerContextEditor.SaveLine(1237789), logHeader, value, PaneManagerContextEditor.SaveLine(1237781), PaneManagerContextEditor.SaveLine(1237785))) {
				return (SolutionProvider)PaneManagerContextEditor.SaveLine(1237793);
			} else if (IsInTable(current, PaneManagerContextEditor.SaveLine(1237797), PaneManagerContextEditor.SaveLine(1237809), sessionEnabled, value, PaneManagerContextEditor.SaveLine(1237801), PaneManagerContextEditor.SaveLine(1237805))) {
				return (SolutionProvider)PaneManagerContextEditor.SaveLine(1237813);
			} else if (IsInTable(current, PaneManagerContextEditor.SaveLine(1237817), PaneManagerContextEditor.SaveLine(1237829), dataHeader, value, PaneManagerContextEditor.SaveLine(1237821), PaneManagerContextEditor.SaveLine(1237825))) {
				return (SolutionProvider)PaneManagerContextEditor.SaveLine(1237833);
			} else if (ResolveDialog(value)) {
				return (SolutionProvider)PaneManagerContextEditor.SaveLine(1237837);
			} else if (ChangeNetwork(value)) {
				return (SolutionProvider)PaneManagerContextEditor.SaveLine(1237841);
			} else if (CloseAssistant(value)) {
				return (SolutionProvider)PaneManagerContextEditor.SaveLine(1237845);
			} else if (ReplaceMenu(value)) {
				return (SolutionProvider)PaneManagerContextEditor.SaveLine(1237849);
			}
			return (SolutionProvider)PaneManagerContextEditor.SaveLine(1237853);
		}

		/// <summary>
		/// Text-style encoder. Each byte is classified by FreeMenu. For the four table targets it
		/// is written as a table index, with any needed prefix, and the writer's return value
		/// decides whether the mode changes. Bytes of the fifth target are escaped raw and counted
		/// in shiftCount. The byte stream is then padded and paired into codewords.
		/// </summary>
		private short[] RegisterMemory() {
			byte[] data = AllocateBookmark();
			if (data == null) {
				return null;
			}
			// Starting mode. The writers compare against it to pick their prefix bytes.
			SolutionProvider mode = (SolutionProvider)PaneManagerContextEditor.SaveLine(1237857);
			MemoryStream stream = new MemoryStream();
			int shiftCount = PaneManagerContextEditor.SaveLine(1237861);
			for (int i = PaneManagerContextEditor.SaveLine(1237869); i < data.Length; i += PaneManagerContextEditor.SaveLine(1237877)) {
				SolutionProvider target = FreeMenu(data[i], mode);
				switch (target) {
					case SolutionProvider.lineAvailable:
						if (JoinAction(mode, stream, data[i])) {
							mode = target;
						}
						break;
					case SolutionProvider.managerInitialized:
						if (ViewProject(mode, stream, data[i])) {
							mode = target;
						}
						break;
					case SolutionProvider.activeMessage:
						if (ToggleMethod(mode, stream, data[i])) {
							mode = target;
						}
						break;
					case SolutionProvider.lastPropStore:
						if (EditProcess(mode, stream, data[i])) {
							mode = target;
						}
						break;
					case SolutionProvider.childVariable:
						// A raw byte becomes a single codeword later, not half of a pair, so each
						// one adds room to the output array.
						ConnectConfig(stream, data[i]);
						shiftCount += PaneManagerContextEditor.SaveLine(1237873);
						break;
				}
			}
			// Pads an odd-aligned stream so the pairing loop below always has a second byte to
			// read.
			if (stream.Position % PaneManagerContextEditor.SaveLine(1237881) == PaneManagerContextEditor.SaveLine(1237885)) {
				stream.WriteByte(messageCollection);
			}
			byte[] values = stream.ToArray();
			// Size is pairs plus one extra slot per escaped byte, because each escape expands to
			// lastPropStore followed by the raw byte.
			short[] codewords = new short[values.Length / PaneManagerContextEditor.SaveLine(1237889) + shiftCount];
			int index = PaneManagerContextEditor.SaveLine(1237893);
			for (int offset = PaneManagerContextEditor.SaveLine(1237897); offset < values.Length; offset += PaneManagerContextEditor.SaveLine(1237925)) {
				// One branch packs two stream bytes into a single codeword as first times a
				// multiplier plus second. The other writes lastPropStore and then the escaped raw
				// byte as its own codeword.
				if ((values[offset] == childVariable ? 1 : 0) == PaneManagerContextEditor.SaveLine(1237901)) {
					codewords[index] = (short)(values[offset] * PaneManagerContextEditor.SaveLine(1237905) + values[offset + PaneManagerContextEditor.SaveLine(1237909)]);
				} else {
					codewords[index] = lastPropStore;
					index += PaneManagerContextEditor.SaveLine(1237913);
					codewords[index] = values[offset + PaneManagerContextEditor.SaveLine(1237917)];
				}
				index += PaneManagerContextEditor.SaveLine(1237921);
			}
			return codewords;
		}

		/// <summary>
		/// Writer for the childAddress table. It emits the byte's index in that table, preceded by
		/// rootUri, currentName or categoryEnabled depending on the current mode, and returns
		/// whether RegisterMemory should switch to this table.
		/// </summary>
		private bool JoinAction(SolutionProvider mode, MemoryStream stream, byte value) {
			bool latched = PaneManagerContextEditor.SaveLine(1237929) != 0;
			// FreeMenu already placed value in this table, so IndexOf finds it and the result fits
			// in a byte.
			byte position = (byte)Array.IndexOf(childAddress, value);
			if ((int)mode == PaneManagerContextEditor.SaveLine(1237933)) {
				stream.WriteByte(position);
			} else if ((int)mode == PaneManagerContextEditor.SaveLine(1237937)) {
				stream.WriteByte(rootUri);
				stream.WriteByte(position);
			} else if ((int)mode == PaneManagerContextEditor.SaveLine(1237941)) {
				stream.WriteByte(currentName);
				stream.WriteByte(position);
				latched = PaneManagerContextEditor.SaveLine(1237945) != 0;
			} else if ((int)mode == PaneManagerContextEditor.SaveLine(1237949)) {
				stream.WriteByte(categoryEnabled);
				stream.WriteByte(position);
				latched = PaneManagerContextEditor.SaveLine(1237953) != 0;
			}
			return latched;
		}

		/// <summary>
		/// Writer for the logHeader table. Most mode branches put activeManager before the index.
		/// One branch puts categoryEnabled and then activeManager before it, so that transition
		/// costs two prefix bytes.
		/// </summary>
		private bool ViewProject(SolutionProvider mode, MemoryStream stream, byte value) {
			bool latched = PaneManagerContextEditor.SaveLine(1237957) != 0;
			byte position = (byte)Array.IndexOf(logHeader, value);
			if ((int)mode == PaneManagerContextEditor.SaveLine(1237961)) {
				stream.WriteByte(activeManager);
				stream.WriteByte(position);
				latched = PaneManagerContextEditor.SaveLine(1237965) != 0;
			} else if ((int)mode == PaneManagerContextEditor.SaveLine(1237969)) {
				stream.WriteByte(position);
			} else if ((int)mode == PaneManagerContextEditor.SaveLine(1237973)) {
				stream.WriteByte(activeManager);
				stream.WriteByte(position);
				latched = PaneManagerContextEditor.SaveLine(1237977) != 0;
			} else if ((int)mode == PaneManagerContextEditor.SaveLine(1237981)) {
				stream.WriteByte(categoryEnabled);
				stream.WriteByte(activeManager);
				stream.WriteByte(position);
				latched = PaneManagerContextEditor.SaveLine(1237985) != 0;
			}
			return latched;
		}

		/// <summary>
		/// Writer for the sessionEnabled table, using addressAvailable as the prefix. One mode
		/// branch writes the bare index, and another also puts categoryEnabled first.
		/// </summary>
		private bool ToggleMethod(SolutionProvider mode, MemoryStream stream, byte value) {
			bool latched = PaneManagerContextEditor.SaveLine(1237989) != 0;
			byte position = (byte)Array.IndexOf(sessionEnabled, value);
			if ((int)mode == PaneManagerContextEditor.SaveLine(1237993)) {
				stream.WriteByte(addressAvailable);
				stream.WriteByte(position);
				latched = PaneManagerContextEditor.SaveLine(1237997) != 0;
			} else if ((int)mode == PaneManagerContextEditor.SaveLine(1238001)) {
				stream.WriteByte(addressAvailable);
				stream.WriteByte(position);
				latched = PaneManagerContextEditor.SaveLine(1238005) != 0;
			} else if ((int)mode == PaneManagerContextEditor.SaveLine(1238009)) {
				stream.WriteByte(position);
			} else if ((int)mode == PaneManagerContextEditor.SaveLine(1238013)) {
				stream.WriteByte(categoryEnabled);
				stream.WriteByte(addressAvailable);
				stream.WriteByte(position);
				latched = PaneManagerContextEditor.SaveLine(1238017) != 0;
			}
			return latched;
		}

		/// <summary>
		/// Writer for the dataHeader table. Three modes share the lockMap prefix and one writes the
		/// bare index. Its answer never changes from the initial SaveLine value, so whether it
		/// switches mode is fixed.
		/// </summary>
		private bool EditProcess(SolutionProvider mode, MemoryStream stream, byte value) {
			bool latched = PaneManagerContextEditor.SaveLine(1238021) != 0;
			byte position = (byte)Array.IndexOf(dataHeader, value);
			if ((int)mode == PaneManagerContextEditor.SaveLine(1238025)
				|| (int)mode == PaneManagerContextEditor.SaveLine(1238029)
				|| (int)mode == PaneManagerContextEditor.SaveLine(1238033)) {
				stream.WriteByte(lockMap);
				stream.WriteByte(position);
			} else if ((int)mode == PaneManagerContextEditor.SaveLine(1238037)) {
				stream.WriteByte(position);
			}
			return latched;
		}

		/// <summary>
		/// Escapes one raw byte as childVariable followed by the byte. It pads first when needed so
		/// the marker starts where the pairing loop in RegisterMemory expects a pair.
		/// </summary>
		private void ConnectConfig(MemoryStream stream, byte value) {
			if (stream.Position % PaneManagerContextEditor.SaveLine(1238041) == PaneManagerContextEditor.SaveLine(1238045)) {
				stream.WriteByte(messageCollection);
			}
			stream.WriteByte(childVariable);
			stream.WriteByte(value);
		}

		/// <summary>
		/// Byte encoder. It writes a latch codeword that depends on the input length, then packs
		/// whole groups of six bytes as base-radix numbers and splits each into codeword digits.
		/// Leftover bytes are copied through one per codeword at the end.
		/// </summary>
		private short[] LoadBitmap() {
			byte[] data = AllocateBookmark();
			if (data == null) {
				return null;
			}
			short latch;
			int length = PaneManagerContextEditor.SaveLine(1238053);
			int groups = data.Length / PaneManagerContextEditor.SaveLine(1238057);
			if (data.Length % PaneManagerContextEditor.SaveLine(1238061) == PaneManagerContextEditor.SaveLine(1238065)) {
				latch = (short)PaneManagerContextEditor.SaveLine(1238069);
			} else {
				latch = (short)PaneManagerContextEditor.SaveLine(1238073);
			}
			int remainder = data.Length - PaneManagerContextEditor.SaveLine(1238077) * groups;
			// Total size is the base length plus a fixed count per full group plus one per
			// leftover byte.
			length = length + PaneManagerContextEditor.SaveLine(1238081) * groups + remainder;
			short[] codewords = new short[length];
			codewords[PaneManagerContextEditor.SaveLine(1238085)] = latch;
			int position = PaneManagerContextEditor.SaveLine(1238089);
			if ((data.Length < PaneManagerContextEditor.SaveLine(1238093) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1238097)) {
				long radix = PaneManagerContextEditor.SaveLine(1238101);
				for (int i = PaneManagerContextEditor.SaveLine(1238105); i < data.Length - remainder; i += PaneManagerContextEditor.SaveLine(1238157)) {
					// Six bytes form one number, most significant first, held in a long: data[i]
					// times radix to the fifth, down to data[i+5] times one.
					long group = data[i] * radix * radix * radix * radix * radix
						+ data[i + PaneManagerContextEditor.SaveLine(1238109)] * radix * radix * radix * radix
						+ data[i + PaneManagerContextEditor.SaveLine(1238113)] * radix * radix * radix
						+ data[i + PaneManagerContextEditor.SaveLine(1238117)] * radix * radix
						+ data[i + PaneManagerContextEditor.SaveLine(1238121)] * radix
						+ data[i + PaneManagerContextEditor.SaveLine(1238125)];
					// Digits come out least significant first from the repeated modulo and divide,
					// so position moves backward within the group's slots. The step after the loop
					// then moves it on to the next group.
					for (int k = PaneManagerContextEditor.SaveLine(1238129); k < PaneManagerContextEditor.SaveLine(1238149); k += PaneManagerContextEditor.SaveLine(1238145)) {
						short digit = (short)(group % PaneManagerContextEditor.SaveLine(1238133));
						group /= PaneManagerContextEditor.SaveLine(1238137);
						codewords[position] = digit;
						position -= PaneManagerContextEditor.SaveLine(1238141);
					}
					position += PaneManagerContextEditor.SaveLine(1238153);
				}
			}
			if (remainder > PaneManagerContextEditor.SaveLine(1238161)) {
				for (int k = PaneManagerContextEditor.SaveLine(1238165); k < remainder; k += PaneManagerContextEditor.SaveLine(1238169)) {
					// Leftover bytes fill the last remainder slots in their original order.
					codewords[length - remainder + k] = data[data.Length - remainder + k];
				}
			}
			return codewords;
		}

		/// <summary>
		/// Numeric encoder. It writes a leading codeword, then takes the input in chunks of up to a
		/// fixed size. Each chunk gets a constant leading byte, is turned into text by
		/// PublishReference and parsed as a double, and is then split into digits by repeated
		/// division.
		/// </summary>
		private short[] InsertDisk() {
			byte[] data = AllocateBookmark();
			if (data == null) {
				return null;
			}
			List<short> codewords = new List<short>();
			codewords.Add((short)PaneManagerContextEditor.SaveLine(1238173));
			int insertAt = codewords.Count;
			int offset = PaneManagerContextEditor.SaveLine(1238177);
			while (offset < data.Length) {
				int count = offset + PaneManagerContextEditor.SaveLine(1238181) <= data.Length ? PaneManagerContextEditor.SaveLine(1238185) : data.Length - offset;
				// One extra slot at the front holds the constant leading byte placed before the
				// chunk's own bytes.
				byte[] digits = new byte[count + PaneManagerContextEditor.SaveLine(1238189)];
				digits[PaneManagerContextEditor.SaveLine(1238193)] = (byte)PaneManagerContextEditor.SaveLine(1238197);
				Array.Copy(data, offset, digits, PaneManagerContextEditor.SaveLine(1238201), digits.Length - PaneManagerContextEditor.SaveLine(1238205));
				string text = TreeNodeQueue.AddAssembly.PublishReference(digits, PaneManagerContextEditor.SaveLine(1238209), digits.Length);
				double value = double.Parse(text);
				while ((value == PaneManagerContextEditor.AttachDrive(1238229) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1238237)) {
					double quotient = value / PaneManagerContextEditor.AttachDrive(1238213);
					short digit = (short)(value - Math.Floor(quotient) * PaneManagerContextEditor.AttachDrive(1238221));
					value = Math.Floor(quotient);
					// Every digit is inserted at the same index, so each new, more significant
					// digit lands before the ones already there. The chunk therefore ends up most
					// significant first.
					codewords.Insert(insertAt, digit);
				}
				// The next chunk's digits go after everything written so far.
				insertAt = codewords.Count;
				offset += count;
			}
			return codewords.ToArray();
		}

		/// <summary>
		/// Runs the encoder that managerEnabled selects. Any other value, or input for which
		/// AllocateBookmark returns null, gives null.
		/// </summary>
		protected internal virtual short[] DetachForm() {
			short[] codewords = null;
			switch (managerEnabled) {
				case EditorFactory.activeMessage:
					codewords = LoadBitmap();
					break;
				case EditorFactory.managerInitialized:
					codewords = InsertDisk();
					break;
				case EditorFactory.lineAvailable:
					codewords = RegisterMemory();
					break;
			}
			return codewords;
		}

		/// <summary>
		/// Overridable column count. The default is a SaveLine constant, and FormatEmulator checks
		/// the result against a sentinel.
		/// </summary>
		protected internal virtual int ResolveXmlFile(short[] codewords) {
			return PaneManagerContextEditor.SaveLine(1238241);
		}

		/// <summary>
		/// Overridable row count, checked the same way as the column count.
		/// </summary>
		protected internal virtual int CleanSolution(short[] codewords) {
			return PaneManagerContextEditor.SaveLine(1238245);
		}

		/// <summary>
		/// Overridable number of correction codewords. It is used for the fit check, for the
		/// correction length and for the space reserved at the end of the grid.
		/// </summary>
		protected internal virtual int ShowProject(short[] codewords) {
			return PaneManagerContextEditor.SaveLine(1238249);
		}

		/// <summary>
		/// Overridable correction factors. EnableReference indexes into this array, so a subclass
		/// whose correction loop runs must return one here.
		/// </summary>
		protected internal virtual int[] ClearWindow(short[] codewords) {
			return null;
		}

		/// <summary>
		/// Overridable upper limit on data codewords. The default is managerInitialized.
		/// </summary>
		protected internal virtual int UncheckAction(short[] codewords) {
			return managerInitialized;
		}

		/// <summary>
		/// Decides whether the codewords fit, encoding them first when none are given. No
		/// codewords, or too many, gives one fixed answer, and a sentinel row or column count gives
		/// another. Otherwise it compares columns times rows against data plus correction
		/// codewords, plus extra slots when withLength is set. For example, 3 columns by 4 rows
		/// gives 12 slots for 9 data and 2 correction codewords.
		/// </summary>
		protected internal bool FormatEmulator(short[] codewords, bool withLength) {
			if (codewords == null) {
				codewords = DetachForm();
			}
			int tooLong = codewords == null
				? PaneManagerContextEditor.SaveLine(1238253)
				: (codewords.Length > UncheckAction(codewords) ? 1 : 0);
			if (tooLong != 0) {
				return PaneManagerContextEditor.SaveLine(1238257) != 0;
			}
			int columns = ResolveXmlFile(codewords);
			int rows = CleanSolution(codewords);
			int noGrid = columns == PaneManagerContextEditor.SaveLine(1238261)
				? PaneManagerContextEditor.SaveLine(1238269)
				: (rows == PaneManagerContextEditor.SaveLine(1238265) ? 1 : 0);
			if (noGrid != 0) {
				return PaneManagerContextEditor.SaveLine(1238273) != 0;
			}
			int correctionCount = ShowProject(codewords);
			int dataCount = codewords != null ? codewords.Length : PaneManagerContextEditor.SaveLine(1238277);
			int required = dataCount + correctionCount;
			if (withLength) {
				required += PaneManagerContextEditor.SaveLine(1238281);
			}
			return (columns * rows < required ? 1 : 0) == PaneManagerContextEditor.SaveLine(1238285);
		}

		/// <summary>
		/// Computes the correction codewords over the first dataLength entries by polynomial
		/// division modulo activeMessage. Each data codeword is added to the leading register, that
		/// sum times each factor is subtracted modulo the modulus, and the registers shift by one.
		/// At the end every register is negated modulo the modulus.
		/// </summary>
		protected internal short[] EnableReference(short[] codewords, int dataLength) {
			int[] factors = ClearWindow(codewords);
			int correctionCount = ShowProject(codewords);
			short[] correction = new short[correctionCount + PaneManagerContextEditor.SaveLine(1238289)];
			int last = correctionCount - PaneManagerContextEditor.SaveLine(1238293);
			for (int i = PaneManagerContextEditor.SaveLine(1238297); i < dataLength; i += PaneManagerContextEditor.SaveLine(1238325)) {
				int feedback = codewords[i] + correction[PaneManagerContextEditor.SaveLine(1238301)];
				for (int k = PaneManagerContextEditor.SaveLine(1238305); (k > last ? 1 : 0) == PaneManagerContextEditor.SaveLine(1238321); k += PaneManagerContextEditor.SaveLine(1238317)) {
					int product = feedback * factors[last - k] % activeMessage;
					int complement = activeMessage - product;
					// Every register except the last takes its neighbour's value, and the last one
					// takes a constant.
					int next = k != last ? correction[k + PaneManagerContextEditor.SaveLine(1238309)] : PaneManagerContextEditor.SaveLine(1238313);
					correction[k] = (short)((next + complement) % activeMessage);
				}
			}
			for (int k = PaneManagerContextEditor.SaveLine(1238329); k < correctionCount; k += PaneManagerContextEditor.SaveLine(1238333)) {
				correction[k] = (short)((activeMessage - correction[k]) % activeMessage);
			}
			return correction;
		}

		/// <summary>
		/// Turns the bits of pattern into run lengths. Consecutive equal bits add to the current
		/// run, and each change of bit value stores the run and starts a new one. The final run is
		/// stored after the loop, because no change follows it.
		/// </summary>
		protected internal byte[] SelectBitmap(int pattern) {
			byte[] widths = new byte[PaneManagerContextEditor.SaveLine(1238337)];
			int index = PaneManagerContextEditor.SaveLine(1238341);
			byte run = (byte)PaneManagerContextEditor.SaveLine(1238345);
			int previous = PaneManagerContextEditor.SaveLine(1238349);
			for (int bit = PaneManagerContextEditor.SaveLine(1238353); bit < PaneManagerContextEditor.SaveLine(1238381); bit += PaneManagerContextEditor.SaveLine(1238377)) {
				int current = (pattern >> (bit & PaneManagerContextEditor.SaveLine(1238357))) & PaneManagerContextEditor.SaveLine(1238361);
				if (current == previous) {
					run = (byte)(run + PaneManagerContextEditor.SaveLine(1238365));
				} else {
					widths[index] = run;
					index -= PaneManagerContextEditor.SaveLine(1238369);
					run = (byte)PaneManagerContextEditor.SaveLine(1238373);
				}
				previous = current;
			}
			widths[index] = run;
			return widths;
		}

		/// <summary>
		/// Builds the full grid. It writes an optional length codeword, the data and padding up to
		/// the correction area, and then the correction codewords at the end. For example, 3
		/// columns by 4 rows with 2 correction codewords gives 12 slots, and the length codeword is
		/// 10 when nextWrapper is set.
		/// </summary>
		protected internal short[] OrderAssistant(short[] codewords, int columns, int rows) {
			int correctionCount = ShowProject(codewords);
			short[] grid = new short[columns * rows];
			int dataCount = codewords != null ? codewords.Length : PaneManagerContextEditor.SaveLine(1238385);
			int start = PaneManagerContextEditor.SaveLine(1238389);
			if (nextWrapper) {
				// The length codeword counts every slot before the correction area, itself
				// included.
				grid[PaneManagerContextEditor.SaveLine(1238393)] = (short)(grid.Length - correctionCount);
				start = PaneManagerContextEditor.SaveLine(1238397);
			}
			if (codewords != null) {
				Array.Copy(codewords, PaneManagerContextEditor.SaveLine(1238401), grid, start, dataCount);
			}
			for (int i = dataCount + start; i < grid.Length - correctionCount; i += PaneManagerContextEditor.SaveLine(1238409)) {
				grid[i] = (short)PaneManagerContextEditor.SaveLine(1238405);
			}
			// Correction is computed over the padded data part only, so it has to run after the
			// padding loop.
			short[] correction = EnableReference(grid, grid.Length - correctionCount);
			Array.Copy(correction, PaneManagerContextEditor.SaveLine(1238413), grid, grid.Length - correctionCount, correctionCount);
			return grid;
		}

		/// <summary>
		/// Draws one row of runs through syncObject.RebuildAddin. Only the runs at indices of one
		/// parity are drawn, but every run advances offset, so the skipped runs become gaps. For
		/// example, after widths 2 and 1 the next run starts at left plus 3 times moduleWidth.
		/// </summary>
		protected internal void DisableStore(double left, double top, double moduleWidth, double height, byte[] widths, MenuType style) {
			int offset = PaneManagerContextEditor.SaveLine(1238417);
			for (int i = PaneManagerContextEditor.SaveLine(1238421); i < widths.Length; i += PaneManagerContextEditor.SaveLine(1238433)) {
				if (i % PaneManagerContextEditor.SaveLine(1238425) == PaneManagerContextEditor.SaveLine(1238429)) {
					syncObject.RebuildAddin(left + offset * moduleWidth, top, widths[i] * moduleWidth, height, style);
				}
				offset += widths[i];
			}
		}

		/// <summary>
		/// Returns where pattern sits in the table for cluster, or -1 when it is absent. cluster
		/// must be a valid index into categorySet.
		/// </summary>
		private int ProcessDomain(int cluster, int pattern) {
			int[] patterns = categorySet[cluster];
			return Array.IndexOf(patterns, pattern);
		}
	}
}
