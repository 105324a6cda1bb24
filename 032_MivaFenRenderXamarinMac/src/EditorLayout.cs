/*
 * Builds and queries a table that maps byte codes to ushort values. The table holds a list of code
 * ranges, each for a fixed byte length, that cut input bytes into codes. It also holds a list of
 * entries that map a code to one value, to a slot in a shared ushort pool, or to a counted run of
 * values in that pool. ListTeltanex and DisableMethod add entries through OrderView or LoadDevice
 * and then call DeleteFile, which sorts and merges them. SortToolbar reads one code from bytes,
 * and ListTemplate or PublishVector binary-search the sorted entries, falling back to the table in
 * OrderBuilder when a code is not covered; the search needs DeleteFile to have run after the last
 * entry was added.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Render.Xamarin.Mac {
	internal partial class EditorLayout {
		private string firstGenerator;
		/// <summary>
		/// Fallback table that ListTemplate and PublishVector search when this table has no entry
		/// for a code; lookups follow the chain until a table without one.
		/// </summary>
		private EditorLayout childData;

		private bool addressDisposed;

		/// <summary>
		/// Code ranges read by SortToolbar, each holding a byte length and an inclusive low and
		/// high code.
		/// </summary>
		private List<OutlineInvoker> sessionList;

		/// <summary>
		/// Mapping entries; searches assume they are sorted and do not overlap, which DeleteFile
		/// ensures for entries added before its last call.
		/// </summary>
		private List<PaneAttribute> nextOptions;

		/// <summary>
		/// Shared value pool: single values for entries of kind ProjectToken.addressDisposed, and
		/// count-prefixed runs for kind ProjectToken.sessionList.
		/// </summary>
		private List<ushort> currentNames;

		internal EditorLayout() {
			this.sessionList = new List<OutlineInvoker>();
			this.nextOptions = new List<PaneAttribute>();
			this.currentNames = new List<ushort>();
		}

		internal string ReplaceDockingPane
		{
			get { return this.firstGenerator; }
			set { this.firstGenerator = value; }
		}

		internal EditorLayout OrderBuilder
		{
			get { return this.childData; }
			set { this.childData = value; }
		}

		internal bool DeleteProcess
		{
			get { return this.addressDisposed; }
			set { this.addressDisposed = value; }
		}

		/// <summary>
		/// These getters return the live lists, so callers that add to them change this table
		/// directly.
		/// </summary>
		internal List<OutlineInvoker> ToggleNode {
			get { return this.sessionList; }
		}
		
		internal List<PaneAttribute> QuoteBookmark
		{
			get
			{
				return this.nextOptions;
			}
		}

		internal List<ushort> EditDomain
		{
			get
			{
				return this.currentNames;
			}
		}

		/// <summary>
		/// Refuses to grow the pool past 65536 entries, because entries store pool offsets as
		/// ushort; on false, DeleteFile keeps the entries apart instead of merging them.
		/// </summary>
		private bool DeleteOptions(ushort firstGenerator) {
			if (currentNames.Count >= 65536)
			{
				return false;
			}

			this.currentNames.Add(firstGenerator);
			return true;
		}

		/// <summary>
		/// Adds one entry mapping codes first..childData to values that start at sessionList, and
		/// does nothing when first exceeds childData.
		/// </summary>
		internal void LoadDevice(ushort firstGenerator, ushort childData, ProjectToken addressDisposed, ushort sessionList) {
			if (firstGenerator > childData)
			{
				return;
			}

			// Longer spans are split so that no stored length exceeds 16383: LoadDevice(0, 20000,
			// t, 100) adds (start 0, length 16383, value 100), then recurses as LoadDevice(16383,
			// 20000, t, 16483), which adds length 3617.
			if ((childData - firstGenerator) > 16383)
			{
				this.LoadDevice(firstGenerator, (ushort) (firstGenerator + 16383), addressDisposed, sessionList);
				this.LoadDevice((ushort) (firstGenerator + 16383), childData,
					addressDisposed, (ushort) (sessionList + 16383));
				return;
			}

			PaneAttribute item = new PaneAttribute();
			item.RebuildRegistry = firstGenerator;
			item.RemoveEditor = (ushort) (childData - firstGenerator);
			item.OrderBuilder = addressDisposed;
			item.DeleteProcess = sessionList;
			this.nextOptions.Add(item);
		}

		/// <summary>
		/// Chooses ProjectToken.firstGenerator when start equals end and ProjectToken.childData
		/// otherwise, so one code and a run of codes get different kinds.
		/// </summary>
		internal void OrderView(ushort firstGenerator, ushort childData, ushort addressDisposed) {
			this.LoadDevice(firstGenerator, childData,
				childData - firstGenerator != 0 ? ProjectToken.childData : ProjectToken.firstGenerator, addressDisposed);
		}

		/// <summary>
		/// Sorts the entries and merges each one into the previous kept entry (index last) in
		/// place, then trims the tail. Entries of kind sessionList are never merged.
		/// </summary>
		internal void DeleteFile() {
			if (this.nextOptions.Count <= 1)
			{
				return;
			}

			this.nextOptions.Sort(PaneAttribute.ToggleNode);
			int last = 0;
			int index = 1;
			while (index < this.nextOptions.Count) {
				PaneAttribute second = this.nextOptions[index];
				if (second.OrderBuilder == ProjectToken.sessionList) {
					// Two entries are considered only when their codes touch, that is, when the
					// previous end plus one equals the next start.
					this.nextOptions[++last] = this.nextOptions[index];
				} else if (this.nextOptions[last].ReplaceDockingPane + 1
				           == this.nextOptions[index].RebuildRegistry) {
					// The values also continue: an entry of codes 10..12 with value 5 followed by
					// code 13 with value 8 meets this test, since (12-10)+5+1 = 8.
					if ((this.nextOptions[last].ReplaceDockingPane - this.nextOptions[last].RebuildRegistry)
					    + this.nextOptions[last].DeleteProcess + 1 == this.nextOptions[index].DeleteProcess) {
						// Single or range entries become one range, provided the merged span stays
						// within the 16383 limit that LoadDevice also keeps.
						if ((this.nextOptions[last].OrderBuilder == ProjectToken.firstGenerator ||
						     this.nextOptions[last].OrderBuilder == ProjectToken.childData)
						    && this.nextOptions[index].ReplaceDockingPane - this.nextOptions[last].RebuildRegistry <= 16383) {
							this.nextOptions[last].OrderBuilder = ProjectToken.childData;
							this.nextOptions[last].RemoveEditor = (ushort) (this.nextOptions[index].ReplaceDockingPane - this.nextOptions[last].RebuildRegistry);
						} else if (this.nextOptions[last].OrderBuilder == ProjectToken.addressDisposed
						           && this.nextOptions[index].OrderBuilder == ProjectToken.firstGenerator
						           && this.nextOptions[index].ReplaceDockingPane - this.nextOptions[last].RebuildRegistry <= 16383) {
							// An array-kind entry takes in a following single by adding that
							// single's value to the pool; the pool index then lines up with code
							// minus start plus offset.
							if (this.DeleteOptions(this.nextOptions[index].DeleteProcess)) {
								this.nextOptions[last].RemoveEditor = (ushort) (this.nextOptions[index].ReplaceDockingPane - this.nextOptions[last].RebuildRegistry);
							} else {
								this.nextOptions[++last] = this.nextOptions[index];
							}
						} else if (this.nextOptions[last].OrderBuilder == ProjectToken.addressDisposed && this.nextOptions[index].OrderBuilder == ProjectToken.childData) {
							this.nextOptions[++last] = this.nextOptions[index];
						} else {
							this.nextOptions[++last] = this.nextOptions[index];
						}
					} else if (this.nextOptions[last].OrderBuilder == ProjectToken.firstGenerator
					           && this.nextOptions[index].OrderBuilder == ProjectToken.firstGenerator) {
						// Two touching singles whose values do not continue become an array entry:
						// 10→5 and 11→9 add 5 and 9 to the pool, and the offset Count-2 points at
						// the 5, so code 11 reads the 9.
						if (this.DeleteOptions(this.nextOptions[last].DeleteProcess)
						      & this.DeleteOptions(this.nextOptions[index].DeleteProcess)) {
							this.nextOptions[last].OrderBuilder = ProjectToken.addressDisposed;
							this.nextOptions[last].RemoveEditor = (ushort) (this.nextOptions[index].ReplaceDockingPane - this.nextOptions[last].RebuildRegistry);
							this.nextOptions[last].DeleteProcess = (ushort) (this.currentNames.Count - 2);
						} else {
							this.nextOptions[++last] = this.nextOptions[index];
						}
					} else if (this.nextOptions[last].OrderBuilder == ProjectToken.addressDisposed
					           && this.nextOptions[index].OrderBuilder == ProjectToken.firstGenerator
					           && this.nextOptions[index].ReplaceDockingPane - this.nextOptions[last].RebuildRegistry <= 16383) {
						if (this.DeleteOptions(this.nextOptions[index].DeleteProcess)) {
							this.nextOptions[last].RemoveEditor = (ushort) (this.nextOptions[index].ReplaceDockingPane - this.nextOptions[last].RebuildRegistry);
						} else {
							this.nextOptions[++last] = this.nextOptions[index];
						}
					} else {
						this.nextOptions[++last] = this.nextOptions[index];
					}
				} else {
					this.nextOptions[++last] = this.nextOptions[index];
				}

				index++;
			}

			// Drops the slots past last, which now hold entries already merged or copied forward.
			this.nextOptions.RemoveRange(last + 1, this.nextOptions.Count - last - 1);
		}

		/// <summary>
		/// Builds a big-endian code from up to four bytes at offset childData. After each byte it
		/// checks the code ranges for that byte count. For bytes 1,2 and a two-byte range 256..300,
		/// the first pass gives code 1, the second gives 258 and matches with length 2. When
		/// nothing matches it returns 0 and a length of 1, so the caller still moves forward.
		/// </summary>
		internal int SortToolbar(byte[] firstGenerator, int childData, out int addressDisposed) {
			int code = 0;
			int limit = Math.Min(firstGenerator.Length - childData, 4);
			for (int i = 0; i < limit; i++) {
				code = (code << 8 | firstGenerator[i + childData]);
				for (int j = 0; j < this.sessionList.Count; j++) {
					if (this.sessionList[j].PrintBookmark == (byte) (i + 1)
					    && code >= this.sessionList[j].RebuildRegistry
					    && code <= this.sessionList[j].RemoveEditor) {
						addressDisposed = i + 1;
						return code;
					}
				}
			}

			addressDisposed = 1;
			return 0;
		}

		/// <summary>
		/// Returns the mapped value of a code, or -1 when the code maps to a run of values or is
		/// found in no table of the chain.
		/// </summary>
		internal int ListTemplate(int firstGenerator) {
			int i = 0, j = this.nextOptions.Count - 1;

			while (i <= j)
			{
				int mid = (i + j) >> 1;

				if (firstGenerator < this.nextOptions[mid].RebuildRegistry)
				{
					j = mid - 1;
					continue;
				}

				if (firstGenerator > this.nextOptions[mid].ReplaceDockingPane)
				{
					i = mid + 1;
					continue;
				}

				// For a range entry the value is the code's distance from the entry start plus its
				// offset; entries 10..20 with offset 100 give 105 for code 15.
				int index = firstGenerator - this.nextOptions[mid].RebuildRegistry + this.nextOptions[mid].DeleteProcess;

				if (this.nextOptions[mid].OrderBuilder == ProjectToken.addressDisposed) return currentNames[index];
				if (this.nextOptions[mid].OrderBuilder == ProjectToken.sessionList) return -1;
				return index;
			}

			if (childData != null)
			{
				return childData.ListTemplate(firstGenerator);
			}

			return -1;
		}

		/// <summary>
		/// Writes the values for a code into childData and returns how many were written: 1 for
		/// single, range and array entries, the run's count for sessionList entries, and 0 when no
		/// table covers the code. childData must be large enough for the longest run.
		/// </summary>
		internal int PublishVector(int firstGenerator, int[] childData) {
			int i = 0, j = this.nextOptions.Count - 1;

			while (i <= j) {
				int mid = (i + j) / 2;

				if (firstGenerator < this.nextOptions[mid].RebuildRegistry)
				{
					j = mid - 1;
					continue;
				}

				if (firstGenerator > this.nextOptions[mid].ReplaceDockingPane)
				{
					i = mid + 1;
					continue;
				}

				int index = firstGenerator - this.nextOptions[mid].RebuildRegistry + this.nextOptions[mid].DeleteProcess;

				if (this.nextOptions[mid].OrderBuilder == ProjectToken.addressDisposed) {
					childData[0] = this.currentNames[index];
					return 1;
				}

				if (this.nextOptions[mid].OrderBuilder == ProjectToken.sessionList) {
					// For this kind the offset points at a count in the pool, followed by that
					// many values.
					int start = this.nextOptions[mid].DeleteProcess;
					int k = 0;

					while (k < this.currentNames[start])
					{
						childData[k] = (int) this.currentNames[start + k + 1];
						k++;
					}

					return (int) this.currentNames[start];
				}

				childData[0] = index;
				return 1;
			}

			if (this.childData != null)
			{
				return this.childData.PublishVector(firstGenerator, childData);
			}

			return 0;
		}

		/// <summary>
		/// Makes a table with one code range of byte length childData covering 0..65535, in which
		/// every code maps to itself. LoadDevice splits that span into chunks, and DeleteFile
		/// merges them again within the 16383 limit.
		/// </summary>
		internal static EditorLayout ListTeltanex(bool firstGenerator, int childData) {
			EditorLayout el = new EditorLayout();
			el.ReplaceDockingPane = FunctionLayout.RegisterOutline(144)
			                           + (!firstGenerator ? FunctionLayout.RegisterOutline(163) : FunctionLayout.RegisterOutline(166));
			el.DeleteProcess = firstGenerator;
			el.ToggleNode.Add(new OutlineInvoker((ushort) childData, 0, 65535));
			el.OrderView(0, 65535, 0);
			el.DeleteFile();
			return el;
		}

		/// <summary>
		/// Fills a table from the tokens of a decoded stream. Marker tokens open and close three
		/// sections, and each later token adds a value and its length to the values buffer. Two
		/// tokens make a code range in the first section, two make a single mapping in the second,
		/// and three make a range mapping in the third.
		/// </summary>
		internal static EditorLayout DisableMethod(PdfCosStream firstGenerator) {
			EditorLayout el = new EditorLayout();
			el.DeleteProcess = true;
			byte[] buffer = new byte[16384];
			bool inSingle = false;
			bool inRange = false;
			bool inCodeSpace = false;
			PdfBlockStream pdfBlockStream = firstGenerator.DecodedStream as PdfBlockStream;
			bool addressDisposed = false;
			int length = 0;
			int count = 0;
			ushort[] values = new ushort[128];
			DirectoryInfo reader = new DirectoryInfo(pdfBlockStream);
			DeploymentInvoker invoker = DeploymentInvoker.categoryAvailable;
			while (!addressDisposed) {
				// The reader fills the buffer with the next token and reports its kind; a negative
				// length or the kind categoryAvailable ends the loop.
				length = reader.ToggleNode(buffer, out invoker);
				if (length < 0 || invoker == DeploymentInvoker.categoryAvailable) {
					addressDisposed = true;
					break;
				}

				string text = Encoding.UTF8.GetString(buffer, 0, length).Trim();
				if (text == FunctionLayout.RegisterOutline(169)) {
					inCodeSpace = true;
					count = 0;
				} else if (text == FunctionLayout.RegisterOutline(208)) {
					inCodeSpace = false;
				} else if (text == FunctionLayout.RegisterOutline(243)) {
					inSingle = true;
					count = 0;
				} else if (text == FunctionLayout.RegisterOutline(268)) {
					inRange = true;
					count = 0;
				} else if (text == FunctionLayout.RegisterOutline(295)) {
					inSingle = false;
				} else if (text == FunctionLayout.RegisterOutline(316)) {
					inRange = false;
				} else if (inCodeSpace) {
					// Each token takes two slots, its value and its byte length, so count 4 means
					// two tokens: values[1] is the byte length of the low bound, and values[0] and
					// values[2] are the low and high codes.
					values[count++] = TestCondition(buffer, length);
					values[count++] = (ushort) length;
					if (count == 4) {
						el.ToggleNode.Add(new OutlineInvoker(values[1], values[0], values[2]));
						count = 0;
					}
				} else if (inSingle || inRange) {
					// Tokens of kind nextReason are read as raw bytes; other tokens are read as
					// decimal digits.
					if (invoker == DeploymentInvoker.nextReason) {
						values[count++] = TestCondition(buffer, length);
					} else {
						values[count++] = (ushort) PrintMemory(buffer, length);
					}

					values[count++] = (ushort) length;
					if (count == 4) {
						if (inSingle) {
							el.LoadDevice(values[0], values[0], ProjectToken.firstGenerator, values[2]);
							count = 0;
						} else if (!inRange) {
							count = 0;
						}
					}

					// Range sections wait for a third token (count 6): the low code, the high code
					// and the first value.
					if (count == 6) {
						if (inRange) {
							el.LoadDevice(values[0], values[2], ProjectToken.childData, values[4]);
						}

						count = 0;
					}
				}
			}

			el.DeleteFile();
			return el;
		}

		/// <summary>
		/// Reads one token delimited by whitespace from the stream into childData. It skips leading
		/// space, LF, CR and tab, and stops at the next whitespace, at end of stream or when the
		/// buffer is full; it returns the byte count.
		/// </summary>
		private static int BatchBuildDatabase(Stream firstGenerator, byte[] childData) {
			int count = 0;
			int value = 0;
			bool addressDisposed = false;
			while (count < childData.Length) {
				value = firstGenerator.ReadByte();
				if (value == -1) {
					break;
				}

				if (value == 32 || value == 10 || value == 13 || value == 9) {
					if (!addressDisposed) {
						continue;
					}

					break;
				} else {
					childData[count++] = (byte) value;
					addressDisposed = true;
				}
			}

			return count;
		}

		/// <summary>
		/// Reads a one- or two-byte big-endian number, so bytes {0x12, 0x34} give 256*18+52 = 4660;
		/// any other length gives 0.
		/// </summary>
		private static ushort TestCondition(byte[] firstGenerator, int childData) {
			ushort value = 0;
			if (childData == 1) {
				value = firstGenerator[0];
			} else if (childData == 2) {
				value = (ushort)(256 * (int) firstGenerator[0] + (int) firstGenerator[1]);
			}

			return value;
		}

		/// <summary>
		/// Reads the bytes as ASCII decimal digits, each being its byte minus 48; "123" gives 1*100
		/// + 2*10 + 3 = 123. Nothing here checks that the bytes are digits.
		/// </summary>
		private static int PrintMemory(byte[] firstGenerator, int childData) {
			int value = 0;
			int factor = 1;
			for (int i = childData - 1; i >= 0; i--) {
				value += ((int) firstGenerator[i] - 48) * factor;
				factor *= 10;
			}

			return value;
		}

		/// <summary>
		/// Picks a prebuilt table by name, with some names sharing one builder, and throws
		/// NotSupportedException naming the request when no name matches.
		/// </summary>
		internal static EditorLayout ReduceMemory(string firstGenerator) {
			EditorLayout editorLayout;
			if (firstGenerator == FunctionLayout.RegisterOutline(339)) {
				editorLayout = OpenDatabase();
			} else if (firstGenerator == FunctionLayout.RegisterOutline(372)) {
				editorLayout = ToggleTreeNode();
			} else if (firstGenerator == FunctionLayout.RegisterOutline(403)
			           || firstGenerator == FunctionLayout.RegisterOutline(440)) {
				editorLayout = SplitToolbar();
			} else if (firstGenerator == FunctionLayout.RegisterOutline(477)) {
				editorLayout = AddDockingPane();
			} else if (firstGenerator == FunctionLayout.RegisterOutline(514)) {
				editorLayout = ListVector();
			} else if (firstGenerator == FunctionLayout.RegisterOutline(539)
			           || firstGenerator == FunctionLayout.RegisterOutline(564)) {
				editorLayout = AddPackage();
			} else if (firstGenerator == FunctionLayout.RegisterOutline(589)) {
				editorLayout = SplitMemory();
			} else if (firstGenerator == FunctionLayout.RegisterOutline(616)) {
				editorLayout = EditIcon();
			} else if (firstGenerator == FunctionLayout.RegisterOutline(645)) {
				editorLayout = GenerateBuilder();
			} else if (firstGenerator == FunctionLayout.RegisterOutline(676)) {
				editorLayout = TestProcess();
			} else if (firstGenerator == FunctionLayout.RegisterOutline(703)) {
				editorLayout = CheckOutline();
			} else if (firstGenerator == FunctionLayout.RegisterOutline(730)) {
				editorLayout = UnregisterDirectory();
			} else if (firstGenerator == FunctionLayout.RegisterOutline(759)
			           || firstGenerator == FunctionLayout.RegisterOutline(780)) {
				editorLayout = AddActivity();
			} else if (firstGenerator == FunctionLayout.RegisterOutline(803)
			           || firstGenerator == FunctionLayout.RegisterOutline(820)) {
				editorLayout = CloseQueue();
			} else if (firstGenerator == FunctionLayout.RegisterOutline(837)) {
				editorLayout = RebuildXmlFile();
			} else if (firstGenerator == FunctionLayout.RegisterOutline(858)) {
				editorLayout = QuoteForm();
			} else if (firstGenerator == FunctionLayout.RegisterOutline(879)
			           || firstGenerator == FunctionLayout.RegisterOutline(972)) {
				editorLayout = ExtractIcon();
			} else if (firstGenerator == FunctionLayout.RegisterOutline(908)) {
				editorLayout = ClearOptions();
			} else if (firstGenerator == FunctionLayout.RegisterOutline(937)) {
				editorLayout = IncreaseDomain();
			} else if (firstGenerator == FunctionLayout.RegisterOutline(1003)) {
				editorLayout = LoadVector();
			} else if (firstGenerator == FunctionLayout.RegisterOutline(1028)) {
				editorLayout = FormatPlugin();
			} else if (firstGenerator == FunctionLayout.RegisterOutline(1049)) {
				editorLayout = AddDomain();
			} else if (firstGenerator == FunctionLayout.RegisterOutline(1074)) {
				editorLayout = LoadCondition();
			} else if (firstGenerator == FunctionLayout.RegisterOutline(1103)) {
				editorLayout = DeployStub();
			} else {
				throw new NotSupportedException(FunctionLayout.RegisterOutline(1130)
				                                + firstGenerator + FunctionLayout.RegisterOutline(1149));
			}

			return editorLayout;
		}
	}
}
