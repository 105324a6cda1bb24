/*
 * Turns byte sequences into integer codes and maps those codes to values. The ranges in
 * InsertAction decide how many bytes (one to four) make up a code, and OrderVector holds mapping
 * entries. Each entry gives its value as an offset from a start value, through the shared ushort
 * pool in SplitView, or as a count-prefixed sequence in that pool. A table can be parsed from a
 * PDF stream (NavigateIcon), generated as an identity table (RegisterPackage), or chosen by name
 * (ReduceMenuItem). Entries are appended through ListPath, and ConnectFile must run after the last
 * append because it sorts and merges them, and the binary searches in AttachQueue and
 * EditAssistant depend on that order.
 */
namespace SeldaZo {
	using System.Collections.Generic;
	using MivaFen.Core;
	using MivaFen.Core.Cos;

	internal partial class DeviceList {

		private string queryToken;
		/// <summary>
		/// Fallback list that AttachQueue and EditAssistant search when this list has no entry for
		/// a code, so lookups can pass along a chain of lists.
		/// </summary>
		private DeviceList dataInitialized;
		/// <summary>
		/// Set to true by NavigateIcon and to the caller's argument by RegisterPackage.
		/// </summary>
		private bool currentNames;
		/// <summary>
		/// Byte-length ranges that DisconnectAspect checks after each byte it reads.
		/// </summary>
		private System.Collections.Generic.List < PaneSite > nextTimer;
		/// <summary>
		/// Mapping entries; they stay in insertion order until ConnectFile sorts and merges them.
		/// </summary>
		private System.Collections.Generic.List < ReferenceOptions > activeValues;
		/// <summary>
		/// Shared value pool. Entries store an index into it in a ushort field, which is why
		/// GenerateView stops at 65536 items.
		/// </summary>
		private System.Collections.Generic.List < ushort > parentNames;

		internal DeviceList() {
			this.nextTimer = new List < PaneSite >();
			this.activeValues = new List < ReferenceOptions >();
			this.parentNames = new List < ushort >();
		}

		internal string ListVector {
			get {
				return this.queryToken;
			}
			set {
				this.queryToken = value;
			}
		}

		internal DeviceList DetachTeltanex {
			get {
				return this.dataInitialized;
			}
			set {
				this.dataInitialized = value;
			}
		}

		internal bool DeployCommand {
			get {
				return this.currentNames;
			}
			set {
				this.currentNames = value;
			}
		}

		internal System.Collections.Generic.List < PaneSite > InsertAction {
			get {
				return this.nextTimer;
			}
		}

		internal System.Collections.Generic.List < ReferenceOptions > OrderVector {
			get {
				return this.activeValues;
			}
		}

		internal System.Collections.Generic.List < ushort > SplitView {
			get {
				return this.parentNames;
			}
		}

		/// <summary>
		/// Appends one value to the pool and returns false, adding nothing, once the pool holds
		/// 65536 values, so that every pool index still fits in a ushort.
		/// </summary>
		private bool GenerateView(ushort queryToken) {
			if (this.parentNames.Count >= 0x10000)
				return false;
			this.parentNames.Add(queryToken);
			return true;
		}

		/// <summary>
		/// Adds a mapping entry for codes queryToken..dataInitialized whose first code maps to
		/// nextTimer. A reversed range is ignored.
		/// </summary>
		internal void ListPath(ushort queryToken,ushort dataInitialized,VectorLayout currentNames,ushort nextTimer) {
			if (queryToken > dataInitialized) {
				return;
			}
			// Entries keep their span in a field limited to 16383. A longer range is split
			// recursively: ListPath(0, 20000, k, 0) becomes (0, 16383, k, 0) and (16383, 20000, k,
			// 16383), and each part's start value is moved forward by the same 16383.
			if (dataInitialized - queryToken > 16383) {
				this.ListPath(queryToken,(ushort) (queryToken + 16383),currentNames,nextTimer);
				this.ListPath((ushort) (queryToken + 16383),dataInitialized,currentNames,(ushort) (nextTimer + 16383));
				return;
			}
			ReferenceOptions activeValues = new ReferenceOptions();
			activeValues.InsertAspect = queryToken;
			activeValues.EnableFile = (ushort) (dataInitialized - queryToken);
			activeValues.DetachTeltanex = currentNames;
			activeValues.DeployCommand = nextTimer;
			this.activeValues.Add(activeValues);
		}

		/// <summary>
		/// Adds a range mapping that starts at value currentNames. It uses the single-code kind
		/// when both ends are equal and the range kind otherwise.
		/// </summary>
		internal void InsertMenuItem(ushort queryToken,ushort dataInitialized,ushort currentNames) {
			ushort b = queryToken;
			ushort c = dataInitialized;
			VectorLayout VectorLayoutVar;
			if (dataInitialized - queryToken != 0) {
				VectorLayoutVar = VectorLayout.dataInitialized;
			} else {
				VectorLayoutVar = VectorLayout.queryToken;
			}
			this.ListPath(b,c,VectorLayoutVar,currentNames);
		}

		/// <summary>
		/// Sorts the entries and then merges neighbours in place to shorten the binary search. num
		/// is the last kept entry, and num2 reads the following ones. An entry is kept separate
		/// whenever a merge is not possible.
		/// </summary>
		internal void ConnectFile() {
			if (this.activeValues.Count <= 1) {
				return;
			}
			System.Comparison < ReferenceOptions > logCompare = ReferenceOptions.InsertAction;
			this.activeValues.Sort(logCompare);
			int num = 0;
			int num2 = 1;
			while (num2 < this.activeValues.Count) {
				// Entries of this kind (count-prefixed sequences) are never merged.
				if (this.activeValues[num2].DetachTeltanex == VectorLayout.nextTimer) {
					this.activeValues[++num] = this.activeValues[num2];
				}else  if (this.activeValues[num].ListVector + 1 == this.activeValues[num2].InsertAspect) {
					// The values continue on. For example, current codes 10..12 with value 5 give
					// 12-10+5+1 = 8, so a next entry whose value is 8 simply extends the offset
					// mapping.
					if (this.activeValues[num].ListVector - this.activeValues[num].InsertAspect + this.activeValues[num].DeployCommand + 1 == this.activeValues[num2].DeployCommand) {
						if (this.activeValues[num].DetachTeltanex == VectorLayout.queryToken || this.activeValues[num].DetachTeltanex == VectorLayout.dataInitialized) {
							// A merged offset entry must still span at most 16383 codes, the same
							// limit that ListPath keeps.
							if (this.activeValues[num2].ListVector - this.activeValues[num].InsertAspect <= 16383) {
								this.activeValues[num].DetachTeltanex = VectorLayout.dataInitialized;
								this.activeValues[num].EnableFile = (ushort) (this.activeValues[num2].ListVector - this.activeValues[num].InsertAspect);
							}else {
								this.activeValues[++num] = this.activeValues[num2];
							}
						}else  if (this.activeValues[num].DetachTeltanex == VectorLayout.currentNames) {
							// A pool-backed entry can absorb a following single code only by
							// appending that code's value to the pool. This works because the
							// entry's pool slice ends at the newest pool items.
							if (this.activeValues[num2].DetachTeltanex == VectorLayout.queryToken) {
								if (this.activeValues[num2].ListVector - this.activeValues[num].InsertAspect <= 16383) {
									if (this.GenerateView(this.activeValues[num2].DeployCommand)) {
										this.activeValues[num].EnableFile = (ushort) (this.activeValues[num2].ListVector - this.activeValues[num].InsertAspect);
									}else {
										this.activeValues[++num] = this.activeValues[num2];
									}
								}else {
									this.activeValues[++num] = this.activeValues[num2];
								}
							}else  if (this.activeValues[num2].DetachTeltanex == VectorLayout.dataInitialized) {
								this.activeValues[++num] = this.activeValues[num2];
							}else {
								this.activeValues[++num] = this.activeValues[num2];
							}
						}else {
							this.activeValues[++num] = this.activeValues[num2];
						}
					}else {
						// The values do not continue. Two single codes can still be joined into a
						// pool-backed entry.
						if (this.activeValues[num].DetachTeltanex == VectorLayout.queryToken) {
							if (this.activeValues[num2].DetachTeltanex == VectorLayout.queryToken) {
								// Example: code 10 with value 5 followed by code 11 with value 9
								// puts 5 and 9 into the pool. The entry then becomes pool-backed
								// with span 1, and code 11 reads pool[start + 1] = 9.
								if (this.GenerateView(this.activeValues[num].DeployCommand) && this.GenerateView(this.activeValues[num2].DeployCommand)) {
									this.activeValues[num].DetachTeltanex = VectorLayout.currentNames;
									this.activeValues[num].EnableFile = (ushort) (this.activeValues[num2].ListVector - this.activeValues[num].InsertAspect);
									// Index of the first of the two values just appended.
									this.activeValues[num].DeployCommand = (ushort) (this.parentNames.Count - 2);
								}else {
									this.activeValues[++num] = this.activeValues[num2];
								}
							}else {
								this.activeValues[++num] = this.activeValues[num2];
							}
						}else  if (this.activeValues[num].DetachTeltanex == VectorLayout.currentNames) {
							if (this.activeValues[num2].DetachTeltanex == VectorLayout.queryToken) {
								if (this.activeValues[num2].ListVector - this.activeValues[num].InsertAspect <= 16383) {
									if (this.GenerateView(this.activeValues[num2].DeployCommand)) {
										this.activeValues[num].EnableFile = (ushort) (this.activeValues[num2].ListVector - this.activeValues[num].InsertAspect);
									}else {
										this.activeValues[++num] = this.activeValues[num2];
									}
								}else {
									this.activeValues[++num] = this.activeValues[num2];
								}
							}else {
								this.activeValues[++num] = this.activeValues[num2];
							}
						}else {
							this.activeValues[++num] = this.activeValues[num2];
						}
					}
				}else {
					this.activeValues[++num] = this.activeValues[num2];
				}
				num2++;
			}
			// Removes the read-ahead slots left behind the last kept entry.
			this.activeValues.RemoveRange(num + 1, this.activeValues.Count - num - 1);
		}

		/// <summary>
		/// Reads up to four bytes big-endian from offset dataInitialized. After each byte it checks
		/// for a range with that byte count that contains the value so far. Example: bytes 01 02
		/// with only a two-byte range 0..65535 fail after one byte, then match 258 with length 2.
		/// </summary>
		internal int DisconnectAspect(byte[] queryToken,int dataInitialized,out int currentNames) {
			int EditAssistant = 0;
			for(int i = 0; i < System.Math.Min(queryToken.Length - dataInitialized, 4); i++) {
				EditAssistant = EditAssistant << 8 | (int) queryToken[i + dataInitialized];
				for(int j = 0; j < this.nextTimer.Count; j++) {
					if (this.nextTimer[j].SaveQueue == i + 1 && EditAssistant >= this.nextTimer[j].InsertAspect && EditAssistant <= this.nextTimer[j].EnableFile) {
						currentNames = i + 1;
						return EditAssistant;
					}
				}
			}
			// When no range matches, or no bytes are left, it reports one byte consumed and code
			// 0, so callers can still move forward.
			currentNames = 1;
			return 0;
		}

		/// <summary>
		/// Maps a code to a single value by binary search over the sorted entries. It returns -1
		/// for sequence entries, and also when neither this list nor its fallback chain covers the
		/// code.
		/// </summary>
		internal int AttachQueue(int queryToken) {
			int dil2 = 0;
			int DeployCommand = this.activeValues.Count - 1;
			while (dil2 <= DeployCommand) {
				// Adding as uint before the shift keeps the midpoint from overflowing.
				int num2 = (int) (((uint) dil2 + (uint) DeployCommand) >> 1);
				if (queryToken < this.activeValues[num2].InsertAspect) {
					DeployCommand = num2 - 1;
					continue;
				}
				if (queryToken <= this.activeValues[num2].ListVector) {
					// For code 1005 in an entry starting at 1000 with value 40, index is 45.
					// Offset entries return it directly, and pool-backed entries return pool[45].
					int index = queryToken - this.activeValues[num2].InsertAspect + this.activeValues[num2].DeployCommand;
					if (this.activeValues[num2].DetachTeltanex == VectorLayout.currentNames) {
						return this.parentNames[index];
					}
					if (this.activeValues[num2].DetachTeltanex == VectorLayout.nextTimer) {
						return -1;
					}
					return index;
				}
				dil2 = num2 + 1;
			}
			if (this.dataInitialized != null) {
				return this.dataInitialized.AttachQueue(queryToken);
			}
			return -1;
		}

		/// <summary>
		/// Same search as AttachQueue, but it writes the results into dataInitialized and returns
		/// how many were written, or 0 when no list covers the code. The array must be large enough
		/// for the longest sequence.
		/// </summary>
		internal int EditAssistant(int queryToken,int[] dataInitialized) {
			int dil2 = 0;
			int DeployCommand = this.activeValues.Count - 1;
			while (dil2 <= DeployCommand) {
				int num3 = (int) (((uint) dil2 + (uint) DeployCommand) >> 1);
				if (queryToken < this.activeValues[num3].InsertAspect) {
					DeployCommand = num3 - 1;
					continue;
				}
				if (queryToken <= this.activeValues[num3].ListVector) {
					int index = queryToken - this.activeValues[num3].InsertAspect + this.activeValues[num3].DeployCommand;
					if (this.activeValues[num3].DetachTeltanex == VectorLayout.currentNames) {
						dataInitialized[0] = this.parentNames[index];
						return 1;
					}
					if (this.activeValues[num3].DetachTeltanex == VectorLayout.nextTimer) {
						// For sequence entries, DeployCommand points to a count held in the pool,
						// and the values follow it. For example, pool [3, 7, 8, 9] at that index
						// writes 7, 8, 9 and returns 3.
						int num5 = this.activeValues[num3].DeployCommand;
						for(int i = 0; i < this.parentNames[num5]; i++) {
							dataInitialized[i] = (int) this.parentNames[num5 + i + 1];
						}
						return (int) this.parentNames[num5];
					}
					dataInitialized[0] = index;
					return 1;
				}
				dil2 = num3 + 1;
			}
			if (this.dataInitialized != null) {
				return this.dataInitialized.EditAssistant(queryToken,dataInitialized);
			}
			return 0;
		}

		/// <summary>
		/// Builds a list with one byte-length range of dataInitialized bytes covering 0..65535, and
		/// an identity mapping in which every code maps to itself.
		/// </summary>
		internal static DeviceList RegisterPackage(bool queryToken,int dataInitialized) {
			DeviceList activeValues = new DeviceList();
			activeValues.ListVector = DockingPaneService.DeleteMenu(144) + (queryToken?DockingPaneService.DeleteMenu(166):DockingPaneService.DeleteMenu(163));
			activeValues.DeployCommand = queryToken;
			activeValues.InsertAction.Add(new PaneSite((ushort) dataInitialized,0,65535));
			// ListPath splits this into parts whose start value equals their start code. Their
			// spans already sit at the 16383 limit, so ConnectFile leaves them unmerged.
			activeValues.InsertMenuItem(0,65535,0);
			activeValues.ConnectFile();
			return activeValues;
		}

		/// <summary>
		/// Reads tokens from the decoded stream. Marker tokens switch between three modes:
		/// byte-length ranges, single-code mappings and range mappings. Each token that follows is
		/// collected as a (value, byte length) pair in numArray2.
		/// </summary>
		internal static DeviceList NavigateIcon(MivaFen.Core.Cos.PdfCosStream queryToken) {
			DeviceList activeValues = new DeviceList();
			activeValues.DeployCommand = true;
			byte[] numArray = new byte[16384];
			bool flag = false;
			bool flag2 = false;
			bool flag3 = false;
			PdfBlockStream pdfBlockStream = (object) queryToken.DecodedStream as PdfBlockStream;
			bool flag4 = false;
			int num = 0;
			int num2 = 0;
			ushort[] numArray2 = new ushort[128];
			FileTable codeListItem = new FileTable(pdfBlockStream);
			ConfigTable codeListItem2 = ConfigTable.reasonSet;
			while (!flag4) {
				num = codeListItem.OrderVector(numArray,out codeListItem2);
				// A negative length or a token of kind reasonSet ends parsing.
				if (num < 0 || codeListItem2 == ConfigTable.reasonSet) {
					flag4 = true;
					break;
				}
				string activeValue = System.Text.Encoding.UTF8.GetString(numArray,0,num).Trim();
				// Opening markers clear num2 so that a group always starts on a fresh pair.
				// Closing markers only clear the mode flag.
				if (activeValue == DockingPaneService.DeleteMenu(169)) {
					flag3 = true;
					num2 = 0;
					continue;
				}
				if (activeValue == DockingPaneService.DeleteMenu(208)) {
					flag3 = false;
					continue;
				}
				if (activeValue == DockingPaneService.DeleteMenu(243)) {
					flag = true;
					num2 = 0;
					continue;
				}
				if (activeValue == DockingPaneService.DeleteMenu(268)) {
					flag2 = true;
					num2 = 0;
					continue;
				}
				if (activeValue == DockingPaneService.DeleteMenu(295)) {
					flag = false;
					continue;
				}
				if (activeValue == DockingPaneService.DeleteMenu(316)) {
					flag2 = false;
					continue;
				}
				// Two tokens make one range: the byte length of the low token, the low value and
				// the high value.
				if (flag3) {
					numArray2[num2++] = DeviceList.OpenCommand(numArray,num);
					numArray2[num2++] = (ushort) num;
					if (num2 == 4) {
						activeValues.InsertAction.Add(new PaneSite(numArray2[1],numArray2[0],numArray2[2]));
						num2 = 0;
					}
					continue;
				}
				if (flag | flag2) {
					// Tokens of kind lastNode are read as raw bytes. Any other token is read as
					// decimal digits.
					if (codeListItem2 == ConfigTable.lastNode) {
						numArray2[num2++] = DeviceList.OpenCommand(numArray,num);
					}else {
						numArray2[num2++] = (ushort) DeviceList.OpenDockingPane(numArray,num);
					}
					numArray2[num2++] = (ushort) num;
					if (num2 == 4) {
						// A single mapping takes two tokens, the code and its value. Range mode
						// waits for the third token.
						if (flag) {
							activeValues.ListPath(numArray2[0],numArray2[0],VectorLayout.queryToken,numArray2[2]);
							num2 = 0;
						}else if (!flag2) {
							num2 = 0;
						}
					}
					// A range mapping takes three tokens: low code, high code and start value.
					if (num2 == 6) {
						if (flag2) {
							activeValues.ListPath(numArray2[0],numArray2[2],VectorLayout.dataInitialized,numArray2[4]);
						}
						num2 = 0;
					}
				}
			}
			activeValues.ConnectFile();
			return activeValues;
		}

		/// <summary>
		/// Reads one token separated by whitespace from the stream. It skips leading spaces, tabs,
		/// CR and LF, and stops at the next whitespace, at end of stream, or when the buffer is
		/// full. It returns the token's length.
		/// </summary>
		private static int RemoveDevice(System.IO.Stream queryToken,byte[] dataInitialized) {
			int num = 0;
			int num2 = 0;
			bool flag = false;
			while (num < dataInitialized.Length) {
				num2 = queryToken.ReadByte();
				if (num2 == -1)
					break;
				if (num2 == 32 || num2 == 10 || num2 == 13 || num2 == 9) {
					if (flag)
						break;
				}else {
					dataInitialized[num++] = (byte) num2;
					flag = true;
				}
			}
			return num;
		}

		/// <summary>
		/// Reads one byte as is, or two bytes big-endian (12 34 gives 4660). Any other length gives
		/// 0.
		/// </summary>
		private static ushort OpenCommand(byte[] queryToken,int dataInitialized) {
			ushort VectorLayout = 0;
			if (dataInitialized == 1) {
				VectorLayout = (ushort) queryToken[0];
			}
			if (dataInitialized == 2) {
				VectorLayout = (ushort) (256 * (ushort) queryToken[0] + (ushort) queryToken[1]);
			}
			return VectorLayout;
		}

		/// <summary>
		/// Reads ASCII digits as a decimal number without checking them: "123" gives 1*100 + 2*10 +
		/// 3. Other characters add their offset from '0'.
		/// </summary>
		private static int OpenDockingPane(byte[] queryToken,int dataInitialized) {
			int num = 0;
			int num2 = 1;
			for(int i = dataInitialized - 1; i >= 0; i--) {
				num += ((int) queryToken[i] - 48) * num2;
				num2 *= 10;
			}
			return num;
		}

		/// <summary>
		/// Picks a predefined table by exact name match. The switch on length and on one character
		/// only narrows which full string comparisons run.
		/// </summary>
		internal static DeviceList ReduceMenuItem(string queryToken) {
			if (queryToken != null) {
				int length = queryToken.Length;
				switch (length) {
					case 15:
						switch (queryToken[4]) {
							case 'b':
								if (queryToken == DockingPaneService.DeleteMenu(372)) {
									return DeviceList.TestFunction();
								}
								break;
							case 'C':
								if (queryToken == DockingPaneService.DeleteMenu(403)) {
									return DeviceList.RegisterMenuItem();
								}
								break;
							case 'J':
								if (queryToken == DockingPaneService.DeleteMenu(434)) {
									return DeviceList.OpenPath();
								}
								break;
						}
						break;
					case 18:
						switch (queryToken[7]) {
							case 'J':
								if (queryToken == DockingPaneService.DeleteMenu(465) || queryToken == DockingPaneService.DeleteMenu(502)) {
									return DeviceList.HideEditor();
								}
								break;
							case 'K':
								if (queryToken == DockingPaneService.DeleteMenu(539)) {
									return DeviceList.BatchBuildIcon();
								}
								break;
						}
						break;
					case 12:
						switch (queryToken[4]) {
							case 's':
								if (queryToken == DockingPaneService.DeleteMenu(601) || queryToken == DockingPaneService.DeleteMenu(626)) {
									return DeviceList.ReplaceDatabase();
								}
								break;
							case 'p':
								if (queryToken == DockingPaneService.DeleteMenu(651)) {
									return DeviceList.ReplaceRegistry();
								}
								break;
							case 'm':
								if (queryToken == DockingPaneService.DeleteMenu(676)) {
									return DeviceList.RemoveConfig();
								}
								break;
							case 'v':
								if (queryToken == DockingPaneService.DeleteMenu(576)) {
									return DeviceList.BuildPage();
								}
								break;
						}
						break;
					case 13:
						switch (queryToken[4]) {
							case 's':
								if (queryToken == DockingPaneService.DeleteMenu(701)) {
									return DeviceList.HideReference();
								}
								break;
							case 'G':
								if (queryToken == DockingPaneService.DeleteMenu(728)) {
									return DeviceList.HideDisk();
								}
								if (queryToken == DockingPaneService.DeleteMenu(755)) {
									return DeviceList.DetachActivity();
								}
								break;
							case 'K':
								if (queryToken == DockingPaneService.DeleteMenu(782)) {
									return DeviceList.EnableDomain();
								}
								break;
						}
						break;
					case 14:
						switch (queryToken[4]) {
							case 'C':
								if (queryToken == DockingPaneService.DeleteMenu(809)) {
									return DeviceList.EditBuilder();
								}
								break;
							case 'G':
								if (queryToken == DockingPaneService.DeleteMenu(838)) {
									return DeviceList.ListAspect();
								}
								break;
							case 'J':
								if (queryToken == DockingPaneService.DeleteMenu(867)) {
									return DeviceList.OpenPath();
								}
								if (queryToken == DockingPaneService.DeleteMenu(896)) {
									return DeviceList.DisconnectPlugin();
								}
								break;
							case 'K':
								if (queryToken == DockingPaneService.DeleteMenu(925)) {
									return DeviceList.UnregisterMenuItem();
								}
								break;
						}
						break;
					case 10:
						switch (queryToken[1]) {
							case 'E':
								if (queryToken == DockingPaneService.DeleteMenu(975)) {
									return DeviceList.NavigateFunction();
								}
								if (queryToken == DockingPaneService.DeleteMenu(996)) {
									return DeviceList.RegisterClient();
								}
								break;
							case 'G':
								if (queryToken == DockingPaneService.DeleteMenu(954)) {
									return DeviceList.NavigateSolution();
								}
								break;
							case 'K':
								if (queryToken == DockingPaneService.DeleteMenu(1017)) {
									return DeviceList.ExtractForm();
								}
								break;
						}
						break;
					case 8:
						switch (queryToken[7]) {
							case 'H':
								if (queryToken == DockingPaneService.DeleteMenu(1061)) {
									return DeviceList.CloseSymbol();
								}
								break;
							case 'V':
								if (queryToken == DockingPaneService.DeleteMenu(1078)) {
									return DeviceList.CloseSymbol();
								}
								break;
						}
						break;
					case 16:
						if (queryToken == DockingPaneService.DeleteMenu(339)) {
							return DeviceList.DisposeServer();
						}
						break;
					case 11:
						if (queryToken == DockingPaneService.DeleteMenu(1038)) {
							return DeviceList.NavigateSolution();
						}
						break;
					case 17:
						if (queryToken == DockingPaneService.DeleteMenu(1095)) {
							return DeviceList.ProcessPlugin();
						}
						break;
				}
			}
			// Unknown names, and null, end here.
			throw new System.NotSupportedException(DockingPaneService.DeleteMenu(1130) + queryToken + DockingPaneService.DeleteMenu(1149));
		}
	}
}
