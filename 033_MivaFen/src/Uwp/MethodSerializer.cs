/*
 * Maintains a PDF name tree: a root dictionary holding either a flat Names array of alternating
 * key and value entries, or a Kids array of nodes whose Limits give the lowest and highest key
 * beneath them. Inserts, removals and lookups either work on the flat array or walk down Kids to a
 * leaf, choosing nodes by comparing the key against each node's Limits. A second set of methods
 * rebuilds the tree. Call SelectBitmap to flatten all leaf pairs into root Names, UnregisterStub
 * to sort them, and ReduceComponent to regroup them into a new balanced tree. The only state is
 * the root dictionary, which these methods replace or mutate in place.
 */
using System.Collections.Generic;using MivaFen.Core;using MivaFen.Core.Cos;
namespace MivaFen.Uwp {
#region MethodSerializer
internal class MethodSerializer
{
	/// <summary>
	/// Either a flat node with Names or an inner node with Kids; ReduceComponent replaces it with a
	/// newly built root.
	/// </summary>
	private PdfCosDictionary root;

	internal MethodSerializer()
	{
		// Starts as a root whose Kids holds one leaf with an empty Names array and a two-entry
		// Limits array, so inserts have a leaf to reach.
		PdfCosDictionaryContainer container = new PdfCosDictionaryContainer();
		container[PdfNames.Names] = new PdfCosArray();
		container[PdfNames.Limits] = new PdfCosArray(new PdfCosObject[]
			{
				new PdfCosString(""),
				new PdfCosString("")});

		PdfCosArray kids = new PdfCosArray();
		kids.Add(container);

		root = new PdfCosDictionaryContainer();
		root[PdfNames.Kids] = kids;
	}

	internal MethodSerializer(PdfCosDictionary root)
	{
		this.root = root;
	}

	internal PdfCosDictionary UnregisterClient
	{
		get
		{
			return root;
		}
	}

	internal void EnableClient(string name, PdfCosObject value)
	{
		// A Names entry on the root means the tree is flat, so no Limits need updating.
		if (root[PdfNames.Names] != null)
		{
			InsertPair(root[PdfNames.Names] as PdfCosArray, name, value);
		}
		else
		{
			PdfCosArray kids = root[PdfNames.Kids] as PdfCosArray;
			// The path runs from the top-level kid down to a leaf, and every node on it gets its
			// Limits widened before the pair goes into the last node.
			List<PdfCosDictionary> mergers = FindInsertPath(kids, name);
			UpdateLimits(mergers, name);

			PdfCosDictionary container = mergers[mergers.Count - 1];
			PdfCosArray names = container[PdfNames.Names] as PdfCosArray;
			if (names == null)
			{
				names = new PdfCosArray();
				container[PdfNames.Names] = names;
			}

			InsertPair(names, name, value);
		}
	}

	internal void ToggleView(string name)
	{
		if (root[PdfNames.Names] != null)
		{
			RemovePair(root[PdfNames.Names] as PdfCosArray, name);
		}
		else
		{
			PdfCosArray kids = root[PdfNames.Kids] as PdfCosArray;
			List<PdfCosDictionary> mergers = FindLookupPath(kids, name);

			// FindLookupPath ends the list with null when no node at some level covers the name,
			// so a null here means the key is absent and nothing is removed.
			PdfCosDictionary container = mergers[mergers.Count - 1];
			if (container != null)
			{
				PdfCosArray names = container[PdfNames.Names] as PdfCosArray;
				RemovePair(names, name);
			}
		}
	}

	/// <summary>
	/// Returns the value stored for the name, or null if the key is not found.
	/// </summary>
	internal PdfCosObject CloseConnection(string name)
	{
		PdfCosObject data = null;
		if (root[PdfNames.Names] != null)
		{
			data = FindValue(root[PdfNames.Names] as PdfCosArray, name);
		}
		else
		{
			PdfCosArray kids = root[PdfNames.Kids] as PdfCosArray;
			List<PdfCosDictionary> mergers = FindLookupPath(kids, name);
			PdfCosDictionary container = mergers[mergers.Count - 1];
			if (container != null)
			{
				PdfCosArray names = container[PdfNames.Names] as PdfCosArray;
				data = FindValue(names, name);
			}
		}

		return data;
	}

	internal void HideRegistry(MethodSerializer other)
	{
		PdfCosArray names = root[PdfNames.Names] as PdfCosArray;
		PdfCosArray activitiesNames = other.UnregisterClient[PdfNames.Names] as PdfCosArray;
		if (activitiesNames != null)
		{
			if (names == null)
			{
				// With no pairs of its own, the root takes the other tree's array instance itself.
				// Otherwise the pairs are appended after its own without re-sorting.
				root[PdfNames.Names] = activitiesNames;
			}
			else
			{
				names.AddRange(activitiesNames);
			}
		}
	}

	private void InsertPair(PdfCosArray names, string name, PdfCosObject value)
	{
		int index = 0;
		// Keys sit at even indexes. The new pair goes before the first key that sorts ordinally
		// after the name, which keeps the array sorted; a duplicate key lands after its existing
		// equal keys.
		for (index = 0; index < names.Length; index += 2)
		{
			if (string.CompareOrdinal((names[index] as PdfCosString).Value, name) > 0)
			{
				break;
			}
		}
		names.Insert(index, new PdfCosString(name));
		names.Insert(index + 1, value);
	}

	private void RemovePair(PdfCosArray names, string name)
	{
		int index = 0;
		for (index = 0; index < names.Length; index += 2)
		{
			if (string.CompareOrdinal((names[index] as PdfCosString).Value, name) == 0)
			{
				// The value is removed first, while index + 1 still points at it; removing the key
				// first would shift the value down to index.
				names.RemoveAt(index + 1);
				names.RemoveAt(index);
				return;
			}
		}
	}

	private PdfCosObject FindValue(PdfCosArray names, string name)
	{
		PdfCosObject value = null;

		for (int i = 0; i < names.Length; i += 2)
		{
			if (string.CompareOrdinal((names[i] as PdfCosString).Value, name) == 0)
			{
				value = names[i + 1];
				break;
			}
		}

		return value;
	}

	private List<PdfCosDictionary> FindInsertPath(PdfCosArray kids, string name)
	{
		List<PdfCosDictionary> path = new List<PdfCosDictionary>();
		FindInsertPath(kids, name, path);
		return path;
	}

	private void FindInsertPath(PdfCosArray nodes, string name, List<PdfCosDictionary> path)
	{
		PdfCosDictionary mergers = null;

		// Takes the first node whose upper limit is at or above the name, or the last node if the
		// name sorts past all of them. For example, with Limits [a,f] and [g,m], "h" picks the
		// second node and "z" also falls to the second.
		for (int i = 0; i < nodes.Length; i++)
		{
			mergers = null;

			PdfCosDictionary Kid = nodes[i] as PdfCosDictionary;
			PdfCosArray limits = Kid[PdfNames.Limits] as PdfCosArray;
			string lower = (limits[0] as PdfCosString).Value;
			string upper = (limits[1] as PdfCosString).Value;

			if (string.CompareOrdinal(name, upper) <= 0)
			{
				mergers = Kid;
			}
			else if (i == (nodes.Length - 1))
			{
				mergers = Kid;
			}

			if (mergers != null)
			{
				path.Add(mergers);

				PdfCosArray kids = mergers[PdfNames.Kids] as PdfCosArray;
				if (kids == null)
				{
					// A node without Kids is the leaf, so the descent ends here with that leaf
					// last in the path.
					break;
				}
				else
				{
					FindInsertPath(kids, name, path);
					return;
				}
			}
		}
	}


	private void UpdateLimits(List<PdfCosDictionary> path, string name)
	{
		for (int i = 0; i < path.Count; i++)
		{
			PdfCosArray limits = path[i][PdfNames.Limits] as PdfCosArray;
			string lower = (limits[0] as PdfCosString).Value;
			string upper = (limits[1] as PdfCosString).Value;
			// Only widens the bounds. For example, inserting "b" into a node limited to [c,k]
			// moves its lower limit to "b".
			if (string.CompareOrdinal(name, lower) < 0)
			{
				limits[0] = new PdfCosString(name);
				limits.IncreaseAssistant = true;
			}
			if (string.CompareOrdinal(name, upper) > 0)
			{
				limits[1] = new PdfCosString(name);
				limits.IncreaseAssistant = true;
			}
		}
	}

	private List<PdfCosDictionary> FindLookupPath(PdfCosArray kids, string name)
	{
		List<PdfCosDictionary> path = new List<PdfCosDictionary>();
		FindLookupPath(kids, name, path);
		return path;
	}

	private void FindLookupPath(PdfCosArray nodes, string name, List<PdfCosDictionary> path)
	{
		bool proceed = false;
		for (int i = 0; i < nodes.Length; i++)
		{
			PdfCosDictionary mergers = nodes[i] as PdfCosDictionary;
			PdfCosArray limits = mergers[PdfNames.Limits] as PdfCosArray;
			string lower = (limits[0] as PdfCosString).Value;
			string upper = (limits[1] as PdfCosString).Value;

			// Unlike the insert search, a node is entered only when the name lies inside both its
			// limits, so keys outside every range are reported as missing.
			if (string.CompareOrdinal(name, lower) >= 0)
			{
				if (string.CompareOrdinal(name, upper) <= 0)
				{
					path.Add(mergers);
					PdfCosArray kids = mergers[PdfNames.Kids] as PdfCosArray;
					if (kids != null)
					{
						FindLookupPath(kids, name, path);
					}
					proceed = true;
					break;
				}
			}
		}

		// When no node at this level covers the name, null is added so that callers can test the
		// last path entry.
		if (!proceed)
		{
			path.Add(null);
		}
	}

	internal void SelectBitmap()
	{
		PdfCosArray names = new PdfCosArray();
		// Gathers pairs depth-first, taking a node's own Names before its Kids, so the result
		// keeps the tree's left-to-right order.
		CollectNames(names, root);
		root[PdfNames.Names] = names;
	}

	private void CollectNames(PdfCosArray target, PdfCosDictionary node)
	{
		PdfCosArray names = node[PdfNames.Names] as PdfCosArray;
		if (names != null)
		{
			int count = names.Length / 2;
			for (int i = 0; i < count; i++)
			{
				PdfCosString key = names[2 * i] as PdfCosString;
				PdfCosDictionary val = names[2 * i + 1] as PdfCosDictionary;
				// Pairs whose value is not a dictionary are dropped from the flattened list.
				if ((key != null) && (val != null))
				{
					target.Add(key);
					target.Add(val);
				}
			}
		}

		PdfCosArray kids = node[PdfNames.Kids] as PdfCosArray;
		if (kids != null)
		{
			for (int i = 0; i < kids.Length; i++)
			{
				PdfCosDictionary child = kids[i] as PdfCosDictionary;
				CollectNames(target, child);
			}
		}
	}

	internal bool BatchBuildDrive()
	{
		// Requires root Names to exist, as it does after SelectBitmap.
		return ((root[PdfNames.Names] as PdfCosArray).Length == 0);
	}

	internal void UnregisterStub()
	{
		PdfCosArray names = root[PdfNames.Names] as PdfCosArray;
		bool isSorted = false;
		// Bubble sort over the keys only. Each swap moves the key and its value together, and
		// passes repeat until one pass makes no swap.
		while (!isSorted)
		{
			isSorted = true;
			for (int i = 2; i < names.Length; i += 2)
			{
				if ((string.CompareOrdinal((names[i - 2] as PdfCosString).Value, (names[i] as PdfCosString).Value)) > 0)
				{
					PdfCosObject temp = names[i - 2];
					names[i - 2] = names[i];
					names[i] = temp;
					temp = names[i - 1];
					names[i - 1] = names[i + 1];
					names[i + 1] = temp;
					isSorted = false;
				}
			}
		}
	}

	internal void ReduceComponent(int maxKids)
	{
		PdfCosArray names = root[PdfNames.Names] as PdfCosArray;
		int count = names.Length / 2;
		List<PdfCosDictionaryContainer> resources = new List<PdfCosDictionaryContainer>();
		List<PdfCosDictionaryContainer> targetResources = new List<PdfCosDictionaryContainer>();
		PdfCosArray pairs = new PdfCosArray();

		PdfCosDictionaryContainer nameTree = new PdfCosDictionaryContainer(PdfNames.Names, pairs);
		// Splits the sorted pairs into leaves of maxKids pairs each, and sets each leaf's Limits
		// to its first and last key. For example, 5 pairs with maxKids 2 give leaves of 2, 2 and 1
		// pairs.
		for (int i = 0; i < count; i++)
		{
			if ((i != 0) && ((i % maxKids) == 0))
			{
				nameTree[PdfNames.Limits] = new PdfCosArray(pairs[0], pairs[pairs.Length - 2]);
				resources.Add(nameTree);
				pairs = new PdfCosArray();
				nameTree = new PdfCosDictionaryContainer(PdfNames.Names, pairs);
			}
			pairs.Add(names[2 * i]);
			pairs.Add(names[2 * i + 1]);
		}
		nameTree[PdfNames.Limits] = new PdfCosArray(pairs[0], pairs[pairs.Length - 2]);
		resources.Add(nameTree);

		// Groups each level's nodes into parents of up to maxKids kids until one node remains. A
		// parent's Limits take the lower limit of its first kid and the upper limit of its last
		// kid. With maxKids 2, the 3 leaves become 2 parents and then 1 root.
		while (resources.Count > 1)
		{
			PdfCosArray kids = new PdfCosArray();
			nameTree = new PdfCosDictionaryContainer(PdfNames.Kids, kids);
			for (int i = 0; i < resources.Count; i++)
			{
				if ((i != 0) && ((i % maxKids) == 0))
				{
					PdfCosString lower = ((kids[0] as PdfCosDictionary)[PdfNames.Limits] as PdfCosArray)[0] as PdfCosString;
					PdfCosString upper = ((kids[kids.Length - 1] as PdfCosDictionary)[PdfNames.Limits] as PdfCosArray)[1] as PdfCosString;
					nameTree[PdfNames.Limits] = new PdfCosArray(lower, upper);
					targetResources.Add(nameTree);
					nameTree = null;
					if (i < resources.Count)
					{
						kids = new PdfCosArray();
						nameTree = new PdfCosDictionaryContainer(PdfNames.Kids, kids);
					}
				}
				kids.Add(resources[i]);
			}

			if (nameTree != null)
			{
				PdfCosString lower = ((kids[0] as PdfCosDictionary)[PdfNames.Limits] as PdfCosArray)[0] as PdfCosString;
				PdfCosString upper = ((kids[kids.Length - 1] as PdfCosDictionary)[PdfNames.Limits] as PdfCosArray)[1] as PdfCosString;
				nameTree[PdfNames.Limits] = new PdfCosArray(lower, upper);
				targetResources.Add(nameTree);
			}

			resources = targetResources;
			targetResources = new List<PdfCosDictionaryContainer>();
		}

		root = resources[0];
		// When everything fits in one leaf, that leaf becomes the root, and its Limits entry is
		// cleared so only Names remains.
		if (root[PdfNames.Kids] == null)
		{
			root[PdfNames.Limits] = null;
		}
	}
}
#endregion
}
