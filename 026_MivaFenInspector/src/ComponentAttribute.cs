/*
 * Holds a list of PackageProvider nodes that rejects duplicates unless NavigateXmlFile is set, and
 * converts between that tree and a flat SolutionList. The internal constructor parses a list:
 * group objects and text labels become nodes, and a nested list becomes the children of the node
 * just before it. SaveLine writes the tree back out by concatenating each node's ToggleDatabase
 * output.
 */
using System.Collections.ObjectModel;

namespace MivaFen.Inspector;

public class ComponentAttribute : Collection<PackageProvider>
{
	private bool allowDuplicates;

	internal bool NavigateXmlFile
	{
		get
		{
			return allowDuplicates;
		}
		set
		{
			allowDuplicates = value;
		}
	}

	public ComponentAttribute()
	{
		allowDuplicates = false;
	}

	internal ComponentAttribute(SolutionList array, MivaFen.Graphics.OptionalContent.PdfOptionalContentGroupList groups)
	{
		allowDuplicates = false;
		ComponentAttribute target = this;
		PackageProvider packageProvider = null;
		for (int i = 0; i < array.OpenQueue; i++)
		{
			if (array[i] is AspectStack groupObject)
			{
				TeltanexSettings group = groups.GetOptionalContentGroupForCosObject(groupObject);
				// Group objects that the group list does not know are skipped.
				if (group != null)
				{
					packageProvider = new PackageProvider(group);
					target.Add(packageProvider);
				}
			}
			if (array[i] is BuilderResolver builderResolver)
			{
				packageProvider = new PackageProvider(builderResolver.AddMethod);
				target.Add(packageProvider);
				// A label in first position makes the rest of this list its children, so [label,
				// g1, g2] yields one label node holding g1 and g2.
				if (i == 0)
				{
					target = packageProvider.AttachDrive;
				}
			}
			if (array[i] is SolutionList subArray && packageProvider != null)
			{
				packageProvider.AttachDrive = new ComponentAttribute(subArray, groups);
			}
		}
	}

	protected override void InsertItem(int index, PackageProvider newItem)
	{
		if (allowDuplicates || IndexOf(newItem) == -1)
		{
			base.InsertItem(index, newItem);
		}
	}

	protected override void SetItem(int index, PackageProvider newItem)
	{
		base.SetItem(index, newItem);
	}

	protected override void RemoveItem(int index)
	{
		base.RemoveItem(index);
	}

	protected override void ClearItems()
	{
		base.ClearItems();
	}

	internal SolutionList SaveLine()
	{
		SolutionList solutionList = new SolutionList();
		for (int i = 0; i < Count; i++)
		{
			SolutionList solutionList2 = base[i].ToggleDatabase();
			for (int j = 0; j < solutionList2.OpenQueue; j++)
			{
				solutionList.ExtractOutline(solutionList2[j]);
			}
		}
		return solutionList;
	}
}
