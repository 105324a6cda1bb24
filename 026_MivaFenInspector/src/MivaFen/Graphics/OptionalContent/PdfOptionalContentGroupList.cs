/*
 * Keeps a collection of TeltanexSettings in step with a SolutionList of their underlying objects
 * and with a dictionary mapping each object back to its wrapper.
 * GetOptionalContentGroupForCosObject reads that dictionary and returns null for an unknown
 * object. The dictionary-taking constructor reads the list stored under
 * SelectionLoader.nodeHeader, stores an empty one if it is missing, and wraps each entry. Inserts,
 * replacements, removals and clears update all three stores at the same index.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using MivaFen.Inspector;

namespace MivaFen.Graphics.OptionalContent;

internal class PdfOptionalContentGroupList : Collection<TeltanexSettings>
{
	private Dictionary<OptionsConverter, GroupAttribute> map;

	/// <summary>
	/// When true, InsertItem skips both duplicate checks and adds the item and its object even if
	/// they are already present.
	/// </summary>
	private bool isInitialization;

	private SolutionList cosOCGArray;

	internal bool IsInitialization
	{
		get
		{
			return isInitialization;
		}
		set
		{
			isInitialization = value;
		}
	}

	internal SolutionList CosOCGArray
	{
		get
		{
			return cosOCGArray;
		}
		set
		{
			cosOCGArray = value;
		}
	}

	internal PdfOptionalContentGroupList()
	{
		cosOCGArray = new SolutionList();
		isInitialization = false;
		map = new Dictionary<OptionsConverter, GroupAttribute>();
	}

	internal PdfOptionalContentGroupList(AddinHelper cosOCPropertiesDictionary)
	{
		map = new Dictionary<OptionsConverter, GroupAttribute>();
		isInitialization = false;
		cosOCGArray = cosOCPropertiesDictionary[SelectionLoader.nodeHeader] as SolutionList;
		if (cosOCGArray == null)
		{
			cosOCGArray = new SolutionList();
			cosOCPropertiesDictionary[SelectionLoader.nodeHeader] = cosOCGArray;
		}
		for (int i = 0; i < cosOCGArray.OpenQueue; i++)
		{
			if (cosOCGArray[i] is AddinHelper cosOCG)
			{
				TeltanexSettings teltanexSettings = new TeltanexSettings(cosOCG);
				base.InsertItem(base.Count, teltanexSettings);
				map[cosOCG] = teltanexSettings;
				continue;
			}
			// Entries that are not AddinHelper are dropped from the list, and i is stepped back so
			// the entry shifted into this slot is checked as well.
			cosOCGArray.TestSelection(i);
			i--;
		}
	}

	protected override void InsertItem(int index, TeltanexSettings newItem)
	{
		if (isInitialization || IndexOf(newItem) == -1)
		{
			base.InsertItem(index, newItem);
		}
		if (isInitialization || cosOCGArray.AttachBitmap(newItem.RebuildAddin) == -1)
		{
			map[newItem.RebuildAddin] = newItem;
			// An index past the end of the array appends: with three objects, inserting at 5 adds
			// the object at position 3.
			if (index > cosOCGArray.OpenQueue)
			{
				cosOCGArray.ExtractOutline(newItem.RebuildAddin);
			}
			else
			{
				cosOCGArray.AddAspect(index, newItem.RebuildAddin);
			}
		}
	}

	protected override void SetItem(int index, TeltanexSettings newItem)
	{
		base.SetItem(index, newItem);
		cosOCGArray[index] = newItem.RebuildAddin;
		map[newItem.RebuildAddin] = newItem;
	}

	protected override void RemoveItem(int index)
	{
		OptionsConverter key = cosOCGArray[index];
		map.Remove(key);
		base.RemoveItem(index);
		cosOCGArray.TestSelection(index);
	}

	protected override void ClearItems()
	{
		base.ClearItems();
		cosOCGArray.DeployNode();
		map.Clear();
	}

	internal TeltanexSettings GetOptionalContentGroupForCosObject(OptionsConverter cosOCG)
	{
		TeltanexSettings result = null;
		if (map.ContainsKey(cosOCG))
		{
			result = map[cosOCG] as TeltanexSettings;
		}
		return result;
	}
}
