/*
 * Keeps an ordered collection of GroupAttribute items in one of two modes: standalone, with a
 * read-only flag and a name lookup filled by AttachDrive, or backed by a SolutionList that
 * receives each item's RebuildAddin object. All four overrides throw when the read-only flag is
 * set. Insert, replace and remove change the backing array before the collection itself. Removal
 * uses the same index in both, so positions in the collection and the array are expected to line
 * up.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;

namespace MivaFen.Inspector;

public class AssistantType : Collection<GroupAttribute>
{
	/// <summary>
	/// Backing array; it is null after the bool constructor, and the overrides then change only
	/// this collection.
	/// </summary>
	private SolutionList array;

	private bool isReadOnly;

	/// <summary>
	/// Only the bool constructor creates this dictionary, so the string indexer and AttachDrive
	/// need an instance built that way.
	/// </summary>
	private Dictionary<string, GroupAttribute> itemsByName;

	internal bool RebuildAddin
	{
		get
		{
			return isReadOnly;
		}
		set
		{
			isReadOnly = value;
		}
	}

	[IndexerName("ReplaceComponent")]
	internal GroupAttribute this[string name]
	{
		get
		{
			GroupAttribute value = null;
			itemsByName.TryGetValue(name, out value);
			return value;
		}
	}

	internal AssistantType(bool isReadOnly)
	{
		this.isReadOnly = isReadOnly;
		itemsByName = new Dictionary<string, GroupAttribute>();
	}

	internal AssistantType(SolutionList array)
	{
		isReadOnly = false;
		this.array = array;
	}

	internal void AttachDrive(string name, GroupAttribute item)
	{
		Add(item);
		itemsByName[name] = item;
	}

	protected override void InsertItem(int index, GroupAttribute item)
	{
		if (isReadOnly)
		{
			throw new InvalidOperationException(ResourceStrings.InvalidOperation_IxmpArrayReadOnlyCollectionFormat);
		}
		if (array != null)
		{
			// Items of type AssemblyCollection are refused only when a backing array is present.
			if (item is AssemblyCollection)
			{
				throw new InvalidOperationException(ResourceStrings.InvalidOperation_MetadataCannotAssignAtomicPropertyToAnotherPropertyContainer);
			}
			// The object goes into the array only when AttachBitmap returns -1 for it, so the same
			// object is not listed there twice.
			if (array.AttachBitmap(item.RebuildAddin) == -1)
			{
				array.AddAspect(index, item.RebuildAddin);
			}
		}
		if (IndexOf(item) == -1)
		{
			base.InsertItem(index, item);
		}
	}

	protected override void SetItem(int index, GroupAttribute item)
	{
		if (isReadOnly)
		{
			throw new InvalidOperationException(ResourceStrings.InvalidOperation_IxmpArrayReadOnlyCollectionFormat);
		}
		if (array != null)
		{
			if (item is AssemblyCollection)
			{
				throw new InvalidOperationException(ResourceStrings.InvalidOperation_MetadataCannotAssignAtomicPropertyToAnotherPropertyContainer);
			}
			if (array.AttachBitmap(item.RebuildAddin) == -1)
			{
				array[index] = item.RebuildAddin;
			}
		}
		if (IndexOf(item) == -1)
		{
			base.SetItem(index, item);
		}
	}

	protected override void ClearItems()
	{
		if (isReadOnly)
		{
			throw new InvalidOperationException(ResourceStrings.InvalidOperation_IxmpPropertyArrayReadOnlyCollection);
		}
		base.ClearItems();
		if (array != null)
		{
			array.DeployNode();
		}
	}

	protected override void RemoveItem(int index)
	{
		if (isReadOnly)
		{
			throw new InvalidOperationException(ResourceStrings.InvalidOperation_IxmpPropertyArrayReadOnlyCollection);
		}
		if (array != null)
		{
			array.TestSelection(index);
		}
		base.RemoveItem(index);
	}
}
