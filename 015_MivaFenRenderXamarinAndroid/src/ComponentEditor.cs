/*
 * Maps byte-encoded character codes to integer values for a PDF stream. ToggleDialog cuts input
 * bytes into codes using the byte-length and bound entries in CopyAddin. GenerateForm or
 * OrderQueue then binary-search the entries in previousWrapper, falling back to the InsertResource
 * editor when no entry covers the code. Entries are added through CopyAction or ReduceActivity,
 * and JoinStore must sort and compact them before any lookup, because the search depends on that
 * order. ReplaceClient builds an identity mapping over all 16-bit codes, UnregisterPlugin builds
 * one from the tokens of a stream, and EditProcess picks a prebuilt editor by name.
 */
using System.Collections.Generic;
using System.IO;

using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Render.Xamarin.Android
{
	internal partial class ComponentEditor {
		string userDataList;
		/// <summary>
		/// Fallback editor that GenerateForm and OrderQueue ask when none of this editor's entries
		/// covers a code; null ends the chain.
		/// </summary>
		ComponentEditor currentNode;
		bool addressCache;
		/// <summary>
		/// Code-space entries read by ToggleDialog: a byte length plus a low and high bound for
		/// codes of that length.
		/// </summary>
		List<MenuLayout> captionEnabled;
		/// <summary>
		/// Mapping entries, each with a start code, a span, a mode and a value; after JoinStore
		/// they are in the comparer's order, which the binary searches rely on.
		/// </summary>
		List<TeltanexList> previousWrapper;
		/// <summary>
		/// Shared value pool: addressCache-mode entries index into it directly, and
		/// captionEnabled-mode entries point at a count followed by that many values.
		/// </summary>
		List<ushort> uriToken;

		internal ComponentEditor() {
			captionEnabled = new List<MenuLayout> ();
			previousWrapper = new List<TeltanexList> ();
			uriToken = new List<ushort> ();
		}

		internal string DeleteAction {
			get { return userDataList; }
			set { userDataList = value; }
		}

		internal ComponentEditor InsertResource {
			get { return currentNode; }
			set { currentNode = value; }
		}

		internal bool QuotePath {
			get { return addressCache; }
			set { addressCache = value; }
		}

		internal List<MenuLayout> CopyAddin {
			get { return captionEnabled; }
		}

		internal List<TeltanexList> CopyResource {
			get { return previousWrapper; }
		}

		internal List<ushort> QuoteDisk {
			get { return uriToken; }
		}		

		/// <summary>
		/// Appends to the pool, capped at 65536 entries so every index still fits a ushort; on
		/// false, JoinStore leaves the entry unmerged.
		/// </summary>
		bool ToggleToolbar(ushort value) {
			if (uriToken.Count >= 65536) { return false; }
			uriToken.Add (value);

			return true;
		}

		/// <summary>
		/// Splits spans wider than 16383 recursively, moving value forward with the start so each
		/// code keeps its value; 0..65535 becomes [0,16383], [16383,32766], [32766,49149],
		/// [49149,65532] and [65532,65535], with values 0, 16383, 32766, 49149 and 65532. The
		/// shared boundary code gets the same value in both pieces.
		/// </summary>
		internal void CopyAction(ushort first, ushort last, EmulatorHelper mode, ushort value) {
			if (first > last) { return; }
			if (last - first > 16383) {
				CopyAction (first, (ushort)(first + 16383), mode, value);
				CopyAction ((ushort)(first + 16383), last, mode, (ushort)(value + 16383));
			}
			else {
				TeltanexList range = new TeltanexList();
				range.UpdateMenuItem = first;
				// OpenBitmap stores the span (last - first), not the end code, so a one-code entry
				// has span 0.
				range.OpenBitmap = (ushort)(last - first);
				range.InsertResource = mode;
				range.QuotePath = value;

				previousWrapper.Add (range);
			}
		}

		internal void ReduceActivity(ushort first, ushort last, ushort value) {
			// A one-code range uses the userDataList mode, and any wider range uses the
			// currentNode mode, where code maps to value + (code - first).
			CopyAction (first, last, last - first == 0 ? EmulatorHelper.userDataList : EmulatorHelper.currentNode, value);
		}

		/// <summary>
		/// Compacts the sorted ranges in place: entries up to index "last" are the result so far,
		/// and each later entry is either folded into previousWrapper[last] or copied to ++last.
		/// Entries past the final "last" are then removed.
		/// </summary>
		internal void JoinStore() {
			if (previousWrapper.Count > 1) {
				previousWrapper.Sort (TeltanexList.CopyAddin);

				int last = 0, index = 1;

				while (index < previousWrapper.Count) {
					// captionEnabled-mode entries are never merged; they are always copied forward
					// as separate entries.
					if (previousWrapper[index].InsertResource == EmulatorHelper.captionEnabled) {
						previousWrapper[++last] = previousWrapper[index];
					}
					else if (previousWrapper[last].DeleteAction + 1 == previousWrapper[index].UpdateMenuItem) {
						// True when the values run on too, e.g. kept 5..6 with value 10 and new
						// start 7 with value 12, since 6 - 5 + 10 + 1 = 12; such entries can grow
						// into one currentNode-mode range.
						if (previousWrapper[last].DeleteAction - previousWrapper[last].UpdateMenuItem + previousWrapper[last].QuotePath + 1 == previousWrapper[index].QuotePath) {
							// The merged span must stay within 16383, the same limit CopyAction
							// uses.
							if ((previousWrapper[last].InsertResource == EmulatorHelper.userDataList || previousWrapper[last].InsertResource == EmulatorHelper.currentNode) && previousWrapper[index].DeleteAction - previousWrapper[last].UpdateMenuItem <= 16383) {
								previousWrapper[last].InsertResource = EmulatorHelper.currentNode;
								previousWrapper[last].OpenBitmap = (ushort) (previousWrapper[index].DeleteAction - previousWrapper[last].UpdateMenuItem);
							}
							else if (previousWrapper[last].InsertResource == EmulatorHelper.addressCache && previousWrapper[index].InsertResource == EmulatorHelper.userDataList && previousWrapper[index].DeleteAction - previousWrapper[last].UpdateMenuItem <= 16383) {
								if (ToggleToolbar(previousWrapper[index].QuotePath)) {
									previousWrapper[last].OpenBitmap = (ushort)(previousWrapper[index].DeleteAction - previousWrapper[last].UpdateMenuItem);
								}
								else {
									previousWrapper[++last] = previousWrapper[index];
								}
							}
							else {
								previousWrapper[++last] = previousWrapper[index];
							}
						}
						else {
							// Two adjacent single codes with unrelated values become a table: code
							// 5 → 10 and code 6 → 20 push 10 and 20, and the entry becomes start
							// 5, span 1, QuotePath at the index of 10, so code 6 reads the pool at
							// index + 1 and gets 20.
							if (previousWrapper[last].InsertResource == EmulatorHelper.userDataList && previousWrapper[index].InsertResource == EmulatorHelper.userDataList) {
								bool added = ToggleToolbar (previousWrapper[last].QuotePath);
								added &= ToggleToolbar (previousWrapper[index].QuotePath);

								if (added) {
									previousWrapper[last].InsertResource = EmulatorHelper.addressCache;
									previousWrapper[last].OpenBitmap = (ushort)(previousWrapper[index].DeleteAction - previousWrapper[last].UpdateMenuItem);
									previousWrapper[last].QuotePath =  (ushort) (uriToken.Count - 2);
								}
								else {
									previousWrapper[++last] = previousWrapper[index];
								}
							}
							else if (previousWrapper[last].InsertResource == EmulatorHelper.addressCache && previousWrapper[index].InsertResource == EmulatorHelper.userDataList && previousWrapper[index].DeleteAction - previousWrapper[last].UpdateMenuItem <= 16383) {
								if (ToggleToolbar (previousWrapper[index].QuotePath)) {
									previousWrapper[last].OpenBitmap = (ushort)(previousWrapper[index].DeleteAction - previousWrapper[last].UpdateMenuItem);
								}
								else {
									previousWrapper[++last] = previousWrapper[index];
								}
							}
							else {
								previousWrapper[++last] = previousWrapper[index];
							}
						}
					}
					else {
						previousWrapper[++last] = previousWrapper[index];
					}

					index++;
				}

				// Drops the leftover slots after the compacted prefix.
				previousWrapper.RemoveRange (last + 1, previousWrapper.Count - last - 1);
			}
		}

		/// <summary>
		/// Builds the code one byte at a time, most significant first, for up to 4 bytes. It stops
		/// at the first length with a code-space entry whose bounds hold the code: bytes 0x81 0x40
		/// with a 2-byte entry covering 0x8140..0x9FFC return 0x8140 with length 2. With no match
		/// it reports length 1 and code 0, so callers still advance.
		/// </summary>
		internal int ToggleDialog(byte[] data, int offset, out int length) { int code = 0;
			int count = System.Math.Min (data.Length - offset, 4), j;
			for (int i = 0; i < count; i++) {
				code = (code << 8) | data[i + offset];

				for (j = 0; j < captionEnabled.Count; j++) {
					if (captionEnabled[j].TestSolution != i + 1) { continue; }
					if (code < captionEnabled[j].UpdateMenuItem) { continue; }
					if (code > captionEnabled[j].OpenBitmap) { continue; }
				
					length = i + 1;
					return code;
				}
			}

			length = 1;
			return 0;
		}

		internal int GenerateForm(int code) {
			var low = 0;
			var high = previousWrapper.Count - 1;

			while (low <= high) {
				int mid = (low + high) >> 1;
				// Each entry is treated as covering UpdateMenuItem through DeleteAction inclusive.
				if (code < previousWrapper [mid].UpdateMenuItem) {high = mid - 1;} else if (code > previousWrapper [mid].DeleteAction) {low = mid + 1;} else {
					int value = (code - previousWrapper [mid].UpdateMenuItem) + previousWrapper[mid].QuotePath;
					// A table entry returns the pool value at the computed index, or -1 when that
					// index is past the pool's end. captionEnabled-mode entries hold several
					// values and give -1 here; OrderQueue returns them.
					if (previousWrapper [mid].InsertResource == EmulatorHelper.addressCache) { return value < uriToken.Count ? uriToken [value] : -1; } else if (previousWrapper [mid].InsertResource == EmulatorHelper.captionEnabled) { return -1; }
					return value;
				}
			}

			return currentNode?.GenerateForm (code) ?? -1;
		}

		/// <summary>
		/// Writes the values for code into values and returns how many were written, or 0 if none.
		/// A single-value result needs values to hold at least one slot.
		/// </summary>
		internal int OrderQueue(int code, int[] values) {
			var low = 0;
			var high = previousWrapper.Count - 1;

			int i, value, start;

			while (low <= high) {
				int mid = (low + high) >> 1;
				if (code < previousWrapper [mid].UpdateMenuItem) {high = mid - 1;}
				else if (code > previousWrapper [mid].DeleteAction) {low = mid + 1;}
				else {
					value = (code - previousWrapper [mid].UpdateMenuItem) + previousWrapper [mid].QuotePath;
					if (previousWrapper [mid].InsertResource == EmulatorHelper.addressCache) {
						if (value >= uriToken.Count) { return 0; }
						values [0] = uriToken [value];
						return 1;
					}
					if (previousWrapper [mid].InsertResource == EmulatorHelper.captionEnabled) {
						start = previousWrapper [mid].QuotePath;
						if (start >= uriToken.Count) { return 0; }
						// The pool slot at start holds the count. The copy is capped by that
						// count, by the room in values and by the pool entries left after start.
						int total = System.Math.Min ((int)uriToken[start], System.Math.Min (values.Length, uriToken.Count - start - 1));
						for (i = 0; i < total; i++) {
							values [i] = uriToken [(start + i) + 1];
						}
						return total;
					}

					values [0] = value;
					return 1;
				}
			}

			return currentNode?.OrderQueue (code, values)?? 0;
		}

		/// <summary>
		/// The name is built from decoded strings, and flag chooses between two suffixes. The
		/// mapping gives every 16-bit code its own value, split into pieces by CopyAction, and the
		/// one code-space entry is passed codeLength, 0 and 0xffff.
		/// </summary>
		internal static ComponentEditor ReplaceClient(bool flag, int codeLength) {
			ComponentEditor memoEditor = new ComponentEditor();

			memoEditor.DeleteAction = StreamSettings.UpdateDisk(144) + (flag ? StreamSettings.UpdateDisk(166) : StreamSettings.UpdateDisk(163));
			memoEditor.QuotePath = flag;

			memoEditor.CopyAddin.Add(new MenuLayout((ushort) codeLength, 0, 0xffff));
			memoEditor.ReduceActivity(0, 0xffff, 0);

			memoEditor.JoinStore();
			return memoEditor;
		}

		internal static ComponentEditor UnregisterPlugin(PdfCosStream stream) {
			ComponentEditor memoEditor = new ComponentEditor();
			memoEditor.QuotePath = true;

			byte[] buffer = new byte[0x4000];
			int count = 0;
			bool inRanges = false, inSingles = false, inCodeSpace = false;

			ushort[] values = new ushort[128];

			bool done = false;
			int length = 0;

			// The reader works on the decoded stream seen as a PdfBlockStream.
			var blockStream = (stream.DecodedStream) as PdfBlockStream;
			VectorAttribute reader = new VectorAttribute (blockStream);

			QueueEventArgs tokenType = QueueEventArgs.categoryHeader;

			while (!done) {
				length = reader.CopyResource (buffer, out tokenType);
				// A negative length or a categoryHeader token ends parsing.
				if (length < 0 || tokenType == QueueEventArgs.categoryHeader) {
					done = true;
					break;
				}

				string token = System.Text.Encoding.UTF8.GetString (buffer, 0, length).Trim();					

				// Six marker tokens open or close the code-space, single and range sections, and
				// each opening marker clears the partial operand count.
				if (token == StreamSettings.UpdateDisk(169)) {
					inCodeSpace = true;
					count = 0;
				}
				else if (token == StreamSettings.UpdateDisk(208)) {
					inCodeSpace = false;
				}
				else if (token == StreamSettings.UpdateDisk(243)) {
					inSingles = true;
					count = 0;
				}
				else if (token == StreamSettings.UpdateDisk(268)) {
					inRanges = true;
					count = 0;
				}					
				else if (token == StreamSettings.UpdateDisk(295)) {
					inSingles = false;
				}
				else if (token == StreamSettings.UpdateDisk(316)) {
					inRanges = false;
				}					
				else if (inCodeSpace) {
					// Every operand takes two slots, its parsed value then its byte length. After
					// two operands, values[1] is the first operand's length and values[0] and
					// values[2] are the bounds.
					if (count + 2 > values.Length) { count = 0; }
					values[count++] = AllocateNetwork (buffer, length);
					values[count++] = (ushort)length;

					if (count == 0x4) {
						memoEditor.CopyAddin.Add(new MenuLayout (values[1], values[0], values[2]));
						count = 0;
					}
				} else if (inSingles || inRanges) {
					if (count + 2 > values.Length) { count = 0; }
					// nextMessage tokens are read as raw bytes through AllocateNetwork, and other
					// tokens are read as decimal digits.
					if (tokenType == QueueEventArgs.nextMessage) {
						values [count++] = AllocateNetwork (buffer, length);
					}
					else {
						values [count++] = (ushort)DeployDevice (buffer, length);
					}
					values [count++] = (ushort)length;

					// In a single section, two operands (a code and its value) add one single-code
					// entry.
					if (count == 4) {
						if (inSingles) {
							memoEditor.CopyAction (values[0], values[0], EmulatorHelper.userDataList, values[2]);
							count = 0;
						}
						else if (!inRanges) {
							count = 0;
						}
					}
					// In a range section, three operands (first code, last code, start value) add
					// a range through CopyAction.
					if (count == 6) {
						if (inRanges) {
							memoEditor.CopyAction (values[0], values[2], EmulatorHelper.currentNode, values[4]);
						}
						count = 0;
					}
				}
			}

			memoEditor.JoinStore();
			return memoEditor;
		}

		/// <summary>
		/// Reads one whitespace-separated token into buffer. It skips leading space, LF, CR and
		/// tab, then stops at the next whitespace (which is consumed), at end of stream or when
		/// buffer is full, and returns the byte count (0 if nothing was read).
		/// </summary>
		static int ChangePlugin(Stream stream, byte[] buffer) {
			int count, value;
			bool started = false;
			                
			for (count = 0; count < buffer.Length; ) {
				value = stream.ReadByte ();
				if (value == -1) { break; }
                                
				if (value == 32 || value == 10 || value == 13 || value == 0x09) {
					if (started) { break; }
					continue;
				}

				buffer[count++] = (byte)value;
				started = true;
			}

			return count;
		}

		/// <summary>
		/// Reads 1 byte as is and 2 bytes big-endian, e.g. 0x12 0x34 → 0x1234; any other length
		/// gives 0.
		/// </summary>
		static ushort AllocateNetwork(byte[] data, int length) {
			ushort value = 0;
			if (length == 1) {
				value = data [0];
			} else if (length == 2) {
				value = (ushort) ((data [0] << 8) + data [1]);
			}

			return value;
		}

		/// <summary>
		/// Reads ASCII decimal digits by subtracting 48, e.g. "123" → 3 + 20 + 100 = 123; callers
		/// cast the result to ushort.
		/// </summary>
		static int DeployDevice(byte[] data, int length) {
			int value = 0, factor = 1;
			for (int i = length - 1; i >= 0; i--) {
				value += (data [i] - 48) * factor;
				factor *= 10;
			}

			return value;
		}

		/// <summary>
		/// Narrows the candidates by name length, then by one character at a fixed position, before
		/// the full string comparison picks the factory. Some names share a factory. A null name or
		/// one that matches nothing throws NotSupportedException.
		/// </summary>
		internal static ComponentEditor EditProcess(string name) {
			if (name != null) {
				int length = name.Length;
				switch (length) {
					case 0xf:
						switch (name [4]) {
							case 'b': if (name == StreamSettings.UpdateDisk(372)) { return RebuildServer(); }
								break;
							case 'C': if (name == StreamSettings.UpdateDisk(403)) { return CleanProject(); }
								break;
							case 'J': if (name == StreamSettings.UpdateDisk(434)) { return PublishWindow(); }
								break;
						}
						break;

					case 0x12:
						switch (name [7]) {
							case 'J': if (name == StreamSettings.UpdateDisk(465) || name == StreamSettings.UpdateDisk(502)) { return ChangeQueue (); }
								break;
							case 'K': if (name == StreamSettings.UpdateDisk(539)) { return CopyMenu (); }
								break;
						}
						break;

					case 0xc:
						switch (name [4]) {
							case 'v': if (name == StreamSettings.UpdateDisk(576)) { return UncheckWindow (); }
								break;
							case 's': if (name == StreamSettings.UpdateDisk(601) || name == StreamSettings.UpdateDisk(626)) { return RebuildStub (); }
								break;
							case 'p': if (name == StreamSettings.UpdateDisk(651)) { return LoadView (); }
								break;
							case 'm': if (name == StreamSettings.UpdateDisk(676)) { return SearchDevice (); }
								break;
						}
						break;

					case 0xd:
						switch (name [4]) {
							case 's': if (name == StreamSettings.UpdateDisk(701)) { return CloneVector (); }
								break;
							case 'G': if (name == StreamSettings.UpdateDisk(728)) { return EnableView (); }
								if (name == StreamSettings.UpdateDisk(755)) { return AddClient (); }
								break;
							case 'K': if (name == StreamSettings.UpdateDisk(782)) { return ListMethod (); }
								break;
						}
						break;

					case 0xe:
						switch (name [4]) {
							case 'C': if (name == StreamSettings.UpdateDisk(809)) { return CleanTeltanex (); }
								break;
							case 'G': if (name == StreamSettings.UpdateDisk(838)) { return BatchBuildFunction (); }
								break;
							case 'J': if (name == StreamSettings.UpdateDisk(867)) { return PublishWindow (); }
								if (name == StreamSettings.UpdateDisk(896)) { return BuildProcess (); }
								break;
							case 'K': if (name == StreamSettings.UpdateDisk(925)) { return NavigatePartition (); }
								break;
						}
						break;

					case 0xa:
						switch (name [1]) {
							case 'G': if (name == StreamSettings.UpdateDisk(954)) { return BatchBuildLine (); }
								break;
							case 'E': if (name == StreamSettings.UpdateDisk(975)) { return PrintPartition (); }
								if (name == StreamSettings.UpdateDisk(996)) { return DetachMenuItem (); }
								break;
							case 'K': if (name == StreamSettings.UpdateDisk(1017)) { return LoadPartition (); }
								break;
						}
						break;

					case 0x8:
						switch (name [7]) {
							case 'H': if (name == StreamSettings.UpdateDisk(1061)) { return AttachReference (); }
								break;
							case 'V': if (name == StreamSettings.UpdateDisk(1078)) { return AttachReference (); }
								break;
						}
						break;

					case 0x10: if (name == StreamSettings.UpdateDisk(339)) { return SaveGroup (); }
						break;

					case 0xb: if (name == StreamSettings.UpdateDisk(1038)) { return BatchBuildLine (); }
						break;

					case 0x11: if (name == StreamSettings.UpdateDisk(1095)) { return DetachPath (); }
						break;

					default: break;
				}
			}

			throw new System.NotSupportedException (StreamSettings.UpdateDisk(1130) + name + StreamSettings.UpdateDisk(1149));
		}
	}
}
