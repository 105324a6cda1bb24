/*
 * Wraps an AddinHelper attribute dictionary and exposes two typed views of it. One is a
 * TeltanexDesigner value, read from a stored name and written back as a prefixed string. The other
 * is a string array kept as a SolutionList of BuilderResolver entries. NavigateXmlFile hands out
 * the dictionary, and ActivatorType.SaveEmulator stores it under its own variableID entry.
 */
using System.Collections.Generic;

namespace MivaFen.Inspector
{
	public class ConditionQueue
	{
		private AddinHelper m_attributes;

		/// <summary>
		/// The chained constructor runs first and assigns m_attributes, so the two default entries
		/// below land in the new AspectStack.
		/// </summary>
		public ConditionQueue()
			: this((AddinHelper)new AspectStack())
		{
			m_attributes[SelectionLoader.categoryHandle] = (OptionsConverter)SelectionLoader.nodeHandle;
			m_attributes[SelectionLoader.outputSet] = (OptionsConverter)SelectionLoader.optionsToken;
		}

		internal ConditionQueue(AddinHelper attributes)
		{
			m_attributes = attributes;
		}

		internal AddinHelper NavigateXmlFile
		{
			get
			{
				return m_attributes;
			}
		}

		public TeltanexDesigner SaveLine
		{
			get
			{
				TeltanexDesigner result = (TeltanexDesigner)PaneManagerContextEditor.SaveLine(1639872);
				// The fallback passed to CleanPackage is the same string the first branch tests,
				// so a fallback result maps to that branch; a name matching none of the three
				// keeps the initial value.
				string name = m_attributes.CleanPackage(IconConverterContextEditor.NavigateXmlFile(187241), IconConverterContextEditor.NavigateXmlFile(187256));

				if (name == IconConverterContextEditor.NavigateXmlFile(187256))
				{
					result = (TeltanexDesigner)PaneManagerContextEditor.SaveLine(1639876);
				}
				else if (name == IconConverterContextEditor.NavigateXmlFile(187265))
				{
					result = (TeltanexDesigner)PaneManagerContextEditor.SaveLine(1639880);
				}
				else if (name == IconConverterContextEditor.NavigateXmlFile(187282))
				{
					result = (TeltanexDesigner)PaneManagerContextEditor.SaveLine(1639884);
				}

				return result;
			}
			set
			{
				// Enum ToString yields the member name, or the number for an undefined value, and
				// it is appended to a fixed prefix.
				m_attributes[SelectionLoader.outputSet] = (OptionsConverter)new DriveLoader(IconConverterContextEditor.NavigateXmlFile(1671) + value.ToString());
			}
		}

		public string[] RebuildAddin
		{
			get
			{
				List<string> result = new List<string>();
				// A missing entry, or one that is not a SolutionList, gives an empty array rather
				// than null.
				SolutionList items = (object)m_attributes[SelectionLoader.pathInitialized] as SolutionList;

				if (items != null)
				{
					for (int i = PaneManagerContextEditor.SaveLine(1639888); i < items.OpenQueue; i += PaneManagerContextEditor.SaveLine(1639892))
					{
						result.Add(items.DetachClient(i));
					}
				}

				return result.ToArray();
			}
			set
			{
				// Null clears the entry; any other array replaces the whole list with a newly
				// built SolutionList.
				if (value == null)
				{
					m_attributes[SelectionLoader.pathInitialized] = (OptionsConverter)null;
				}
				else
				{
					SolutionList items = new SolutionList();

					for (int i = PaneManagerContextEditor.SaveLine(1639896); i < value.Length; i += PaneManagerContextEditor.SaveLine(1639900))
					{
						items.ExtractOutline(new BuilderResolver(value[i]));
					}

					m_attributes[SelectionLoader.pathInitialized] = (OptionsConverter)items;
				}
			}
		}
	}
}
