/*
 * Maps codes read from byte strings to output values, built either as an identity map or from the
 * tokens of a decoded PDF stream. AllocateResource splits input bytes into codes using the code
 * space ranges. AllocateReference or EnableMemory then binary-search the sorted mapping ranges,
 * and fall back to the ConnectActivity resolver when nothing matches. PrintActivity and TestStub
 * collect ranges, and ToggleForm must run to sort and merge them before any lookup. Entries whose
 * codes do not map to consecutive outputs keep their values in the shared DisconnectPlugin table.
 */
using System;
using System.IO;
using System.Text;
using System.Linq;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Render.Xamarin.Mac {
	internal partial class PageResolver {
		private string addressInstance;
		/// <summary>
		/// Resolver that AllocateReference and EnableMemory consult when a code falls outside this
		/// one's ranges; null ends the chain.
		/// </summary>
		private PageResolver queryHeader = null;
		private bool currentCategory;
		/// <summary>
		/// Code space ranges that AllocateResource matches by byte length and value bounds to split
		/// input into codes.
		/// </summary>
		private List<ReferenceQueue> urlHandle;
		/// <summary>
		/// Mapping ranges, each holding a start, span, kind and either an output or a table index;
		/// ToggleForm sorts and merges them.
		/// </summary>
		private List<ImageList> lockHeader;
		/// <summary>
		/// Array entries store one output per code from their ProcessLine onward; multi-value
		/// entries store a count followed by that many values.
		/// </summary>
		private List<ushort> parentManager;

		// Constructors

		internal PageResolver() {
			urlHandle = new List<ReferenceQueue>();
			lockHeader = new List<ImageList>();
			parentManager = new List<ushort>();
		}

		// Properties

		internal string PrintServer {
			get { return addressInstance; }
			set { addressInstance = value; }
		}

		internal PageResolver ConnectActivity {
			get { return queryHeader; }
			set { queryHeader = value; }
		}

		internal bool ProcessLine {
			get { return currentCategory; }
			set { currentCategory = value; }
		}

		/// <summary>
		/// The getters return the live lists, so additions through them change this resolver, and
		/// ranges added to DisconnectCommand need ToggleForm before lookups.
		/// </summary>
		internal List<ReferenceQueue> BuildActivity {
			get { return urlHandle; }
		}

		internal List<ImageList> DisconnectCommand {
			get { return lockHeader; }
		}

		internal List<ushort> DisconnectPlugin {
			get { return parentManager; }
		}

		//======

		private bool ListDatabase(ushort value) {
			// Entries index this table through ushort ProcessLine values, so it is capped at
			// 65536; a false return makes ToggleForm keep the entry unmerged.
			if (parentManager.Count >= 65536)
				return false;

			parentManager.Add(value);
			return true;
		}

		internal void PrintActivity(ushort low, ushort high, ActivityFactory type, ushort output) {
			if (low > high)
				return;

			// ChangeNode holds the span minus one and stays at most 16383, so a wider range is
			// split into a first chunk and a recursive remainder whose output is shifted by the
			// same 16383 step.
			if (high - low > 16383) {
				PrintActivity(low, (ushort)(low + 16383), type, output);
				PrintActivity((ushort)(low + 16383), high, type, (ushort)(output + 16383));
				return;
			}

			ImageList imageArray = new ImageList();
			imageArray.PrintDockingPane = low;
			imageArray.ChangeNode = (ushort)(high - low);
			imageArray.ConnectActivity = type;
			imageArray.ProcessLine = output;
			lockHeader.Add(imageArray);
		}

		internal void TestStub(ushort low, ushort high, ushort output) {
			// A one-code range is stored as a single entry and a wider one as a contiguous range;
			// for example, (65, 70, 3) maps 65 to 3 through 70 to 8.
			PrintActivity(low, high, high - low == 0 ? ActivityFactory.addressInstance : ActivityFactory.queryHeader, output);
		}

		internal void ToggleForm() {
			if (lockHeader.Count <= 1)
				return;

			// Sorting must come first because merging only compares each entry with the last one
			// kept.
			lockHeader.Sort(new Comparison<ImageList>(ImageList.BuildActivity));

			// last is the write index of an in-place compaction: kept entries are copied down to
			// lockHeader[last], merged ones are absorbed into pr, and the tail is cut at the end.
			int last = 0;
			ImageList pr = lockHeader[last];

			for (int i = 1; i < lockHeader.Count; ++i) {
				ImageList c = lockHeader[i];

				// Multi-value entries are always kept as they are, and this branch never merges
				// them into pr.
				if (c.ConnectActivity == ActivityFactory.urlHandle) {
					pr = lockHeader[++last] = c;
				} else if (pr.PrintServer + 1 == c.PrintDockingPane) {
					// The outputs are consecutive too. For example, pr maps 10 to 5 and c maps 11
					// to 6; 10-10+5+1 = 6, so pr becomes the range 10..11 starting at output 5.
					if (pr.PrintServer - pr.PrintDockingPane + pr.ProcessLine + 1 == c.ProcessLine) {
						if (pr.ConnectActivity == ActivityFactory.addressInstance || pr.ConnectActivity == ActivityFactory.queryHeader) {
							// The 16383 cap keeps a merged span within the same limit that
							// PrintActivity uses.
							if (c.PrintServer - pr.PrintDockingPane <= 16383) {
								pr.ConnectActivity = ActivityFactory.queryHeader;
								pr.ChangeNode = (ushort)(c.PrintServer - pr.PrintDockingPane);

								continue;
							}
						}

						// An array entry absorbs a following single code by appending its output
						// to the table; if the table is full, c is kept as its own entry.
						if (pr.ConnectActivity == ActivityFactory.currentCategory) {
							if (c.ConnectActivity == ActivityFactory.addressInstance) {
								if (c.PrintServer - pr.PrintDockingPane <= 16383) {
									if (ListDatabase(c.ProcessLine))
										pr.ChangeNode = (ushort)(c.PrintServer - pr.PrintDockingPane);
									else
										pr = lockHeader[++last] = c;

									continue;
								}
							}
						}

						pr = lockHeader[++last] = c;
					} else {
						// Two adjacent single codes whose outputs are not consecutive become an
						// array entry. For example, 10 to 5 and 11 to 9 append 5 and 9, and
						// ProcessLine points at the 5. Room for both values is checked first, so a
						// pair is never half written.
						if (pr.ConnectActivity == ActivityFactory.addressInstance) {
							if (c.ConnectActivity == ActivityFactory.addressInstance) {
								if (parentManager.Count <= 65534 && ListDatabase(pr.ProcessLine) && ListDatabase(c.ProcessLine)) {
									pr.ConnectActivity = ActivityFactory.currentCategory;
									pr.ChangeNode = (ushort)(c.PrintServer - pr.PrintDockingPane);
									pr.ProcessLine = (ushort)(parentManager.Count - 2);
								} else
									pr = lockHeader[++last] = c;

								continue;
							}
						}

						if (pr.ConnectActivity == ActivityFactory.currentCategory) {
							if (c.ConnectActivity == ActivityFactory.addressInstance) {
								if (c.PrintServer - pr.PrintDockingPane <= 16383) {
									if (ListDatabase(c.ProcessLine))
										pr.ChangeNode = (ushort)(c.PrintServer - pr.PrintDockingPane);
									else
										pr = lockHeader[++last] = c;

									continue;
								}
							}
						}

						pr = lockHeader[++last] = c;
					}
				} else
					pr = lockHeader[++last] = c;
			}

			// Drops the entries that were merged away, leaving entries 0 through last.
			lockHeader.RemoveRange(last + 1, lockHeader.Count - last - 1);
		}

		internal int AllocateResource(byte[] data, int offset, out int length) {
			int pageNum = 0;

			// Reads up to four bytes big-endian and, after each byte, checks the ranges whose
			// JoinPlugin equals the number of bytes read. For example, with only a two-byte range
			// 0..65535, the bytes 0x12 0x34 match nothing after one byte, then give 0x1234 with
			// length 2.
			for (int i = 0; i < Math.Min(data.Length - offset, 4); ++i) {
				pageNum = (pageNum << 8) | data[i + offset];

				for (int pr = 0; pr < urlHandle.Count; ++pr) {
					if (urlHandle[pr].JoinPlugin == i + 1) {
						if (pageNum >= urlHandle[pr].PrintDockingPane) {
							if (pageNum <= urlHandle[pr].ChangeNode) {
								length = i + 1;

								return pageNum;
							}
						}
					}
				}
			}

			// When no range matches, one byte is consumed and 0 is returned, so the caller still
			// advances.
			length = 1;

			return 0;
		}

		internal int AllocateReference(int code) {
			int i = 0;
			int j = lockHeader.Count - 1;

			// The binary search relies on the order that ToggleForm establishes.
			while (i <= j) {
				int k = (i + j) >> 1;

				if (code < lockHeader[k].PrintDockingPane)
					j = k - 1;
				else if (code > lockHeader[k].PrintServer)
					i = k + 1;
				else {
					// The code's offset within the range plus ProcessLine gives the output itself
					// for single and contiguous entries, or a table index for array entries.
					int index = code - lockHeader[k].PrintDockingPane + lockHeader[k].ProcessLine;

					if (lockHeader[k].ConnectActivity == ActivityFactory.currentCategory)
						return parentManager[index];

					// A multi-value entry cannot be returned as one int, so -1 stands for it;
					// EnableMemory returns its values.
					if (lockHeader[k].ConnectActivity == ActivityFactory.urlHandle)
						return -1;

					return index;
				}
			}

			// On a miss the lookup goes down the ConnectActivity chain; -1 means no resolver
			// mapped the code.
			if (queryHeader != null)
				return queryHeader.AllocateReference(code);

			return -1;
		}

		/// <summary>
		/// Works like AllocateReference but writes the values into result and returns how many;
		/// result must hold as many values as the largest multi-value entry.
		/// </summary>
		internal int EnableMemory(int code, int[] result) {
			int i;
			int j;
			int k;
			int l = 0;
			int m = lockHeader.Count - 1;

			while (l <= m) {
				int n = (l + m) >> 1;

				if (code < lockHeader[n].PrintDockingPane) {
					m = n - 1;
				} else if (code > lockHeader[n].PrintServer) {
					l = n + 1;
				} else {
					j = code - lockHeader[n].PrintDockingPane + lockHeader[n].ProcessLine;

					if (lockHeader[n].ConnectActivity == ActivityFactory.currentCategory) {
						result[0] = parentManager[j];
						return 1;
					}

					if (lockHeader[n].ConnectActivity == ActivityFactory.urlHandle) {
						// For multi-value entries, ProcessLine points at a count in the table,
						// followed by that many values.
						k = lockHeader[n].ProcessLine;

						for (i = 0; i < parentManager[k]; ++i)
							result[i] = parentManager[k + i + 1];

						return parentManager[k];
					}

					result[0] = j;
					return 1;
				}
			}

			if (this.queryHeader != null)
				return this.queryHeader.EnableMemory(code, result);

			return 0;
		}

		internal static PageResolver BatchBuildTemplate(bool vertical, int byteCount) {
			PageResolver target = new PageResolver();
			
			// The name joins two fixed strings, the second one chosen by vertical.
			target.PrintServer = Assistant.DetachQueue(144) + Assistant.DetachQueue(163 + (vertical ? 3 : 0));
			target.ProcessLine = vertical;
			// One range of byteCount-byte codes covering 0..65535, with the arguments in the same
			// order as in NavigateConnection.
			target.BuildActivity.Add(new ReferenceQueue((ushort)byteCount, 0, ushort.MaxValue));
			// Every code maps to itself; PrintActivity splits the map into chunks and ToggleForm
			// then sorts it.
			target.TestStub(0, ushort.MaxValue, 0);
			target.ToggleForm();

			return target;
		}

		internal static PageResolver NavigateConnection(PdfCosStream stream) {
			PageResolver target = new PageResolver();
			target.ProcessLine = true;

			byte[] data = new byte[16384];
			bool p = false;
			bool c = false;
			bool h = false;
			PdfBlockStream blockStream = stream.DecodedStream as PdfBlockStream;
			bool eof = false;
			int byteCount = 0;
			int vIndex = 0;
			ushort[] variables = new ushort[128];

			MemoryDictionary mObj = new MemoryDictionary(blockStream);
			ConfigOptions x = ConfigOptions.pathPosition;

			// Each pass reads one token into data; a negative count or a pathPosition kind ends
			// the loop.
			while (!eof) {
				byteCount = mObj.DisconnectCommand(data, out x);

				if (byteCount < 0 || x == ConfigOptions.pathPosition) {
					eof = true;
					break;
				}

				string str = Encoding.UTF8.GetString(data, 0, byteCount).Trim();

				// Marker tokens open and close three sections: code space ranges (h), single
				// mappings (p) and range mappings (c). Opening a section restarts the token group.
				if (str == Assistant.DetachQueue(169)) {
					h = true;
					vIndex = 0;
				} else if (str == Assistant.DetachQueue(208)) {
					h = false;
				} else if (str == Assistant.DetachQueue(243)) {
					p = true;
					vIndex = 0;
				} else if (str == Assistant.DetachQueue(268)) {
					c = true;
					vIndex = 0;
				} else if (str == Assistant.DetachQueue(295)) {
					p = false;
				} else if (str == Assistant.DetachQueue(316)) {
					c = false;
				} else if (h) {
					// Each token adds its value and byte length; after two tokens, the low and
					// high values become a range whose byte length is that of the low token.
					variables[vIndex++] = ProcessMenu(data, byteCount);
					variables[vIndex++] = (ushort)byteCount;

					if (vIndex == 4) {
						target.BuildActivity.Add(new ReferenceQueue(variables[1], variables[0], variables[2]));
						vIndex = 0;
					}
				} else if (p | c) {
					// Tokens of kind currentPropStore are read as one- or two-byte binary values,
					// and other tokens as decimal text.
					if (x == ConfigOptions.currentPropStore)
						variables[vIndex++] = ProcessMenu(data, byteCount);
					else
						variables[vIndex++] = (ushort)BuildConnection(data, byteCount);

					variables[vIndex++] = (ushort)byteCount;

					if (vIndex == 4) {
						if (p) {
							// Two tokens in a p section map one code to one output.
							target.PrintActivity(variables[0], variables[0], ActivityFactory.addressInstance, variables[2]);
							vIndex = 0;
						} else if (!c)
							vIndex = 0;
					}

					// Three tokens in a c section map the codes variables[0] through variables[2]
					// to outputs starting at variables[4].
					if (vIndex == 6) {
						if (c)
							target.PrintActivity(variables[0], variables[2], ActivityFactory.queryHeader, variables[4]);

						vIndex = 0;
					}
				}
			}

			// Sorting and merging must happen before the resolver is used for lookups.
			target.ToggleForm();

			return target;
		}

		/// <summary>
		/// Reads one token: leading spaces, LF, CR and tabs are skipped, and the token ends at the
		/// next whitespace (which is consumed), at end of stream or when the buffer is full.
		/// Returns the token length, 0 if nothing was read.
		/// </summary>
		static int CloseResource(Stream stream, byte[] buffer) {
			int i = 0, b = 0;
			bool skipWS = false;

			while (i < buffer.Length) {
				b = stream.ReadByte();

				if (b == -1)
					break;

				if (b == 32 || b == 10 || b == 13 || b == 9) {
					if (skipWS == false)
						continue;
					else
						break;
				}

				buffer[i++] = (byte)b;
				skipWS = true;
			}

			return i;
		}

		/// <summary>
		/// Any other length gives 0; for example, the bytes 0x01 0x02 give 258.
		/// </summary>
		static ushort ProcessMenu(byte[] data, int length) {
			ushort num = 0;

			if (length == 1) {
				num = data[0];
			} else if (length == 2) {
				num = (ushort)((256 * data[0]) + data[1]);
			}

			return num;
		}

		/// <summary>
		/// Each byte is taken as an ASCII digit, with the last byte least significant; for example,
		/// "123" gives 3 + 2*10 + 1*100 = 123.
		/// </summary>
		static int BuildConnection(byte[] data, int length) {
			int num = 0;
			int num2 = 1;

			for (int i = length - 1; i >= 0; i--) {
				num += (data[i] - 0x30) * num2;
				num2 *= 10;
			}

			return num;
		}

		/// <summary>
		/// Looks up a resolver by comparing against fixed names, some of which share a builder; an
		/// unknown name throws NotSupportedException with the name in its message.
		/// </summary>
		internal static PageResolver ReduceMenu(string name) {
			PageResolver pr = null;

			if (name == Assistant.DetachQueue(339))
				pr = ReplaceMenuItem();
			else if (name == Assistant.DetachQueue(372))
				pr = LoadImage();
			else if (name == Assistant.DetachQueue(403) || name == Assistant.DetachQueue(440))
				pr = CheckDatabase();
			else if (name == Assistant.DetachQueue(477))
				pr = OpenStream();
			else if (name == Assistant.DetachQueue(514))
				pr = CheckAssistant();
			else if (name == Assistant.DetachQueue(539) || name == Assistant.DetachQueue(564))
				pr = QuoteImage();
			else if (name == Assistant.DetachQueue(589))
				pr = ListSelection();
			else if (name == Assistant.DetachQueue(616))
				pr = ToggleXmlFile();
			else if (name == Assistant.DetachQueue(645))
				pr = RegisterCondition();
			else if (name == Assistant.DetachQueue(676))
				pr = CopyToolbar();
			else if (name == Assistant.DetachQueue(703))
				pr = OpenView();
			else if (name == Assistant.DetachQueue(730))
				pr = UnregisterXmlFile();
			else if (name == Assistant.DetachQueue(759) || name == Assistant.DetachQueue(780))
				pr = RebuildIcon();
			else if (name == Assistant.DetachQueue(803) || name == Assistant.DetachQueue(820))
				pr = EnablePartition();
			else if (name == Assistant.DetachQueue(837))
				pr = QuoteNode();
			else if (name == Assistant.DetachQueue(858))
				pr = ViewMemory();
			else if (name == Assistant.DetachQueue(879))
				pr = DisposeXmlFile();
			else if (name == Assistant.DetachQueue(908))
				pr = UpdateDisk();
			else if (name == Assistant.DetachQueue(937))
				pr = SortWindow();
			else if (name == Assistant.DetachQueue(972))
				pr = DisposeXmlFile();
			else if (name == Assistant.DetachQueue(1003))
				pr = DeleteXmlFile();
			else if (name == Assistant.DetachQueue(1028))
				pr = TestAssistant();
			else if (name == Assistant.DetachQueue(1049))
				pr = ResolveControl();
			else if (name == Assistant.DetachQueue(1074))
				pr = FormatConfig();
			else if (name == Assistant.DetachQueue(1103))
				pr = LoadToolbox();
			else
				throw new NotSupportedException(Assistant.DetachQueue(1130) + name + Assistant.DetachQueue(1149));

			return pr;
		}
	}
}
