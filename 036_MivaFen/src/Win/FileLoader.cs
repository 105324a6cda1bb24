/*
 * Maintains a PDF name tree keyed by strings. Its root dictionary is either flat, holding a Names
 * array of alternating key/value entries, or split into Kids nodes that carry Limits arrays of
 * their lowest and highest keys. Insert, remove and lookup check the root for Names first and
 * otherwise walk down the Kids, comparing the key against Limits with ordinal string comparison.
 * BatchBuildWindow flattens any tree into a root Names array and ListMethod sorts it. ViewVector
 * then regroups that array into a tree of fixed fan-out, taking Limits from the first and last
 * keys of each group, so it expects the array to be flattened and sorted first.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Win
{
	internal class FileLoader
	{
		/// <summary>
		/// Root dictionary of the tree. ViewVector replaces it with a new object, so a dictionary
		/// taken earlier through RebuildEmulator is no longer the root afterwards.
		/// </summary>
		private PdfCosDictionary previousMessage;

		/// <summary>
		/// Starts an empty tree in Kids form: the root's Kids hold one leaf with an empty Names
		/// array and Limits of two empty strings. The first insert therefore goes through the Kids
		/// path and widens those Limits.
		/// </summary>
		internal FileLoader()
		{
			PdfCosDictionary pdfCosDictionary = new PdfCosDictionaryContainer();
			pdfCosDictionary[PdfNames.Names] = new PdfCosArray();
			pdfCosDictionary[PdfNames.Limits] = new PdfCosArray(new PdfCosObject[] { new PdfCosString(""), new PdfCosString("") });
			PdfCosArray pdfCosArray = new PdfCosArray();
			pdfCosArray.Add(pdfCosDictionary);
			previousMessage = new PdfCosDictionaryContainer();
			previousMessage[PdfNames.Kids] = pdfCosArray;
		}

		/// <summary>
		/// Wraps an existing root dictionary as it is, without checking its shape.
		/// </summary>
		internal FileLoader(PdfCosDictionary previousMessage)
		{
			this.previousMessage = previousMessage;
		}

		internal PdfCosDictionary RebuildEmulator => previousMessage;

		/// <summary>
		/// Adds a pair whose key is the string argument. In Kids form it takes the path from
		/// QuoteRegistry, widens the Limits of every node on it, then inserts into the last node's
		/// Names, creating that array if missing. An equal key already present is not replaced; the
		/// new pair goes after it. Example: on the default tree, inserting "b" lands in the single
		/// leaf and its Limits become ["", "b"].
		/// </summary>
		internal void ReplaceReference(string previousMessage, PdfCosObject wrapperInitialized)
		{
			if (this.previousMessage[PdfNames.Names] != null)
			{
				RebuildXmlFile(this.previousMessage[PdfNames.Names] as PdfCosArray, previousMessage, wrapperInitialized);
				return;
			}
			PdfCosArray pdfCosArray = this.previousMessage[PdfNames.Kids] as PdfCosArray;
			List<PdfCosDictionary> list = QuoteRegistry(pdfCosArray, previousMessage);
			UncheckConfig(list, previousMessage);
			PdfCosDictionary pdfCosDictionary = list[list.Count - 1];
			PdfCosArray pdfCosArray2 = pdfCosDictionary[PdfNames.Names] as PdfCosArray;
			if (pdfCosArray2 == null)
			{
				pdfCosArray2 = new PdfCosArray();
				pdfCosDictionary[PdfNames.Names] = pdfCosArray2;
			}
			RebuildXmlFile(pdfCosArray2, previousMessage, wrapperInitialized);
		}

		/// <summary>
		/// Removes the first pair whose key equals the argument. When TestEditor's path ends in
		/// null, nothing is removed. Limits are left unchanged after a removal.
		/// </summary>
		internal void CopyEmulator(string previousMessage)
		{
			if (this.previousMessage[PdfNames.Names] != null)
			{
				RemoveContext(this.previousMessage[PdfNames.Names] as PdfCosArray, previousMessage);
				return;
			}
			PdfCosArray pdfCosArray = this.previousMessage[PdfNames.Kids] as PdfCosArray;
			List<PdfCosDictionary> list = TestEditor(pdfCosArray, previousMessage);
			PdfCosDictionary pdfCosDictionary = list[list.Count - 1];
			if (pdfCosDictionary != null)
			{
				PdfCosArray cosArray = pdfCosDictionary[PdfNames.Names] as PdfCosArray;
				RemoveContext(cosArray, previousMessage);
			}
		}

		/// <summary>
		/// Returns the value of the first pair whose key matches, or null when no node's Limits
		/// cover the key or the leaf holds no such key.
		/// </summary>
		internal PdfCosObject FormatReference(string previousMessage)
		{
			PdfCosObject result = null;
			if (this.previousMessage[PdfNames.Names] != null)
			{
				result = BuildSelection(this.previousMessage[PdfNames.Names] as PdfCosArray, previousMessage);
			}
			else
			{
				PdfCosArray pdfCosArray = this.previousMessage[PdfNames.Kids] as PdfCosArray;
				List<PdfCosDictionary> list = TestEditor(pdfCosArray, previousMessage);
				PdfCosDictionary pdfCosDictionary = list[list.Count - 1];
				if (pdfCosDictionary != null)
				{
					PdfCosArray cosArray = pdfCosDictionary[PdfNames.Names] as PdfCosArray;
					result = BuildSelection(cosArray, previousMessage);
				}
			}
			return result;
		}

		/// <summary>
		/// Merges the other loader's root Names into this root. If this root has no Names it takes
		/// the other's array object itself; otherwise the pairs are appended unsorted. A Kids-form
		/// other root contributes nothing.
		/// </summary>
		internal void UnregisterPartition(FileLoader previousMessage)
		{
			PdfCosArray pdfCosArray = this.previousMessage[PdfNames.Names] as PdfCosArray;
			PdfCosArray pdfCosArray2 = previousMessage.RebuildEmulator[PdfNames.Names] as PdfCosArray;
			if (pdfCosArray2 != null)
			{
				if (pdfCosArray == null)
				{
					this.previousMessage[PdfNames.Names] = pdfCosArray2;
				}
				else
				{
					pdfCosArray.AddRange(pdfCosArray2);
				}
			}
		}

		/// <summary>
		/// Finds the insertion point by scanning keys at even indices while they compare ordinal
		/// less than or equal to the new key. Example: with keys "a" at 0 and "c" at 2, inserting
		/// "b" stops at 2, so the key goes to 2, its value to 3, and "c" shifts to 4.
		/// </summary>
		private void RebuildXmlFile(PdfCosArray previousMessage, string wrapperInitialized, PdfCosObject fontCollection)
		{
			int num = 0;
			for (num = 0; num < previousMessage.Length && string.CompareOrdinal((previousMessage[num] as PdfCosString).Value, wrapperInitialized) <= 0; num += 2)
			{
			}
			previousMessage.Insert(num, new PdfCosString(wrapperInitialized));
			previousMessage.Insert(num + 1, fontCollection);
		}

		private void RemoveContext(PdfCosArray previousMessage, string wrapperInitialized)
		{
			for (int num = 0; num < previousMessage.Length; num += 2)
			{
				if (string.CompareOrdinal((previousMessage[num] as PdfCosString).Value, wrapperInitialized) == 0)
				{
					// The value is removed before the key so that index num still points at the
					// key; only the first match is removed.
					previousMessage.RemoveAt(num + 1);
					previousMessage.RemoveAt(num);
					break;
				}
			}
		}

		/// <summary>
		/// Linear scan over keys at even indices, returning the entry after the first equal key, or
		/// null if none matches.
		/// </summary>
		private PdfCosObject BuildSelection(PdfCosArray previousMessage, string wrapperInitialized)
		{
			PdfCosObject result = null;
			for (int i = 0; i < previousMessage.Length; i += 2)
			{
				if (string.CompareOrdinal((previousMessage[i] as PdfCosString).Value, wrapperInitialized) == 0)
				{
					result = previousMessage[i + 1];
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Collects the insertion path from the given Kids array down to a node that has no Kids.
		/// </summary>
		private List<PdfCosDictionary> QuoteRegistry(PdfCosArray previousMessage, string wrapperInitialized)
		{
			List<PdfCosDictionary> list = new List<PdfCosDictionary>();
			QuoteRegistry(previousMessage, wrapperInitialized, list);
			return list;
		}

		/// <summary>
		/// At each level this picks the first kid whose upper Limit is ordinal at or above the key,
		/// or else the last kid, so a key beyond every range goes to the rightmost branch. It adds
		/// that kid, recurses into its Kids and stops scanning the level. The lower Limit is read
		/// but plays no part in the choice.
		/// </summary>
		private void QuoteRegistry(PdfCosArray previousMessage, string wrapperInitialized, List<PdfCosDictionary> fontCollection)
		{
			PdfCosDictionary pdfCosDictionary = null;
			for (int i = 0; i < previousMessage.Length; i++)
			{
				pdfCosDictionary = null;
				PdfCosDictionary pdfCosDictionary2 = previousMessage[i] as PdfCosDictionary;
				PdfCosArray pdfCosArray = pdfCosDictionary2[PdfNames.Limits] as PdfCosArray;
				_ = (pdfCosArray[0] as PdfCosString).Value;
				string value = (pdfCosArray[1] as PdfCosString).Value;
				if (string.CompareOrdinal(wrapperInitialized, value) <= 0)
				{
					pdfCosDictionary = pdfCosDictionary2;
				}
				else if (i == previousMessage.Length - 1)
				{
					pdfCosDictionary = pdfCosDictionary2;
				}
				if (pdfCosDictionary == null)
				{
					continue;
				}
				fontCollection.Add(pdfCosDictionary);
				PdfCosArray pdfCosArray2 = pdfCosDictionary[PdfNames.Kids] as PdfCosArray;
				if (pdfCosArray2 == null)
				{
					break;
				}
				QuoteRegistry(pdfCosArray2, wrapperInitialized, fontCollection);
				break;
			}
		}

		/// <summary>
		/// Widens the Limits of each node on the path to cover the key. The lower bound drops to
		/// the key when the key sorts before it, and the upper rises when the key sorts after it.
		/// Each changed array gets BuildProject set.
		/// </summary>
		private void UncheckConfig(List<PdfCosDictionary> previousMessage, string wrapperInitialized)
		{
			for (int i = 0; i < previousMessage.Count; i++)
			{
				PdfCosArray pdfCosArray = previousMessage[i][PdfNames.Limits] as PdfCosArray;
				string value = (pdfCosArray[0] as PdfCosString).Value;
				string value2 = (pdfCosArray[1] as PdfCosString).Value;
				if (string.CompareOrdinal(wrapperInitialized, value) < 0)
				{
					pdfCosArray[0] = new PdfCosString(wrapperInitialized);
					pdfCosArray.BuildProject = true;
				}
				if (string.CompareOrdinal(wrapperInitialized, value2) > 0)
				{
					pdfCosArray[1] = new PdfCosString(wrapperInitialized);
					pdfCosArray.BuildProject = true;
				}
			}
		}

		/// <summary>
		/// Collects the lookup path. Its last entry is null when the key falls outside every
		/// candidate's Limits at some level.
		/// </summary>
		private List<PdfCosDictionary> TestEditor(PdfCosArray previousMessage, string wrapperInitialized)
		{
			List<PdfCosDictionary> list = new List<PdfCosDictionary>();
			TestEditor(previousMessage, wrapperInitialized, list);
			return list;
		}

		/// <summary>
		/// Descends into the first kid whose Limits include the key, with both ends inclusive. If
		/// no kid at this level matches, null is appended, which callers read as not found. A
		/// matched node without Kids ends the path with that node.
		/// </summary>
		private void TestEditor(PdfCosArray previousMessage, string wrapperInitialized, List<PdfCosDictionary> fontCollection)
		{
			bool flag = false;
			for (int i = 0; i < previousMessage.Length; i++)
			{
				PdfCosDictionary pdfCosDictionary = previousMessage[i] as PdfCosDictionary;
				PdfCosArray pdfCosArray = pdfCosDictionary[PdfNames.Limits] as PdfCosArray;
				string value = (pdfCosArray[0] as PdfCosString).Value;
				string value2 = (pdfCosArray[1] as PdfCosString).Value;
				if (string.CompareOrdinal(wrapperInitialized, value) >= 0 && string.CompareOrdinal(wrapperInitialized, value2) <= 0)
				{
					fontCollection.Add(pdfCosDictionary);
					PdfCosArray pdfCosArray2 = pdfCosDictionary[PdfNames.Kids] as PdfCosArray;
					if (pdfCosArray2 != null)
					{
						TestEditor(pdfCosArray2, wrapperInitialized, fontCollection);
					}
					flag = true;
					break;
				}
			}
			if (!flag)
			{
				fontCollection.Add(null);
			}
		}

		/// <summary>
		/// Flattens the whole tree into a new Names array on the root, in depth-first order. The
		/// root's Kids entry stays, but the other methods check Names first.
		/// </summary>
		internal void BatchBuildWindow()
		{
			PdfCosArray pdfCosArray = new PdfCosArray();
			ClearStub(pdfCosArray, previousMessage);
			previousMessage[PdfNames.Names] = pdfCosArray;
		}

		/// <summary>
		/// Recursively copies pairs from this node's Names, then from each kid in order. Only pairs
		/// with a string key and a dictionary value are kept. A trailing odd entry is ignored,
		/// since the count is Length / 2.
		/// </summary>
		private void ClearStub(PdfCosArray previousMessage, PdfCosDictionary wrapperInitialized)
		{
			PdfCosArray pdfCosArray = wrapperInitialized[PdfNames.Names] as PdfCosArray;
			if (pdfCosArray != null)
			{
				int num = pdfCosArray.Length / 2;
				for (int i = 0; i < num; i++)
				{
					if (pdfCosArray[2 * i] is PdfCosString pdfCosString && pdfCosArray[2 * i + 1] is PdfCosDictionary pdfCosDictionary)
					{
						previousMessage.Add(pdfCosString);
						previousMessage.Add(pdfCosDictionary);
					}
				}
			}
			PdfCosArray pdfCosArray2 = wrapperInitialized[PdfNames.Kids] as PdfCosArray;
			if (pdfCosArray2 == null)
			{
				return;
			}
			for (int j = 0; j < pdfCosArray2.Length; j++)
			{
				PdfCosDictionary wrapperInitialized2 = pdfCosArray2[j] as PdfCosDictionary;
				ClearStub(previousMessage, wrapperInitialized2);
			}
		}

		/// <summary>
		/// True when the root Names array is empty. Expects the root to hold Names, as it does
		/// after BatchBuildWindow.
		/// </summary>
		internal bool InsertDisk()
		{
			return (previousMessage[PdfNames.Names] as PdfCosArray).Length == 0;
		}

		/// <summary>
		/// Bubble sort of the root Names pairs by ordinal key, moving each key and its value
		/// together and repeating passes until one pass makes no swap. Example: with keys "c" then
		/// "a", one swap puts "a" and its value at indices 0 and 1.
		/// </summary>
		internal void ListMethod()
		{
			PdfCosArray pdfCosArray = previousMessage[PdfNames.Names] as PdfCosArray;
			bool flag = false;
			while (!flag)
			{
				flag = true;
				// Steps by two so that only keys are compared, each against the key before it.
				for (int i = 2; i < pdfCosArray.Length; i += 2)
				{
					if (string.CompareOrdinal((pdfCosArray[i - 2] as PdfCosString).Value, (pdfCosArray[i] as PdfCosString).Value) > 0)
					{
						PdfCosObject pdfCosObject = pdfCosArray[i - 2];
						pdfCosArray[i - 2] = pdfCosArray[i];
						pdfCosArray[i] = pdfCosObject;
						pdfCosObject = pdfCosArray[i - 1];
						pdfCosArray[i - 1] = pdfCosArray[i + 1];
						pdfCosArray[i + 1] = pdfCosObject;
						flag = false;
					}
				}
			}
		}

		/// <summary>
		/// Rebuilds the root from the flat root Names. The argument is the most pairs per leaf and
		/// the most kids per parent; it cannot be zero, since it is used as a modulus. Leaves take
		/// consecutive pairs, and each round then groups the current level into parents until one
		/// node remains, which becomes the root. Example: 5 pairs with 2 give leaves of 2, 2 and 1
		/// pairs, then parents of 2 and 1 leaves, then a root with 2 kids.
		/// </summary>
		internal void ViewVector(int previousMessage)
		{
			PdfCosArray pdfCosArray = this.previousMessage[PdfNames.Names] as PdfCosArray;
			int num = pdfCosArray.Length / 2;
			List<PdfCosDictionaryContainer> list = new List<PdfCosDictionaryContainer>();
			List<PdfCosDictionaryContainer> list2 = new List<PdfCosDictionaryContainer>();
			PdfCosArray pdfCosArray2 = new PdfCosArray();
			PdfCosDictionaryContainer pdfCosDictionaryContainer = new PdfCosDictionaryContainer(new PdfCosObject[]
			{
				PdfNames.Names,
				pdfCosArray2
			});
			for (int i = 0; i < num; i++)
			{
				// Closes the current leaf after every argument-many pairs. Its Limits are its
				// first key and its last key, the latter at Length - 2 because the final entry is
				// a value.
				if (i != 0 && i % previousMessage == 0)
				{
					pdfCosDictionaryContainer[PdfNames.Limits] = new PdfCosArray(new PdfCosObject[]
					{
						pdfCosArray2[0],
						pdfCosArray2[pdfCosArray2.Length - 2]
					});
					list.Add(pdfCosDictionaryContainer);
					pdfCosArray2 = new PdfCosArray();
					pdfCosDictionaryContainer = new PdfCosDictionaryContainer(new PdfCosObject[]
					{
						PdfNames.Names,
						pdfCosArray2
					});
				}
				pdfCosArray2.Add(pdfCosArray[2 * i]);
				pdfCosArray2.Add(pdfCosArray[2 * i + 1]);
			}
			pdfCosDictionaryContainer[PdfNames.Limits] = new PdfCosArray(new PdfCosObject[]
			{
				pdfCosArray2[0],
				pdfCosArray2[pdfCosArray2.Length - 2]
			});
			list.Add(pdfCosDictionaryContainer);
			while (list.Count > 1)
			{
				PdfCosArray pdfCosArray3 = new PdfCosArray();
				pdfCosDictionaryContainer = new PdfCosDictionaryContainer(new PdfCosObject[]
				{
					PdfNames.Kids,
					pdfCosArray3
				});
				// A parent's Limits run from its first kid's lower Limit to its last kid's upper
				// Limit, which matches the key range when the names were sorted.
				for (int j = 0; j < list.Count; j++)
				{
					if (j != 0 && j % previousMessage == 0)
					{
						PdfCosString first = ((pdfCosArray3[0] as PdfCosDictionary)[PdfNames.Limits] as PdfCosArray)[0] as PdfCosString;
						PdfCosString last = ((pdfCosArray3[pdfCosArray3.Length - 1] as PdfCosDictionary)[PdfNames.Limits] as PdfCosArray)[1] as PdfCosString;
						pdfCosDictionaryContainer[PdfNames.Limits] = new PdfCosArray(new PdfCosObject[] { first, last });
						list2.Add(pdfCosDictionaryContainer);
						pdfCosDictionaryContainer = null;
						if (j < list.Count)
						{
							pdfCosArray3 = new PdfCosArray();
							pdfCosDictionaryContainer = new PdfCosDictionaryContainer(new PdfCosObject[]
							{
								PdfNames.Kids,
								pdfCosArray3
							});
						}
					}
					pdfCosArray3.Add(list[j]);
				}
				// Closes the final, possibly shorter, group of this level.
				if (pdfCosDictionaryContainer != null)
				{
					PdfCosString value = ((pdfCosArray3[0] as PdfCosDictionary)[PdfNames.Limits] as PdfCosArray)[0] as PdfCosString;
					PdfCosString value2 = ((pdfCosArray3[pdfCosArray3.Length - 1] as PdfCosDictionary)[PdfNames.Limits] as PdfCosArray)[1] as PdfCosString;
					pdfCosDictionaryContainer[PdfNames.Limits] = new PdfCosArray(new PdfCosObject[] { value, value2 });
					list2.Add(pdfCosDictionaryContainer);
				}
				list = list2;
				list2 = new List<PdfCosDictionaryContainer>();
			}
			this.previousMessage = list[0];
			// When all pairs fit in one leaf, that leaf is the root and its Limits entry is
			// cleared.
			if (this.previousMessage[PdfNames.Kids] == null)
			{
				this.previousMessage[PdfNames.Limits] = null;
			}
		}
	}
}
