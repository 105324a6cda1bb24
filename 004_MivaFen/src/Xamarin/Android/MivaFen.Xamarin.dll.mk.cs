/*
 * Converts a string to a composed normal form in three passes that must run in this order. First,
 * each character is expanded: Hangul syllables arithmetically, others through a sorted lookup into
 * replacement strings, and unmapped characters are kept. Next, runs of nonzero combining classes
 * are stably sorted. Last, marks are merged pairwise into the most recent starter. Combining
 * classes and composition indices come from two-level tables indexed by a character's high byte,
 * then its low byte.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Java.Interop;
using Android.Runtime;

namespace MivaFen.Xamarin.Android {
	internal class DeploymentLayout
	{
		private const int SBase = 0xac00;
		private const int LBase = 0x1100;
		private const int VBase = 0x1161;
		private const int TBase = 0x11a7;
		private const int LCount = 19;
		private const int VCount = 21;
		private const int TCount = 28;

		/// <summary>
		/// NCount is VCount * TCount (21 * 28), so SCount covers 11172 precomposed syllables.
		/// </summary>
		static readonly int NCount = 588;
		static readonly int SCount = 19 * NCount;

		internal static string PrintImage (String source)
		{
			var sb = new StringBuilder ();
			int prev, last;
			for (int i = 0; i < source.Length; ++i) {
				char c = source [i];
				// Characters past the last syllable but within this bound are returned unchanged
				// by DecomposeHangul.
				if (c >= SBase && c <= 0xd7af) {
					sb.Append (DecomposeHangul(c));
					continue;
				}
				int idx = FindMapIndex (c);
				if (idx == -1) {
					sb.Append(c);
					continue;
				}
				sb.Append (ResourceInvoker.versionCache [idx]);
			}
			ReorderCombiningMarks(sb);
			// last holds the index of the most recent class-0 character and prev the class of the
			// preceding character; composition only targets sb[last].
			prev = 0;
			last = 0;
			for (int i = 0; i < sb.Length; ++i) {
				int cpos = GetCombiningClass (sb [i]);
				if (i > 0) {
					if (prev == 0 || prev != cpos) {
						char s = sb [last];
						char c = sb [i];
						int combined = Compose(s, c);
						if (combined != -1) {
							sb [last] = (char)combined;
							// The i-- makes the loop re-examine the character that slid into
							// position i. If that position is the starter itself, prev resets to
							// 0.
							sb.Remove (i--, 1);
							if (i == last) {
								prev = 0;
								continue;
							}
							prev = GetCombiningClass (sb [i - 1]);
							continue;
						}
					}
				}
				if (cpos == 0)
					last = i;
				prev = cpos;
			}
			return sb.ToString ();
		}

		private static int FindMapIndex (char c)
		{
			// The table stores key/value pairs at even/odd positions, and keys must be sorted
			// ascending for this binary search.
			int start = 0, end = AspectDictionary.versionCache.Length/2;
			while(true) {
				int mid = (start + end)/2;
				int myKey = AspectDictionary.versionCache [mid * 2];
				if (c == myKey)
					return AspectDictionary.versionCache [mid * 2 + 1];
				else if (mid == start)
					return -1;
				else if (c > myKey)
					start = mid;
				else
					end = mid;
			}
		}

		private static int GetCombiningClass (char c)
		{
			// The high byte picks a page row; a row index of -1 means every character on that page
			// has class 0.
			int idx = c >> 8;
			int c2 = c & 0xff;
			int i = MemoryHelper.currentHandler [idx];
			return i > -1 ? MemoryHelper.versionCache [i, c2] : 0;
		}

		private static void ReorderCombiningMarks (StringBuilder s)
		{
			bool finished = false;
			while(!finished) {
				finished = true;
				int l;
				if (s.Length > 0) {
					l = GetCombiningClass (s [0]);
				} else {
					l = 0;
				}
				for (int i = 0; i < s.Length - 1; ++i) {
					int n = GetCombiningClass (s [i + 1]);
					if (n != 0) {
						if (l > n) {
							// Moves the mark left past each predecessor of higher class; starters
							// stop it because class 0 is never greater than n.
							for (int j = i + 1; j > 0; --j) {
								if (GetCombiningClass (s [j - 1]) <= n)
									break;
								char t = s [j];
								s [j] = s [j - 1];
								s [j - 1] = t;
								finished = false;
							}
							// The character now at i+1 is the one that had class l, so l carries
							// forward.
							n = l;
						}
					}
					l = n;
				}
			}
		}

		private static int GetCompositionIndex (char c)
		{
			return c >> 8 < PartitionLoader.lastWrapper.Length 
				? PartitionLoader.lastWrapper [c >> 8] == -1 
					? -1
					: PartitionLoader.lineDisposed [PartitionLoader.lastWrapper [c >> 8], c & 0xff]
				: -1;
		}

		private static int Compose (char s, char c)
		{
			int mapped = ComposeHangul(s, c);
			if (mapped != -1)
				return mapped;

			int li = GetCompositionIndex (s);
			// First indices in this range compose with exactly one second character, stored with
			// its result in a pair table.
			if (li >= PartitionLoader.sessionSet && li < PartitionLoader.nodeCache) {
				if (c == PartitionLoader.currentHandler [li - PartitionLoader.sessionSet, 0]) {
					return PartitionLoader.currentHandler [li - PartitionLoader.sessionSet, 1];
				} else {
					return -1;
				}
			}
			int ci = GetCompositionIndex (c);
			// Second indices at or above nodeCache compose with exactly one first character.
			if (ci >= PartitionLoader.nodeCache) {
				if (s == PartitionLoader.activeTimer [ci - PartitionLoader.nodeCache, 0]) {
					return PartitionLoader.activeTimer [ci - PartitionLoader.nodeCache, 1];
				} else {
					return -1;
				}
			}

			if (li >= 0 && li < PartitionLoader.optionsCount && ci >= PartitionLoader.optionsCount && ci < PartitionLoader.sessionSet) {
				char[] a = PartitionLoader.versionCache [li];
				if (ci - PartitionLoader.optionsCount < a.Length) {
					char d = a [ci - PartitionLoader.optionsCount];
					// A zero entry in the general table means the pair has no composite.
					return d == 0 ? -1 : d;
				}
			}
			return  -1;
		}

		private static string DecomposeHangul (char  c)
		{
			int sIndex = c - SBase;
			if (sIndex < 0 || sIndex >= SCount)
				return c.ToString ();
			var s = new StringBuilder ();
			// For U+AC01, sIndex is 1, giving 0x1100, 0x1161 and 0x11A8.
			int p1 = LBase + (sIndex / NCount);
			int p2 = VBase + (sIndex % NCount / TCount);
			int p3 = TBase + (sIndex % TCount);
			s.Append ((char) p1);
			s.Append ((char) p2);
			if (p3 != TBase)
				s.Append ((char) p3);
			return s.ToString ();
		}

		private static int ComposeHangul (char s, char c)
		{
			int z1 = s - LBase;
			if(0 <= z1 && z1 < LCount) {
				int z2 = c - VBase;
				if (0 <= z2 && z2 < VCount) {
					// An L+V pair yields a syllable without a trailing consonant, e.g. 0x1100 +
					// 0x1161 gives 0xAC00.
					return SBase + (z1 * VCount + z2) * TCount;
				}
			}

			int z3 = s - SBase;

			if (0 <= z3 && z3 < SCount && z3 % TCount == 0) {
				int z4 = c - TBase;
				// z4 of 0 is excluded because TBase itself denotes no trailing consonant; 0xAC00 +
				// 0x11A8 gives 0xAC01.
				if (0 < z4 && z4 < TCount) {
					return s + z4;
				}
			}
			return -1;
		}
	}
}
