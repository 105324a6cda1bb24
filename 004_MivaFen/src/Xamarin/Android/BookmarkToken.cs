/*
 * Maintains a PDF-style name tree in which each node holds either a flat Names array of
 * alternating key/value entries or a Kids array of child nodes whose Limits arrays give the lowest
 * and highest key beneath them. Insert, remove and lookup act on the root's Names array when it
 * exists; otherwise they descend Kids by comparing keys ordinally against Limits. A typical
 * rebuild flattens every leaf into the root (RemoveDrive), sorts the pairs (FormatDeployment),
 * then regroups them into a balanced tree of fixed fan-out (QuoteForm). Tokens can also be merged
 * by appending another root's flat Names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.Android {
	internal class BookmarkToken {

		private PdfCosDictionary root;

		/// <summary>
		/// Starts as a one-leaf tree whose empty leaf has limits ("", ""); the first insert
		/// descends into that leaf and only its upper limit grows, because no ordinal string sorts
		/// below "".
		/// </summary>
		internal BookmarkToken() {
			PdfCosDictionary leaf = new PdfCosDictionaryContainer();
			leaf[PdfNames.Names] = new PdfCosArray();
			leaf[PdfNames.Limits] = new PdfCosArray(new PdfCosObject[] { new PdfCosString(""), new PdfCosString("") });
			PdfCosArray kidsArray = new PdfCosArray();
			kidsArray.Add(leaf);
			root = new PdfCosDictionaryContainer();
			root[PdfNames.Kids] = kidsArray;
		}

		internal BookmarkToken(PdfCosDictionary root) {
			this.root = root;
		}

		internal PdfCosDictionary CopyClient {
			get { return root; }
		}

		/// <summary>
		/// Inserts a key/value pair in sorted position; when the tree has Kids, the limits along
		/// the chosen path are widened first so every ancestor's range still covers the new key.
		/// </summary>
		internal void ChangeAssistant(string name, PdfCosObject value) {
			if (root[PdfNames.Names] != null) {
				InsertName(root[PdfNames.Names] as PdfCosArray, name, value);
			} else {
				PdfCosArray kids = root[PdfNames.Kids] as PdfCosArray;
				// The leaf may lack a Names array (for example a freshly chosen Kids node), so one
				// is created before inserting.
				List<PdfCosDictionary> hierarchy = FindInsertPath(kids, name);
				UpdateLimits(hierarchy, name);
				PdfCosDictionary lastKid = hierarchy[hierarchy.Count - 1];
				PdfCosArray nameArray = lastKid[PdfNames.Names] as PdfCosArray;
				if (nameArray == null) {
					nameArray = new PdfCosArray();
					lastKid[PdfNames.Names] = nameArray;
				}
				InsertName(nameArray, name, value);
			}
		}

		/// <summary>
		/// FindPath ends the path with null when no node's limits contain the key, so that case
		/// removes nothing.
		/// </summary>
		internal void DisconnectPage(string name) {
			if (root[PdfNames.Names] != null) {
				RemoveName(root[PdfNames.Names] as PdfCosArray, name);
			} else {
				PdfCosArray kids = root[PdfNames.Kids] as PdfCosArray;
				List<PdfCosDictionary> hierarchy = FindPath(kids, name);
				PdfCosDictionary lastKid = hierarchy[hierarchy.Count - 1];
				if (lastKid != null) {
					PdfCosArray nameArray = lastKid[PdfNames.Names] as PdfCosArray;
					RemoveName(nameArray, name);
				}
			}
		}

		/// <summary>
		/// Returns null when the key is absent, either because no leaf's range contains it or
		/// because the leaf's Names holds no matching key.
		/// </summary>
		internal PdfCosObject ListVector(string name) {
			PdfCosObject result = null;
			if (root[PdfNames.Names] != null) {
				result = FindValue(root[PdfNames.Names] as PdfCosArray, name);
			} else {
				PdfCosArray kids = root[PdfNames.Kids] as PdfCosArray;
				List<PdfCosDictionary> hierarchy = FindPath(kids, name);
				PdfCosDictionary lastKid = hierarchy[hierarchy.Count - 1];
				if (lastKid != null) {
					PdfCosArray nameArray = lastKid[PdfNames.Names] as PdfCosArray;
					result = FindValue(nameArray, name);
				}
			}
			return result;
		}

		/// <summary>
		/// Appends the other token's flat root pairs after this root's own; the result is not
		/// re-sorted, so FormatDeployment is needed if order matters. Pairs held only in the other
		/// token's Kids are not merged.
		/// </summary>
		internal void ConnectDomain(BookmarkToken other) {
			PdfCosArray nameArray = root[PdfNames.Names] as PdfCosArray;
			PdfCosArray sourceNameArray = other.CopyClient[PdfNames.Names] as PdfCosArray;
			if (sourceNameArray != null) {
				if (nameArray == null) {
					root[PdfNames.Names] = sourceNameArray;
				} else {
					nameArray.AddRange(sourceNameArray);
				}
			}
		}

		/// <summary>
		/// Scans keys two entries at a time and inserts before the first key ordinally greater than
		/// the new one, so duplicates land after existing equal keys. Example: keys [a, c] and name
		/// "b" stop at index 2, giving [a, x, b, v, c, y].
		/// </summary>
		private void InsertName(PdfCosArray nameArray, string name, PdfCosObject value) {
			int index = 0;
			for (index = 0; index < nameArray.Length; index += 2) {
				PdfCosString currentNameString = nameArray[index] as PdfCosString;
				if (string.CompareOrdinal(currentNameString.Value, name) > 0) {
					break;
				}
			}
			nameArray.Insert(index, new PdfCosString(name));
			nameArray.Insert(index + 1, value);
		}

		/// <summary>
		/// Removes only the first matching pair, value first so the key's index stays valid for the
		/// second RemoveAt.
		/// </summary>
		private void RemoveName(PdfCosArray nameArray, string name) {
			int index = 0;
			for (index = 0; index < nameArray.Length; index += 2) {
				PdfCosString currentNameString = nameArray[index] as PdfCosString;
				if (string.CompareOrdinal(currentNameString.Value, name) == 0) {
					nameArray.RemoveAt(index + 1);
					nameArray.RemoveAt(index);
					return;
				}
			}
		}

		private PdfCosObject FindValue(PdfCosArray nameArray, string name) {
			PdfCosObject result = null;
			for (int i = 0; i < nameArray.Length; i += 2) {
				PdfCosString s = nameArray[i] as PdfCosString;
				if (string.CompareOrdinal(s.Value, name) == 0) {
					result = nameArray[i + 1];
					break;
				}
			}
			return result;
		}

		private List<PdfCosDictionary> FindInsertPath(PdfCosArray kids, string name) {
			List<PdfCosDictionary> hierarchy = new List<PdfCosDictionary>();
			FindInsertPath(kids, name, hierarchy);
			return hierarchy;
		}

		/// <summary>
		/// Chooses the first kid whose upper limit is at or above the key, or the last kid when the
		/// key exceeds every range, then recurses until it reaches a node without Kids; each chosen
		/// node is appended, so the list runs from the top level down to the leaf.
		/// </summary>
		private void FindInsertPath(PdfCosArray kids, string name, List<PdfCosDictionary> hierarchy) {
			PdfCosDictionary foundKid = null;
			for (int i = 0; i < kids.Length; i++) {
				foundKid = null;
				PdfCosDictionary kid = kids[i] as PdfCosDictionary;
				PdfCosArray limits = kid[PdfNames.Limits] as PdfCosArray;
				string strLowerLimit = (limits[0] as PdfCosString).Value;
				string strUpperLimit = (limits[1] as PdfCosString).Value;
				if (string.CompareOrdinal(name, strUpperLimit) <= 0) {
					foundKid = kid;
				} else if (i == kids.Length - 1) {
					foundKid = kid;
				}
				if (foundKid != null) {
					hierarchy.Add(foundKid);
					PdfCosArray fkid = foundKid[PdfNames.Kids] as PdfCosArray;
					if (fkid == null) {
						break;
					} else {
						FindInsertPath(fkid, name, hierarchy);
						return;
					}
				}
			}
		}

		/// <summary>
		/// Widens each node's limits on the path to include the new key; keys already inside a
		/// range change nothing.
		/// </summary>
		private void UpdateLimits(List<PdfCosDictionary> hierarchy, string name) {
			for (int i = 0; i < hierarchy.Count; i++) {
				PdfCosArray limits = hierarchy[i][PdfNames.Limits] as PdfCosArray;
				string strLower = (limits[0] as PdfCosString).Value;
				string strUpper = (limits[1] as PdfCosString).Value;
				if (string.CompareOrdinal(name, strLower) < 0) {
					limits[0] = new PdfCosString(name);
					limits.CloseForm = true;
				}
				if (string.CompareOrdinal(name, strUpper) > 0) {
					limits[1] = new PdfCosString(name);
					limits.CloseForm = true;
				}
			}
		}

		private List<PdfCosDictionary> FindPath(PdfCosArray kids, string name) {
			List<PdfCosDictionary> hierarchy = new List<PdfCosDictionary>();
			FindPath(kids, name, hierarchy);
			return hierarchy;
		}

		/// <summary>
		/// Unlike FindInsertPath, accepts a kid only when the key lies within both limits. A null
		/// appended at any level marks the key as not covered there.
		/// </summary>
		private void FindPath(PdfCosArray kids, string name, List<PdfCosDictionary> hierarchy) {
			bool found = false;
			for (int i = 0; i < kids.Length; i++) {
				PdfCosDictionary kid = kids[i] as PdfCosDictionary;
				PdfCosArray limits = kid[PdfNames.Limits] as PdfCosArray;
				string strLowerLimit = (limits[0] as PdfCosString).Value;
				string strUpperLimit = (limits[1] as PdfCosString).Value;
				if (string.CompareOrdinal(name, strLowerLimit) >= 0 && string.CompareOrdinal(name, strUpperLimit) <= 0) {
					hierarchy.Add(kid);
					PdfCosArray kkid = kid[PdfNames.Kids] as PdfCosArray;
					if (kkid != null) {
						FindPath(kkid, name, hierarchy);
					}
					found = true;
					break;
				}
			}
			if (!found) {
				hierarchy.Add(null);
			}
		}

		/// <summary>
		/// Gathers pairs from this node and all descendants, depth first, into one array stored on
		/// the root; existing Kids stay in place, but later lookups use the flat Names.
		/// </summary>
		internal void RemoveDrive() {
			PdfCosArray allNames = new PdfCosArray();
			CollectNames(allNames, root);
			root[PdfNames.Names] = allNames;
		}

		private void CollectNames(PdfCosArray target, PdfCosDictionary node) {
			PdfCosArray names = node[PdfNames.Names] as PdfCosArray;
			PdfCosArray kids = null;
			if (names != null) {
				for (int i = 0, c = names.Length / 2; i < c; i++) {
					PdfCosString name = names[2 * i] as PdfCosString;
					PdfCosDictionary value = names[2 * i + 1] as PdfCosDictionary;
					// Pairs whose key is not a string or whose value is not a dictionary are
					// dropped.
					if (name != null && value != null) {
						target.Add(name);
						target.Add(value);
					}
				}
			}
			kids = node[PdfNames.Kids] as PdfCosArray;
			if (kids != null) {
				for (int i = 0; i < kids.Length; i++) {
					PdfCosDictionary kid = kids[i] as PdfCosDictionary;
					CollectNames(target, kid);
				}
			}
		}

		/// <summary>
		/// Reads the root's flat Names, so it expects RemoveDrive or a flat tree beforehand.
		/// </summary>
		internal bool RebuildAspect() {
			PdfCosArray names = root[PdfNames.Names] as PdfCosArray;
			return names.Length == 0;
		}

		/// <summary>
		/// Bubble sort over pairs by ordinal key, swapping each key together with its value; it
		/// repeats passes until one makes no swap. Example: [b, 1, a, 2] becomes [a, 2, b, 1] in
		/// one pass and a second pass confirms it.
		/// </summary>
		internal void FormatDeployment() {
			PdfCosArray names = root[PdfNames.Names] as PdfCosArray;
			bool sorted = false;
			while (!sorted) {
				sorted = true;
				for (int i = 2; i < names.Length; i += 2) {
					if ((string.CompareOrdinal((names[i - 2] as PdfCosString).Value, (names[i] as PdfCosString).Value) > 0)) {
						PdfCosObject tmp = names[i - 2];
						names[i - 2] = names[i];
						names[i] = tmp;
						tmp = names[i - 1];
						names[i - 1] = names[i + 1];
						names[i + 1] = tmp;
						sorted = false;
					}
				}
			}
		}

		/// <summary>
		/// Splits the sorted flat pairs into leaves of nodeSize pairs each, then repeatedly groups
		/// nodeSize nodes under a Kids parent until one node remains, which replaces the root.
		/// Example: 10 pairs with nodeSize 4 give leaves of 4, 4 and 2, then one parent with three
		/// kids. It needs at least one pair, since each leaf's limits read its first key.
		/// </summary>
		internal void QuoteForm(int nodeSize) {
			PdfCosArray names = root[PdfNames.Names] as PdfCosArray;
			int namesCount = names.Length / 2;
			List<PdfCosDictionaryContainer> hierarchyLevel1 = new List<PdfCosDictionaryContainer>();
			List<PdfCosDictionaryContainer> hierarchyLevel2 = new List<PdfCosDictionaryContainer>();
			PdfCosArray currentNameArray = new PdfCosArray();
			PdfCosDictionaryContainer currentNameTree = new PdfCosDictionaryContainer(new PdfCosObject[] { PdfNames.Names, currentNameArray });
			for (int i = 0; i < namesCount; i++) {
				if (i != 0 && i % nodeSize == 0) {
					// Leaf limits are its first key and its last key, at Length - 2 because values
					// sit at odd indexes.
					currentNameTree[PdfNames.Limits] = new PdfCosArray(new PdfCosObject[] { currentNameArray[0], currentNameArray[currentNameArray.Length - 2] });
					hierarchyLevel1.Add(currentNameTree);
					currentNameArray = new PdfCosArray();
					currentNameTree = new PdfCosDictionaryContainer(new PdfCosObject[] { PdfNames.Names, currentNameArray });
				}
				currentNameArray.Add(names[2 * i]);
				currentNameArray.Add(names[2 * i + 1]);
			}
			currentNameTree[PdfNames.Limits] = new PdfCosArray(new PdfCosObject[] { currentNameArray[0], currentNameArray[currentNameArray.Length - 2] });
			hierarchyLevel1.Add(currentNameTree);
			while (hierarchyLevel1.Count > 1) {
				PdfCosArray currentKidsArray = new PdfCosArray();
				currentNameTree = new PdfCosDictionaryContainer(new PdfCosObject[] { PdfNames.Kids, currentKidsArray });
				for (int i = 0; i < hierarchyLevel1.Count; i++) {
					if (i != 0 && i % nodeSize == 0) {
						PdfCosDictionary frontKid = currentKidsArray[0] as PdfCosDictionary;
						PdfCosArray limitsFront = frontKid[PdfNames.Limits] as PdfCosArray;
						PdfCosString nameStart = limitsFront[0] as PdfCosString;
						PdfCosDictionary rearKid = currentKidsArray[currentKidsArray.Length - 1] as PdfCosDictionary;
						PdfCosArray limitsEnd = rearKid[PdfNames.Limits] as PdfCosArray;
						PdfCosString nameEnd = limitsEnd[1] as PdfCosString;
						// A parent's limits take the lower limit of its first kid and the upper
						// limit of its last kid.
						currentNameTree[PdfNames.Limits] = new PdfCosArray(new PdfCosObject[] { nameStart, nameEnd });
						hierarchyLevel2.Add(currentNameTree);
						currentNameTree = null;
						if (i < hierarchyLevel1.Count) {
							currentKidsArray = new PdfCosArray();
							currentNameTree = new PdfCosDictionaryContainer(new PdfCosObject[] { PdfNames.Kids, currentKidsArray });
						}
					}
					currentKidsArray.Add(hierarchyLevel1[i]);
				}
				if (currentNameTree != null) {
					PdfCosDictionary frontKid = currentKidsArray[0] as PdfCosDictionary;
					PdfCosArray limitsFront = frontKid[PdfNames.Limits] as PdfCosArray;
					PdfCosString nameStart = limitsFront[0] as PdfCosString;
					PdfCosDictionary rearKid = currentKidsArray[currentKidsArray.Length - 1] as PdfCosDictionary;
					PdfCosArray limitsEnd = rearKid[PdfNames.Limits] as PdfCosArray;
					PdfCosString nameEnd = limitsEnd[1] as PdfCosString;
					currentNameTree[PdfNames.Limits] = new PdfCosArray(new PdfCosObject[] { nameStart, nameEnd });
					hierarchyLevel2.Add(currentNameTree);
				}
				hierarchyLevel1 = hierarchyLevel2;
				hierarchyLevel2 = new List<PdfCosDictionaryContainer>();
			}
			// With a single leaf, the root becomes that leaf, so later calls take the flat Names
			// branch.
			root = hierarchyLevel1[0];
		}

	}
}
