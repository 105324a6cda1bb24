/*
 * Pairs a PluginToken with a private AddinHelper entry that a WindowEditor can list. Assigning
 * RebuildAddin validates the token and copies its ProcessMenu into the entry, and ReplaceComponent
 * reads and writes a boolean in that same entry.
 */
using System;

namespace MivaFen.Inspector
{
	public class DiskCollection
	{
		private AddinHelper lineAvailable;
		private PluginToken managerInitialized;

		public DiskCollection(PluginToken lineAvailable)
		{
			// The entry is created before RebuildAddin is assigned, because its setter writes into
			// it.
			this.lineAvailable = new AddinHelper();
			RebuildAddin = lineAvailable;
		}

		internal AddinHelper SaveLine
		{
			get
			{
				return lineAvailable;
			}
		}

		public PluginToken RebuildAddin
		{
			get
			{
				return managerInitialized;
			}
			set
			{
				if (value == null)
				{
					throw new global::System.ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(34620));
				}
				managerInitialized = value;
				lineAvailable[SelectionLoader.fontMap] = managerInitialized.ProcessMenu;
			}
		}

		public bool ReplaceComponent
		{
			get
			{
				return lineAvailable.SaveMemory(IconConverterContextEditor.NavigateXmlFile(95700), PaneManagerContextEditor.SaveLine(1391638) != 0);
			}
			set
			{
				lineAvailable[SelectionLoader.timerCount] = new StubResolver(value);
			}
		}
	}
}
