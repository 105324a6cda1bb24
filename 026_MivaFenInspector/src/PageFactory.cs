/*
 * Owns the root ComponentAttribute of a node tree. The internal constructor builds it from a
 * SolutionList, and SaveLine writes it back through ComponentAttribute.SaveLine.
 */
using MivaFen.Graphics.OptionalContent;

namespace MivaFen.Inspector;

public class PageFactory
{
	private ComponentAttribute items;

	public ComponentAttribute NavigateXmlFile => items;

	public PageFactory()
	{
		items = new ComponentAttribute();
	}

	internal PageFactory(SolutionList array, PdfOptionalContentGroupList groups)
		: this()
	{
		PackageProvider packageProvider = null;
		// Duplicates are allowed only while parsing; the flag is cleared at the end, so later
		// additions reject them again.
		items.NavigateXmlFile = true;
		for (int i = 0; i < array.OpenQueue; i++)
		{
			if (array[i] is AspectStack groupObject)
			{
				TeltanexSettings group = groups.GetOptionalContentGroupForCosObject(groupObject);
				if (group != null)
				{
					packageProvider = new PackageProvider(group);
					items.Add(packageProvider);
				}
			}
			if (array[i] is BuilderResolver builderResolver)
			{
				packageProvider = new PackageProvider(builderResolver.AddMethod);
				items.Add(packageProvider);
			}
			if (array[i] is SolutionList subArray)
			{
				if (packageProvider != null)
				{
					packageProvider.AttachDrive = new ComponentAttribute(subArray, groups);
					continue;
				}
				// A nested list with no node before it is parsed on its own, and only its first
				// node is kept.
				ComponentAttribute componentAttribute = new ComponentAttribute(subArray, groups);
				if (componentAttribute.Count > 0)
				{
					items.Add(componentAttribute[0]);
				}
			}
		}
		items.NavigateXmlFile = false;
	}

	internal SolutionList SaveLine()
	{
		return items.SaveLine();
	}
}
