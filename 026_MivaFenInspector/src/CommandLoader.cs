/*
 * Rebuilds a string in three steps over one StringBuilder. Each character is first expanded,
 * either by arithmetic splitting of a precomposed Hangul syllable (CopyLine) or by a
 * binary-searched table lookup (ExitAssistant). The buffer is then reordered by per-character
 * class values (AttachNetwork, EditSymbol) and finally scanned so that neighbouring characters can
 * be merged back into one (JoinEmulator). The merge scan depends on the order the reorder step
 * leaves. The class keeps no mutable fields, so DisposeMethod carries nothing from one call to the
 * next.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace MivaFen.Inspector
{
	internal class CommandLoader
	{
		#region Hangul Decomposition Constants

		private const int SBase = 0xAC00;
		private const int LBase = 0x1100;
		private const int VBase = 0x1161;
		private const int TBase = 0x11A7;
		private const int LCount = 19;
		private const int VCount = 21;
		private const int TCount = 28;

		#endregion

		#region Hangul Composition Constants

		/// <summary>
		/// Static initializers run in textual order, so NCount is already set when SCount
		/// multiplies by it. Placing SCount first would make it read NCount as zero. SCount is the
		/// upper bound on syllable offsets in CopyLine and ReplaceTextFile.
		/// </summary>
		private static readonly int NCount = PaneManagerContextEditor.SaveLine(1775204);
		private static readonly int SCount = PaneManagerContextEditor.SaveLine(1775208) * NCount;

		#endregion

		/// <summary>
		/// Returns a new string and leaves s untouched. An empty input yields an empty result. A
		/// null input throws at s.Length.
		/// </summary>
		internal static string DisposeMethod(string s)
		{
			var decomposed = new StringBuilder();

			var i = PaneManagerContextEditor.SaveLine(1774772);
			for (; i < s.Length; i += PaneManagerContextEditor.SaveLine(1774796)) {
				var ch = s[i];

				// Characters that pass this two-bound range test are split arithmetically by
				// CopyLine. All others go to the table search below.
				if (ch < PaneManagerContextEditor.SaveLine(1774776)
					? PaneManagerContextEditor.SaveLine(1774788) != 0
					: (ch > PaneManagerContextEditor.SaveLine(1774780) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1774784)) {
					decomposed.Append(CopyLine(ch));
					continue;
				}

				// ExitAssistant returns either an index into ViewConverter.lineAvailable or a
				// not-found value. On not-found, the character is copied unchanged.
				var action = ExitAssistant(ch);

				if (action == PaneManagerContextEditor.SaveLine(1774792)) {
					decomposed.Append(ch);
				} else {
					decomposed.Append(ViewConverter.lineAvailable[action]);
				}
			}

			// Reordering must finish before the merge pass, because that pass pairs each character
			// only with the latest starter and the class of its predecessor.
			AttachNetwork(decomposed);

			var last = PaneManagerContextEditor.SaveLine(1774800);
			var lastStarterPosition = PaneManagerContextEditor.SaveLine(1774804);
			i = PaneManagerContextEditor.SaveLine(1774808);

			while (i < decomposed.Length) {
				var code = EditSymbol(decomposed[i]);

				if (i <= PaneManagerContextEditor.SaveLine(1774812)
					? PaneManagerContextEditor.SaveLine(1774824) != 0
					: last == 0
						? PaneManagerContextEditor.SaveLine(1774820) != 0
						: (last == code ? 1 : 0) == PaneManagerContextEditor.SaveLine(1774816)) {
					// A merge candidate is always the current starter plus the character at i,
					// never two arbitrary neighbours.
					var v = decomposed[lastStarterPosition];
					var t = decomposed[i];

					var composed = JoinEmulator(v, t);

					if ((composed == PaneManagerContextEditor.SaveLine(1774828) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1774832)) {
						// On success the starter slot takes the merged character and the second
						// one is removed. Remove shifts the tail left, so i is stepped back before
						// advancing again. last is then reset if i has reached the starter, or
						// otherwise recomputed from the character before i.
						decomposed[lastStarterPosition] = (char)composed;

						decomposed.Remove(i, PaneManagerContextEditor.SaveLine(1774836));

						i -= PaneManagerContextEditor.SaveLine(1774840);
						if (i == lastStarterPosition) {
							last = PaneManagerContextEditor.SaveLine(1774844);
						} else {
							last = EditSymbol(decomposed[i - PaneManagerContextEditor.SaveLine(1774848)]);
						}

						i += PaneManagerContextEditor.SaveLine(1774856);
						continue;
					}
				}

				if (code == PaneManagerContextEditor.SaveLine(1774852)) {
					lastStarterPosition = i;
				}

				last = code;

				i += PaneManagerContextEditor.SaveLine(1774856);
			}

			return decomposed.ToString();
		}

		/// <summary>
		/// Binary search over ProjectSet.lineAvailable, read as fixed-stride records with the key
		/// at mid*stride and the result at a fixed offset after it. The keys must be sorted in
		/// ascending order. The loop ends either on a match or when mid equals low, which means the
		/// range has shrunk to one record without a hit.
		/// </summary>
		private static int ExitAssistant(char ch)
		{
			var low = PaneManagerContextEditor.SaveLine(1774860);
			var high = ProjectSet.lineAvailable.Length / PaneManagerContextEditor.SaveLine(1774864);

			while (true) {
				var mid = (low + high) / PaneManagerContextEditor.SaveLine(1774868);
				var decomp = ProjectSet.lineAvailable[mid * PaneManagerContextEditor.SaveLine(1774872)];

				if (ch == decomp) {
					return ProjectSet.lineAvailable[mid * PaneManagerContextEditor.SaveLine(1774876) + PaneManagerContextEditor.SaveLine(1774880)];
				} else if (mid == low) {
					return PaneManagerContextEditor.SaveLine(1774884);
				} else if (ch > decomp) {
					low = mid;
				} else {
					high = mid;
				}
			}
		}

		/// <summary>
		/// Two-level paged lookup. The high bits of ch choose a page number from
		/// managerInitialized, and the low bits index a row of lineAvailable. Page numbers at or
		/// below the threshold skip the second lookup and return a default class.
		/// </summary>
		private static int EditSymbol(char ch)
		{
			var high = ch >> PaneManagerContextEditor.SaveLine(1774892);
			var low = ch & PaneManagerContextEditor.SaveLine(1774896);

			var page = EmulatorQueue.managerInitialized[high];

			if (page > PaneManagerContextEditor.SaveLine(1774900)) {
				return EmulatorQueue.lineAvailable[page, low];
			}
			return PaneManagerContextEditor.SaveLine(1774904);
		}

		/// <summary>
		/// Repeated passes of an insertion-style sort keyed on EditSymbol classes, run until a full
		/// pass makes no swap.
		/// </summary>
		private static void AttachNetwork(StringBuilder str)
		{
			var swapped = PaneManagerContextEditor.SaveLine(1774908) != 0;

			while ((swapped ? 1 : 0) == PaneManagerContextEditor.SaveLine(1774980)) {
				swapped = PaneManagerContextEditor.SaveLine(1774912) != 0;

				var previousCode = PaneManagerContextEditor.SaveLine(1774916);

				if (str.Length > PaneManagerContextEditor.SaveLine(1774920)) {
					previousCode = EditSymbol(str[PaneManagerContextEditor.SaveLine(1774924)]);
				}

				for (var i = PaneManagerContextEditor.SaveLine(1774928); i < str.Length - PaneManagerContextEditor.SaveLine(1774976); i += PaneManagerContextEditor.SaveLine(1774972)) {
					var code = EditSymbol(str[i + PaneManagerContextEditor.SaveLine(1774932)]);

					// A class of 0 takes a fixed branch. Any other class is compared with the
					// class of the character before it.
					if (code == 0 ? PaneManagerContextEditor.SaveLine(1774936) != 0 : previousCode > code) {
						// Moves the character leftward one swap at a time, stopping when the
						// neighbour's class fails the test. Any swap forces another outer pass.
						for (var j = i + PaneManagerContextEditor.SaveLine(1774940); j > PaneManagerContextEditor.SaveLine(1774968); j -= PaneManagerContextEditor.SaveLine(1774964)) {
							if ((EditSymbol(str[j - PaneManagerContextEditor.SaveLine(1774944)]) > code ? 1 : 0) == PaneManagerContextEditor.SaveLine(1774948)) {
								break;
							}

							char tmp = str[j];
							str[j] = str[j - PaneManagerContextEditor.SaveLine(1774952)];
							str[j - PaneManagerContextEditor.SaveLine(1774956)] = tmp;

							swapped = PaneManagerContextEditor.SaveLine(1774960) != 0;
						}
						// After the move, the next comparison uses the class that was shifted
						// right rather than the one moved left.
						code = previousCode;
					}

					previousCode = code;
				}
			}
		}

		/// <summary>
		/// Paged class lookup over StreamInfo tables. A page index beyond activeManager returns a
		/// fixed value instead of throwing, and so does a page entry equal to the empty-page value.
		/// </summary>
		private static int ReduceDialog(char c)
		{
			if ((c >> PaneManagerContextEditor.SaveLine(1774984) < StreamInfo.activeManager.Length ? 1 : 0) == PaneManagerContextEditor.SaveLine(1774988)) {
				return PaneManagerContextEditor.SaveLine(1774992);
			}

			var codePage = StreamInfo.activeManager[c >> PaneManagerContextEditor.SaveLine(1774996)];

			if (codePage == PaneManagerContextEditor.SaveLine(1775000)) {
				return PaneManagerContextEditor.SaveLine(1775004);
			}

			return StreamInfo.addressAvailable[codePage, c & PaneManagerContextEditor.SaveLine(1775008)];
		}

		/// <summary>
		/// Tries arithmetic Hangul composition first. If that fails, it falls back to the
		/// StreamInfo tables, where v16 and t16 class ranges choose between single-partner rows and
		/// a jagged pair table.
		/// </summary>
		private static int JoinEmulator(char v, char t)
		{
			var index = ReplaceTextFile(v, t);
			if ((index == PaneManagerContextEditor.SaveLine(1775012) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1775016)) {
				return index;
			}

			var v16 = ReduceDialog(v);
			// First characters in this class band have one partner each. t must equal the partner
			// stored in the managerInitialized row, or composition fails.
			if (v16 < StreamInfo.childVariable ? PaneManagerContextEditor.SaveLine(1775020) != 0 : v16 < StreamInfo.messageCollection) {
				if (t == StreamInfo.managerInitialized[v16 - StreamInfo.childVariable, PaneManagerContextEditor.SaveLine(1775024)]) {
					return StreamInfo.managerInitialized[v16 - StreamInfo.childVariable, PaneManagerContextEditor.SaveLine(1775028)];
				} else {
					return PaneManagerContextEditor.SaveLine(1775032);
				}
			}

			var t16 = ReduceDialog(t);
			// Second characters in the band from messageCollection upward pair with a single first
			// character stored in activeMessage.
			if ((t16 < StreamInfo.messageCollection ? 1 : 0) == PaneManagerContextEditor.SaveLine(1775036)) {
				if (v == StreamInfo.activeMessage[t16 - StreamInfo.messageCollection, PaneManagerContextEditor.SaveLine(1775040)]) {
					return StreamInfo.activeMessage[t16 - StreamInfo.messageCollection, PaneManagerContextEditor.SaveLine(1775044)];
				} else {
					return PaneManagerContextEditor.SaveLine(1775048);
				}
			}

			if (!(v16 >= PaneManagerContextEditor.SaveLine(1775052) && v16 < StreamInfo.lastPropStore && t16 >= StreamInfo.lastPropStore)
				? PaneManagerContextEditor.SaveLine(1775056) != 0
				: t16 < StreamInfo.childVariable) {
				// General case: row v16 holds results indexed by t16's offset from lastPropStore.
				// Offsets past the row end fall through to failure, and a stored empty entry is
				// mapped to the failure return.
				var pairs = StreamInfo.lineAvailable[v16];
				var tIndex = t16 - StreamInfo.lastPropStore;

				if (tIndex < pairs.Length) {
					var composed = pairs[tIndex];
					if (composed == PaneManagerContextEditor.SaveLine(1775060)) {
						return PaneManagerContextEditor.SaveLine(1775064);
					}
					return composed;
				}
			}
			return PaneManagerContextEditor.SaveLine(1775068);
		}

		/// <summary>
		/// Splits a syllable offset into leading, vowel and optional trailing parts by division and
		/// remainder. Offsets outside zero to SCount return ch unchanged, and a trailing part equal
		/// to its base value is omitted.
		/// </summary>
		private static string CopyLine(char ch)
		{
			var sIndex = ch - PaneManagerContextEditor.SaveLine(1775072);

			if (sIndex < PaneManagerContextEditor.SaveLine(1775076)
				? PaneManagerContextEditor.SaveLine(1775084) != 0
				: (sIndex < SCount ? 1 : 0) == PaneManagerContextEditor.SaveLine(1775080)) {
				return ch.ToString();
			}

			var sb = new StringBuilder();

			var l = PaneManagerContextEditor.SaveLine(1775088) + sIndex / NCount;
			var v = PaneManagerContextEditor.SaveLine(1775092) + sIndex % NCount / PaneManagerContextEditor.SaveLine(1775096);
			var t = PaneManagerContextEditor.SaveLine(1775100) + sIndex % PaneManagerContextEditor.SaveLine(1775104);

			sb.Append((char)l);
			sb.Append((char)v);

			if ((t == PaneManagerContextEditor.SaveLine(1775108) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1775112)) {
				sb.Append((char)t);
			}

			return sb.ToString();
		}

		/// <summary>
		/// Two arithmetic cases, tried in order. A leading-plus-vowel pair yields a syllable from
		/// the base plus the scaled linear index of both offsets. A syllable whose remainder shows
		/// no trailing part, followed by a trailing consonant within range, yields v plus that
		/// offset.
		/// </summary>
		private static int ReplaceTextFile(char v, char tIndex)
		{
			var lIndex = v - PaneManagerContextEditor.SaveLine(1775116);
			if (PaneManagerContextEditor.SaveLine(1775120) > lIndex
				? PaneManagerContextEditor.SaveLine(1775128) != 0
				: lIndex < PaneManagerContextEditor.SaveLine(1775124)) {
				var tI = tIndex - PaneManagerContextEditor.SaveLine(1775132);
				if (PaneManagerContextEditor.SaveLine(1775136) > tI
					? PaneManagerContextEditor.SaveLine(1775144) != 0
					: tI < PaneManagerContextEditor.SaveLine(1775140)) {
					return PaneManagerContextEditor.SaveLine(1775148) + (lIndex * PaneManagerContextEditor.SaveLine(1775152) + tI) * PaneManagerContextEditor.SaveLine(1775156);
				}
			}

			var sIndex = v - PaneManagerContextEditor.SaveLine(1775160);
			if (!(PaneManagerContextEditor.SaveLine(1775164) <= sIndex && sIndex < SCount)
				? PaneManagerContextEditor.SaveLine(1775176) != 0
				: sIndex % PaneManagerContextEditor.SaveLine(1775168) == PaneManagerContextEditor.SaveLine(1775172)) {
				var trailing = tIndex - PaneManagerContextEditor.SaveLine(1775180);
				if (PaneManagerContextEditor.SaveLine(1775184) > trailing
					? PaneManagerContextEditor.SaveLine(1775196) != 0
					: (trailing > PaneManagerContextEditor.SaveLine(1775188) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1775192)) {
					var composed = v + trailing;
					return composed;
				}
			}

			return PaneManagerContextEditor.SaveLine(1775200);
		}
	}
}
