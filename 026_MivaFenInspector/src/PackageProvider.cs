/*
 * Represents one tree node with a list of child nodes that carries either a text label or a
 * TeltanexSettings group. It never holds both, because setting either property clears the other
 * and null is rejected. ToggleDatabase encodes the node as a SolutionList for
 * ComponentAttribute.SaveLine.
 */
using System;

namespace MivaFen.Inspector;

public class PackageProvider
{
	private string text;

	private TeltanexSettings group;

	private ComponentAttribute children;

	public string RebuildAddin
	{
		get
		{
			return text;
		}
		set
		{
			if (value == null)
			{
				throw new ArgumentNullException(ResourceStrings.ArgumentNull_Content);
			}
			text = value;
			group = null;
		}
	}

	public TeltanexSettings ReplaceComponent
	{
		get
		{
			return group;
		}
		set
		{
			if (value == null)
			{
				throw new ArgumentNullException(ResourceStrings.ArgumentNull_OptionalContentGroupComponent);
			}
			group = value;
			text = null;
		}
	}

	public ComponentAttribute AttachDrive
	{
		get
		{
			return children;
		}
		internal set
		{
			children = value;
		}
	}

	public PackageProvider(TeltanexSettings lineAvailable)
	{
		ReplaceComponent = lineAvailable;
		text = null;
		children = new ComponentAttribute();
	}

	public PackageProvider(string lineAvailable)
	{
		RebuildAddin = lineAvailable;
		group = null;
		children = new ComponentAttribute();
	}

	internal SolutionList ToggleDatabase()
	{
		SolutionList solutionList = new SolutionList();
		// A group is written as its object, followed by a nested list of its children if it has
		// any. A labelled node with children becomes one nested list that starts with the label,
		// such as [[A, g1, g2]]. A bare label is written as just itself.
		if (group != null)
		{
			solutionList.ExtractOutline(group.RebuildAddin);
			if (children.Count > 0)
			{
				solutionList.ExtractOutline(children.SaveLine());
			}
		}
		else if (children.Count > 0)
		{
			SolutionList labelledArray = new SolutionList();
			labelledArray.ExtractOutline(new BuilderResolver(text));
			SolutionList childArray = children.SaveLine();
			for (int i = 0; i < childArray.OpenQueue; i++)
			{
				labelledArray.ExtractOutline(childArray[i]);
			}
			solutionList.ExtractOutline(labelledArray);
		}
		else
		{
			solutionList.ExtractOutline(new BuilderResolver(text));
		}
		return solutionList;
	}
}
