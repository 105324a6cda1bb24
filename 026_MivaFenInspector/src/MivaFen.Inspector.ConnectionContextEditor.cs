/*
 * Exposes typed settings over an AddinHelper store. Each setter checks its value, wraps it in a
 * holder object and writes it into the helper's indexer under a SelectionLoader key. Each getter
 * reads back through a helper method, passing a looked-up name and a second value. The public
 * constructor builds the store from a new AspectStack and then sets RebuildAddin through its
 * clamping setter; the internal one adopts the helper it is given, and every property then uses
 * that helper.
 */
#pragma warning disable 1591


namespace MivaFen.Inspector
{
	public class ConnectionContext
	{
		
		public ConnectionContext() : 
			this(new AspectStack())
		{
// Assigned through the property so the starting value goes through the same clamping as any
// caller's value.
RebuildAddin = PaneManagerContextEditor.AttachDrive(2641635);
}
		internal ConnectionContext(AddinHelper helper)
		{
m_OptionsConverter = helper;
}
		#region Properties
		internal AddinHelper NavigateXmlFile
		{
			get
			{
				return m_OptionsConverter;
			}
			set
			{
				// Swapping the helper points every other property at the new store.
				m_OptionsConverter = value;
			}
		}
		public string SaveLine
		{
			get
			{
				return m_OptionsConverter.CleanPackage(IconConverterContextEditor.NavigateXmlFile(22737), (string)null);
			}
			set
			{
				// Null and empty strings are both rejected, each with ArgumentNullException.
				if (string.IsNullOrEmpty(value))
				{
					throw new System.ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(2036), IconConverterContextEditor.NavigateXmlFile(49090));
				}
				else
				{
					m_OptionsConverter[SelectionLoader.parentSyncObject] = new BuilderResolver(value);
				}
			}
		}
		public double RebuildAddin
		{
			get
			{
				return m_OptionsConverter.UnregisterWindow(IconConverterContextEditor.NavigateXmlFile(14649), PaneManagerContextEditor.AttachDrive(2641583));
			}
			set
			{
				// Out-of-range values are replaced, not rejected: one constant when below the
				// lower bound, another when above the upper bound.
				if (value < PaneManagerContextEditor.AttachDrive(2641591))
				{
					value = PaneManagerContextEditor.AttachDrive(2641599);
				}
				if (value > PaneManagerContextEditor.AttachDrive(2641607))
				{
					value = PaneManagerContextEditor.AttachDrive(2641615);
				}
				m_OptionsConverter[SelectionLoader.previousPath] = new Component(value);
			}
		}
		public bool ReplaceComponent
		{
			get
			{
				return m_OptionsConverter.SaveMemory(IconConverterContextEditor.NavigateXmlFile(49149), PaneManagerContextEditor.SaveLine(2641623) != 0);
			}
			set
			{
				m_OptionsConverter[SelectionLoader.parentVariable] = new StubResolver(value);
			}
		}
		public double[] AttachDrive
		{
			get
			{
				double[] res = null;
				SolutionList list;
				// The as-cast gives null when the entry is missing or is not a SolutionList.
				list = m_OptionsConverter[SelectionLoader.logInstance] as SolutionList;
				if (list != null)
				{
					res = list.SavePage();
				}
				return res;
			}
			set
			{
				if (value != null)
				{
					// Throws only when the length-equality result, as 1 or 0, equals the second
					// constant; otherwise the array is wrapped in a SolutionList and stored.
					if ((value.Length == PaneManagerContextEditor.SaveLine(2641627) ? 1 : 0) == PaneManagerContextEditor.SaveLine(2641631))
					{
						throw new System.ArgumentOutOfRangeException(IconConverterContextEditor.NavigateXmlFile(55886), IconConverterContextEditor.NavigateXmlFile(653011));
					}
					else
					{
						SolutionList list = new SolutionList(value);
						m_OptionsConverter[SelectionLoader.logInstance] = list;
					}
				}
				else
				{
					// A null array stores null under the key rather than an empty list.
					m_OptionsConverter[SelectionLoader.logInstance] = null;
				}
			}
		}
		#endregion
		#region Members
		AddinHelper m_OptionsConverter;
		#endregion
	}
}
