/*
 * Maintains a PDF name tree as COS dictionaries. A node either holds a flat Names array of
 * alternating key and value entries, or Kids whose Limits give each subtree's lowest and highest
 * key. Insert, remove and lookup use the root's flat array when present, otherwise they walk down
 * Kids by ordinal key comparison. Rebuilding is a three-step sequence: DisconnectPartition
 * flattens every pair onto the root, UpdateGroup sorts that array, and ExitGroup splits it into a
 * fresh balanced tree.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.iOS
{
	internal class ComponentList
	{
		private PdfCosDictionary _dictionary;

		internal ComponentList()
		{
			PdfCosDictionaryContainer rootDictionary = new PdfCosDictionaryContainer();
			rootDictionary[PdfNames.Names] = new PdfCosArray();
			// The new tree has one leaf with empty-string limits. No key compares below ""
			// ordinally, so the first insert of "abc" leaves lower at "" and raises upper to
			// "abc".
			rootDictionary[PdfNames.Limits] = new PdfCosArray(new PdfCosObject[] { new PdfCosString(""), new PdfCosString("") });
			PdfCosArray kids = new PdfCosArray();
			kids.Add(rootDictionary);
			_dictionary = new PdfCosDictionaryContainer();
			_dictionary[PdfNames.Kids] = kids;
		}

		internal ComponentList(PdfCosDictionary dictionary)
		{
			_dictionary = dictionary;
		}

		internal PdfCosDictionary Dictionary
		{
			get { return _dictionary; }
		}

		internal void DisconnectForm(string idName, PdfCosObject childIdObject)
		{
			if (_dictionary[PdfNames.Names] != null)
			{
				InsertName(_dictionary[PdfNames.Names] as PdfCosArray, idName, childIdObject);
			}
			else
			{
				PdfCosArray kids = _dictionary[PdfNames.Kids] as PdfCosArray;

				// Limits are widened along the whole insertion path before the pair is added to
				// the leaf, so every ancestor range covers the new key.
				List<PdfCosDictionary> dictionariesPath = GetInsertionPath(kids, idName);
				UpdateLimits(dictionariesPath, idName);

				PdfCosDictionary leaf = dictionariesPath[dictionariesPath.Count - 1];
				PdfCosArray leafNames = leaf[PdfNames.Names] as PdfCosArray;

				if (leafNames == null)
				{
					leafNames = new PdfCosArray();
					leaf[PdfNames.Names] = leafNames;
				}

				InsertName(leafNames, idName, childIdObject);
			}
		}

		/// <summary>
		/// GetLookupPath ends the path with null when no range holds the key; that case removes
		/// nothing.
		/// </summary>
		internal void ResolveServer(string idName)
		{
			if (_dictionary[PdfNames.Names] != null)
			{
				RemoveName(_dictionary[PdfNames.Names] as PdfCosArray, idName);
			}
			else
			{
				PdfCosArray kids = _dictionary[PdfNames.Kids] as PdfCosArray;
				List<PdfCosDictionary> dictionariesPath = GetLookupPath(kids, idName);

				PdfCosDictionary leaf = dictionariesPath[dictionariesPath.Count - 1];

				if (leaf != null)
				{
					PdfCosArray leafNames = leaf[PdfNames.Names] as PdfCosArray;
					RemoveName(leafNames, idName);
				}
			}
		}

		internal PdfCosObject EditAspect(string idName)
		{
			PdfCosObject childIDObject = null;

			if (_dictionary[PdfNames.Names] != null)
			{
				childIDObject = FindName(_dictionary[PdfNames.Names] as PdfCosArray, idName);
			}
			else
			{
				PdfCosArray kids = _dictionary[PdfNames.Kids] as PdfCosArray;
				List<PdfCosDictionary> dictionariesPath = GetLookupPath(kids, idName);

				PdfCosDictionary leaf = dictionariesPath[dictionariesPath.Count - 1];

				if (leaf != null)
				{
					PdfCosArray leafNames = leaf[PdfNames.Names] as PdfCosArray;
					childIDObject = FindName(leafNames, idName);
				}
			}

			return childIDObject;
		}

		/// <summary>
		/// Appends the other tree's flat pairs without sorting and ignores its Kids. If this tree
		/// has no Names, it takes the other tree's array object itself.
		/// </summary>
		internal void DeleteAddin(ComponentList namesTree)
		{
			PdfCosArray names = _dictionary[PdfNames.Names] as PdfCosArray;
			PdfCosArray namesToAdd = namesTree.Dictionary[PdfNames.Names] as PdfCosArray;

			if (namesToAdd != null)
			{
				if (names == null)
				{
					_dictionary[PdfNames.Names] = namesToAdd;
				}
				else
				{
					names.AddRange(namesToAdd);
				}
			}
		}

		/// <summary>
		/// Scans keys at even indexes and inserts before the first key that sorts after idName. An
		/// equal key therefore lands after the existing one, so duplicates are kept. For keys a and
		/// c, inserting b gives index 2.
		/// </summary>
		private void InsertName(PdfCosArray names, string idName, PdfCosObject childIdObject)
		{
			int index = 0;

			for (index = 0; index < names.Length; index += 2)
			{
				if (String.CompareOrdinal(((PdfCosString)names[index]).Value, idName) > 0)
				{
					break;
				}
			}

			names.Insert(index, new PdfCosString(idName));
			names.Insert(index + 1, childIdObject);
		}

		private void RemoveName(PdfCosArray names, string idName)
		{
			int index = 0;

			for (index = 0; index < names.Length; index += 2)
			{
				if (String.CompareOrdinal(((PdfCosString)names[index]).Value, idName) == 0)
				{
					// The value is removed first so that the key's index stays valid; only the
					// first matching pair is removed.
					names.RemoveAt(index + 1);
					names.RemoveAt(index);
					break;
				}
			}
		}

		private PdfCosObject FindName(PdfCosArray names, string idName)
		{
			PdfCosObject childIDObject = null;

			for (int index = 0; index < names.Length; index += 2)
			{
				if (String.CompareOrdinal(((PdfCosString)names[index]).Value, idName) == 0)
				{
					childIDObject = names[index + 1];
					break;
				}
			}

			return childIDObject;
		}

		private List<PdfCosDictionary> GetInsertionPath(PdfCosArray kids, string idName)
		{
			List<PdfCosDictionary> subTreePath = new List<PdfCosDictionary>();
			GetInsertionPath(kids, idName, subTreePath);
			return subTreePath;
		}

		/// <summary>
		/// At each level it takes the first kid whose upper limit is not below the key, or the last
		/// kid when the key is above every range. It descends until it reaches a node without Kids.
		/// For kid ranges [a,f] and [g,m], key b picks the first, h the second and z the last.
		/// </summary>
		private void GetInsertionPath(PdfCosArray kids, string idName, List<PdfCosDictionary> subTreePath)
		{
			PdfCosDictionary subTree;

			for (int index = 0; index < kids.Length; index++)
			{
				subTree = null;

				PdfCosDictionary kid = kids[index] as PdfCosDictionary;
				PdfCosArray kidLimits = kid[PdfNames.Limits] as PdfCosArray;

				string lower = (kidLimits[0] as PdfCosString).Value;
				string upper = (kidLimits[1] as PdfCosString).Value;

				if (String.CompareOrdinal(idName, upper) <= 0)
				{
					subTree = kid;
				}
				else if (index == kids.Length - 1)
				{
					subTree = kid;
				}

				if (subTree != null)
				{
					subTreePath.Add(subTree);
					PdfCosArray subKids = subTree[PdfNames.Kids] as PdfCosArray;

					if (subKids == null)
					{
						break;
					}

					GetInsertionPath(subKids, idName, subTreePath);
					break;
				}
			}
		}

		private void UpdateLimits(List<PdfCosDictionary> dictionariesPath, string idName)
		{
			string lower, upper;

			for (int index = 0; index < dictionariesPath.Count; index++)
			{
				PdfCosArray kidLimits = dictionariesPath[index][PdfNames.Limits] as PdfCosArray;
				lower = (kidLimits[0] as PdfCosString).Value;
				upper = (kidLimits[1] as PdfCosString).Value;

				// Each bound is replaced by a new string only when the key lies outside it, and
				// the array is flagged Modified.
				if (String.CompareOrdinal(idName, lower) < 0)
				{
					kidLimits[0] = new PdfCosString(idName);
					kidLimits.Modified = true;
				}

				if (String.CompareOrdinal(idName, upper) > 0)
				{
					kidLimits[1] = new PdfCosString(idName);
					kidLimits.Modified = true;
				}
			}
		}

		private List<PdfCosDictionary> GetLookupPath(PdfCosArray kids, string idName)
		{
			List<PdfCosDictionary> subTreePath = new List<PdfCosDictionary>();
			GetLookupPath(kids, idName, subTreePath);
			return subTreePath;
		}

		/// <summary>
		/// Unlike insertion, a kid is chosen only when lower &lt;= key &lt;= upper, with no
		/// fallback. A null is appended at the first level with no match, so the caller's last path
		/// entry is null whenever the key is not covered.
		/// </summary>
		private void GetLookupPath(PdfCosArray kids, string idName, List<PdfCosDictionary> subTreePath)
		{
			bool found = false;

			for (int index = 0; index < kids.Length; index++)
			{
				PdfCosDictionary kid = kids[index] as PdfCosDictionary;

				PdfCosArray kidLimits = kid[PdfNames.Limits] as PdfCosArray;

				string lower = (kidLimits[0] as PdfCosString).Value;
				string upper = (kidLimits[1] as PdfCosString).Value;

				if (String.CompareOrdinal(idName, lower) >= 0 && String.CompareOrdinal(idName, upper) <= 0)
				{
					subTreePath.Add(kid);
					PdfCosArray subKids = kid[PdfNames.Kids] as PdfCosArray;

					if (subKids != null)
					{
						GetLookupPath(subKids, idName, subTreePath);
					}

					found = true;
					break;
				}
			}

			if (!found)
			{
				subTreePath.Add(null);
			}
		}

		internal void DisconnectPartition()
		{
			PdfCosArray names = new PdfCosArray();
			CollectNames(names, _dictionary);
			_dictionary[PdfNames.Names] = names;
		}

		/// <summary>
		/// Depth-first: a node's own pairs come before its kids' pairs. A pair is kept only when
		/// its key is a string and its value is a dictionary, and an odd trailing entry is ignored.
		/// </summary>
		private void CollectNames(PdfCosArray names, PdfCosDictionary dict)
		{
			PdfCosArray namesPair = dict[PdfNames.Names] as PdfCosArray;

			if (namesPair != null)
			{
				int pairsCount = namesPair.Length / 2;

				for (int pairIndex = 0; pairIndex < pairsCount; pairIndex++)
				{
					PdfCosString name = namesPair[2 * pairIndex] as PdfCosString;
					PdfCosDictionary val = namesPair[2 * pairIndex + 1] as PdfCosDictionary;

					if (name != null && val != null)
					{
						names.Add(name);
						names.Add(val);
					}
				}
			}

			PdfCosArray kids = dict[PdfNames.Kids] as PdfCosArray;

			if (kids != null)
			{
				for (int index = 0; index < kids.Length; index++)
				{
					PdfCosDictionary kid = kids[index] as PdfCosDictionary;
					CollectNames(names, kid);
				}
			}
		}

		/// <summary>
		/// True when the root's flat Names array has no entries; the root must already hold a Names
		/// array.
		/// </summary>
		internal bool BuildFile()
		{
			bool empty = false;

			PdfCosArray names = _dictionary[PdfNames.Names] as PdfCosArray;
			empty = names.Length == 0;

			return empty;
		}

		/// <summary>
		/// Bubble sort over pairs: the key and value at index and index+1 move together. Passes
		/// repeat until one makes no swap. Keys b, a become a, b after one swapping pass and one
		/// clean pass.
		/// </summary>
		internal void UpdateGroup()
		{
			PdfCosArray names = _dictionary[PdfNames.Names] as PdfCosArray;

			bool nameTreeSorted = false;

			while (!nameTreeSorted)
			{
				nameTreeSorted = true;

				for (int index = 2; index < names.Length; index += 2)
				{
					if (String.CompareOrdinal(((PdfCosString)names[index - 2]).Value, ((PdfCosString)names[index]).Value) > 0)
					{
						PdfCosObject obj = names[index - 2];
						names[index - 2] = names[index];
						names[index] = obj;
						obj = names[index - 1];
						names[index - 1] = names[index + 1];
						names[index + 1] = obj;

						nameTreeSorted = false;
					}
				}
			}
		}

		/// <summary>
		/// Cuts the sorted pairs into leaves of at most maxNamePairsInLeaf pairs, each limited by
		/// its first and last key. It then groups nodes into parents of the same maximum, with
		/// limits taken from the first child's lower and the last child's upper. Grouping repeats
		/// until one node remains. With 5 pairs and a maximum of 2, leaves hold 2, 2 and 1 pairs,
		/// parents hold 2 and 1 leaves, and the root holds both parents.
		/// </summary>
		internal void ExitGroup(int maxNamePairsInLeaf)
		{
			PdfCosArray names = _dictionary[PdfNames.Names] as PdfCosArray;

			int namesPairsCount = names.Length / 2;

			List<PdfCosDictionaryContainer> sourceNodes = new List<PdfCosDictionaryContainer>();
			List<PdfCosDictionaryContainer> newNodes = new List<PdfCosDictionaryContainer>();

			PdfCosArray childNames = new PdfCosArray();
			PdfCosDictionaryContainer childNode = new PdfCosDictionaryContainer(PdfNames.Names, childNames);

			for (int i = 0; i < namesPairsCount; i++)
			{
				if (i != 0 && i % maxNamePairsInLeaf == 0)
				{
					// The last key sits at Length - 2 because the final entry is its value.
					childNode[PdfNames.Limits] = new PdfCosArray(new PdfCosObject[] { childNames[0], childNames[childNames.Length - 2] });
					sourceNodes.Add(childNode);

					childNames = new PdfCosArray();
					childNode = new PdfCosDictionaryContainer(PdfNames.Names, childNames);
				}

				childNames.Add(names[2 * i]);
				childNames.Add(names[2 * i + 1]);
			}

			childNode[PdfNames.Limits] = new PdfCosArray(new PdfCosObject[] { childNames[0], childNames[childNames.Length - 2] });
			sourceNodes.Add(childNode);

			while (sourceNodes.Count > 1)
			{
				PdfCosArray parentKids = new PdfCosArray();
				childNode = new PdfCosDictionaryContainer(PdfNames.Kids, parentKids);

				for (int i = 0; i < sourceNodes.Count; i++)
				{
					if (i != 0 && i % maxNamePairsInLeaf == 0)
					{
						PdfCosString lower = (((PdfCosDictionary)parentKids[0])[PdfNames.Limits] as PdfCosArray)[0] as PdfCosString;
						PdfCosString upper = (((PdfCosDictionary)parentKids[parentKids.Length - 1])[PdfNames.Limits] as PdfCosArray)[1] as PdfCosString;
						childNode[PdfNames.Limits] = new PdfCosArray(new PdfCosObject[] { lower, upper });

						newNodes.Add(childNode);
						childNode = null;

						if (i < sourceNodes.Count)
						{
							parentKids = new PdfCosArray();
							childNode = new PdfCosDictionaryContainer(PdfNames.Kids, parentKids);
						}
					}

					parentKids.Add(sourceNodes[i]);
				}

				if (childNode != null)
				{
					PdfCosString lower = (((PdfCosDictionary)parentKids[0])[PdfNames.Limits] as PdfCosArray)[0] as PdfCosString;
					PdfCosString upper = (((PdfCosDictionary)parentKids[parentKids.Length - 1])[PdfNames.Limits] as PdfCosArray)[1] as PdfCosString;
					childNode[PdfNames.Limits] = new PdfCosArray(new PdfCosObject[] { lower, upper });

					newNodes.Add(childNode);
				}

				sourceNodes = newNodes;
				newNodes = new List<PdfCosDictionaryContainer>();
			}

			// The single remaining node replaces the old root and its entries. When it is a leaf,
			// its Limits entry is cleared.
			_dictionary = sourceNodes[0];

			if (_dictionary[PdfNames.Kids] == null)
			{
				_dictionary[PdfNames.Limits] = null;
			}
		}
	}
}
