/*
 * Builds and queries lookup tables that turn byte codes taken from input into integer results.
 * Each AssistantManager holds three things. The OptionsSite list lets InsertBookmark decide how
 * many bytes make up one code. The NodeCollection range list is binary-searched by BuildFile and
 * GenerateForm to map a code to a result. The ushort pool holds values that range entries can
 * point into. Tables come from three sources: EnablePage parsing a token stream, QuoteReference,
 * or the named builders that ClearDomain dispatches to, which load packed rows through
 * PaneScopeAspectDesigner.SplitBookmark. Ranges added one at a time need DeployProject to sort and
 * merge them before any lookup. A lookup that finds no range falls through to the manager stored
 * in Join.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace MivaFen.Inspector
{
	/// <summary>
	/// One mapping table. The builders and parsers below fill its lists, and the lookup methods
	/// only read them. Once a table is built, nothing in this class changes it, apart from
	/// DeployProject and CleanEditor growing or compacting it.
	/// </summary>
	internal class AssistantManager
	{
		/// <summary>
		/// The table's name, exposed as SplitBookmark. The builders set it from BuildDomain
		/// strings, and QuoteReference sets it from one BuildDomain string followed by a second one
		/// chosen by its flag.
		/// </summary>
		private string firstContainer;

		/// <summary>
		/// Fallback table, exposed as Join. BuildFile and GenerateForm forward a code here when no
		/// range in this table contains it. A null here ends the chain.
		/// </summary>
		private AssistantManager activeAddress;

		/// <summary>
		/// Flag exposed as ToggleResource. Every builder sets it. QuoteReference copies its own
		/// bool argument into it.
		/// </summary>
		private bool userDataDisposed;

		/// <summary>
		/// Code-length rules read by InsertBookmark. Each OptionsSite pairs a byte count
		/// (OrderPackage) with an inclusive value window (Publish to ReduceAspect).
		/// </summary>
		private List<OptionsSite> currentNode = new List<OptionsSite>();

		/// <summary>
		/// Code ranges searched by BuildFile and GenerateForm. After DeployProject, or when loaded
		/// from an ordered table, the entries are sorted by their first code, which the binary
		/// searches depend on.
		/// </summary>
		private List<NodeCollection> addressSet = new List<NodeCollection>();

		/// <summary>
		/// Shared value pool. Range entries of some kinds store an index into this list rather than
		/// a result. The list-producing kind in GenerateForm stores a count followed by that many
		/// values.
		/// </summary>
		private List<ushort> queryHeader = new List<ushort>();

		internal string SplitBookmark
		{
			get
			{
				return firstContainer;
			}
			set
			{
				firstContainer = value;
			}
		}

		internal AssistantManager Join
		{
			get
			{
				return activeAddress;
			}
			set
			{
				activeAddress = value;
			}
		}

		internal bool ToggleResource
		{
			get
			{
				return userDataDisposed;
			}
			set
			{
				userDataDisposed = value;
			}
		}

		/// <summary>
		/// Exposes the live list, not a copy, so builders add OptionsSite entries to it directly.
		/// </summary>
		internal List<OptionsSite> ReplaceConnection => currentNode;

		/// <summary>
		/// Exposes the live range list. Entries added through it bypass UncheckEmulator's
		/// splitting, so callers must add them already in search order.
		/// </summary>
		internal List<NodeCollection> DetachControl => addressSet;

		/// <summary>
		/// Exposes the live pool. The builders append whole arrays to it with AddRange.
		/// </summary>
		internal List<ushort> FormatPackage => queryHeader;

		/// <summary>
		/// Appends one value to the pool unless the pool size fails a bound check. DeployProject
		/// branches on the returned flag to choose between extending the entry it is building and
		/// keeping the next entry separate.
		/// </summary>
		private bool CleanEditor(ushort firstContainer)
		{
			// Both the bound and the value that triggers the early return come from HideSolution.
			// When this branch is taken, the pool is left untouched.
			if ((queryHeader.Count < PaneScopeAspectDesigner.HideSolution(1885938) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1885942))
			{
				return PaneScopeAspectDesigner.HideSolution(1885946) != 0;
			}
			// The value appended here is what a pool-indexed range later reads back in BuildFile
			// through queryHeader[offset].
			queryHeader.Add(firstContainer);
			return PaneScopeAspectDesigner.HideSolution(1885950) != 0;
		}

		/// <summary>
		/// Records the code range firstContainer..activeAddress with kind userDataDisposed and
		/// starting value currentNode. A range wider than a bound is split recursively so that
		/// every stored entry stays within that bound.
		/// </summary>
		internal void UncheckEmulator(ushort firstContainer, ushort activeAddress, PathDesigner userDataDisposed, ushort currentNode)
		{
			// An inverted range counts as empty and adds nothing. For example, start 9 and end 4
			// returns at once. Start equal to end still produces a one-code entry.
			if (firstContainer > activeAddress)
			{
				return;
			}
			// The split test measures the span as end minus start, so the bound limits
			// ReduceAspect, the stored distance, for every entry this method creates.
			if (activeAddress - firstContainer > PaneScopeAspectDesigner.HideSolution(1885954))
			{
				// The left half starts at the same value. The right half begins at an offset from
				// start and has its value advanced by a separate HideSolution amount. Each half
				// then passes through the same test again, so a very wide range splits into
				// several pieces.
				UncheckEmulator(firstContainer, (ushort)(firstContainer + PaneScopeAspectDesigner.HideSolution(1885958)), userDataDisposed, currentNode);
				UncheckEmulator((ushort)(firstContainer + PaneScopeAspectDesigner.HideSolution(1885962)), activeAddress, userDataDisposed, (ushort)(currentNode + PaneScopeAspectDesigner.HideSolution(1885966)));
			}
			else
			{
				// A span within the bound becomes one entry. Publish holds the first code,
				// ReduceAspect the distance to the last code, Join the kind, and ToggleResource
				// the value or pool index.
				NodeCollection obj = new NodeCollection();
				obj.Publish = firstContainer;
				obj.ReduceAspect = (ushort)(activeAddress - firstContainer);
				obj.Join = userDataDisposed;
				obj.ToggleResource = currentNode;
				addressSet.Add(obj);
			}
		}

		/// <summary>
		/// Adds one range whose kind depends only on whether it covers one code or several, then
		/// hands it to UncheckEmulator for splitting.
		/// </summary>
		internal void IncreaseDatabase(ushort firstContainer, ushort activeAddress, ushort userDataDisposed)
		{
			// A zero difference selects the second HideSolution value. For example, start 0x41 and
			// end 0x41 give a difference of 0, so the single-code kind is chosen; 0x41 to 0x5A
			// selects the first.
			PathDesigner kind = (PathDesigner)((activeAddress - firstContainer != 0) ? PaneScopeAspectDesigner.HideSolution(1885970) : PaneScopeAspectDesigner.HideSolution(1885974));
			UncheckEmulator(firstContainer, activeAddress, kind, userDataDisposed);
		}

		/// <summary>
		/// Sorts the range list and compacts it in place. It merges neighbours that touch and whose
		/// results continue, and it moves scattered values into the pool so that a merged entry can
		/// index them. The list is trimmed at the end. Call it after all ranges are added and
		/// before any lookup.
		/// </summary>
		internal void DeployProject()
		{
			// Lists whose size hits this check are returned unchanged, without even being sorted.
			if ((addressSet.Count > PaneScopeAspectDesigner.HideSolution(1885978) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1885982))
			{
				return;
			}
			// Merging compares each entry only with the last kept one, so neighbours must already
			// be ordered by the comparer NodeCollection.ReplaceConnection.
			addressSet.Sort(NodeCollection.ReplaceConnection);
			// num is the write index of the last kept entry, and num2 is the read index. num never
			// passes num2, so a slot is overwritten only after it has been read.
			int num = PaneScopeAspectDesigner.HideSolution(1885986);
			int num2 = PaneScopeAspectDesigner.HideSolution(1885990);
			NodeCollection val = addressSet[num2];
			while (num2 < addressSet.Count)
			{
				val = addressSet[num2];
				// Entries of this kind are never merged. They are copied into the next output slot
				// as they are.
				if ((int)val.Join == PaneScopeAspectDesigner.HideSolution(1885994))
				{
					addressSet[num += PaneScopeAspectDesigner.HideSolution(1885998)] = addressSet[num2];
				}
				else if (addressSet[num].SplitBookmark + PaneScopeAspectDesigner.HideSolution(1886002) == addressSet[num2].Publish)
				{
					// Checks whether the results continue across the gap. With the kept entry
					// spanning p..e and having value v, the next entry joins only if its value
					// equals e − p + v plus a HideSolution step. For example, p=10, e=12, v=100
					// needs the next value to be 102 plus that step.
					if (addressSet[num].SplitBookmark - addressSet[num].Publish + addressSet[num].ToggleResource + PaneScopeAspectDesigner.HideSolution(1886006) == addressSet[num2].ToggleResource)
					{
						bool merge;
						// Kind 0 or the HideSolution-selected kind may merge directly, but only
						// while the combined span passes a width check. Every other kind has its
						// merge flag fixed by HideSolution.
						if ((int)addressSet[num].Join == 0 || (int)addressSet[num].Join == PaneScopeAspectDesigner.HideSolution(1886010))
						{
							// The combined span is measured from the kept entry's first code to
							// the next entry's last code, which is the distance the merged entry
							// would store.
							merge = (addressSet[num2].SplitBookmark - addressSet[num].Publish > PaneScopeAspectDesigner.HideSolution(1886014) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1886018);
						}
						else
						{
							merge = PaneScopeAspectDesigner.HideSolution(1886022) != 0;
						}
						// On a merge, the kept entry changes kind and widens to reach the next
						// entry's end. The next entry is not copied, so it disappears when the
						// list is trimmed.
						if (merge)
						{
							addressSet[num].Join = (PathDesigner)PaneScopeAspectDesigner.HideSolution(1886026);
							addressSet[num].ReduceAspect = (ushort)(addressSet[num2].SplitBookmark - addressSet[num].Publish);
						}
						else if (!((int)addressSet[num].Join == PaneScopeAspectDesigner.HideSolution(1886030) && (int)addressSet[num2].Join == 0) ? PaneScopeAspectDesigner.HideSolution(1886042) != 0 : (addressSet[num2].SplitBookmark - addressSet[num].Publish > PaneScopeAspectDesigner.HideSolution(1886034) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1886038))
						{
							// The next entry's value goes into the pool. If CleanEditor reports
							// success, the kept entry widens to cover it; otherwise the next entry
							// is kept as its own slot.
							if (CleanEditor(addressSet[num2].ToggleResource))
							{
								addressSet[num].ReduceAspect = (ushort)(addressSet[num2].SplitBookmark - addressSet[num].Publish);
							}
							else
							{
								addressSet[num += PaneScopeAspectDesigner.HideSolution(1886046)] = addressSet[num2];
							}
						}
						else if ((int)addressSet[num].Join != PaneScopeAspectDesigner.HideSolution(1886050) ? PaneScopeAspectDesigner.HideSolution(1886058) != 0 : (int)addressSet[num2].Join == PaneScopeAspectDesigner.HideSolution(1886054))
						{
							// No merge applies for this combination of kinds, so the next entry
							// takes the following output slot.
							addressSet[num += PaneScopeAspectDesigner.HideSolution(1886062)] = addressSet[num2];
						}
						else
						{
							addressSet[num += PaneScopeAspectDesigner.HideSolution(1886066)] = addressSet[num2];
						}
					}
					else if ((int)addressSet[num].Join != 0 ? PaneScopeAspectDesigner.HideSolution(1886074) != 0 : (int)addressSet[num2].Join == PaneScopeAspectDesigner.HideSolution(1886070))
					{
						// The values do not continue, so both are pushed into the pool. The
						// compound `|=` evaluates the second CleanEditor call even when the first
						// succeeded, so both values are offered to the pool every time.
						bool value = CleanEditor(addressSet[num].ToggleResource);
						value |= CleanEditor(addressSet[num2].ToggleResource);
						if ((value ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1886078))
						{
							// The kept entry becomes pool-indexed, covers both ranges, and points
							// at a pool position found by counting back a HideSolution amount from
							// the pool's current end, where the two values were just appended.
							addressSet[num].Join = (PathDesigner)PaneScopeAspectDesigner.HideSolution(1886082);
							addressSet[num].ReduceAspect = (ushort)(addressSet[num2].SplitBookmark - addressSet[num].Publish);
							addressSet[num].ToggleResource = (ushort)(queryHeader.Count - PaneScopeAspectDesigner.HideSolution(1886086));
						}
						else
						{
							addressSet[num += PaneScopeAspectDesigner.HideSolution(1886090)] = addressSet[num2];
						}
					}
					else
					{
						bool extend;
						// Extending into the pool is allowed only for this pair of kinds while the
						// combined width passes the same check used above. Other pairs get a
						// HideSolution default.
						if ((int)addressSet[num].Join == PaneScopeAspectDesigner.HideSolution(1886094) && (int)addressSet[num2].Join == 0)
						{
							extend = (addressSet[num2].SplitBookmark - addressSet[num].Publish > PaneScopeAspectDesigner.HideSolution(1886098) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1886102);
						}
						else
						{
							extend = PaneScopeAspectDesigner.HideSolution(1886106) != 0;
						}
						if (extend)
						{
							// Appends the next entry's value to the pool and widens the kept entry
							// when CleanEditor's flag matches; otherwise the next entry stays
							// separate.
							if ((CleanEditor(addressSet[num2].ToggleResource) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1886110))
							{
								addressSet[num].ReduceAspect = (ushort)(addressSet[num2].SplitBookmark - addressSet[num].Publish);
							}
							else
							{
								addressSet[num += PaneScopeAspectDesigner.HideSolution(1886114)] = addressSet[num2];
							}
						}
						else
						{
							addressSet[num += PaneScopeAspectDesigner.HideSolution(1886118)] = addressSet[num2];
						}
					}
				}
				else
				{
					// The next entry does not start right after the kept one ends, so no merge is
					// possible and it is kept as its own slot.
					addressSet[num += PaneScopeAspectDesigner.HideSolution(1886122)] = addressSet[num2];
				}
				// The read index moves forward once per iteration whichever branch ran, so the
				// loop visits every entry exactly once.
				num2 += PaneScopeAspectDesigner.HideSolution(1886126);
			}
			// Everything after the last kept slot is dropped, leaving num + 1 entries. For
			// example, 6 entries compacted to num = 2 give RemoveRange(3, 3).
			addressSet.RemoveRange(num + 1, addressSet.Count - num - 1);
		}

		/// <summary>
		/// Reads one code starting at activeAddress in the byte buffer. It widens the code a byte
		/// at a time until some OptionsSite for that byte count accepts its value, and returns the
		/// code with the number of bytes consumed in userDataDisposed.
		/// </summary>
		internal int InsertBookmark(byte[] firstContainer, int activeAddress, out int userDataDisposed)
		{
			int num = PaneScopeAspectDesigner.HideSolution(1886130);
			// Never reads past the buffer end. When activeAddress equals the buffer length, the
			// loop is skipped and the no-match values are returned.
			int num2 = Math.Min(firstContainer.Length - activeAddress, PaneScopeAspectDesigner.HideSolution(1886134));
			for (int i = PaneScopeAspectDesigner.HideSolution(1886138); i < num2; i += PaneScopeAspectDesigner.HideSolution(1886170))
			{
				// Each step shifts the code left and ORs in the next byte, so earlier bytes end up
				// in the higher bits.
				num = num << PaneScopeAspectDesigner.HideSolution(1886142) | firstContainer[i + activeAddress];
				for (int j = PaneScopeAspectDesigner.HideSolution(1886146); j < currentNode.Count; j += PaneScopeAspectDesigner.HideSolution(1886166))
				{
					// A rule applies only to codes of its own byte count, compared against the
					// number of bytes read so far.
					if (currentNode[j].OrderPackage == i + PaneScopeAspectDesigner.HideSolution(1886150))
					{
						// The code is accepted by this rule only when it lies within the rule's
						// Publish..ReduceAspect window. The exact outcome for each side of that
						// window is given by HideSolution values.
						if (num < currentNode[j].Publish ? PaneScopeAspectDesigner.HideSolution(1886158) != 0 : (num > currentNode[j].ReduceAspect ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1886154))
						{
							// The reported length is derived from the loop index, so the caller
							// can advance its read position by that many bytes.
							userDataDisposed = i + PaneScopeAspectDesigner.HideSolution(1886162);
							return num;
						}
					}
				}
			}
			// No rule accepted any prefix, so both the length and the code fall back to
			// HideSolution values.
			userDataDisposed = PaneScopeAspectDesigner.HideSolution(1886174);
			return PaneScopeAspectDesigner.HideSolution(1886178);
		}

		/// <summary>
		/// Maps one code to a single result by binary search over the sorted ranges. If nothing
		/// matches, it asks the Join table.
		/// </summary>
		internal int BuildFile(int firstContainer)
		{
			int i = PaneScopeAspectDesigner.HideSolution(1886182);
			// The search keeps inclusive bounds i..num. The upper bound starts from the list
			// count, and the loop runs while the bounds have not crossed.
			int num = addressSet.Count - PaneScopeAspectDesigner.HideSolution(1886186);
			while ((i > num ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1886214))
			{
				// The midpoint is found with a shift instead of a division.
				int num2 = (i + num) >> PaneScopeAspectDesigner.HideSolution(1886190);
				// A code below the entry's first code can only be in an earlier entry.
				if (firstContainer < addressSet[num2].Publish)
				{
					num = num2 - PaneScopeAspectDesigner.HideSolution(1886194);
					continue;
				}
				// A code above the entry's SplitBookmark can only be in a later entry, so
				// SplitBookmark acts as the inclusive last code.
				if (firstContainer > addressSet[num2].SplitBookmark)
				{
					i = num2 + PaneScopeAspectDesigner.HideSolution(1886198);
					continue;
				}
				// The offset inside the entry is added to its stored value. For example, code
				// 0x105 in an entry with Publish 0x100 and ToggleResource 40 gives 45.
				int num3 = firstContainer - addressSet[num2].Publish + addressSet[num2].ToggleResource;
				// For this kind, the computed number is a pool index, and the pool value is
				// returned.
				if ((int)addressSet[num2].Join == PaneScopeAspectDesigner.HideSolution(1886202))
				{
					return queryHeader[num3];
				}
				// This kind maps every code in the range to the same HideSolution result, ignoring
				// the offset.
				if ((int)addressSet[num2].Join == PaneScopeAspectDesigner.HideSolution(1886206))
				{
					return PaneScopeAspectDesigner.HideSolution(1886210);
				}
				// For any other kind, the offset-plus-value itself is the result.
				return num3;
			}
			// The chain of Join tables is followed recursively until one of them contains the
			// code.
			if (activeAddress != null)
			{
				return activeAddress.BuildFile(firstContainer);
			}
			// Neither this table nor any fallback contains the code.
			return PaneScopeAspectDesigner.HideSolution(1886218);
		}

		/// <summary>
		/// Like BuildFile, but writes one or more results into the caller's array and returns how
		/// many it wrote. The array must be large enough for the longest pooled list.
		/// </summary>
		internal int GenerateForm(int firstContainer, int[] activeAddress)
		{
			int i = PaneScopeAspectDesigner.HideSolution(1886222);
			int num = addressSet.Count - PaneScopeAspectDesigner.HideSolution(1886226);
			while ((i > num ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1886278))
			{
				int num2 = (i + num) >> PaneScopeAspectDesigner.HideSolution(1886230);
				if (firstContainer < addressSet[num2].Publish)
				{
					num = num2 - PaneScopeAspectDesigner.HideSolution(1886234);
					continue;
				}
				if (firstContainer > addressSet[num2].SplitBookmark)
				{
					i = num2 + PaneScopeAspectDesigner.HideSolution(1886238);
					continue;
				}
				// Same offset rule as BuildFile: distance from the entry's first code plus the
				// entry's stored value.
				int num3 = firstContainer - addressSet[num2].Publish + addressSet[num2].ToggleResource;
				if ((int)addressSet[num2].Join == PaneScopeAspectDesigner.HideSolution(1886242))
				{
					// A single pooled value is written to one fixed slot of the caller's array.
					activeAddress[PaneScopeAspectDesigner.HideSolution(1886246)] = queryHeader[num3];
					return PaneScopeAspectDesigner.HideSolution(1886250);
				}
				if ((int)addressSet[num2].Join == PaneScopeAspectDesigner.HideSolution(1886254))
				{
					// For the list kind, the pool at the entry's ToggleResource holds a count
					// followed by that many values. Because the list is found by ToggleResource
					// alone, every code in this entry yields the same list.
					int num4 = addressSet[num2].ToggleResource;
					// The loop bound is the stored count. An output array shorter than that count
					// makes the write throw IndexOutOfRangeException.
					for (int j = PaneScopeAspectDesigner.HideSolution(1886258); j < queryHeader[num4]; j += PaneScopeAspectDesigner.HideSolution(1886266))
					{
						activeAddress[j] = queryHeader[num4 + j + PaneScopeAspectDesigner.HideSolution(1886262)];
					}
					// Returns the stored count, which is the number of slots filled above.
					return queryHeader[num4];
				}
				// Any other kind writes the computed offset-plus-value as a single result.
				activeAddress[PaneScopeAspectDesigner.HideSolution(1886270)] = num3;
				return PaneScopeAspectDesigner.HideSolution(1886274);
			}
			// The `this.` prefix is needed because the int[] parameter shares the field's name.
			// Without it, the code would refer to the array.
			if (this.activeAddress != null)
			{
				return this.activeAddress.GenerateForm(firstContainer, activeAddress);
			}
			return PaneScopeAspectDesigner.HideSolution(1886282);
		}

		/// <summary>
		/// Builds a small table from a flag and one number. It gets a name built from BuildDomain
		/// strings chosen by the flag, one code-length rule using activeAddress, and a single
		/// range, which is merged before the table is returned.
		/// </summary>
		internal static AssistantManager QuoteReference(bool firstContainer, int activeAddress)
		{
			AssistantManager assistantManager = new AssistantManager();
			// The name is a fixed BuildDomain prefix followed by one of two BuildDomain suffixes,
			// picked by the flag.
			assistantManager.SplitBookmark = ImageOptionsAspectDesigner.BuildDomain(646852) + ((!firstContainer) ? ImageOptionsAspectDesigner.BuildDomain(34805) : ImageOptionsAspectDesigner.BuildDomain(34766));
			assistantManager.ToggleResource = firstContainer;
			// activeAddress is truncated to ushort for the rule's first field. The other two
			// fields come from HideSolution.
			assistantManager.ReplaceConnection.Add(new OptionsSite((ushort)activeAddress, (ushort)PaneScopeAspectDesigner.HideSolution(1886286), (ushort)PaneScopeAspectDesigner.HideSolution(1886290)));
			assistantManager.IncreaseDatabase((ushort)PaneScopeAspectDesigner.HideSolution(1886294), (ushort)PaneScopeAspectDesigner.HideSolution(1886298), (ushort)PaneScopeAspectDesigner.HideSolution(1886302));
			// Even a single range goes through DeployProject, so the table is in the same sorted
			// state as a parsed one.
			assistantManager.DeployProject();
			return assistantManager;
		}

		/// <summary>
		/// Parses a token stream into a new table. Keyword tokens switch the parser between
		/// collecting code-length rules and collecting ranges, and the collected fields become
		/// OptionsSite and NodeCollection entries. The ranges are merged at the end.
		/// </summary>
		internal static AssistantManager EnablePage(ImageCollection firstContainer)
		{
			AssistantManager assistantManager = new AssistantManager();
			assistantManager.ToggleResource = PaneScopeAspectDesigner.HideSolution(1886306) != 0;
			// Receives one token's bytes per read. Tokens longer than this buffer are limited by
			// however ClientContext.DetachControl fills it.
			byte[] array = new byte[PaneScopeAspectDesigner.HideSolution(1886310)];
			bool flag = PaneScopeAspectDesigner.HideSolution(1886314) != 0;
			bool flag2 = PaneScopeAspectDesigner.HideSolution(1886318) != 0;
			bool flag3 = PaneScopeAspectDesigner.HideSolution(1886322) != 0;
			// The `as` cast yields null when SearchMemory is not a DeploymentOptions. That null is
			// passed on to ClientContext without a check here.
			DeploymentOptions deploymentOptions = firstContainer.SearchMemory as DeploymentOptions;
			bool flag4 = PaneScopeAspectDesigner.HideSolution(1886326) != 0;
			int num = PaneScopeAspectDesigner.HideSolution(1886330);
			int val = PaneScopeAspectDesigner.HideSolution(1886334);
			// Holds the fields of the group being collected, with val as the next write position.
			// Keyword tokens reset val to start a new group.
			ushort[] array2 = new ushort[PaneScopeAspectDesigner.HideSolution(1886338)];
			ClientContext clientContext = new ClientContext(deploymentOptions);
			VectorFactory val2 = (VectorFactory)PaneScopeAspectDesigner.HideSolution(1886342);
			// flag4 controls the loop. It is changed only just before the break below, so in
			// practice the loop ends through that break.
			while ((flag4 ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1886498))
			{
				// Returns the token length and reports its type through val2. That type later
				// chooses between raw-byte and decimal decoding.
				num = clientContext.DetachControl(array, out val2);
				// A length below the threshold, or a token of one particular type, ends parsing.
				if (num < PaneScopeAspectDesigner.HideSolution(1886346) ? PaneScopeAspectDesigner.HideSolution(1886354) != 0 : (int)val2 == PaneScopeAspectDesigner.HideSolution(1886350))
				{
					flag4 = (PaneScopeAspectDesigner.HideSolution(1886358) != 0);
					break;
				}
				// Token text is decoded as UTF-8 and trimmed, so surrounding whitespace does not
				// affect the keyword comparisons.
				string text = Encoding.UTF8.GetString(array, PaneScopeAspectDesigner.HideSolution(1886362), num).Trim();
				// Each keyword either enters or leaves one of three modes. Entering a mode also
				// resets the group position so that stale fields are not reused.
				if (text == ImageOptionsAspectDesigner.BuildDomain(646871))
				{
					flag3 = (PaneScopeAspectDesigner.HideSolution(1886366) != 0);
					val = PaneScopeAspectDesigner.HideSolution(1886370);
				}
				else if (text == ImageOptionsAspectDesigner.BuildDomain(646910))
				{
					flag3 = (PaneScopeAspectDesigner.HideSolution(1886374) != 0);
				}
				else if (text == ImageOptionsAspectDesigner.BuildDomain(646945))
				{
					flag = (PaneScopeAspectDesigner.HideSolution(1886378) != 0);
					val = PaneScopeAspectDesigner.HideSolution(1886382);
				}
				else if (text == ImageOptionsAspectDesigner.BuildDomain(646970))
				{
					flag2 = (PaneScopeAspectDesigner.HideSolution(1886386) != 0);
					val = PaneScopeAspectDesigner.HideSolution(1886390);
				}
				else if (text == ImageOptionsAspectDesigner.BuildDomain(646997))
				{
					flag = (PaneScopeAspectDesigner.HideSolution(1886394) != 0);
				}
				else if (text == ImageOptionsAspectDesigner.BuildDomain(647018))
				{
					flag2 = (PaneScopeAspectDesigner.HideSolution(1886398) != 0);
				}
				else if (flag3)
				{
					array2[val] = CopyConfig(array, num);
					val += PaneScopeAspectDesigner.HideSolution(1886402);
					array2[val] = (ushort)num;
					val += PaneScopeAspectDesigner.HideSolution(1886406);
					// Once the group is full, its three chosen slots become one OptionsSite. The
					// position then resets for the next rule.
					if (val == PaneScopeAspectDesigner.HideSolution(1886410))
					{
						assistantManager.ReplaceConnection.Add(new OptionsSite(array2[PaneScopeAspectDesigner.HideSolution(1886414)], array2[PaneScopeAspectDesigner.HideSolution(1886418)], array2[PaneScopeAspectDesigner.HideSolution(1886422)]));
						val = PaneScopeAspectDesigner.HideSolution(1886426);
					}
				}
				else if (flag || flag2)
				{
					// Tokens of the matching type are read as raw bytes through CopyConfig. All
					// others are read as decimal digits through RemoveEmulator.
					if ((int)val2 == PaneScopeAspectDesigner.HideSolution(1886430))
					{
						array2[val] = CopyConfig(array, num);
						val += PaneScopeAspectDesigner.HideSolution(1886434);
					}
					else
					{
						array2[val] = (ushort)RemoveEmulator(array, num);
						val += PaneScopeAspectDesigner.HideSolution(1886438);
					}
					// The token's byte length follows its value in the group, as in rule mode.
					array2[val] = (ushort)num;
					val += PaneScopeAspectDesigner.HideSolution(1886442);
					// At this group size, range mode records a range of fixed kind from the
					// collected slots and restarts. Other modes decide whether to reset here or
					// keep collecting.
					if (val == PaneScopeAspectDesigner.HideSolution(1886446))
					{
						if (flag)
						{
							assistantManager.UncheckEmulator(array2[PaneScopeAspectDesigner.HideSolution(1886450)], array2[PaneScopeAspectDesigner.HideSolution(1886454)], (PathDesigner)PaneScopeAspectDesigner.HideSolution(1886458), array2[PaneScopeAspectDesigner.HideSolution(1886462)]);
							val = PaneScopeAspectDesigner.HideSolution(1886466);
						}
						else if (!flag2)
						{
							val = PaneScopeAspectDesigner.HideSolution(1886470);
						}
					}
					// At the larger group size, a range of the second kind is recorded if that
					// mode is active, and the position resets in any case.
					if (val == PaneScopeAspectDesigner.HideSolution(1886474))
					{
						if (flag2)
						{
							assistantManager.UncheckEmulator(array2[PaneScopeAspectDesigner.HideSolution(1886478)], array2[PaneScopeAspectDesigner.HideSolution(1886482)], (PathDesigner)PaneScopeAspectDesigner.HideSolution(1886486), array2[PaneScopeAspectDesigner.HideSolution(1886490)]);
						}
						val = PaneScopeAspectDesigner.HideSolution(1886494);
					}
				}
			}
			// All parsed ranges are sorted and merged before the table is returned, so lookups
			// work on it immediately.
			assistantManager.DeployProject();
			return assistantManager;
		}

		/// <summary>
		/// Reads one whitespace-style token from the stream into the buffer and returns its length.
		/// It stops at the stream's end marker, at a full buffer, or at a separator byte after the
		/// token has begun.
		/// </summary>
		private static int PrintNetwork(Stream firstContainer, byte[] activeAddress)
		{
			int num = PaneScopeAspectDesigner.HideSolution(1886502);
			int num2 = PaneScopeAspectDesigner.HideSolution(1886506);
			bool flag = PaneScopeAspectDesigner.HideSolution(1886510) != 0;
			while (num < activeAddress.Length)
			{
				// Stream.ReadByte returns a negative value at the end of the stream. The
				// comparison just below checks for a HideSolution value.
				num2 = firstContainer.ReadByte();
				if (num2 == PaneScopeAspectDesigner.HideSolution(1886514))
				{
					break;
				}
				// Separator bytes are tested here. Whether a separator is skipped or ends the
				// token depends on flag, which changes after the first byte is stored.
				if (!(num2 != PaneScopeAspectDesigner.HideSolution(1886518) && num2 != PaneScopeAspectDesigner.HideSolution(1886522) && num2 != PaneScopeAspectDesigner.HideSolution(1886526)) ? PaneScopeAspectDesigner.HideSolution(1886534) != 0 : num2 == PaneScopeAspectDesigner.HideSolution(1886530))
				{
					if (flag)
					{
						break;
					}
					continue;
				}
				// Each stored byte advances the length. The loop guard keeps writes inside the
				// buffer.
				activeAddress[num] = (byte)num2;
				num += PaneScopeAspectDesigner.HideSolution(1886538);
				flag = (PaneScopeAspectDesigner.HideSolution(1886542) != 0);
			}
			return num;
		}

		/// <summary>
		/// Turns a token's raw bytes into one ushort for the two token lengths it handles. Any
		/// other length gives the HideSolution default.
		/// </summary>
		private static ushort CopyConfig(byte[] firstContainer, int activeAddress)
		{
			ushort result = (ushort)PaneScopeAspectDesigner.HideSolution(1886546);
			if (activeAddress == PaneScopeAspectDesigner.HideSolution(1886550))
			{
				result = firstContainer[PaneScopeAspectDesigner.HideSolution(1886554)];
			}
			else if (activeAddress == PaneScopeAspectDesigner.HideSolution(1886558))
			{
				// The two-byte case combines the bytes as multiplier times one byte plus the
				// other, giving a single value whose result is cast to ushort.
				result = (ushort)(PaneScopeAspectDesigner.HideSolution(1886562) * firstContainer[PaneScopeAspectDesigner.HideSolution(1886566)] + firstContainer[PaneScopeAspectDesigner.HideSolution(1886570)]);
			}
			return result;
		}

		/// <summary>
		/// Reads the token as a number in positional notation, starting from the last byte. Each
		/// byte is offset by a base value and weighted by a running multiplier.
		/// </summary>
		private static int RemoveEmulator(byte[] firstContainer, int activeAddress)
		{
			int num = PaneScopeAspectDesigner.HideSolution(1886574);
			int num2 = PaneScopeAspectDesigner.HideSolution(1886578);
			// The index starts near the end of the token and moves backwards. The weight grows by
			// the multiplier at each step, so earlier bytes count more.
			for (int num3 = activeAddress - PaneScopeAspectDesigner.HideSolution(1886582); (num3 < PaneScopeAspectDesigner.HideSolution(1886598) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1886602); num3 -= PaneScopeAspectDesigner.HideSolution(1886594))
			{
				// For bytes d0 d1, base b, starting weight w and multiplier m, the result is (d1 −
				// b)·w + (d0 − b)·w·m.
				num += (firstContainer[num3] - PaneScopeAspectDesigner.HideSolution(1886586)) * num2;
				num2 *= PaneScopeAspectDesigner.HideSolution(1886590);
			}
			return num;
		}

		/// <summary>
		/// Maps a table name to the builder that creates that table. Several names share one
		/// builder, and an unknown name throws NotSupportedException with a message that includes
		/// the name.
		/// </summary>
		internal static AssistantManager ClearDomain(string firstContainer)
		{
			string text2 = firstContainer;
			// The comparisons are ordinal string equality against BuildDomain values, tested in
			// order. The first match wins.
			if (text2 == ImageOptionsAspectDesigner.BuildDomain(45644))
			{
				return Allocate();
			}
			if (text2 == ImageOptionsAspectDesigner.BuildDomain(45677))
			{
				return NavigateDevice();
			}
			// Two names lead to the same table here. The same pairing happens for SortActivator,
			// SearchAction and QuoteView below.
			if (text2 == ImageOptionsAspectDesigner.BuildDomain(45708) || text2 == ImageOptionsAspectDesigner.BuildDomain(45745))
			{
				return SearchConnection();
			}
			if (text2 == ImageOptionsAspectDesigner.BuildDomain(45782))
			{
				return FreeCommand();
			}
			if (text2 == ImageOptionsAspectDesigner.BuildDomain(647041))
			{
				return AllocatePane();
			}
			if (text2 == ImageOptionsAspectDesigner.BuildDomain(647066) || text2 == ImageOptionsAspectDesigner.BuildDomain(647091))
			{
				return SortActivator();
			}
			if (text2 == ImageOptionsAspectDesigner.BuildDomain(647116))
			{
				return ChangeNetwork();
			}
			if (text2 == ImageOptionsAspectDesigner.BuildDomain(91609))
			{
				return DisconnectXmlFile();
			}
			if (text2 == ImageOptionsAspectDesigner.BuildDomain(647143))
			{
				return InsertProject();
			}
			if (text2 == ImageOptionsAspectDesigner.BuildDomain(91638))
			{
				return FindBuilder();
			}
			if (text2 == ImageOptionsAspectDesigner.BuildDomain(647174))
			{
				return PublishServer();
			}
			if (text2 == ImageOptionsAspectDesigner.BuildDomain(647201))
			{
				return GenerateResource();
			}
			if (text2 == ImageOptionsAspectDesigner.BuildDomain(45487) || text2 == ImageOptionsAspectDesigner.BuildDomain(647230))
			{
				return SearchAction();
			}
			if (text2 == ImageOptionsAspectDesigner.BuildDomain(647253) || text2 == ImageOptionsAspectDesigner.BuildDomain(647270))
			{
				return QuoteView();
			}
			if (text2 == ImageOptionsAspectDesigner.BuildDomain(647287))
			{
				return DisposeActivator();
			}
			if (text2 == ImageOptionsAspectDesigner.BuildDomain(647308))
			{
				return SortDisk();
			}
			if (text2 == ImageOptionsAspectDesigner.BuildDomain(91522))
			{
				return NavigateIcon();
			}
			if (text2 == ImageOptionsAspectDesigner.BuildDomain(647329))
			{
				return CheckTeltanex();
			}
			if (text2 == ImageOptionsAspectDesigner.BuildDomain(647358))
			{
				return EditStub();
			}
			if (text2 == ImageOptionsAspectDesigner.BuildDomain(91551))
			{
				return ListConfig();
			}
			if (text2 == ImageOptionsAspectDesigner.BuildDomain(647393))
			{
				return UpdateIcon();
			}
			if (text2 == ImageOptionsAspectDesigner.BuildDomain(647418))
			{
				return JoinFile();
			}
			if (text2 == ImageOptionsAspectDesigner.BuildDomain(647439))
			{
				return SaveActivator();
			}
			if (text2 == ImageOptionsAspectDesigner.BuildDomain(647464))
			{
				return HideTreeNode();
			}
			if (text2 == ImageOptionsAspectDesigner.BuildDomain(91582))
			{
				return DeployRegistry();
			}
			// Reached only when no name matched. Nothing is cached or returned in that case.
			throw new NotSupportedException(ImageOptionsAspectDesigner.BuildDomain(647493) + firstContainer + ImageOptionsAspectDesigner.BuildDomain(647512));
		}

		/// <summary>
		/// Builds a table from packed data and serves as the pattern for every builder below. It
		/// sets the name and flag, adds code-length rules, unpacks a two-dimensional row table into
		/// ranges, and appends a pool array.
		/// </summary>
		private static AssistantManager Allocate()
		{
			AssistantManager assistantManager = new AssistantManager
			{
				SplitBookmark = ImageOptionsAspectDesigner.BuildDomain(647547),
				ToggleResource = (PaneScopeAspectDesigner.HideSolution(1886770) != 0)
			};
			assistantManager.ReplaceConnection.Add(new OptionsSite((ushort)PaneScopeAspectDesigner.HideSolution(1886774), (ushort)PaneScopeAspectDesigner.HideSolution(1886778), (ushort)PaneScopeAspectDesigner.HideSolution(1886782)));
			// Row count and column count come from HideSolution.
			// PaneScopeAspectDesigner.SplitBookmark fills the table from the data identified by
			// the number passed to it.
			ushort[,] array = new ushort[PaneScopeAspectDesigner.HideSolution(1886786), PaneScopeAspectDesigner.HideSolution(1886790)];
			PaneScopeAspectDesigner.SplitBookmark(array, 1886794);
			// The row count is read back from the array, so the loop follows whatever size was
			// allocated above.
			int length = array.GetLength(PaneScopeAspectDesigner.HideSolution(1898904));
			for (int num = PaneScopeAspectDesigner.HideSolution(1898908); num < length; num += PaneScopeAspectDesigner.HideSolution(1898940))
			{
				// Each row gives one range. One column holds the first code. Another column is
				// shifted and masked for the distance. A third is masked for the kind. A fourth
				// supplies the value or pool index.
				assistantManager.DetachControl.Add(new NodeCollection(array[num, PaneScopeAspectDesigner.HideSolution(1898912)], (ushort)(array[num, PaneScopeAspectDesigner.HideSolution(1898916)] >> PaneScopeAspectDesigner.HideSolution(1898920) & PaneScopeAspectDesigner.HideSolution(1898924)), (PathDesigner)(array[num, PaneScopeAspectDesigner.HideSolution(1898928)] & PaneScopeAspectDesigner.HideSolution(1898932)), array[num, PaneScopeAspectDesigner.HideSolution(1898936)]));
			}
			ushort[] array3 = new ushort[PaneScopeAspectDesigner.HideSolution(1898944)];
			PaneScopeAspectDesigner.SplitBookmark(array3, 1898948);
			// The pool is appended after the ranges. Pool-indexed entries from the rows refer to
			// positions in this array.
			assistantManager.FormatPackage.AddRange(array3);
			return assistantManager;
		}

		/// <summary>
		/// Same pattern as Allocate with its own name, one code-length rule, its own row table and
		/// its own pool data.
		/// </summary>
		private static AssistantManager NavigateDevice()
		{
			AssistantManager assistantManager = new AssistantManager
			{
				SplitBookmark = ImageOptionsAspectDesigner.BuildDomain(647578),
				ToggleResource = (PaneScopeAspectDesigner.HideSolution(1928724) != 0)
			};
			assistantManager.ReplaceConnection.Add(new OptionsSite((ushort)PaneScopeAspectDesigner.HideSolution(1928728), (ushort)PaneScopeAspectDesigner.HideSolution(1928732), (ushort)PaneScopeAspectDesigner.HideSolution(1928736)));
			ushort[,] array = new ushort[PaneScopeAspectDesigner.HideSolution(1928740), PaneScopeAspectDesigner.HideSolution(1928744)];
			PaneScopeAspectDesigner.SplitBookmark(array, 1928748);
			int length = array.GetLength(PaneScopeAspectDesigner.HideSolution(1955068));
			for (int num = PaneScopeAspectDesigner.HideSolution(1955072); num < length; num += PaneScopeAspectDesigner.HideSolution(1955104))
			{
				assistantManager.DetachControl.Add(new NodeCollection(array[num, PaneScopeAspectDesigner.HideSolution(1955076)], (ushort)(array[num, PaneScopeAspectDesigner.HideSolution(1955080)] >> PaneScopeAspectDesigner.HideSolution(1955084) & PaneScopeAspectDesigner.HideSolution(1955088)), (PathDesigner)(array[num, PaneScopeAspectDesigner.HideSolution(1955092)] & PaneScopeAspectDesigner.HideSolution(1955096)), array[num, PaneScopeAspectDesigner.HideSolution(1955100)]));
			}
			ushort[] array3 = new ushort[PaneScopeAspectDesigner.HideSolution(1955108)];
			PaneScopeAspectDesigner.SplitBookmark(array3, 1955112);
			assistantManager.FormatPackage.AddRange(array3);
			return assistantManager;
		}

		/// <summary>
		/// Reached from two names in ClearDomain. It builds one code-length rule, its own packed
		/// rows and pool.
		/// </summary>
		private static AssistantManager SearchConnection()
		{
			AssistantManager assistantManager = new AssistantManager
			{
				SplitBookmark = ImageOptionsAspectDesigner.BuildDomain(647607),
				ToggleResource = (PaneScopeAspectDesigner.HideSolution(1975050) != 0)
			};
			assistantManager.ReplaceConnection.Add(new OptionsSite((ushort)PaneScopeAspectDesigner.HideSolution(1975054), (ushort)PaneScopeAspectDesigner.HideSolution(1975058), (ushort)PaneScopeAspectDesigner.HideSolution(1975062)));
			ushort[,] array = new ushort[PaneScopeAspectDesigner.HideSolution(1975066), PaneScopeAspectDesigner.HideSolution(1975070)];
			PaneScopeAspectDesigner.SplitBookmark(array, 1975074);
			int length = array.GetLength(PaneScopeAspectDesigner.HideSolution(1997482));
			for (int num = PaneScopeAspectDesigner.HideSolution(1997486); num < length; num += PaneScopeAspectDesigner.HideSolution(1997518))
			{
				assistantManager.DetachControl.Add(new NodeCollection(array[num, PaneScopeAspectDesigner.HideSolution(1997490)], (ushort)(array[num, PaneScopeAspectDesigner.HideSolution(1997494)] >> PaneScopeAspectDesigner.HideSolution(1997498) & PaneScopeAspectDesigner.HideSolution(1997502)), (PathDesigner)(array[num, PaneScopeAspectDesigner.HideSolution(1997506)] & PaneScopeAspectDesigner.HideSolution(1997510)), array[num, PaneScopeAspectDesigner.HideSolution(1997514)]));
			}
			ushort[] array3 = new ushort[PaneScopeAspectDesigner.HideSolution(1997522)];
			PaneScopeAspectDesigner.SplitBookmark(array3, 1997526);
			assistantManager.FormatPackage.AddRange(array3);
			return assistantManager;
		}

		/// <summary>
		/// Same pattern with a single code-length rule and its own row and pool data.
		/// </summary>
		private static AssistantManager FreeCommand()
		{
			AssistantManager assistantManager = new AssistantManager
			{
				SplitBookmark = ImageOptionsAspectDesigner.BuildDomain(647642),
				ToggleResource = (PaneScopeAspectDesigner.HideSolution(2037390) != 0)
			};
			assistantManager.ReplaceConnection.Add(new OptionsSite((ushort)PaneScopeAspectDesigner.HideSolution(2037394), (ushort)PaneScopeAspectDesigner.HideSolution(2037398), (ushort)PaneScopeAspectDesigner.HideSolution(2037402)));
			ushort[,] array = new ushort[PaneScopeAspectDesigner.HideSolution(2037406), PaneScopeAspectDesigner.HideSolution(2037410)];
			PaneScopeAspectDesigner.SplitBookmark(array, 2037414);
			int length = array.GetLength(PaneScopeAspectDesigner.HideSolution(2056924));
			for (int num = PaneScopeAspectDesigner.HideSolution(2056928); num < length; num += PaneScopeAspectDesigner.HideSolution(2056960))
			{
				assistantManager.DetachControl.Add(new NodeCollection(array[num, PaneScopeAspectDesigner.HideSolution(2056932)], (ushort)(array[num, PaneScopeAspectDesigner.HideSolution(2056936)] >> PaneScopeAspectDesigner.HideSolution(2056940) & PaneScopeAspectDesigner.HideSolution(2056944)), (PathDesigner)(array[num, PaneScopeAspectDesigner.HideSolution(2056948)] & PaneScopeAspectDesigner.HideSolution(2056952)), array[num, PaneScopeAspectDesigner.HideSolution(2056956)]));
			}
			ushort[] array3 = new ushort[PaneScopeAspectDesigner.HideSolution(2056964)];
			PaneScopeAspectDesigner.SplitBookmark(array3, 2056968);
			assistantManager.FormatPackage.AddRange(array3);
			return assistantManager;
		}

		/// <summary>
		/// Adds five code-length rules before loading rows, so InsertBookmark can accept codes in
		/// five separate byte windows for this table.
		/// </summary>
		private static AssistantManager AllocatePane()
		{
			AssistantManager assistantManager = new AssistantManager
			{
				SplitBookmark = ImageOptionsAspectDesigner.BuildDomain(647677),
				ToggleResource = (PaneScopeAspectDesigner.HideSolution(2072904) != 0)
			};
			assistantManager.ReplaceConnection.Add(new OptionsSite((ushort)PaneScopeAspectDesigner.HideSolution(2072908), (ushort)PaneScopeAspectDesigner.HideSolution(2072912), (ushort)PaneScopeAspectDesigner.HideSolution(2072916)));
			assistantManager.ReplaceConnection.Add(new OptionsSite((ushort)PaneScopeAspectDesigner.HideSolution(2072920), (ushort)PaneScopeAspectDesigner.HideSolution(2072924), (ushort)PaneScopeAspectDesigner.HideSolution(2072928)));
			assistantManager.ReplaceConnection.Add(new OptionsSite((ushort)PaneScopeAspectDesigner.HideSolution(2072932), (ushort)PaneScopeAspectDesigner.HideSolution(2072936), (ushort)PaneScopeAspectDesigner.HideSolution(2072940)));
			assistantManager.ReplaceConnection.Add(new OptionsSite((ushort)PaneScopeAspectDesigner.HideSolution(2072944), (ushort)PaneScopeAspectDesigner.HideSolution(2072948), (ushort)PaneScopeAspectDesigner.HideSolution(2072952)));
			assistantManager.ReplaceConnection.Add(new OptionsSite((ushort)PaneScopeAspectDesigner.HideSolution(2072956), (ushort)PaneScopeAspectDesigner.HideSolution(2072960), (ushort)PaneScopeAspectDesigner.HideSolution(2072964)));
			ushort[,] array = new ushort[PaneScopeAspectDesigner.HideSolution(2072968), PaneScopeAspectDesigner.HideSolution(2072972)];
			PaneScopeAspectDesigner.SplitBookmark(array, 2072976);
			int length = array.GetLength(PaneScopeAspectDesigner.HideSolution(2073938));
			for (int num = PaneScopeAspectDesigner.HideSolution(2073942); num < length; num += PaneScopeAspectDesigner.HideSolution(2073974))
			{
				assistantManager.DetachControl.Add(new NodeCollection(array[num, PaneScopeAspectDesigner.HideSolution(2073946)], (ushort)(array[num, PaneScopeAspectDesigner.HideSolution(2073950)] >> PaneScopeAspectDesigner.HideSolution(2073954) & PaneScopeAspectDesigner.HideSolution(2073958)), (PathDesigner)(array[num, PaneScopeAspectDesigner.HideSolution(2073962)] & PaneScopeAspectDesigner.HideSolution(2073966)), array[num, PaneScopeAspectDesigner.HideSolution(2073970)]));
			}
			ushort[] array3 = new ushort[PaneScopeAspectDesigner.HideSolution(2073978)];
			PaneScopeAspectDesigner.SplitBookmark(array3, 2073982);
			assistantManager.FormatPackage.AddRange(array3);
			return assistantManager;
		}

		/// <summary>
		/// Reached from two names. It adds four code-length rules and then loads its own rows and
		/// pool.
		/// </summary>
		private static AssistantManager SortActivator()
		{
			AssistantManager assistantManager = new AssistantManager
			{
				SplitBookmark = ImageOptionsAspectDesigner.BuildDomain(647700),
				ToggleResource = (PaneScopeAspectDesigner.HideSolution(2074126) != 0)
			};
			assistantManager.ReplaceConnection.Add(new OptionsSite((ushort)PaneScopeAspectDesigner.HideSolution(2074130), (ushort)PaneScopeAspectDesigner.HideSolution(2074134), (ushort)PaneScopeAspectDesigner.HideSolution(2074138)));
			assistantManager.ReplaceConnection.Add(new OptionsSite((ushort)PaneScopeAspectDesigner.HideSolution(2074142), (ushort)PaneScopeAspectDesigner.HideSolution(2074146), (ushort)PaneScopeAspectDesigner.HideSolution(2074150)));
			assistantManager.ReplaceConnection.Add(new OptionsSite((ushort)PaneScopeAspectDesigner.HideSolution(2074154), (ushort)PaneScopeAspectDesigner.HideSolution(2074158), (ushort)PaneScopeAspectDesigner.HideSolution(2074162)));
			assistantManager.ReplaceConnection.Add(new OptionsSite((ushort)PaneScopeAspectDesigner.HideSolution(2074166), (ushort)PaneScopeAspectDesigner.HideSolution(2074170), (ushort)PaneScopeAspectDesigner.HideSolution(2074174)));
			ushort[,] array = new ushort[PaneScopeAspectDesigner.HideSolution(2074178), PaneScopeAspectDesigner.HideSolution(2074182)];
			PaneScopeAspectDesigner.SplitBookmark(array, 2074186);
			int length = array.GetLength(PaneScopeAspectDesigner.HideSolution(2074974));
			for (int num = PaneScopeAspectDesigner.HideSolution(2074978); num < length; num += PaneScopeAspectDesigner.HideSolution(2075010))
			{
				assistantManager.DetachControl.Add(new NodeCollection(array[num, PaneScopeAspectDesigner.HideSolution(2074982)], (ushort)(array[num, PaneScopeAspectDesigner.HideSolution(2074986)] >> PaneScopeAspectDesigner.HideSolution(2074990) & PaneScopeAspectDesigner.HideSolution(2074994)), (PathDesigner)(array[num, PaneScopeAspectDesigner.HideSolution(2074998)] & PaneScopeAspectDesigner.HideSolution(2075002)), array[num, PaneScopeAspectDesigner.HideSolution(2075006)]));
			}
			ushort[] array3 = new ushort[PaneScopeAspectDesigner.HideSolution(2075014)];
			PaneScopeAspectDesigner.SplitBookmark(array3, 2075018);
			assistantManager.FormatPackage.AddRange(array3);
			return assistantManager;
		}

		/// <summary>
		/// Adds four code-length rules, then loads its own packed rows and pool data in the
		/// standard way.
		/// </summary>
		private static AssistantManager ChangeNetwork()
		{
			AssistantManager assistantManager = new AssistantManager
			{
				SplitBookmark = ImageOptionsAspectDesigner.BuildDomain(647723),
				ToggleResource = (PaneScopeAspectDesigner.HideSolution(2075107) != 0)
			};
			assistantManager.ReplaceConnection.Add(new OptionsSite((ushort)PaneScopeAspectDesigner.HideSolution(2075111), (ushort)PaneScopeAspectDesigner.HideSolution(2075115), (ushort)PaneScopeAspectDesigner.HideSolution(2075119)));
			assistantManager.ReplaceConnection.Add(new OptionsSite((ushort)PaneScopeAspectDesigner.HideSolution(2075123), (ushort)PaneScopeAspectDesigner.HideSolution(2075127), (ushort)PaneScopeAspectDesigner.HideSolution(2075131)));
			assistantManager.ReplaceConnection.Add(new OptionsSite((ushort)PaneScopeAspectDesigner.HideSolution(2075135), (ushort)PaneScopeAspectDesigner.HideSolution(2075139), (ushort)PaneScopeAspectDesigner.HideSolution(2075143)));
			assistantManager.ReplaceConnection.Add(new OptionsSite((ushort)PaneScopeAspectDesigner.HideSolution(2075147), (ushort)PaneScopeAspectDesigner.HideSolution(2075151), (ushort)PaneScopeAspectDesigner.HideSolution(2075155)));
			ushort[,] array = new ushort[PaneScopeAspectDesigner.HideSolution(2075159), PaneScopeAspectDesigner.HideSolution(2075163)];
			PaneScopeAspectDesigner.SplitBookmark(array, 2075167);
			int length = array.GetLength(PaneScopeAspectDesigner.HideSolution(2075949));
			for (int num = PaneScopeAspectDesigner.HideSolution(2075953); num < length; num += PaneScopeAspectDesigner.HideSolution(2075985))
			{
				assistantManager.DetachControl.Add(new NodeCollection(array[num, PaneScopeAspectDesigner.HideSolution(2075957)], (ushort)(array[num, PaneScopeAspectDesigner.HideSolution(2075961)] >> PaneScopeAspectDesigner.HideSolution(2075965) & PaneScopeAspectDesigner.HideSolution(2075969)), (PathDesigner)(array[num, PaneScopeAspectDesigner.HideSolution(2075973)] & PaneScopeAspectDesigner.HideSolution(2075977)), array[num, PaneScopeAspectDesigner.HideSolution(2075981)]));
			}
			ushort[] array3 = new ushort[PaneScopeAspectDesigner.HideSolution(2075989)];
			PaneScopeAspectDesigner.SplitBookmark(array3, 2075993);
			assistantManager.FormatPackage.AddRange(array3);
			return assistantManager;
		}

		/// <summary>
		/// Adds two code-length rules, then loads its own rows and pool.
		/// </summary>
		private static AssistantManager DisconnectXmlFile()
		{
			AssistantManager assistantManager = new AssistantManager
			{
				SplitBookmark = ImageOptionsAspectDesigner.BuildDomain(647748),
				ToggleResource = (PaneScopeAspectDesigner.HideSolution(2076082) != 0)
			};
			assistantManager.ReplaceConnection.Add(new OptionsSite((ushort)PaneScopeAspectDesigner.HideSolution(2076086), (ushort)PaneScopeAspectDesigner.HideSolution(2076090), (ushort)PaneScopeAspectDesigner.HideSolution(2076094)));
			assistantManager.ReplaceConnection.Add(new OptionsSite((ushort)PaneScopeAspectDesigner.HideSolution(2076098), (ushort)PaneScopeAspectDesigner.HideSolution(2076102), (ushort)PaneScopeAspectDesigner.HideSolution(2076106)));
			ushort[,] array = new ushort[PaneScopeAspectDesigner.HideSolution(2076110), PaneScopeAspectDesigner.HideSolution(2076114)];
			PaneScopeAspectDesigner.SplitBookmark(array, 2076118);
			int length = array.GetLength(PaneScopeAspectDesigner.HideSolution(2108516));
			for (int num = PaneScopeAspectDesigner.HideSolution(2108520); num < length; num += PaneScopeAspectDesigner.HideSolution(2108552))
			{
				assistantManager.DetachControl.Add(new NodeCollection(array[num, PaneScopeAspectDesigner.HideSolution(2108524)], (ushort)(array[num, PaneScopeAspectDesigner.HideSolution(2108528)] >> PaneScopeAspectDesigner.HideSolution(2108532) & PaneScopeAspectDesigner.HideSolution(2108536)), (PathDesigner)(array[num, PaneScopeAspectDesigner.HideSolution(2108540)] & PaneScopeAspectDesigner.HideSolution(2108544)), array[num, PaneScopeAspectDesigner.HideSolution(2108548)]));
			}
			ushort[] array3 = new ushort[PaneScopeAspectDesigner.HideSolution(2108556)];
			PaneScopeAspectDesigner.SplitBookmark(array3, 2108560);
			assistantManager.FormatPackage.AddRange(array3);
			return assistantManager;
		}

		/// <summary>
		/// Adds three code-length rules, then loads its own rows and pool.
		/// </summary>
		private static AssistantManager InsertProject()
		{
			AssistantManager assistantManager = new AssistantManager
			{
				SplitBookmark = ImageOptionsAspectDesigner.BuildDomain(647775),
				ToggleResource = (PaneScopeAspectDesigner.HideSolution(2135582) != 0)
			};
			assistantManager.ReplaceConnection.Add(new OptionsSite((ushort)PaneScopeAspectDesigner.HideSolution(2135586), (ushort)PaneScopeAspectDesigner.HideSolution(2135590), (ushort)PaneScopeAspectDesigner.HideSolution(2135594)));
			assistantManager.ReplaceConnection.Add(new OptionsSite((ushort)PaneScopeAspectDesigner.HideSolution(2135598), (ushort)PaneScopeAspectDesigner.HideSolution(2135602), (ushort)PaneScopeAspectDesigner.HideSolution(2135606)));
			assistantManager.ReplaceConnection.Add(new OptionsSite((ushort)PaneScopeAspectDesigner.HideSolution(2135610), (ushort)PaneScopeAspectDesigner.HideSolution(2135614), (ushort)PaneScopeAspectDesigner.HideSolution(2135618)));
			ushort[,] array = new ushort[PaneScopeAspectDesigner.HideSolution(2135622), PaneScopeAspectDesigner.HideSolution(2135626)];
			PaneScopeAspectDesigner.SplitBookmark(array, 2135630);
			int length = array.GetLength(PaneScopeAspectDesigner.HideSolution(2167518));
			for (int num = PaneScopeAspectDesigner.HideSolution(2167522); num < length; num += PaneScopeAspectDesigner.HideSolution(2167554))
			{
				assistantManager.DetachControl.Add(new NodeCollection(array[num, PaneScopeAspectDesigner.HideSolution(2167526)], (ushort)(array[num, PaneScopeAspectDesigner.HideSolution(2167530)] >> PaneScopeAspectDesigner.HideSolution(2167534) & PaneScopeAspectDesigner.HideSolution(2167538)), (PathDesigner)(array[num, PaneScopeAspectDesigner.HideSolution(2167542)] & PaneScopeAspectDesigner.HideSolution(2167546)), array[num, PaneScopeAspectDesigner.HideSolution(2167550)]));
			}
			ushort[] array3 = new ushort[PaneScopeAspectDesigner.HideSolution(2167558)];
			PaneScopeAspectDesigner.SplitBookmark(array3, 2167562);
			assistantManager.FormatPackage.AddRange(array3);
			return assistantManager;
		}

		/// <summary>
		/// Adds two code-length rules, then loads its own rows and pool.
		/// </summary>
		private static AssistantManager FindBuilder()
		{
			AssistantManager assistantManager = new AssistantManager
			{
				SplitBookmark = ImageOptionsAspectDesigner.BuildDomain(647804),
				ToggleResource = (PaneScopeAspectDesigner.HideSolution(2195498) != 0)
			};
			assistantManager.ReplaceConnection.Add(new OptionsSite((ushort)PaneScopeAspectDesigner.HideSolution(2195502), (ushort)PaneScopeAspectDesigner.HideSolution(2195506), (ushort)PaneScopeAspectDesigner.HideSolution(2195510)));
			assistantManager.ReplaceConnection.Add(new OptionsSite((ushort)PaneScopeAspectDesigner.HideSolution(2195514), (ushort)PaneScopeAspectDesigner.HideSolution(2195518), (ushort)PaneScopeAspectDesigner.HideSolution(2195522)));
			ushort[,] array = new ushort[PaneScopeAspectDesigner.HideSolution(2195526), PaneScopeAspectDesigner.HideSolution(2195530)];
			PaneScopeAspectDesigner.SplitBookmark(array, 2195534);
			int length = array.GetLength(PaneScopeAspectDesigner.HideSolution(2231820));
			for (int num = PaneScopeAspectDesigner.HideSolution(2231824); num < length; num += PaneScopeAspectDesigner.HideSolution(2231856))
			{
				assistantManager.DetachControl.Add(new NodeCollection(array[num, PaneScopeAspectDesigner.HideSolution(2231828)], (ushort)(array[num, PaneScopeAspectDesigner.HideSolution(2231832)] >> PaneScopeAspectDesigner.HideSolution(2231836) & PaneScopeAspectDesigner.HideSolution(2231840)), (PathDesigner)(array[num, PaneScopeAspectDesigner.HideSolution(2231844)] & PaneScopeAspectDesigner.HideSolution(2231848)), array[num, PaneScopeAspectDesigner.HideSolution(2231852)]));
			}
			ushort[] array3 = new ushort[PaneScopeAspectDesigner.HideSolution(2231860)];
			PaneScopeAspectDesigner.SplitBookmark(array3, 2231864);
			assistantManager.FormatPackage.AddRange(array3);
			return assistantManager;
		}

		/// <summary>
		/// Adds a single code-length rule, then loads its own rows and pool.
		/// </summary>
		private static AssistantManager PublishServer()
		{
			AssistantManager assistantManager = new AssistantManager
			{
				SplitBookmark = ImageOptionsAspectDesigner.BuildDomain(647829),
				ToggleResource = (PaneScopeAspectDesigner.HideSolution(2250924) != 0)
			};
			assistantManager.ReplaceConnection.Add(new OptionsSite((ushort)PaneScopeAspectDesigner.HideSolution(2250928), (ushort)PaneScopeAspectDesigner.HideSolution(2250932), (ushort)PaneScopeAspectDesigner.HideSolution(2250936)));
			ushort[,] array = new ushort[PaneScopeAspectDesigner.HideSolution(2250940), PaneScopeAspectDesigner.HideSolution(2250944)];
			PaneScopeAspectDesigner.SplitBookmark(array, 2250948);
			int length = array.GetLength(PaneScopeAspectDesigner.HideSolution(2251082));
			for (int num = PaneScopeAspectDesigner.HideSolution(2251086); num < length; num += PaneScopeAspectDesigner.HideSolution(2251118))
			{
				assistantManager.DetachControl.Add(new NodeCollection(array[num, PaneScopeAspectDesigner.HideSolution(2251090)], (ushort)(array[num, PaneScopeAspectDesigner.HideSolution(2251094)] >> PaneScopeAspectDesigner.HideSolution(2251098) & PaneScopeAspectDesigner.HideSolution(2251102)), (PathDesigner)(array[num, PaneScopeAspectDesigner.HideSolution(2251106)] & PaneScopeAspectDesigner.HideSolution(2251110)), array[num, PaneScopeAspectDesigner.HideSolution(2251114)]));
			}
			ushort[] array3 = new ushort[PaneScopeAspectDesigner.HideSolution(2251122)];
			PaneScopeAspectDesigner.SplitBookmark(array3, 2251126);
			assistantManager.FormatPackage.AddRange(array3);
			return assistantManager;
		}

		/// <summary>
		/// Adds three code-length rules, then loads its own rows and pool.
		/// </summary>
		private static AssistantManager GenerateResource()
		{
			AssistantManager assistantManager = new AssistantManager
			{
				SplitBookmark = ImageOptionsAspectDesigner.BuildDomain(647854),
				ToggleResource = (PaneScopeAspectDesigner.HideSolution(2251135) != 0)
			};
			assistantManager.ReplaceConnection.Add(new OptionsSite((ushort)PaneScopeAspectDesigner.HideSolution(2251139), (ushort)PaneScopeAspectDesigner.HideSolution(2251143), (ushort)PaneScopeAspectDesigner.HideSolution(2251147)));
			assistantManager.ReplaceConnection.Add(new OptionsSite((ushort)PaneScopeAspectDesigner.HideSolution(2251151), (ushort)PaneScopeAspectDesigner.HideSolution(2251155), (ushort)PaneScopeAspectDesigner.HideSolution(2251159)));
			assistantManager.ReplaceConnection.Add(new OptionsSite((ushort)PaneScopeAspectDesigner.HideSolution(2251163), (ushort)PaneScopeAspectDesigner.HideSolution(2251167), (ushort)PaneScopeAspectDesigner.HideSolution(2251171)));
			ushort[,] array = new ushort[PaneScopeAspectDesigner.HideSolution(2251175), PaneScopeAspectDesigner.HideSolution(2251179)];
			PaneScopeAspectDesigner.SplitBookmark(array, 2251183);
			int length = array.GetLength(PaneScopeAspectDesigner.HideSolution(2287631));
			for (int num = PaneScopeAspectDesigner.HideSolution(2287635); num < length; num += PaneScopeAspectDesigner.HideSolution(2287667))
			{
				assistantManager.DetachControl.Add(new NodeCollection(array[num, PaneScopeAspectDesigner.HideSolution(2287639)], (ushort)(array[num, PaneScopeAspectDesigner.HideSolution(2287643)] >> PaneScopeAspectDesigner.HideSolution(2287647) & PaneScopeAspectDesigner.HideSolution(2287651)), (PathDesigner)(array[num, PaneScopeAspectDesigner.HideSolution(2287655)] & PaneScopeAspectDesigner.HideSolution(2287659)), array[num, PaneScopeAspectDesigner.HideSolution(2287663)]));
			}
			ushort[] array3 = new ushort[PaneScopeAspectDesigner.HideSolution(2287671)];
			PaneScopeAspectDesigner.SplitBookmark(array3, 2287675);
			assistantManager.FormatPackage.AddRange(array3);
			return assistantManager;
		}

		/// <summary>
		/// Reached from two names. It adds two code-length rules and loads its own rows and pool.
		/// </summary>
		private static AssistantManager SearchAction()
		{
			AssistantManager assistantManager = new AssistantManager
			{
				SplitBookmark = ImageOptionsAspectDesigner.BuildDomain(647881),
				ToggleResource = (PaneScopeAspectDesigner.HideSolution(2306781) != 0)
			};
			assistantManager.ReplaceConnection.Add(new OptionsSite((ushort)PaneScopeAspectDesigner.HideSolution(2306785), (ushort)PaneScopeAspectDesigner.HideSolution(2306789), (ushort)PaneScopeAspectDesigner.HideSolution(2306793)));
			assistantManager.ReplaceConnection.Add(new OptionsSite((ushort)PaneScopeAspectDesigner.HideSolution(2306797), (ushort)PaneScopeAspectDesigner.HideSolution(2306801), (ushort)PaneScopeAspectDesigner.HideSolution(2306805)));
			ushort[,] array = new ushort[PaneScopeAspectDesigner.HideSolution(2306809), PaneScopeAspectDesigner.HideSolution(2306813)];
			PaneScopeAspectDesigner.SplitBookmark(array, 2306817);
			int length = array.GetLength(PaneScopeAspectDesigner.HideSolution(2323097));
			for (int num = PaneScopeAspectDesigner.HideSolution(2323101); num < length; num += PaneScopeAspectDesigner.HideSolution(2323133))
			{
				assistantManager.DetachControl.Add(new NodeCollection(array[num, PaneScopeAspectDesigner.HideSolution(2323105)], (ushort)(array[num, PaneScopeAspectDesigner.HideSolution(2323109)] >> PaneScopeAspectDesigner.HideSolution(2323113) & PaneScopeAspectDesigner.HideSolution(2323117)), (PathDesigner)(array[num, PaneScopeAspectDesigner.HideSolution(2323121)] & PaneScopeAspectDesigner.HideSolution(2323125)), array[num, PaneScopeAspectDesigner.HideSolution(2323129)]));
			}
			ushort[] array3 = new ushort[PaneScopeAspectDesigner.HideSolution(2323137)];
			PaneScopeAspectDesigner.SplitBookmark(array3, 2323141);
			assistantManager.FormatPackage.AddRange(array3);
			return assistantManager;
		}

		/// <summary>
		/// Reached from two names. It adds three code-length rules and loads its own rows and pool.
		/// </summary>
		private static AssistantManager QuoteView()
		{
			AssistantManager assistantManager = new AssistantManager
			{
				SplitBookmark = ImageOptionsAspectDesigner.BuildDomain(647900),
				ToggleResource = (PaneScopeAspectDesigner.HideSolution(2326845) != 0)
			};
			assistantManager.ReplaceConnection.Add(new OptionsSite((ushort)PaneScopeAspectDesigner.HideSolution(2326849), (ushort)PaneScopeAspectDesigner.HideSolution(2326853), (ushort)PaneScopeAspectDesigner.HideSolution(2326857)));
			assistantManager.ReplaceConnection.Add(new OptionsSite((ushort)PaneScopeAspectDesigner.HideSolution(2326861), (ushort)PaneScopeAspectDesigner.HideSolution(2326865), (ushort)PaneScopeAspectDesigner.HideSolution(2326869)));
			assistantManager.ReplaceConnection.Add(new OptionsSite((ushort)PaneScopeAspectDesigner.HideSolution(2326873), (ushort)PaneScopeAspectDesigner.HideSolution(2326877), (ushort)PaneScopeAspectDesigner.HideSolution(2326881)));
			ushort[,] array = new ushort[PaneScopeAspectDesigner.HideSolution(2326885), PaneScopeAspectDesigner.HideSolution(2326889)];
			PaneScopeAspectDesigner.SplitBookmark(array, 2326893);
			int length = array.GetLength(PaneScopeAspectDesigner.HideSolution(2343173));
			for (int num = PaneScopeAspectDesigner.HideSolution(2343177); num < length; num += PaneScopeAspectDesigner.HideSolution(2343209))
			{
				assistantManager.DetachControl.Add(new NodeCollection(array[num, PaneScopeAspectDesigner.HideSolution(2343181)], (ushort)(array[num, PaneScopeAspectDesigner.HideSolution(2343185)] >> PaneScopeAspectDesigner.HideSolution(2343189) & PaneScopeAspectDesigner.HideSolution(2343193)), (PathDesigner)(array[num, PaneScopeAspectDesigner.HideSolution(2343197)] & PaneScopeAspectDesigner.HideSolution(2343201)), array[num, PaneScopeAspectDesigner.HideSolution(2343205)]));
			}
			ushort[] array3 = new ushort[PaneScopeAspectDesigner.HideSolution(2343213)];
			PaneScopeAspectDesigner.SplitBookmark(array3, 2343217);
			assistantManager.FormatPackage.AddRange(array3);
			return assistantManager;
		}

		/// <summary>
		/// Adds two code-length rules and loads its own rows and pool. SortDisk also calls it to
		/// build its fallback table.
		/// </summary>
		private static AssistantManager DisposeActivator()
		{
			AssistantManager assistantManager = new AssistantManager
			{
				SplitBookmark = ImageOptionsAspectDesigner.BuildDomain(647915),
				ToggleResource = (PaneScopeAspectDesigner.HideSolution(2346921) != 0)
			};
			assistantManager.ReplaceConnection.Add(new OptionsSite((ushort)PaneScopeAspectDesigner.HideSolution(2346925), (ushort)PaneScopeAspectDesigner.HideSolution(2346929), (ushort)PaneScopeAspectDesigner.HideSolution(2346933)));
			assistantManager.ReplaceConnection.Add(new OptionsSite((ushort)PaneScopeAspectDesigner.HideSolution(2346937), (ushort)PaneScopeAspectDesigner.HideSolution(2346941), (ushort)PaneScopeAspectDesigner.HideSolution(2346945)));
			ushort[,] array = new ushort[PaneScopeAspectDesigner.HideSolution(2346949), PaneScopeAspectDesigner.HideSolution(2346953)];
			PaneScopeAspectDesigner.SplitBookmark(array, 2346957);
			int length = array.GetLength(PaneScopeAspectDesigner.HideSolution(2348459));
			for (int num = PaneScopeAspectDesigner.HideSolution(2348463); num < length; num += PaneScopeAspectDesigner.HideSolution(2348495))
			{
				assistantManager.DetachControl.Add(new NodeCollection(array[num, PaneScopeAspectDesigner.HideSolution(2348467)], (ushort)(array[num, PaneScopeAspectDesigner.HideSolution(2348471)] >> PaneScopeAspectDesigner.HideSolution(2348475) & PaneScopeAspectDesigner.HideSolution(2348479)), (PathDesigner)(array[num, PaneScopeAspectDesigner.HideSolution(2348483)] & PaneScopeAspectDesigner.HideSolution(2348487)), array[num, PaneScopeAspectDesigner.HideSolution(2348491)]));
			}
			ushort[] array3 = new ushort[PaneScopeAspectDesigner.HideSolution(2348499)];
			PaneScopeAspectDesigner.SplitBookmark(array3, 2348503);
			assistantManager.FormatPackage.AddRange(array3);
			return assistantManager;
		}

		/// <summary>
		/// Builds a table whose misses are answered by a fresh DisposeActivator table, so its own
		/// rows only need to cover the codes where the two tables differ.
		/// </summary>
		private static AssistantManager SortDisk()
		{
			AssistantManager assistantManager = new AssistantManager
			{
				SplitBookmark = ImageOptionsAspectDesigner.BuildDomain(647934),
				ToggleResource = (PaneScopeAspectDesigner.HideSolution(2348518) != 0)
			};
			assistantManager.ReplaceConnection.Add(new OptionsSite((ushort)PaneScopeAspectDesigner.HideSolution(2348522), (ushort)PaneScopeAspectDesigner.HideSolution(2348526), (ushort)PaneScopeAspectDesigner.HideSolution(2348530)));
			assistantManager.ReplaceConnection.Add(new OptionsSite((ushort)PaneScopeAspectDesigner.HideSolution(2348534), (ushort)PaneScopeAspectDesigner.HideSolution(2348538), (ushort)PaneScopeAspectDesigner.HideSolution(2348542)));
			// Each call builds a new fallback instance. Nothing is shared between SortDisk tables.
			assistantManager.Join = DisposeActivator();
			ushort[,] array = new ushort[PaneScopeAspectDesigner.HideSolution(2348546), PaneScopeAspectDesigner.HideSolution(2348550)];
			PaneScopeAspectDesigner.SplitBookmark(array, 2348554);
			int length = array.GetLength(PaneScopeAspectDesigner.HideSolution(2348633));
			for (int num = PaneScopeAspectDesigner.HideSolution(2348637); num < length; num += PaneScopeAspectDesigner.HideSolution(2348669))
			{
				assistantManager.DetachControl.Add(new NodeCollection(array[num, PaneScopeAspectDesigner.HideSolution(2348641)], (ushort)(array[num, PaneScopeAspectDesigner.HideSolution(2348645)] >> PaneScopeAspectDesigner.HideSolution(2348649) & PaneScopeAspectDesigner.HideSolution(2348653)), (PathDesigner)(array[num, PaneScopeAspectDesigner.HideSolution(2348657)] & PaneScopeAspectDesigner.HideSolution(2348661)), array[num, PaneScopeAspectDesigner.HideSolution(2348665)]));
			}
			// The pool here is never filled through PaneScopeAspectDesigner.SplitBookmark, so it
			// holds default zero values of the allocated length.
			ushort[] array3 = new ushort[PaneScopeAspectDesigner.HideSolution(2348673)];
			assistantManager.FormatPackage.AddRange(array3);
			return assistantManager;
		}

		/// <summary>
		/// Adds two code-length rules, then loads its own rows and pool.
		/// </summary>
		private static AssistantManager NavigateIcon()
		{
			AssistantManager assistantManager = new AssistantManager
			{
				SplitBookmark = ImageOptionsAspectDesigner.BuildDomain(647953),
				ToggleResource = (PaneScopeAspectDesigner.HideSolution(2348677) != 0)
			};
			assistantManager.ReplaceConnection.Add(new OptionsSite((ushort)PaneScopeAspectDesigner.HideSolution(2348681), (ushort)PaneScopeAspectDesigner.HideSolution(2348685), (ushort)PaneScopeAspectDesigner.HideSolution(2348689)));
			assistantManager.ReplaceConnection.Add(new OptionsSite((ushort)PaneScopeAspectDesigner.HideSolution(2348693), (ushort)PaneScopeAspectDesigner.HideSolution(2348697), (ushort)PaneScopeAspectDesigner.HideSolution(2348701)));
			ushort[,] array = new ushort[PaneScopeAspectDesigner.HideSolution(2348705), PaneScopeAspectDesigner.HideSolution(2348709)];
			PaneScopeAspectDesigner.SplitBookmark(array, 2348713);
			int length = array.GetLength(PaneScopeAspectDesigner.HideSolution(2378501));
			for (int num = PaneScopeAspectDesigner.HideSolution(2378505); num < length; num += PaneScopeAspectDesigner.HideSolution(2378537))
			{
				assistantManager.DetachControl.Add(new NodeCollection(array[num, PaneScopeAspectDesigner.HideSolution(2378509)], (ushort)(array[num, PaneScopeAspectDesigner.HideSolution(2378513)] >> PaneScopeAspectDesigner.HideSolution(2378517) & PaneScopeAspectDesigner.HideSolution(2378521)), (PathDesigner)(array[num, PaneScopeAspectDesigner.HideSolution(2378525)] & PaneScopeAspectDesigner.HideSolution(2378529)), array[num, PaneScopeAspectDesigner.HideSolution(2378533)]));
			}
			ushort[] array3 = new ushort[PaneScopeAspectDesigner.HideSolution(2378541)];
			PaneScopeAspectDesigner.SplitBookmark(array3, 2378545);
			assistantManager.FormatPackage.AddRange(array3);
			return assistantManager;
		}

		/// <summary>
		/// Adds one code-length rule, then loads its own rows and pool.
		/// </summary>
		private static AssistantManager CheckTeltanex()
		{
			AssistantManager assistantManager = new AssistantManager
			{
				SplitBookmark = ImageOptionsAspectDesigner.BuildDomain(647980),
				ToggleResource = (PaneScopeAspectDesigner.HideSolution(2389255) != 0)
			};
			assistantManager.ReplaceConnection.Add(new OptionsSite((ushort)PaneScopeAspectDesigner.HideSolution(2389259), (ushort)PaneScopeAspectDesigner.HideSolution(2389263), (ushort)PaneScopeAspectDesigner.HideSolution(2389267)));
			ushort[,] array = new ushort[PaneScopeAspectDesigner.HideSolution(2389271), PaneScopeAspectDesigner.HideSolution(2389275)];
			PaneScopeAspectDesigner.SplitBookmark(array, 2389279);
			int length = array.GetLength(PaneScopeAspectDesigner.HideSolution(2389887));
			for (int num = PaneScopeAspectDesigner.HideSolution(2389891); num < length; num += PaneScopeAspectDesigner.HideSolution(2389923))
			{
				assistantManager.DetachControl.Add(new NodeCollection(array[num, PaneScopeAspectDesigner.HideSolution(2389895)], (ushort)(array[num, PaneScopeAspectDesigner.HideSolution(2389899)] >> PaneScopeAspectDesigner.HideSolution(2389903) & PaneScopeAspectDesigner.HideSolution(2389907)), (PathDesigner)(array[num, PaneScopeAspectDesigner.HideSolution(2389911)] & PaneScopeAspectDesigner.HideSolution(2389915)), array[num, PaneScopeAspectDesigner.HideSolution(2389919)]));
			}
			ushort[] array3 = new ushort[PaneScopeAspectDesigner.HideSolution(2389927)];
			PaneScopeAspectDesigner.SplitBookmark(array3, 2389931);
			assistantManager.FormatPackage.AddRange(array3);
			return assistantManager;
		}

		/// <summary>
		/// Adds one code-length rule and loads its rows. Its pool is appended without being filled.
		/// </summary>
		private static AssistantManager EditStub()
		{
			AssistantManager assistantManager = new AssistantManager
			{
				SplitBookmark = ImageOptionsAspectDesigner.BuildDomain(648007),
				ToggleResource = (PaneScopeAspectDesigner.HideSolution(2390167) != 0)
			};
			assistantManager.ReplaceConnection.Add(new OptionsSite((ushort)PaneScopeAspectDesigner.HideSolution(2390171), (ushort)PaneScopeAspectDesigner.HideSolution(2390175), (ushort)PaneScopeAspectDesigner.HideSolution(2390179)));
			ushort[,] array = new ushort[PaneScopeAspectDesigner.HideSolution(2390183), PaneScopeAspectDesigner.HideSolution(2390187)];
			PaneScopeAspectDesigner.SplitBookmark(array, 2390191);
			int length = array.GetLength(PaneScopeAspectDesigner.HideSolution(2390216));
			for (int num = PaneScopeAspectDesigner.HideSolution(2390220); num < length; num += PaneScopeAspectDesigner.HideSolution(2390252))
			{
				assistantManager.DetachControl.Add(new NodeCollection(array[num, PaneScopeAspectDesigner.HideSolution(2390224)], (ushort)(array[num, PaneScopeAspectDesigner.HideSolution(2390228)] >> PaneScopeAspectDesigner.HideSolution(2390232) & PaneScopeAspectDesigner.HideSolution(2390236)), (PathDesigner)(array[num, PaneScopeAspectDesigner.HideSolution(2390240)] & PaneScopeAspectDesigner.HideSolution(2390244)), array[num, PaneScopeAspectDesigner.HideSolution(2390248)]));
			}
			// As in SortDisk, this array is not passed to PaneScopeAspectDesigner.SplitBookmark,
			// so the pool gets only zeros.
			ushort[] array3 = new ushort[PaneScopeAspectDesigner.HideSolution(2390256)];
			assistantManager.FormatPackage.AddRange(array3);
			return assistantManager;
		}

		/// <summary>
		/// Adds three code-length rules, then loads its own rows and pool.
		/// </summary>
		private static AssistantManager ListConfig()
		{
			AssistantManager assistantManager = new AssistantManager
			{
				SplitBookmark = ImageOptionsAspectDesigner.BuildDomain(648040),
				ToggleResource = (PaneScopeAspectDesigner.HideSolution(2390260) != 0)
			};
			assistantManager.ReplaceConnection.Add(new OptionsSite((ushort)PaneScopeAspectDesigner.HideSolution(2390264), (ushort)PaneScopeAspectDesigner.HideSolution(2390268), (ushort)PaneScopeAspectDesigner.HideSolution(2390272)));
			assistantManager.ReplaceConnection.Add(new OptionsSite((ushort)PaneScopeAspectDesigner.HideSolution(2390276), (ushort)PaneScopeAspectDesigner.HideSolution(2390280), (ushort)PaneScopeAspectDesigner.HideSolution(2390284)));
			assistantManager.ReplaceConnection.Add(new OptionsSite((ushort)PaneScopeAspectDesigner.HideSolution(2390288), (ushort)PaneScopeAspectDesigner.HideSolution(2390292), (ushort)PaneScopeAspectDesigner.HideSolution(2390296)));
			ushort[,] array = new ushort[PaneScopeAspectDesigner.HideSolution(2390300), PaneScopeAspectDesigner.HideSolution(2390304)];
			PaneScopeAspectDesigner.SplitBookmark(array, 2390308);
			int length = array.GetLength(PaneScopeAspectDesigner.HideSolution(2423036));
			for (int num = PaneScopeAspectDesigner.HideSolution(2423040); num < length; num += PaneScopeAspectDesigner.HideSolution(2423072))
			{
				assistantManager.DetachControl.Add(new NodeCollection(array[num, PaneScopeAspectDesigner.HideSolution(2423044)], (ushort)(array[num, PaneScopeAspectDesigner.HideSolution(2423048)] >> PaneScopeAspectDesigner.HideSolution(2423052) & PaneScopeAspectDesigner.HideSolution(2423056)), (PathDesigner)(array[num, PaneScopeAspectDesigner.HideSolution(2423060)] & PaneScopeAspectDesigner.HideSolution(2423064)), array[num, PaneScopeAspectDesigner.HideSolution(2423068)]));
			}
			ushort[] array3 = new ushort[PaneScopeAspectDesigner.HideSolution(2423076)];
			PaneScopeAspectDesigner.SplitBookmark(array3, 2423080);
			assistantManager.FormatPackage.AddRange(array3);
			return assistantManager;
		}

		/// <summary>
		/// Adds three code-length rules, then loads its own rows and pool.
		/// </summary>
		private static AssistantManager UpdateIcon()
		{
			AssistantManager assistantManager = new AssistantManager
			{
				SplitBookmark = ImageOptionsAspectDesigner.BuildDomain(648069),
				ToggleResource = (PaneScopeAspectDesigner.HideSolution(2444552) != 0)
			};
			assistantManager.ReplaceConnection.Add(new OptionsSite((ushort)PaneScopeAspectDesigner.HideSolution(2444556), (ushort)PaneScopeAspectDesigner.HideSolution(2444560), (ushort)PaneScopeAspectDesigner.HideSolution(2444564)));
			assistantManager.ReplaceConnection.Add(new OptionsSite((ushort)PaneScopeAspectDesigner.HideSolution(2444568), (ushort)PaneScopeAspectDesigner.HideSolution(2444572), (ushort)PaneScopeAspectDesigner.HideSolution(2444576)));
			assistantManager.ReplaceConnection.Add(new OptionsSite((ushort)PaneScopeAspectDesigner.HideSolution(2444580), (ushort)PaneScopeAspectDesigner.HideSolution(2444584), (ushort)PaneScopeAspectDesigner.HideSolution(2444588)));
			ushort[,] array = new ushort[PaneScopeAspectDesigner.HideSolution(2444592), PaneScopeAspectDesigner.HideSolution(2444596)];
			PaneScopeAspectDesigner.SplitBookmark(array, 2444600);
			int length = array.GetLength(PaneScopeAspectDesigner.HideSolution(2447212));
			for (int num = PaneScopeAspectDesigner.HideSolution(2447216); num < length; num += PaneScopeAspectDesigner.HideSolution(2447248))
			{
				assistantManager.DetachControl.Add(new NodeCollection(array[num, PaneScopeAspectDesigner.HideSolution(2447220)], (ushort)(array[num, PaneScopeAspectDesigner.HideSolution(2447224)] >> PaneScopeAspectDesigner.HideSolution(2447228) & PaneScopeAspectDesigner.HideSolution(2447232)), (PathDesigner)(array[num, PaneScopeAspectDesigner.HideSolution(2447236)] & PaneScopeAspectDesigner.HideSolution(2447240)), array[num, PaneScopeAspectDesigner.HideSolution(2447244)]));
			}
			ushort[] array3 = new ushort[PaneScopeAspectDesigner.HideSolution(2447252)];
			PaneScopeAspectDesigner.SplitBookmark(array3, 2447256);
			assistantManager.FormatPackage.AddRange(array3);
			return assistantManager;
		}

		/// <summary>
		/// Adds two code-length rules, then loads its own rows and pool.
		/// </summary>
		private static AssistantManager JoinFile()
		{
			AssistantManager assistantManager = new AssistantManager
			{
				SplitBookmark = ImageOptionsAspectDesigner.BuildDomain(648092),
				ToggleResource = (PaneScopeAspectDesigner.HideSolution(2447484) != 0)
			};
			assistantManager.ReplaceConnection.Add(new OptionsSite((ushort)PaneScopeAspectDesigner.HideSolution(2447488), (ushort)PaneScopeAspectDesigner.HideSolution(2447492), (ushort)PaneScopeAspectDesigner.HideSolution(2447496)));
			assistantManager.ReplaceConnection.Add(new OptionsSite((ushort)PaneScopeAspectDesigner.HideSolution(2447500), (ushort)PaneScopeAspectDesigner.HideSolution(2447504), (ushort)PaneScopeAspectDesigner.HideSolution(2447508)));
			ushort[,] array = new ushort[PaneScopeAspectDesigner.HideSolution(2447512), PaneScopeAspectDesigner.HideSolution(2447516)];
			PaneScopeAspectDesigner.SplitBookmark(array, 2447520);
			int length = array.GetLength(PaneScopeAspectDesigner.HideSolution(2449880));
			for (int num = PaneScopeAspectDesigner.HideSolution(2449884); num < length; num += PaneScopeAspectDesigner.HideSolution(2449916))
			{
				assistantManager.DetachControl.Add(new NodeCollection(array[num, PaneScopeAspectDesigner.HideSolution(2449888)], (ushort)(array[num, PaneScopeAspectDesigner.HideSolution(2449892)] >> PaneScopeAspectDesigner.HideSolution(2449896) & PaneScopeAspectDesigner.HideSolution(2449900)), (PathDesigner)(array[num, PaneScopeAspectDesigner.HideSolution(2449904)] & PaneScopeAspectDesigner.HideSolution(2449908)), array[num, PaneScopeAspectDesigner.HideSolution(2449912)]));
			}
			ushort[] array3 = new ushort[PaneScopeAspectDesigner.HideSolution(2449920)];
			PaneScopeAspectDesigner.SplitBookmark(array3, 2449924);
			assistantManager.FormatPackage.AddRange(array3);
			return assistantManager;
		}

		/// <summary>
		/// Adds two code-length rules, then loads its own rows and pool.
		/// </summary>
		private static AssistantManager SaveActivator()
		{
			AssistantManager assistantManager = new AssistantManager
			{
				SplitBookmark = ImageOptionsAspectDesigner.BuildDomain(648111),
				ToggleResource = (PaneScopeAspectDesigner.HideSolution(2450152) != 0)
			};
			assistantManager.ReplaceConnection.Add(new OptionsSite((ushort)PaneScopeAspectDesigner.HideSolution(2450156), (ushort)PaneScopeAspectDesigner.HideSolution(2450160), (ushort)PaneScopeAspectDesigner.HideSolution(2450164)));
			assistantManager.ReplaceConnection.Add(new OptionsSite((ushort)PaneScopeAspectDesigner.HideSolution(2450168), (ushort)PaneScopeAspectDesigner.HideSolution(2450172), (ushort)PaneScopeAspectDesigner.HideSolution(2450176)));
			ushort[,] array = new ushort[PaneScopeAspectDesigner.HideSolution(2450180), PaneScopeAspectDesigner.HideSolution(2450184)];
			PaneScopeAspectDesigner.SplitBookmark(array, 2450188);
			int length = array.GetLength(PaneScopeAspectDesigner.HideSolution(2453796));
			for (int num = PaneScopeAspectDesigner.HideSolution(2453800); num < length; num += PaneScopeAspectDesigner.HideSolution(2453832))
			{
				assistantManager.DetachControl.Add(new NodeCollection(array[num, PaneScopeAspectDesigner.HideSolution(2453804)], (ushort)(array[num, PaneScopeAspectDesigner.HideSolution(2453808)] >> PaneScopeAspectDesigner.HideSolution(2453812) & PaneScopeAspectDesigner.HideSolution(2453816)), (PathDesigner)(array[num, PaneScopeAspectDesigner.HideSolution(2453820)] & PaneScopeAspectDesigner.HideSolution(2453824)), array[num, PaneScopeAspectDesigner.HideSolution(2453828)]));
			}
			ushort[] array3 = new ushort[PaneScopeAspectDesigner.HideSolution(2453836)];
			PaneScopeAspectDesigner.SplitBookmark(array3, 2453840);
			assistantManager.FormatPackage.AddRange(array3);
			return assistantManager;
		}

		/// <summary>
		/// Adds three code-length rules, then loads its own rows and pool.
		/// </summary>
		private static AssistantManager HideTreeNode()
		{
			AssistantManager assistantManager = new AssistantManager
			{
				SplitBookmark = ImageOptionsAspectDesigner.BuildDomain(648134),
				ToggleResource = (PaneScopeAspectDesigner.HideSolution(2454068) != 0)
			};
			assistantManager.ReplaceConnection.Add(new OptionsSite((ushort)PaneScopeAspectDesigner.HideSolution(2454072), (ushort)PaneScopeAspectDesigner.HideSolution(2454076), (ushort)PaneScopeAspectDesigner.HideSolution(2454080)));
			assistantManager.ReplaceConnection.Add(new OptionsSite((ushort)PaneScopeAspectDesigner.HideSolution(2454084), (ushort)PaneScopeAspectDesigner.HideSolution(2454088), (ushort)PaneScopeAspectDesigner.HideSolution(2454092)));
			assistantManager.ReplaceConnection.Add(new OptionsSite((ushort)PaneScopeAspectDesigner.HideSolution(2454096), (ushort)PaneScopeAspectDesigner.HideSolution(2454100), (ushort)PaneScopeAspectDesigner.HideSolution(2454104)));
			ushort[,] array = new ushort[PaneScopeAspectDesigner.HideSolution(2454108), PaneScopeAspectDesigner.HideSolution(2454112)];
			PaneScopeAspectDesigner.SplitBookmark(array, 2454116);
			int length = array.GetLength(PaneScopeAspectDesigner.HideSolution(2492466));
			for (int num = PaneScopeAspectDesigner.HideSolution(2492470); num < length; num += PaneScopeAspectDesigner.HideSolution(2492502))
			{
				assistantManager.DetachControl.Add(new NodeCollection(array[num, PaneScopeAspectDesigner.HideSolution(2492474)], (ushort)(array[num, PaneScopeAspectDesigner.HideSolution(2492478)] >> PaneScopeAspectDesigner.HideSolution(2492482) & PaneScopeAspectDesigner.HideSolution(2492486)), (PathDesigner)(array[num, PaneScopeAspectDesigner.HideSolution(2492490)] & PaneScopeAspectDesigner.HideSolution(2492494)), array[num, PaneScopeAspectDesigner.HideSolution(2492498)]));
			}
			ushort[] array3 = new ushort[PaneScopeAspectDesigner.HideSolution(2492506)];
			PaneScopeAspectDesigner.SplitBookmark(array3, 2492510);
			assistantManager.FormatPackage.AddRange(array3);
			return assistantManager;
		}

		/// <summary>
		/// Adds two code-length rules, then loads its own rows and pool. It is the last name
		/// checked in ClearDomain before the exception.
		/// </summary>
		private static AssistantManager DeployRegistry()
		{
			AssistantManager assistantManager = new AssistantManager
			{
				SplitBookmark = ImageOptionsAspectDesigner.BuildDomain(648161),
				ToggleResource = (PaneScopeAspectDesigner.HideSolution(2499138) != 0)
			};
			assistantManager.ReplaceConnection.Add(new OptionsSite((ushort)PaneScopeAspectDesigner.HideSolution(2499142), (ushort)PaneScopeAspectDesigner.HideSolution(2499146), (ushort)PaneScopeAspectDesigner.HideSolution(2499150)));
			assistantManager.ReplaceConnection.Add(new OptionsSite((ushort)PaneScopeAspectDesigner.HideSolution(2499154), (ushort)PaneScopeAspectDesigner.HideSolution(2499158), (ushort)PaneScopeAspectDesigner.HideSolution(2499162)));
			ushort[,] array = new ushort[PaneScopeAspectDesigner.HideSolution(2499166), PaneScopeAspectDesigner.HideSolution(2499170)];
			PaneScopeAspectDesigner.SplitBookmark(array, 2499174);
			int length = array.GetLength(PaneScopeAspectDesigner.HideSolution(2537308));
			for (int num = PaneScopeAspectDesigner.HideSolution(2537312); num < length; num += PaneScopeAspectDesigner.HideSolution(2537344))
			{
				assistantManager.DetachControl.Add(new NodeCollection(array[num, PaneScopeAspectDesigner.HideSolution(2537316)], (ushort)(array[num, PaneScopeAspectDesigner.HideSolution(2537320)] >> PaneScopeAspectDesigner.HideSolution(2537324) & PaneScopeAspectDesigner.HideSolution(2537328)), (PathDesigner)(array[num, PaneScopeAspectDesigner.HideSolution(2537332)] & PaneScopeAspectDesigner.HideSolution(2537336)), array[num, PaneScopeAspectDesigner.HideSolution(2537340)]));
			}
			ushort[] array3 = new ushort[PaneScopeAspectDesigner.HideSolution(2537348)];
			PaneScopeAspectDesigner.SplitBookmark(array3, 2537352);
			assistantManager.FormatPackage.AddRange(array3);
			return assistantManager;
		}
	}
}
