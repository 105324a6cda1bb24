/*
 * Maps input byte codes to integer values using three things: a code-space list, a list of code
 * ranges and a shared pool of ushort values. Tables come from three places: ProcessMenu parses
 * keyword-separated tokens from a reader, PublishReference builds a small table from its
 * arguments, and CopyMethod picks one of many fixed tables by name. Ranges enter through
 * JoinEmulator and ReduceDialog, and CopyLine then compacts them by folding neighbours and moving
 * values into the pool. ReplaceTextFile reads one code from bytes. HidePartition and DetachStore
 * binary-search the ranges, read the pool where needed, and fall back to a chained table when no
 * range covers the code.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace MivaFen.Inspector
{
	internal class XmlFileLayout
	{
		/// <summary>
		/// Backing field for ToggleDatabase, the table's name. Every built table sets it from one
		/// or two looked-up strings.
		/// </summary>
		string lineAvailable;
		internal string ToggleDatabase
		{
			get
			{
				return lineAvailable;
			}
			set
			{
				lineAvailable = value;
			}
		}

		/// <summary>
		/// Backing field for EditConfig, a second table that HidePartition and DetachStore consult
		/// when no range here covers the code. Null ends the chain, and in this class only
		/// LoadReference sets it.
		/// </summary>
		XmlFileLayout managerInitialized;
		internal XmlFileLayout EditConfig
		{
			get
			{
				return managerInitialized;
			}
			set
			{
				managerInitialized = value;
			}
		}

		/// <summary>
		/// Backing field for RemoveProcess. PublishReference sets it from its argument, ProcessMenu
		/// sets it false and every fixed table sets it true; nothing in this class reads it.
		/// </summary>
		bool activeMessage;
		internal bool RemoveProcess
		{
			get
			{
				return activeMessage;
			}
			set
			{
				activeMessage = value;
			}
		}

		/// <summary>
		/// Code-space entries. ReplaceTextFile checks each prefix it reads against them by
		/// comparing RebuildAddin with the bits consumed and the value against ReplaceComponent and
		/// AttachDrive.
		/// </summary>
		List<ServerToken> lastPropStore;
		internal List<ServerToken> DisposeMethod
		{
			get
			{
				return lastPropStore;
			}
		}

		/// <summary>
		/// Range entries. HidePartition and DetachStore binary-search this list on ReplaceComponent
		/// and ToggleDatabase, so it must be ordered by start with no overlaps before any lookup.
		/// </summary>
		List<DirectoryCollection> childVariable;
		internal List<DirectoryCollection> ExitAssistant
		{
			get
			{
				return childVariable;
			}
		}

		/// <summary>
		/// Shared value pool. Entries of kind ProcessList.activeMessage index into it, and an entry
		/// of kind ProcessList.lastPropStore points at a count followed by that many values.
		/// </summary>
		List<ushort> messageCollection;
		internal List<ushort> EditSymbol
		{
			get
			{
				return messageCollection;
			}
		}

		/// <summary>
		/// The three lists start empty and are never replaced, so the read-only getters hand out
		/// live lists that callers and the builders below fill directly.
		/// </summary>
		internal XmlFileLayout()
		{
			lastPropStore = new List<ServerToken>();
			childVariable = new List<DirectoryCollection>();
			messageCollection = new List<ushort>();
		}

		/// <summary>
		/// Appends one value to the pool and reports whether it did. At 64000 entries it refuses,
		/// which keeps every pool index below what the ushort RemoveProcess field and the (ushort)
		/// casts in CopyLine can hold. CopyLine uses a false result to leave ranges unmerged rather
		/// than point at a value that was never stored.
		/// </summary>
		bool AttachNetwork(ushort lineAvailable)
		{
			if (messageCollection.Count >= 64000)
			{
				return false;
			}
			else
			{
				messageCollection.Add(lineAvailable);
				return true;
			}
		}

		/// <summary>
		/// Adds the range from lineAvailable to managerInitialized with kind activeMessage and
		/// value offset lastPropStore. A range wider than a limit read from
		/// PaneManagerContextEditor.SaveLine is split recursively into several entries.
		/// </summary>
		internal void ReduceDialog(ushort lineAvailable, ushort managerInitialized, ProcessList activeMessage, ushort lastPropStore)
		{
			// A range whose start is above its end is dropped without notice. Equal start and end
			// is kept as a single code with AttachDrive 0.
			if (lineAvailable > managerInitialized)
			{
				return;
			}
			// For a range that is too wide, the first call covers a leading piece from the same
			// start and offset. The second call covers the rest, with its start and its offset
			// both moved forward by fixed amounts, so each code keeps its value. Each level
			// narrows the span, so the recursion ends once the pieces fit.
			if (managerInitialized - lineAvailable > PaneManagerContextEditor.SaveLine(1886423))
			{
				ReduceDialog(lineAvailable, (ushort)(lineAvailable + PaneManagerContextEditor.SaveLine(1886427)), activeMessage, lastPropStore);
				ReduceDialog((ushort)(lineAvailable + PaneManagerContextEditor.SaveLine(1886431)), managerInitialized, activeMessage, (ushort)(lastPropStore + PaneManagerContextEditor.SaveLine(1886435)));
			}
			else
			{
				// A range within the limit becomes one entry. AttachDrive stores the span, end
				// minus start, rather than the end: start 0x20 and end 0x7E give 0x5E.
				DirectoryCollection e = new DirectoryCollection();
				e.ReplaceComponent = lineAvailable;
				e.AttachDrive = (ushort)(managerInitialized - lineAvailable);
				e.EditConfig = activeMessage;
				e.RemoveProcess = lastPropStore;
				childVariable.Add(e);
			}
		}

		/// <summary>
		/// Adds one range, choosing its kind from the range's width, and hands it to ReduceDialog,
		/// which may split it.
		/// </summary>
		internal void JoinEmulator(ushort lineAvailable, ushort managerInitialized, ushort activeMessage)
		{
			ushort b = lineAvailable;
			ushort e = managerInitialized;
			// Start equal to end selects one kind and any wider range another; both kinds are read
			// from PaneManagerContextEditor.SaveLine. This is what lets CopyLine treat single
			// codes apart from spans.
			ProcessList m = managerInitialized - lineAvailable != 0 ? (ProcessList)PaneManagerContextEditor.SaveLine(1886439) : (ProcessList)PaneManagerContextEditor.SaveLine(1886443);
			ReduceDialog(b, e, m, activeMessage);
		}

		/// <summary>
		/// Compacts the range list in place. It sorts the list, then walks it with b as the last
		/// kept slot and m as the candidate being read. A candidate that continues the kept entry's
		/// codes is folded into it. Values that do not follow a linear offset are moved into the
		/// pool through AttachNetwork.
		/// </summary>
		internal void CopyLine()
		{
			// With four or fewer entries the list comes back exactly as it was added, neither
			// sorted nor folded.
			if (childVariable.Count <= 4)
			{
				return;
			}
			// Folding compares a candidate only with the previous kept entry, so the sort with
			// DirectoryCollection.DisposeMethod must come first.
			childVariable.Sort(DirectoryCollection.DisposeMethod);
			// Every branch below either extends childVariable[b] or copies the candidate into the
			// slot after b. Slots up to b therefore always hold the compacted result so far.
			int b = 0;
			int m = 0;
			while (m < childVariable.Count)
			{
				// A ProcessList.lastPropStore entry takes part in no fold, whether it is the
				// candidate or the kept entry; it is copied to the next kept slot unchanged.
				if (childVariable[m].EditConfig == ProcessList.lastPropStore)
				{
					childVariable[++b] = childVariable[m];
				}
				else if (childVariable[b].ToggleDatabase + 1 == childVariable[m].ReplaceComponent)
				{
					// Checks whether the candidate's offset continues the kept entry's values.
					// Example: kept start 10, end 10, offset 100 and candidate start 11, offset
					// 101 give 10 - 10 + 100 + 1 = 101, a match.
					if (childVariable[b].ToggleDatabase - childVariable[b].ReplaceComponent + childVariable[b].RemoveProcess + 1 == childVariable[m].RemoveProcess)
					{
						// A single or linear kept entry grows into a linear
						// ProcessList.managerInitialized range while the combined span stays
						// within 64 codes. In the example, AttachDrive becomes 11 - 10 = 1.
						if ((childVariable[b].EditConfig == ProcessList.lineAvailable || childVariable[b].EditConfig == ProcessList.managerInitialized) && childVariable[m].ToggleDatabase - childVariable[b].ReplaceComponent <= 64)
						{
							childVariable[b].EditConfig = ProcessList.managerInitialized;
							childVariable[b].AttachDrive = (ushort)(childVariable[m].ToggleDatabase - childVariable[b].ReplaceComponent);
						}
						else if (childVariable[b].EditConfig == ProcessList.activeMessage && childVariable[m].EditConfig == ProcessList.lineAvailable && childVariable[m].ToggleDatabase - childVariable[b].ReplaceComponent <= 64)
						{
							// A pool-backed kept entry can take in a following single code only if
							// that code's value fits in the pool. When the pool is full, the
							// candidate stays a separate entry.
							if (AttachNetwork(childVariable[m].RemoveProcess))
							{
								childVariable[b].AttachDrive = (ushort)(childVariable[m].ToggleDatabase - childVariable[b].ReplaceComponent);
							}
							else
							{
								childVariable[++b] = childVariable[m];
							}
						}
						else if (!(childVariable[b].EditConfig == ProcessList.activeMessage && childVariable[m].EditConfig == ProcessList.managerInitialized))
						{
							// Any other pairing of kinds with continuing values keeps the two
							// entries apart.
							childVariable[++b] = childVariable[m];
						}
						else
						{
							childVariable[++b] = childVariable[m];
						}
					}
					else
					{
						// Two adjacent single codes whose values do not continue: both values are
						// pushed to the pool, and the kept entry becomes a pool-backed range over
						// both codes.
						if (childVariable[b].EditConfig == ProcessList.lineAvailable && childVariable[m].EditConfig == ProcessList.lineAvailable)
						{
							bool on = AttachNetwork(childVariable[b].RemoveProcess);
							// Using |= keeps the merge if at least one of the two appends
							// succeeded.
							on |= AttachNetwork(childVariable[m].RemoveProcess);
							if (on)
							{
								childVariable[b].EditConfig = ProcessList.activeMessage;
								childVariable[b].AttachDrive = (ushort)(childVariable[m].ToggleDatabase - childVariable[b].ReplaceComponent);
								// The offset becomes Count - 1, the pool index of the value
								// appended last.
								childVariable[b].RemoveProcess = (ushort)(messageCollection.Count - 1);
							}
							else
							{
								childVariable[++b] = childVariable[m];
							}
						}
						else if (childVariable[b].EditConfig == ProcessList.activeMessage && childVariable[m].EditConfig == ProcessList.lineAvailable && childVariable[m].ToggleDatabase - childVariable[b].ReplaceComponent <= 64)
						{
							// A pool-backed entry takes in a following single code whose value
							// does not continue by appending that value, again only within a
							// 64-code span.
							if (AttachNetwork(childVariable[m].RemoveProcess))
							{
								childVariable[b].AttachDrive = (ushort)(childVariable[m].ToggleDatabase - childVariable[b].ReplaceComponent);
							}
							else
							{
								childVariable[++b] = childVariable[m];
							}
						}
						else
						{
							// Other adjacent pairs whose values do not continue stay apart.
							childVariable[++b] = childVariable[m];
						}
					}
				}
				else
				{
					// The candidate does not start right after the kept end (there is a gap or an
					// overlap), so it opens a new kept slot.
					childVariable[++b] = childVariable[m];
				}
				++m;
			}
			// Drops the slots after b, which now hold stale or repeated entries. Ten entries
			// folded into six kept ones (b = 5) remove four.
			childVariable.RemoveRange(b + 1, childVariable.Count - b - 1);
		}

		/// <summary>
		/// Reads a code from lineAvailable starting at managerInitialized. It returns the code's
		/// value and sets activeMessage to the number of bits consumed; when no code-space entry
		/// matches it returns 0 with 0 bits.
		/// </summary>
		internal int ReplaceTextFile(byte[] lineAvailable, int managerInitialized, out int activeMessage)
		{
			int a = 0;
			// n counts bits in steps of 8, and f caps it at 32 and at the bytes left after the
			// start. So at most four steps run, and a start at or past the end runs none.
			for (int f = Math.Min(lineAvailable.Length - managerInitialized, 32), n = 0; n < f; n += 8)
			{
				// Accumulates big-endian: a first byte read of 0x81 and a next of 0x40 give 0x81,
				// then 0x8140.
				a = (a << 8) | lineAvailable[n + managerInitialized];
				for (int ff = 0; ff < lastPropStore.Count; ++ff)
				{
					// Only entries whose RebuildAddin equals the bits read so far apply. A short
					// code that matches therefore returns before any longer prefix is read, and
					// the first matching entry in list order decides.
					if (lastPropStore[ff].RebuildAddin == (n + 8))
					{
						// Example: an entry with RebuildAddin 8 and range 0x00 to 0x80 returns
						// 0x41 for a byte 0x41 and sets activeMessage to 8.
						if (a >= lastPropStore[ff].ReplaceComponent && a <= lastPropStore[ff].AttachDrive)
						{
							activeMessage = (n + 8);
							return a;
						}
					}
				}
			}
			// No prefix up to the limit matched any entry.
			activeMessage = 0;
			return 0;
		}

		/// <summary>
		/// Looks up one code and returns one value, or -1 when the code has no single value or no
		/// range. A code missing from this table is looked up in the EditConfig table.
		/// </summary>
		internal int HidePartition(int lineAvailable)
		{
			var count = childVariable.Count;
			var startRange = 0;
			var endRange = count - 1;
			// Binary search over ranges ordered by start and not overlapping: it moves left when
			// the code is below the start and right when it is above the end.
			while (startRange <= endRange)
			{
				var pos = (startRange + endRange) >> 1;
				if (lineAvailable < childVariable[pos].ReplaceComponent)
				{
					endRange = pos - 1;
					continue;
				}
				if (lineAvailable > childVariable[pos].ToggleDatabase)
				{
					startRange = pos + 1;
					continue;
				}
				// The index is the code's distance from the start plus the entry's base. For start
				// 0x20, offset 1 and code 0x41: 0x41 - 0x20 + 1 = 34.
				var index = (uint)(lineAvailable - childVariable[pos].ReplaceComponent + childVariable[pos].RemoveProcess);
				switch (childVariable[pos].EditConfig)
				{
					case ProcessList.activeMessage:
						{
							// A pool-backed entry returns the pool value at that index, not the
							// index itself.
							return messageCollection[(int)index];
						}
					case ProcessList.lastPropStore:
						{
							// A multi-value entry has no single answer, so -1 is returned;
							// DetachStore is the lookup that reads these entries.
							return -1;
						}
					default:
						{
							// Single and linear entries map the code straight to the computed
							// index.
							return (int)index;
						}
				}
			}
			// Reached only when the search misses. The chained table may still cover the code, and
			// a null chain ends with -1.
			if (managerInitialized != null)
			{
				return managerInitialized.HidePartition(lineAvailable);
			}
			return -1;
		}

		/// <summary>
		/// Runs the same search as HidePartition but writes the result into managerInitialized and
		/// returns a count. The array must be large enough for the longest multi-value list in the
		/// pool.
		/// </summary>
		internal int DetachStore(int lineAvailable, int[] managerInitialized)
		{
			var count = childVariable.Count;
			var startRange = 0;
			var endRange = count - 1;
			while (startRange <= endRange)
			{
				var pos = (startRange + endRange) >> 1;
				if (lineAvailable < childVariable[pos].ReplaceComponent)
				{
					endRange = pos - 1;
					continue;
				}
				if (lineAvailable > childVariable[pos].ToggleDatabase)
				{
					startRange = pos + 1;
					continue;
				}
				var index = (uint)(lineAvailable - childVariable[pos].ReplaceComponent + childVariable[pos].RemoveProcess);
				switch (childVariable[pos].EditConfig)
				{
					case ProcessList.activeMessage:
						{
							// Pool-backed entry: one pool value is written and 1 returned.
							managerInitialized[0] = messageCollection[(int)index];
							return 1;
						}
					case ProcessList.lastPropStore:
						{
							// Multi-value entry: the pool at RemoveProcess holds a count n,
							// followed by n values. Example: pool[5] = 2, pool[6] = 7, pool[7] = 9
							// writes {7, 9} and returns 2.
							var dblIndex = childVariable[pos].RemoveProcess;
							// The count is read from the pool on each pass, and the values copied
							// start one slot after it.
							for (int indirValue = 0; indirValue < messageCollection[dblIndex]; indirValue++)
							{
								managerInitialized[indirValue] = messageCollection[dblIndex + indirValue + 1];
							}
							return messageCollection[dblIndex];
						}
					default:
						{
							// Linear and single entries write the computed index and return 0, so
							// a return of 0 still comes with one value in managerInitialized[0].
							managerInitialized[0] = (int)index;
							return 0;
						}
				}
			}
			// The this. prefix is needed because the parameter managerInitialized hides the field
			// of the same name. The field is the chained table; the parameter is the output array.
			if (this.managerInitialized != null)
			{
				return this.managerInitialized.DetachStore(lineAvailable, managerInitialized);
			}
			else
			{
				return -1;
			}
		}

		/// <summary>
		/// Builds a small table at run time. Its name is joined from two strings chosen by
		/// lineAvailable, its one code-space entry uses managerInitialized, and its range has fixed
		/// bounds.
		/// </summary>
		internal static XmlFileLayout PublishReference(bool lineAvailable, int managerInitialized)
		{
			XmlFileLayout a = new XmlFileLayout();
			XmlFileLayout b = a;
			// The name is a fixed prefix followed by one of two suffixes picked by the flag. b is
			// the same object as a, so naming through b names the returned table.
			string e = IconConverterContextEditor.NavigateXmlFile(647133);
			string m;
			if (!lineAvailable)
			{
				m = IconConverterContextEditor.NavigateXmlFile(35118);
			}
			else
			{
				m = IconConverterContextEditor.NavigateXmlFile(35079);
			}
			b.ToggleDatabase = e + m;
			a.RemoveProcess = lineAvailable;
			// The entry's first value is managerInitialized narrowed to ushort; the other two
			// values are fixed.
			a.DisposeMethod.Add(new ServerToken((ushort)managerInitialized, (ushort)PaneManagerContextEditor.SaveLine(1886755), (ushort)PaneManagerContextEditor.SaveLine(1886759)));
			// JoinEmulator picks the kind from the width of the fixed bounds, and ReduceDialog may
			// split the range, so the table can end up holding more than one range.
			a.JoinEmulator((ushort)PaneManagerContextEditor.SaveLine(1886763), (ushort)PaneManagerContextEditor.SaveLine(1886767), (ushort)PaneManagerContextEditor.SaveLine(1886771));
			// CopyLine runs last so that the ranges are sorted before any lookup; with four or
			// fewer of them it leaves them in the order added.
			a.CopyLine();
			return a;
		}

		/// <summary>
		/// Parses a table from a stream. Keyword tokens switch between reading code-space entries
		/// and reading range entries. Every other token is taken as a value, and four slots are
		/// filled per entry. The loop stops at the end of the stream or when the reader reports the
		/// end-of-data kind.
		/// </summary>
		internal static XmlFileLayout ProcessMenu(WindowType lineAvailable)
		{
			// A parsed table starts with RemoveProcess false, unlike the fixed tables, and gets no
			// chained table.
			XmlFileLayout a = new XmlFileLayout();
			a.RemoveProcess = false;
			// Token buffer; the reader fills it and returns how many bytes it wrote.
			byte[] b = new byte[128];
			// e and m are the two range modes and o is the code-space mode. Only keyword tokens
			// change them.
			bool e = false;
			bool m = false;
			bool o = false;
			// SaveMenu is cast with as, so a SaveMenu of any other type reaches the ConfigToken
			// constructor as null.
			DirectoryContext x = lineAvailable.SaveMenu as DirectoryContext;
			bool y = true;
			int s = 4;
			int cc = 0;
			// v collects two tokens at a time as value and byte-count pairs: slots 0 and 1 hold
			// the first token, slots 2 and 3 the second. cc is the next free slot.
			ushort[] v = new ushort[4];
			ConfigToken compressedStream = new ConfigToken(x);
			ConfigInvoker kind;
			while (y == true)
			{
				s = compressedStream.ExitAssistant(b, out kind);
				// A negative length or the sessionEnabled kind ends parsing at once, before the
				// token is decoded.
				if (s < 0 || kind == ConfigInvoker.sessionEnabled)
				{
					y = false;
					break;
				}
				// Keywords are compared after UTF-8 decoding and trimming, so surrounding spaces
				// do not prevent a match. Value tokens are still read from the raw bytes in b.
				string @is = Encoding.UTF8.GetString(b, 0, s).Trim();
				if (@is == IconConverterContextEditor.NavigateXmlFile(647152))
				{
					// Entering a mode resets cc, so a half-filled pair left over from an earlier
					// section is discarded.
					o = true;
					cc = 0;
				}
				else if (@is == IconConverterContextEditor.NavigateXmlFile(647191))
				{
					o = false;
				}
				else if (@is == IconConverterContextEditor.NavigateXmlFile(647226))
				{
					e = true;
					cc = 0;
				}
				else if (@is == IconConverterContextEditor.NavigateXmlFile(647251))
				{
					m = true;
					cc = 0;
				}
				else if (@is == IconConverterContextEditor.NavigateXmlFile(647278))
				{
					e = false;
				}
				else if (@is == IconConverterContextEditor.NavigateXmlFile(647299))
				{
					m = false;
				}
				else if (o)
				{
					// Code-space values always go through DisableAssistant, whatever kind the
					// reader reported for the token.
					v[cc++] = DisableAssistant(b, s);
					v[cc++] = (ushort)s;
					if (cc == 4)
					{
						// Once two tokens are in, the entry is built from the first value, the
						// first token's byte count and the second value; the second byte count is
						// not used.
						a.DisposeMethod.Add(new ServerToken(v[0], v[1], v[2]));
						cc = 0;
					}
				}
				else if (e | m)
				{
					// A string token (a hex code) is read as bytes; any other value goes through
					// AddAssembly.
					if (kind == ConfigInvoker.lineHeader)
					{
						v[cc++] = DisableAssistant(b, s);
					}
					else
					{
						v[cc++] = (ushort)AddAssembly(b, s);
					}
					// Each value is followed by its token's byte count, so two value tokens fill
					// all four slots.
					v[cc++] = (ushort)s;
					if (cc == 4)
					{
						// When both range modes are on, e takes precedence and the range is added
						// as ProcessList.lineAvailable.
						if (e)
						{
							a.ReduceDialog(v[0], v[1], ProcessList.lineAvailable, v[2]);
							cc = 0;
						}
						else if (!m)
						{
							cc = 0;
						}
					}
					// cc can still be 4 here only when m alone is on. The range is then added as
					// ProcessList.managerInitialized, and cc is reset in every case.
					if (cc == 4)
					{
						if (m)
						{
							a.ReduceDialog(v[0], v[1], ProcessList.managerInitialized, v[2]);
						}
						cc = 0;
					}
				}
			}
			// Ranges from the stream can arrive in any order, so CopyLine sorts and folds them
			// before the table is returned.
			a.CopyLine();
			return a;
		}

		/// <summary>
		/// Reads one token from a stream into managerInitialized and returns its length. Leading
		/// space, CR, LF and '&gt;' bytes are skipped; the first such byte after the token ends it
		/// and is consumed from the stream.
		/// </summary>
		static int SelectMenuItem(Stream lineAvailable, byte[] managerInitialized)
		{
			int a = 0;
			int b = 0;
			bool e = false;
			// The buffer length caps the token. A longer token is cut off, and its remaining bytes
			// are left in the stream for the next call.
			while (a < managerInitialized.Length)
			{
				b = lineAvailable.ReadByte();
				// At the end of the stream, whatever was read so far is returned, or 0 if nothing
				// was.
				if (b == -1)
				{
					break;
				}
				if (b == 0x20 || b == 0x0d || b == 0x0a || b == 0x3e)
				{
					if (e)
					{
						break;
					}
				}
				else
				{
					// e turns true at the first kept byte, from which point a delimiter ends the
					// token instead of being skipped.
					managerInitialized[a++] = (byte)b;
					e = true;
				}
			}
			return a;
		}

		/// <summary>
		/// Turns a string token's raw bytes into a code. One token length reads a single byte,
		/// another combines two bytes into one number, and any other length yields a default from
		/// PaneManagerContextEditor.SaveLine.
		/// </summary>
		static ushort DisableAssistant(byte[] lineAvailable, int managerInitialized)
		{
			ushort a = (ushort)PaneManagerContextEditor.SaveLine(1887015);
			if (managerInitialized == PaneManagerContextEditor.SaveLine(1887019))
			{
				a = lineAvailable[PaneManagerContextEditor.SaveLine(1887023)];
			}
			else if (managerInitialized == PaneManagerContextEditor.SaveLine(1887027))
			{
				// The first byte is scaled by a fixed factor before the second byte is added, so
				// the two bytes give one number.
				a = (ushort)(PaneManagerContextEditor.SaveLine(1887031) * lineAvailable[PaneManagerContextEditor.SaveLine(1887035)] + lineAvailable[PaneManagerContextEditor.SaveLine(1887039)]);
			}
			return a;
		}

		/// <summary>
		/// Parses a numeric token from its bytes, walking from the end of the token back toward its
		/// start.
		/// </summary>
		static int AddAssembly(byte[] lineAvailable, int managerInitialized)
		{
			int a = PaneManagerContextEditor.SaveLine(1887043);
			int b = PaneManagerContextEditor.SaveLine(1887047);
			// e starts a fixed distance before the token's end and steps back by a fixed amount.
			// The loop runs while the comparison result equals a fixed value; all of these come
			// from PaneManagerContextEditor.SaveLine.
			for (int e = managerInitialized - PaneManagerContextEditor.SaveLine(1887051); (e < PaneManagerContextEditor.SaveLine(1887067) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1887071); e -= PaneManagerContextEditor.SaveLine(1887063))
			{
				// Each byte, minus a base value, is weighted by b, and b grows by a fixed factor
				// after each step, so bytes further left count for more.
				a += (lineAvailable[e] - PaneManagerContextEditor.SaveLine(1887055)) * b;
				b *= PaneManagerContextEditor.SaveLine(1887059);
			}
			return a;
		}

		/// <summary>
		/// Maps a table name to the builder of a fixed table. An unknown name throws
		/// NotSupportedException with that name in its message.
		/// </summary>
		internal static XmlFileLayout CopyMethod(string lineAvailable)
		{
			XmlFileLayout a = null;
			string b = lineAvailable;
			string e = b;
			// Names are compared one at a time with ==, so a match must be exact, including letter
			// case. Several pairs of names lead to the same builder.
			if (e == IconConverterContextEditor.NavigateXmlFile(45954))
			{
				a = DisposeGroup();
			}
			else if (e == IconConverterContextEditor.NavigateXmlFile(45987))
			{
				a = SaveAspect();
			}
			else if (e == IconConverterContextEditor.NavigateXmlFile(46018) || e == IconConverterContextEditor.NavigateXmlFile(46055))
			{
				a = OrderComponent();
			}
			else if (e == IconConverterContextEditor.NavigateXmlFile(46092))
			{
				a = ExitToolbar();
			}
			else if (e == IconConverterContextEditor.NavigateXmlFile(647322))
			{
				a = EditBuilder();
			}
			else if (e == IconConverterContextEditor.NavigateXmlFile(647347) || e == IconConverterContextEditor.NavigateXmlFile(647372))
			{
				a = FreeView();
			}
			else if (e == IconConverterContextEditor.NavigateXmlFile(647397))
			{
				a = RemoveGroup();
			}
			else if (e == IconConverterContextEditor.NavigateXmlFile(91942))
			{
				a = ShowConnection();
			}
			else if (e == IconConverterContextEditor.NavigateXmlFile(647424))
			{
				a = SelectProcess();
			}
			else if (e == IconConverterContextEditor.NavigateXmlFile(91971))
			{
				a = DetachVector();
			}
			else if (e == IconConverterContextEditor.NavigateXmlFile(647455))
			{
				a = BuildBitmap();
			}
			else if (e == IconConverterContextEditor.NavigateXmlFile(647482))
			{
				a = CloneMenuItem();
			}
			else if (e == IconConverterContextEditor.NavigateXmlFile(45797) || e == IconConverterContextEditor.NavigateXmlFile(647511))
			{
				a = DetachRegistry();
			}
			else if (e == IconConverterContextEditor.NavigateXmlFile(647534) || e == IconConverterContextEditor.NavigateXmlFile(647551))
			{
				a = ResolveNetwork();
			}
			else if (e == IconConverterContextEditor.NavigateXmlFile(647568))
			{
				a = ViewVector();
			}
			else if (e == IconConverterContextEditor.NavigateXmlFile(647589))
			{
				a = LoadReference();
			}
			else if (e == IconConverterContextEditor.NavigateXmlFile(91855))
			{
				a = QuoteComponent();
			}
			else if (e == IconConverterContextEditor.NavigateXmlFile(647610))
			{
				a = ChangeDomain();
			}
			else if (e == IconConverterContextEditor.NavigateXmlFile(647639))
			{
				a = CleanComponent();
			}
			else if (e == IconConverterContextEditor.NavigateXmlFile(91884))
			{
				// Reaches QuoteComponent as well, so two separate names give the same table.
				a = QuoteComponent();
			}
			else if (e == IconConverterContextEditor.NavigateXmlFile(647674))
			{
				a = ResolveImage();
			}
			else if (e == IconConverterContextEditor.NavigateXmlFile(647699))
			{
				a = SelectIcon();
			}
			else if (e == IconConverterContextEditor.NavigateXmlFile(647720))
			{
				a = SaveDevice();
			}
			else if (e == IconConverterContextEditor.NavigateXmlFile(647745))
			{
				a = ExtractStub();
			}
			else if (e == IconConverterContextEditor.NavigateXmlFile(91915))
			{
				a = AttachCommand();
			}
			else
			{
				// The message places the caller's name between two looked-up strings.
				throw new NotSupportedException(IconConverterContextEditor.NavigateXmlFile(647774) + lineAvailable + IconConverterContextEditor.NavigateXmlFile(647793));
			}
			return a;
		}

		/// <summary>
		/// Fixed table with one code-space entry. Its ranges and pool values are loaded from packed
		/// data through PaneManagerContextEditor.ToggleDatabase.
		/// </summary>
		static XmlFileLayout DisposeGroup()
		{
			XmlFileLayout a = new XmlFileLayout();
			a.ToggleDatabase = IconConverterContextEditor.NavigateXmlFile(647828);
			a.RemoveProcess = true;
			a.DisposeMethod.Add(new ServerToken(9, 0, 0));
			// b is a row array sized by two looked-up dimensions and filled from the data block
			// with the given id.
			ushort[,] b = new ushort[PaneManagerContextEditor.SaveLine(1887255), PaneManagerContextEditor.SaveLine(1887259)];
			PaneManagerContextEditor.ToggleDatabase(b, 1887263);
			int e = b.GetLength(PaneManagerContextEditor.SaveLine(1899373));
			// The start, the step and the row count all come from SaveLine, and each visited row
			// becomes one range.
			for (int m = PaneManagerContextEditor.SaveLine(1899377); m < e; m += PaneManagerContextEditor.SaveLine(1899409))
			{
				// Per row, one column gives the start, another is shifted and masked to give the
				// span, another is masked to give the kind, and another is the value offset. Rows
				// are added in stored order with no CopyLine call, so the data must already be
				// sorted by start for lookups to work.
				a.ExitAssistant.Add(new DirectoryCollection(b[m, PaneManagerContextEditor.SaveLine(1899381)], (ushort)(b[m, PaneManagerContextEditor.SaveLine(1899385)] >> PaneManagerContextEditor.SaveLine(1899389) & PaneManagerContextEditor.SaveLine(1899393)), (ProcessList)(b[m, PaneManagerContextEditor.SaveLine(1899397)] & PaneManagerContextEditor.SaveLine(1899401)), b[m, PaneManagerContextEditor.SaveLine(1899405)]));
			}
			// The pool has its own data block and is appended after the ranges; pool-backed and
			// multi-value rows index into it.
			ushort[] c = new ushort[PaneManagerContextEditor.SaveLine(1899413)];
			PaneManagerContextEditor.ToggleDatabase(c, 1899417);
			a.EditSymbol.AddRange(c);
			return a;
		}
		/// <summary>
		/// Same layout as DisposeGroup, with its own name and data blocks.
		/// </summary>
		static XmlFileLayout SaveAspect()
		{
			XmlFileLayout a = new XmlFileLayout();
			a.ToggleDatabase = IconConverterContextEditor.NavigateXmlFile(647859);
			a.RemoveProcess = true;
			a.DisposeMethod.Add(new ServerToken(9, 0, 0));
			ushort[,] b = new ushort[PaneManagerContextEditor.SaveLine(1929209), PaneManagerContextEditor.SaveLine(1929213)];
			PaneManagerContextEditor.ToggleDatabase(b, 1929217);
			int e = b.GetLength(PaneManagerContextEditor.SaveLine(1955537));
			for (int m = PaneManagerContextEditor.SaveLine(1955541); m < e; m += PaneManagerContextEditor.SaveLine(1955573))
			{
				a.ExitAssistant.Add(new DirectoryCollection(b[m, PaneManagerContextEditor.SaveLine(1955545)], (ushort)(b[m, PaneManagerContextEditor.SaveLine(1955549)] >> PaneManagerContextEditor.SaveLine(1955553) & PaneManagerContextEditor.SaveLine(1955557)), (ProcessList)(b[m, PaneManagerContextEditor.SaveLine(1955561)] & PaneManagerContextEditor.SaveLine(1955565)), b[m, PaneManagerContextEditor.SaveLine(1955569)]));
			}
			ushort[] c = new ushort[PaneManagerContextEditor.SaveLine(1955577)];
			PaneManagerContextEditor.ToggleDatabase(c, 1955581);
			a.EditSymbol.AddRange(c);
			return a;
		}
		/// <summary>
		/// Single code-space entry; CopyMethod reaches this builder from two names.
		/// </summary>
		static XmlFileLayout OrderComponent()
		{
			XmlFileLayout a = new XmlFileLayout();
			a.ToggleDatabase = IconConverterContextEditor.NavigateXmlFile(647888);
			a.RemoveProcess = true;
			a.DisposeMethod.Add(new ServerToken(9, 0, 0));
			ushort[,] b = new ushort[PaneManagerContextEditor.SaveLine(1975535), PaneManagerContextEditor.SaveLine(1975539)];
			PaneManagerContextEditor.ToggleDatabase(b, 1975543);
			int e = b.GetLength(PaneManagerContextEditor.SaveLine(1997951));
			for (int m = PaneManagerContextEditor.SaveLine(1997955); m < e; m += PaneManagerContextEditor.SaveLine(1997987))
			{
				a.ExitAssistant.Add(new DirectoryCollection(b[m, PaneManagerContextEditor.SaveLine(1997959)], (ushort)(b[m, PaneManagerContextEditor.SaveLine(1997963)] >> PaneManagerContextEditor.SaveLine(1997967) & PaneManagerContextEditor.SaveLine(1997971)), (ProcessList)(b[m, PaneManagerContextEditor.SaveLine(1997975)] & PaneManagerContextEditor.SaveLine(1997979)), b[m, PaneManagerContextEditor.SaveLine(1997983)]));
			}
			ushort[] c = new ushort[PaneManagerContextEditor.SaveLine(1997991)];
			PaneManagerContextEditor.ToggleDatabase(c, 1997995);
			a.EditSymbol.AddRange(c);
			return a;
		}
		/// <summary>
		/// Another table with one code-space entry and its own packed ranges and pool.
		/// </summary>
		static XmlFileLayout ExitToolbar()
		{
			XmlFileLayout a = new XmlFileLayout();
			a.ToggleDatabase = IconConverterContextEditor.NavigateXmlFile(647923);
			a.RemoveProcess = true;
			a.DisposeMethod.Add(new ServerToken(9, 0, 0));
			ushort[,] b = new ushort[PaneManagerContextEditor.SaveLine(2037875), PaneManagerContextEditor.SaveLine(2037879)];
			PaneManagerContextEditor.ToggleDatabase(b, 2037883);
			int e = b.GetLength(PaneManagerContextEditor.SaveLine(2057393));
			for (int m = PaneManagerContextEditor.SaveLine(2057397); m < e; m += PaneManagerContextEditor.SaveLine(2057429))
			{
				a.ExitAssistant.Add(new DirectoryCollection(b[m, PaneManagerContextEditor.SaveLine(2057401)], (ushort)(b[m, PaneManagerContextEditor.SaveLine(2057405)] >> PaneManagerContextEditor.SaveLine(2057409) & PaneManagerContextEditor.SaveLine(2057413)), (ProcessList)(b[m, PaneManagerContextEditor.SaveLine(2057417)] & PaneManagerContextEditor.SaveLine(2057421)), b[m, PaneManagerContextEditor.SaveLine(2057425)]));
			}
			ushort[] c = new ushort[PaneManagerContextEditor.SaveLine(2057433)];
			PaneManagerContextEditor.ToggleDatabase(c, 2057437);
			a.EditSymbol.AddRange(c);
			return a;
		}
		/// <summary>
		/// Five code-space entries, 9, 67, 70, 71 and 66, are listed before the ranges are loaded.
		/// </summary>
		static XmlFileLayout EditBuilder()
		{
			XmlFileLayout a = new XmlFileLayout();
			a.ToggleDatabase = IconConverterContextEditor.NavigateXmlFile(647958);
			a.RemoveProcess = true;
			a.DisposeMethod.Add(new ServerToken(9, 0, 0));
			a.DisposeMethod.Add(new ServerToken(67, 0, 0));
			a.DisposeMethod.Add(new ServerToken(70, 0, 0));
			a.DisposeMethod.Add(new ServerToken(71, 0, 0));
			a.DisposeMethod.Add(new ServerToken(66, 0, 0));
			ushort[,] b = new ushort[PaneManagerContextEditor.SaveLine(2073437), PaneManagerContextEditor.SaveLine(2073441)];
			PaneManagerContextEditor.ToggleDatabase(b, 2073445);
			int e = b.GetLength(PaneManagerContextEditor.SaveLine(2074407));
			for (int m = PaneManagerContextEditor.SaveLine(2074411); m < e; m += PaneManagerContextEditor.SaveLine(2074443))
			{
				a.ExitAssistant.Add(new DirectoryCollection(b[m, PaneManagerContextEditor.SaveLine(2074415)], (ushort)(b[m, PaneManagerContextEditor.SaveLine(2074419)] >> PaneManagerContextEditor.SaveLine(2074423) & PaneManagerContextEditor.SaveLine(2074427)), (ProcessList)(b[m, PaneManagerContextEditor.SaveLine(2074431)] & PaneManagerContextEditor.SaveLine(2074435)), b[m, PaneManagerContextEditor.SaveLine(2074439)]));
			}
			ushort[] c = new ushort[PaneManagerContextEditor.SaveLine(2074447)];
			PaneManagerContextEditor.ToggleDatabase(c, 2074451);
			a.EditSymbol.AddRange(c);
			return a;
		}
		/// <summary>
		/// Four code-space entries; CopyMethod reaches this builder from two names.
		/// </summary>
		static XmlFileLayout FreeView()
		{
			XmlFileLayout a = new XmlFileLayout();
			a.ToggleDatabase = IconConverterContextEditor.NavigateXmlFile(647981);
			a.RemoveProcess = true;
			a.DisposeMethod.Add(new ServerToken(9, 0, 0));
			a.DisposeMethod.Add(new ServerToken(67, 0, 0));
			a.DisposeMethod.Add(new ServerToken(70, 0, 0));
			a.DisposeMethod.Add(new ServerToken(71, 0, 0));
			ushort[,] b = new ushort[PaneManagerContextEditor.SaveLine(2074647), PaneManagerContextEditor.SaveLine(2074651)];
			PaneManagerContextEditor.ToggleDatabase(b, 2074655);
			int e = b.GetLength(PaneManagerContextEditor.SaveLine(2075443));
			for (int m = PaneManagerContextEditor.SaveLine(2075447); m < e; m += PaneManagerContextEditor.SaveLine(2075479))
			{
				a.ExitAssistant.Add(new DirectoryCollection(b[m, PaneManagerContextEditor.SaveLine(2075451)], (ushort)(b[m, PaneManagerContextEditor.SaveLine(2075455)] >> PaneManagerContextEditor.SaveLine(2075459) & PaneManagerContextEditor.SaveLine(2075463)), (ProcessList)(b[m, PaneManagerContextEditor.SaveLine(2075467)] & PaneManagerContextEditor.SaveLine(2075471)), b[m, PaneManagerContextEditor.SaveLine(2075475)]));
			}
			ushort[] c = new ushort[PaneManagerContextEditor.SaveLine(2075483)];
			PaneManagerContextEditor.ToggleDatabase(c, 2075487);
			a.EditSymbol.AddRange(c);
			return a;
		}
		/// <summary>
		/// The same four code-space entries as FreeView, but with separate range and pool data.
		/// </summary>
		static XmlFileLayout RemoveGroup()
		{
			XmlFileLayout a = new XmlFileLayout();
			a.ToggleDatabase = IconConverterContextEditor.NavigateXmlFile(648004);
			a.RemoveProcess = true;
			a.DisposeMethod.Add(new ServerToken(9, 0, 0));
			a.DisposeMethod.Add(new ServerToken(67, 0, 0));
			a.DisposeMethod.Add(new ServerToken(70, 0, 0));
			a.DisposeMethod.Add(new ServerToken(71, 0, 0));
			ushort[,] b = new ushort[PaneManagerContextEditor.SaveLine(2075628), PaneManagerContextEditor.SaveLine(2075632)];
			PaneManagerContextEditor.ToggleDatabase(b, 2075636);
			int e = b.GetLength(PaneManagerContextEditor.SaveLine(2076418));
			for (int m = PaneManagerContextEditor.SaveLine(2076422); m < e; m += PaneManagerContextEditor.SaveLine(2076454))
			{
				a.ExitAssistant.Add(new DirectoryCollection(b[m, PaneManagerContextEditor.SaveLine(2076426)], (ushort)(b[m, PaneManagerContextEditor.SaveLine(2076430)] >> PaneManagerContextEditor.SaveLine(2076434) & PaneManagerContextEditor.SaveLine(2076438)), (ProcessList)(b[m, PaneManagerContextEditor.SaveLine(2076442)] & PaneManagerContextEditor.SaveLine(2076446)), b[m, PaneManagerContextEditor.SaveLine(2076450)]));
			}
			ushort[] c = new ushort[PaneManagerContextEditor.SaveLine(2076458)];
			PaneManagerContextEditor.ToggleDatabase(c, 2076462);
			a.EditSymbol.AddRange(c);
			return a;
		}
		/// <summary>
		/// Two code-space entries, 9 and 67, followed by its packed ranges and pool.
		/// </summary>
		static XmlFileLayout ShowConnection()
		{
			XmlFileLayout a = new XmlFileLayout();
			a.ToggleDatabase = IconConverterContextEditor.NavigateXmlFile(648029);
			a.RemoveProcess = true;
			a.DisposeMethod.Add(new ServerToken(9, 0, 0));
			a.DisposeMethod.Add(new ServerToken(67, 0, 0));
			ushort[,] b = new ushort[PaneManagerContextEditor.SaveLine(2076579), PaneManagerContextEditor.SaveLine(2076583)];
			PaneManagerContextEditor.ToggleDatabase(b, 2076587);
			int e = b.GetLength(PaneManagerContextEditor.SaveLine(2108985));
			for (int m = PaneManagerContextEditor.SaveLine(2108989); m < e; m += PaneManagerContextEditor.SaveLine(2109021))
			{
				a.ExitAssistant.Add(new DirectoryCollection(b[m, PaneManagerContextEditor.SaveLine(2108993)], (ushort)(b[m, PaneManagerContextEditor.SaveLine(2108997)] >> PaneManagerContextEditor.SaveLine(2109001) & PaneManagerContextEditor.SaveLine(2109005)), (ProcessList)(b[m, PaneManagerContextEditor.SaveLine(2109009)] & PaneManagerContextEditor.SaveLine(2109013)), b[m, PaneManagerContextEditor.SaveLine(2109017)]));
			}
			ushort[] c = new ushort[PaneManagerContextEditor.SaveLine(2109025)];
			PaneManagerContextEditor.ToggleDatabase(c, 2109029);
			a.EditSymbol.AddRange(c);
			return a;
		}
		/// <summary>
		/// Three code-space entries, 9, 67 and 70.
		/// </summary>
		static XmlFileLayout SelectProcess()
		{
			XmlFileLayout a = new XmlFileLayout();
			a.ToggleDatabase = IconConverterContextEditor.NavigateXmlFile(648056);
			a.RemoveProcess = true;
			a.DisposeMethod.Add(new ServerToken(9, 0, 0));
			a.DisposeMethod.Add(new ServerToken(67, 0, 0));
			a.DisposeMethod.Add(new ServerToken(70, 0, 0));
			ushort[,] b = new ushort[PaneManagerContextEditor.SaveLine(2136091), PaneManagerContextEditor.SaveLine(2136095)];
			PaneManagerContextEditor.ToggleDatabase(b, 2136099);
			int e = b.GetLength(PaneManagerContextEditor.SaveLine(2167987));
			for (int m = PaneManagerContextEditor.SaveLine(2167991); m < e; m += PaneManagerContextEditor.SaveLine(2168023))
			{
				a.ExitAssistant.Add(new DirectoryCollection(b[m, PaneManagerContextEditor.SaveLine(2167995)], (ushort)(b[m, PaneManagerContextEditor.SaveLine(2167999)] >> PaneManagerContextEditor.SaveLine(2168003) & PaneManagerContextEditor.SaveLine(2168007)), (ProcessList)(b[m, PaneManagerContextEditor.SaveLine(2168011)] & PaneManagerContextEditor.SaveLine(2168015)), b[m, PaneManagerContextEditor.SaveLine(2168019)]));
			}
			ushort[] c = new ushort[PaneManagerContextEditor.SaveLine(2168027)];
			PaneManagerContextEditor.ToggleDatabase(c, 2168031);
			a.EditSymbol.AddRange(c);
			return a;
		}
		/// <summary>
		/// Two code-space entries with its own range and pool blocks.
		/// </summary>
		static XmlFileLayout DetachVector()
		{
			XmlFileLayout a = new XmlFileLayout();
			a.ToggleDatabase = IconConverterContextEditor.NavigateXmlFile(648085);
			a.RemoveProcess = true;
			a.DisposeMethod.Add(new ServerToken(9, 0, 0));
			a.DisposeMethod.Add(new ServerToken(67, 0, 0));
			ushort[,] b = new ushort[PaneManagerContextEditor.SaveLine(2195995), PaneManagerContextEditor.SaveLine(2195999)];
			PaneManagerContextEditor.ToggleDatabase(b, 2196003);
			int e = b.GetLength(PaneManagerContextEditor.SaveLine(2232289));
			for (int m = PaneManagerContextEditor.SaveLine(2232293); m < e; m += PaneManagerContextEditor.SaveLine(2232325))
			{
				a.ExitAssistant.Add(new DirectoryCollection(b[m, PaneManagerContextEditor.SaveLine(2232297)], (ushort)(b[m, PaneManagerContextEditor.SaveLine(2232301)] >> PaneManagerContextEditor.SaveLine(2232305) & PaneManagerContextEditor.SaveLine(2232309)), (ProcessList)(b[m, PaneManagerContextEditor.SaveLine(2232313)] & PaneManagerContextEditor.SaveLine(2232317)), b[m, PaneManagerContextEditor.SaveLine(2232321)]));
			}
			ushort[] c = new ushort[PaneManagerContextEditor.SaveLine(2232329)];
			PaneManagerContextEditor.ToggleDatabase(c, 2232333);
			a.EditSymbol.AddRange(c);
			return a;
		}
		/// <summary>
		/// Only the code-space entry 9.
		/// </summary>
		static XmlFileLayout BuildBitmap()
		{
			XmlFileLayout a = new XmlFileLayout();
			a.ToggleDatabase = IconConverterContextEditor.NavigateXmlFile(648110);
			a.RemoveProcess = true;
			a.DisposeMethod.Add(new ServerToken(9, 0, 0));
			ushort[,] b = new ushort[PaneManagerContextEditor.SaveLine(2251409), PaneManagerContextEditor.SaveLine(2251413)];
			PaneManagerContextEditor.ToggleDatabase(b, 2251417);
			int e = b.GetLength(PaneManagerContextEditor.SaveLine(2251551));
			for (int m = PaneManagerContextEditor.SaveLine(2251555); m < e; m += PaneManagerContextEditor.SaveLine(2251587))
			{
				a.ExitAssistant.Add(new DirectoryCollection(b[m, PaneManagerContextEditor.SaveLine(2251559)], (ushort)(b[m, PaneManagerContextEditor.SaveLine(2251563)] >> PaneManagerContextEditor.SaveLine(2251567) & PaneManagerContextEditor.SaveLine(2251571)), (ProcessList)(b[m, PaneManagerContextEditor.SaveLine(2251575)] & PaneManagerContextEditor.SaveLine(2251579)), b[m, PaneManagerContextEditor.SaveLine(2251583)]));
			}
			ushort[] c = new ushort[PaneManagerContextEditor.SaveLine(2251591)];
			PaneManagerContextEditor.ToggleDatabase(c, 2251595);
			a.EditSymbol.AddRange(c);
			return a;
		}
		/// <summary>
		/// Three code-space entries, matching SelectProcess in shape but not in data.
		/// </summary>
		static XmlFileLayout CloneMenuItem()
		{
			XmlFileLayout a = new XmlFileLayout();
			a.ToggleDatabase = IconConverterContextEditor.NavigateXmlFile(648135);
			a.RemoveProcess = true;
			a.DisposeMethod.Add(new ServerToken(9, 0, 0));
			a.DisposeMethod.Add(new ServerToken(67, 0, 0));
			a.DisposeMethod.Add(new ServerToken(70, 0, 0));
			ushort[,] b = new ushort[PaneManagerContextEditor.SaveLine(2251644), PaneManagerContextEditor.SaveLine(2251648)];
			PaneManagerContextEditor.ToggleDatabase(b, 2251652);
			int e = b.GetLength(PaneManagerContextEditor.SaveLine(2288100));
			for (int m = PaneManagerContextEditor.SaveLine(2288104); m < e; m += PaneManagerContextEditor.SaveLine(2288136))
			{
				a.ExitAssistant.Add(new DirectoryCollection(b[m, PaneManagerContextEditor.SaveLine(2288108)], (ushort)(b[m, PaneManagerContextEditor.SaveLine(2288112)] >> PaneManagerContextEditor.SaveLine(2288116) & PaneManagerContextEditor.SaveLine(2288120)), (ProcessList)(b[m, PaneManagerContextEditor.SaveLine(2288124)] & PaneManagerContextEditor.SaveLine(2288128)), b[m, PaneManagerContextEditor.SaveLine(2288132)]));
			}
			ushort[] c = new ushort[PaneManagerContextEditor.SaveLine(2288140)];
			PaneManagerContextEditor.ToggleDatabase(c, 2288144);
			a.EditSymbol.AddRange(c);
			return a;
		}
		/// <summary>
		/// Two code-space entries; CopyMethod reaches this builder from two names.
		/// </summary>
		static XmlFileLayout DetachRegistry()
		{
			XmlFileLayout a = new XmlFileLayout();
			a.ToggleDatabase = IconConverterContextEditor.NavigateXmlFile(648162);
			a.RemoveProcess = true;
			a.DisposeMethod.Add(new ServerToken(9, 0, 0));
			a.DisposeMethod.Add(new ServerToken(67, 0, 0));
			ushort[,] b = new ushort[PaneManagerContextEditor.SaveLine(2307278), PaneManagerContextEditor.SaveLine(2307282)];
			PaneManagerContextEditor.ToggleDatabase(b, 2307286);
			int e = b.GetLength(PaneManagerContextEditor.SaveLine(2323566));
			for (int m = PaneManagerContextEditor.SaveLine(2323570); m < e; m += PaneManagerContextEditor.SaveLine(2323602))
			{
				a.ExitAssistant.Add(new DirectoryCollection(b[m, PaneManagerContextEditor.SaveLine(2323574)], (ushort)(b[m, PaneManagerContextEditor.SaveLine(2323578)] >> PaneManagerContextEditor.SaveLine(2323582) & PaneManagerContextEditor.SaveLine(2323586)), (ProcessList)(b[m, PaneManagerContextEditor.SaveLine(2323590)] & PaneManagerContextEditor.SaveLine(2323594)), b[m, PaneManagerContextEditor.SaveLine(2323598)]));
			}
			ushort[] c = new ushort[PaneManagerContextEditor.SaveLine(2323606)];
			PaneManagerContextEditor.ToggleDatabase(c, 2323610);
			a.EditSymbol.AddRange(c);
			return a;
		}
		/// <summary>
		/// Three code-space entries; CopyMethod reaches this builder from two names.
		/// </summary>
		static XmlFileLayout ResolveNetwork()
		{
			XmlFileLayout a = new XmlFileLayout();
			a.ToggleDatabase = IconConverterContextEditor.NavigateXmlFile(648181);
			a.RemoveProcess = true;
			a.DisposeMethod.Add(new ServerToken(9, 0, 0));
			a.DisposeMethod.Add(new ServerToken(67, 0, 0));
			a.DisposeMethod.Add(new ServerToken(70, 0, 0));
			ushort[,] b = new ushort[PaneManagerContextEditor.SaveLine(2327354), PaneManagerContextEditor.SaveLine(2327358)];
			PaneManagerContextEditor.ToggleDatabase(b, 2327362);
			int e = b.GetLength(PaneManagerContextEditor.SaveLine(2343642));
			for (int m = PaneManagerContextEditor.SaveLine(2343646); m < e; m += PaneManagerContextEditor.SaveLine(2343678))
			{
				a.ExitAssistant.Add(new DirectoryCollection(b[m, PaneManagerContextEditor.SaveLine(2343650)], (ushort)(b[m, PaneManagerContextEditor.SaveLine(2343654)] >> PaneManagerContextEditor.SaveLine(2343658) & PaneManagerContextEditor.SaveLine(2343662)), (ProcessList)(b[m, PaneManagerContextEditor.SaveLine(2343666)] & PaneManagerContextEditor.SaveLine(2343670)), b[m, PaneManagerContextEditor.SaveLine(2343674)]));
			}
			ushort[] c = new ushort[PaneManagerContextEditor.SaveLine(2343682)];
			PaneManagerContextEditor.ToggleDatabase(c, 2343686);
			a.EditSymbol.AddRange(c);
			return a;
		}
		/// <summary>
		/// Two code-space entries. LoadReference also builds this table as its chained fallback.
		/// </summary>
		static XmlFileLayout ViewVector()
		{
			XmlFileLayout a = new XmlFileLayout();
			a.ToggleDatabase = IconConverterContextEditor.NavigateXmlFile(648196);
			a.RemoveProcess = true;
			a.DisposeMethod.Add(new ServerToken(9, 0, 0));
			a.DisposeMethod.Add(new ServerToken(67, 0, 0));
			ushort[,] b = new ushort[PaneManagerContextEditor.SaveLine(2347418), PaneManagerContextEditor.SaveLine(2347422)];
			PaneManagerContextEditor.ToggleDatabase(b, 2347426);
			int e = b.GetLength(PaneManagerContextEditor.SaveLine(2348928));
			for (int m = PaneManagerContextEditor.SaveLine(2348932); m < e; m += PaneManagerContextEditor.SaveLine(2348964))
			{
				a.ExitAssistant.Add(new DirectoryCollection(b[m, PaneManagerContextEditor.SaveLine(2348936)], (ushort)(b[m, PaneManagerContextEditor.SaveLine(2348940)] >> PaneManagerContextEditor.SaveLine(2348944) & PaneManagerContextEditor.SaveLine(2348948)), (ProcessList)(b[m, PaneManagerContextEditor.SaveLine(2348952)] & PaneManagerContextEditor.SaveLine(2348956)), b[m, PaneManagerContextEditor.SaveLine(2348960)]));
			}
			ushort[] c = new ushort[PaneManagerContextEditor.SaveLine(2348968)];
			PaneManagerContextEditor.ToggleDatabase(c, 2348972);
			a.EditSymbol.AddRange(c);
			return a;
		}
		/// <summary>
		/// Chains a fresh ViewVector table as EditConfig, so HidePartition and DetachStore look up
		/// any code missing from these ranges in that table.
		/// </summary>
		static XmlFileLayout LoadReference()
		{
			XmlFileLayout a = new XmlFileLayout();
			a.ToggleDatabase = IconConverterContextEditor.NavigateXmlFile(648215);
			a.RemoveProcess = true;
			a.DisposeMethod.Add(new ServerToken(9, 0, 0));
			a.DisposeMethod.Add(new ServerToken(67, 0, 0));
			a.EditConfig = ViewVector();
			ushort[,] b = new ushort[PaneManagerContextEditor.SaveLine(2349015), PaneManagerContextEditor.SaveLine(2349019)];
			PaneManagerContextEditor.ToggleDatabase(b, 2349023);
			int e = b.GetLength(PaneManagerContextEditor.SaveLine(2349102));
			for (int m = PaneManagerContextEditor.SaveLine(2349106); m < e; m += PaneManagerContextEditor.SaveLine(2349138))
			{
				a.ExitAssistant.Add(new DirectoryCollection(b[m, PaneManagerContextEditor.SaveLine(2349110)], (ushort)(b[m, PaneManagerContextEditor.SaveLine(2349114)] >> PaneManagerContextEditor.SaveLine(2349118) & PaneManagerContextEditor.SaveLine(2349122)), (ProcessList)(b[m, PaneManagerContextEditor.SaveLine(2349126)] & PaneManagerContextEditor.SaveLine(2349130)), b[m, PaneManagerContextEditor.SaveLine(2349134)]));
			}
			// This pool array is appended as allocated, without loading any data, so it adds only
			// zero values.
			ushort[] c = new ushort[PaneManagerContextEditor.SaveLine(2349142)];
			a.EditSymbol.AddRange(c);
			return a;
		}
		/// <summary>
		/// Two code-space entries; CopyMethod selects this builder for two different names.
		/// </summary>
		static XmlFileLayout QuoteComponent()
		{
			XmlFileLayout a = new XmlFileLayout();
			a.ToggleDatabase = IconConverterContextEditor.NavigateXmlFile(648234);
			a.RemoveProcess = true;
			a.DisposeMethod.Add(new ServerToken(9, 0, 0));
			a.DisposeMethod.Add(new ServerToken(67, 0, 0));
			ushort[,] b = new ushort[PaneManagerContextEditor.SaveLine(2349174), PaneManagerContextEditor.SaveLine(2349178)];
			PaneManagerContextEditor.ToggleDatabase(b, 2349182);
			int e = b.GetLength(PaneManagerContextEditor.SaveLine(2378970));
			for (int m = PaneManagerContextEditor.SaveLine(2378974); m < e; m += PaneManagerContextEditor.SaveLine(2379006))
			{
				a.ExitAssistant.Add(new DirectoryCollection(b[m, PaneManagerContextEditor.SaveLine(2378978)], (ushort)(b[m, PaneManagerContextEditor.SaveLine(2378982)] >> PaneManagerContextEditor.SaveLine(2378986) & PaneManagerContextEditor.SaveLine(2378990)), (ProcessList)(b[m, PaneManagerContextEditor.SaveLine(2378994)] & PaneManagerContextEditor.SaveLine(2378998)), b[m, PaneManagerContextEditor.SaveLine(2379002)]));
			}
			ushort[] c = new ushort[PaneManagerContextEditor.SaveLine(2379010)];
			PaneManagerContextEditor.ToggleDatabase(c, 2379014);
			a.EditSymbol.AddRange(c);
			return a;
		}
		/// <summary>
		/// Only the code-space entry 9, with its own packed ranges and pool.
		/// </summary>
		static XmlFileLayout ChangeDomain()
		{
			XmlFileLayout a = new XmlFileLayout();
			a.ToggleDatabase = IconConverterContextEditor.NavigateXmlFile(648261);
			a.RemoveProcess = true;
			a.DisposeMethod.Add(new ServerToken(9, 0, 0));
			ushort[,] b = new ushort[PaneManagerContextEditor.SaveLine(2389740), PaneManagerContextEditor.SaveLine(2389744)];
			PaneManagerContextEditor.ToggleDatabase(b, 2389748);
			int e = b.GetLength(PaneManagerContextEditor.SaveLine(2390356));
			for (int m = PaneManagerContextEditor.SaveLine(2390360); m < e; m += PaneManagerContextEditor.SaveLine(2390392))
			{
				a.ExitAssistant.Add(new DirectoryCollection(b[m, PaneManagerContextEditor.SaveLine(2390364)], (ushort)(b[m, PaneManagerContextEditor.SaveLine(2390368)] >> PaneManagerContextEditor.SaveLine(2390372) & PaneManagerContextEditor.SaveLine(2390376)), (ProcessList)(b[m, PaneManagerContextEditor.SaveLine(2390380)] & PaneManagerContextEditor.SaveLine(2390384)), b[m, PaneManagerContextEditor.SaveLine(2390388)]));
			}
			ushort[] c = new ushort[PaneManagerContextEditor.SaveLine(2390396)];
			PaneManagerContextEditor.ToggleDatabase(c, 2390400);
			a.EditSymbol.AddRange(c);
			return a;
		}
		/// <summary>
		/// One code-space entry. Like LoadReference, its pool array is appended without being
		/// filled.
		/// </summary>
		static XmlFileLayout CleanComponent()
		{
			XmlFileLayout a = new XmlFileLayout();
			a.ToggleDatabase = IconConverterContextEditor.NavigateXmlFile(648288);
			a.RemoveProcess = true;
			a.DisposeMethod.Add(new ServerToken(9, 0, 0));
			ushort[,] b = new ushort[PaneManagerContextEditor.SaveLine(2390652), PaneManagerContextEditor.SaveLine(2390656)];
			PaneManagerContextEditor.ToggleDatabase(b, 2390660);
			int e = b.GetLength(PaneManagerContextEditor.SaveLine(2390685));
			for (int m = PaneManagerContextEditor.SaveLine(2390689); m < e; m += PaneManagerContextEditor.SaveLine(2390721))
			{
				a.ExitAssistant.Add(new DirectoryCollection(b[m, PaneManagerContextEditor.SaveLine(2390693)], (ushort)(b[m, PaneManagerContextEditor.SaveLine(2390697)] >> PaneManagerContextEditor.SaveLine(2390701) & PaneManagerContextEditor.SaveLine(2390705)), (ProcessList)(b[m, PaneManagerContextEditor.SaveLine(2390709)] & PaneManagerContextEditor.SaveLine(2390713)), b[m, PaneManagerContextEditor.SaveLine(2390717)]));
			}
			ushort[] c = new ushort[PaneManagerContextEditor.SaveLine(2390725)];
			a.EditSymbol.AddRange(c);
			return a;
		}
		/// <summary>
		/// Three code-space entries, 9, 67 and 70, with ranges and pool from its own blocks;
		/// CopyMethod has no name that leads here.
		/// </summary>
		static XmlFileLayout ClearResource()
		{
			XmlFileLayout a = new XmlFileLayout();
			a.ToggleDatabase = IconConverterContextEditor.NavigateXmlFile(648321);
			a.RemoveProcess = true;
			a.DisposeMethod.Add(new ServerToken(9, 0, 0));
			a.DisposeMethod.Add(new ServerToken(67, 0, 0));
			a.DisposeMethod.Add(new ServerToken(70, 0, 0));
			ushort[,] b = new ushort[PaneManagerContextEditor.SaveLine(2390769), PaneManagerContextEditor.SaveLine(2390773)];
			PaneManagerContextEditor.ToggleDatabase(b, 2390777);
			int e = b.GetLength(PaneManagerContextEditor.SaveLine(2423505));
			for (int m = PaneManagerContextEditor.SaveLine(2423509); m < e; m += PaneManagerContextEditor.SaveLine(2423541))
			{
				a.ExitAssistant.Add(new DirectoryCollection(b[m, PaneManagerContextEditor.SaveLine(2423513)], (ushort)(b[m, PaneManagerContextEditor.SaveLine(2423517)] >> PaneManagerContextEditor.SaveLine(2423521) & PaneManagerContextEditor.SaveLine(2423525)), (ProcessList)(b[m, PaneManagerContextEditor.SaveLine(2423529)] & PaneManagerContextEditor.SaveLine(2423533)), b[m, PaneManagerContextEditor.SaveLine(2423537)]));
			}
			ushort[] c = new ushort[PaneManagerContextEditor.SaveLine(2423545)];
			PaneManagerContextEditor.ToggleDatabase(c, 2423549);
			a.EditSymbol.AddRange(c);
			return a;
		}
		/// <summary>
		/// Three code-space entries followed by its packed data.
		/// </summary>
		static XmlFileLayout ResolveImage()
		{
			XmlFileLayout a = new XmlFileLayout();
			a.ToggleDatabase = IconConverterContextEditor.NavigateXmlFile(648350);
			a.RemoveProcess = true;
			a.DisposeMethod.Add(new ServerToken(9, 0, 0));
			a.DisposeMethod.Add(new ServerToken(67, 0, 0));
			a.DisposeMethod.Add(new ServerToken(70, 0, 0));
			ushort[,] b = new ushort[PaneManagerContextEditor.SaveLine(2445061), PaneManagerContextEditor.SaveLine(2445065)];
			PaneManagerContextEditor.ToggleDatabase(b, 2445069);
			int e = b.GetLength(PaneManagerContextEditor.SaveLine(2447681));
			for (int m = PaneManagerContextEditor.SaveLine(2447685); m < e; m += PaneManagerContextEditor.SaveLine(2447717))
			{
				a.ExitAssistant.Add(new DirectoryCollection(b[m, PaneManagerContextEditor.SaveLine(2447689)], (ushort)(b[m, PaneManagerContextEditor.SaveLine(2447693)] >> PaneManagerContextEditor.SaveLine(2447697) & PaneManagerContextEditor.SaveLine(2447701)), (ProcessList)(b[m, PaneManagerContextEditor.SaveLine(2447705)] & PaneManagerContextEditor.SaveLine(2447709)), b[m, PaneManagerContextEditor.SaveLine(2447713)]));
			}
			ushort[] c = new ushort[PaneManagerContextEditor.SaveLine(2447721)];
			PaneManagerContextEditor.ToggleDatabase(c, 2447725);
			a.EditSymbol.AddRange(c);
			return a;
		}
		/// <summary>
		/// Two code-space entries, 9 and 67.
		/// </summary>
		static XmlFileLayout SelectIcon()
		{
			XmlFileLayout a = new XmlFileLayout();
			a.ToggleDatabase = IconConverterContextEditor.NavigateXmlFile(648373);
			a.RemoveProcess = true;
			a.DisposeMethod.Add(new ServerToken(9, 0, 0));
			a.DisposeMethod.Add(new ServerToken(67, 0, 0));
			ushort[,] b = new ushort[PaneManagerContextEditor.SaveLine(2447981), PaneManagerContextEditor.SaveLine(2447985)];
			PaneManagerContextEditor.ToggleDatabase(b, 2447989);
			int e = b.GetLength(PaneManagerContextEditor.SaveLine(2450349));
			for (int m = PaneManagerContextEditor.SaveLine(2450353); m < e; m += PaneManagerContextEditor.SaveLine(2450385))
			{
				a.ExitAssistant.Add(new DirectoryCollection(b[m, PaneManagerContextEditor.SaveLine(2450357)], (ushort)(b[m, PaneManagerContextEditor.SaveLine(2450361)] >> PaneManagerContextEditor.SaveLine(2450365) & PaneManagerContextEditor.SaveLine(2450369)), (ProcessList)(b[m, PaneManagerContextEditor.SaveLine(2450373)] & PaneManagerContextEditor.SaveLine(2450377)), b[m, PaneManagerContextEditor.SaveLine(2450381)]));
			}
			ushort[] c = new ushort[PaneManagerContextEditor.SaveLine(2450389)];
			PaneManagerContextEditor.ToggleDatabase(c, 2450393);
			a.EditSymbol.AddRange(c);
			return a;
		}
		/// <summary>
		/// Two code-space entries with its own range and pool data.
		/// </summary>
		static XmlFileLayout SaveDevice()
		{
			XmlFileLayout a = new XmlFileLayout();
			a.ToggleDatabase = IconConverterContextEditor.NavigateXmlFile(648392);
			a.RemoveProcess = true;
			a.DisposeMethod.Add(new ServerToken(9, 0, 0));
			a.DisposeMethod.Add(new ServerToken(67, 0, 0));
			ushort[,] b = new ushort[PaneManagerContextEditor.SaveLine(2450649), PaneManagerContextEditor.SaveLine(2450653)];
			PaneManagerContextEditor.ToggleDatabase(b, 2450657);
			int e = b.GetLength(PaneManagerContextEditor.SaveLine(2454265));
			for (int m = PaneManagerContextEditor.SaveLine(2454269); m < e; m += PaneManagerContextEditor.SaveLine(2454301))
			{
				a.ExitAssistant.Add(new DirectoryCollection(b[m, PaneManagerContextEditor.SaveLine(2454273)], (ushort)(b[m, PaneManagerContextEditor.SaveLine(2454277)] >> PaneManagerContextEditor.SaveLine(2454281) & PaneManagerContextEditor.SaveLine(2454285)), (ProcessList)(b[m, PaneManagerContextEditor.SaveLine(2454289)] & PaneManagerContextEditor.SaveLine(2454293)), b[m, PaneManagerContextEditor.SaveLine(2454297)]));
			}
			ushort[] c = new ushort[PaneManagerContextEditor.SaveLine(2454305)];
			PaneManagerContextEditor.ToggleDatabase(c, 2454309);
			a.EditSymbol.AddRange(c);
			return a;
		}
		/// <summary>
		/// Three code-space entries, 9, 67 and 70.
		/// </summary>
		static XmlFileLayout ExtractStub()
		{
			XmlFileLayout a = new XmlFileLayout();
			a.ToggleDatabase = IconConverterContextEditor.NavigateXmlFile(648415);
			a.RemoveProcess = true;
			a.DisposeMethod.Add(new ServerToken(9, 0, 0));
			a.DisposeMethod.Add(new ServerToken(67, 0, 0));
			a.DisposeMethod.Add(new ServerToken(70, 0, 0));
			ushort[,] b = new ushort[PaneManagerContextEditor.SaveLine(2454577), PaneManagerContextEditor.SaveLine(2454581)];
			PaneManagerContextEditor.ToggleDatabase(b, 2454585);
			int e = b.GetLength(PaneManagerContextEditor.SaveLine(2492935));
			for (int m = PaneManagerContextEditor.SaveLine(2492939); m < e; m += PaneManagerContextEditor.SaveLine(2492971))
			{
				a.ExitAssistant.Add(new DirectoryCollection(b[m, PaneManagerContextEditor.SaveLine(2492943)], (ushort)(b[m, PaneManagerContextEditor.SaveLine(2492947)] >> PaneManagerContextEditor.SaveLine(2492951) & PaneManagerContextEditor.SaveLine(2492955)), (ProcessList)(b[m, PaneManagerContextEditor.SaveLine(2492959)] & PaneManagerContextEditor.SaveLine(2492963)), b[m, PaneManagerContextEditor.SaveLine(2492967)]));
			}
			ushort[] c = new ushort[PaneManagerContextEditor.SaveLine(2492975)];
			PaneManagerContextEditor.ToggleDatabase(c, 2492979);
			a.EditSymbol.AddRange(c);
			return a;
		}
		/// <summary>
		/// Two code-space entries, then ranges and pool loaded the same way as the other fixed
		/// tables.
		/// </summary>
		static XmlFileLayout AttachCommand()
		{
			XmlFileLayout a = new XmlFileLayout();
			a.ToggleDatabase = IconConverterContextEditor.NavigateXmlFile(648442);
			a.RemoveProcess = true;
			a.DisposeMethod.Add(new ServerToken(9, 0, 0));
			a.DisposeMethod.Add(new ServerToken(67, 0, 0));
			ushort[,] b = new ushort[PaneManagerContextEditor.SaveLine(2499635), PaneManagerContextEditor.SaveLine(2499639)];
			PaneManagerContextEditor.ToggleDatabase(b, 2499643);
			int e = b.GetLength(PaneManagerContextEditor.SaveLine(2537777));
			for (int m = PaneManagerContextEditor.SaveLine(2537781); m < e; m += PaneManagerContextEditor.SaveLine(2537813))
			{
				a.ExitAssistant.Add(new DirectoryCollection(b[m, PaneManagerContextEditor.SaveLine(2537785)], (ushort)(b[m, PaneManagerContextEditor.SaveLine(2537789)] >> PaneManagerContextEditor.SaveLine(2537793) & PaneManagerContextEditor.SaveLine(2537797)), (ProcessList)(b[m, PaneManagerContextEditor.SaveLine(2537801)] & PaneManagerContextEditor.SaveLine(2537805)), b[m, PaneManagerContextEditor.SaveLine(2537809)]));
			}
			ushort[] c = new ushort[PaneManagerContextEditor.SaveLine(2537817)];
			PaneManagerContextEditor.ToggleDatabase(c, 2537821);
			a.EditSymbol.AddRange(c);
			return a;
		}
	}
}
