/*
 * Holds two string-keyed dictionaries, one of ActivatorResolver values and one of Stream values.
 * Both are created in the constructor and exposed through getters, so callers add to and read
 * these same instances.
 */
using System.Collections.Generic;
using System.IO;

namespace MivaFen.Inspector
{
	public class PluginDesigner
	{
		private Dictionary<string, ActivatorResolver> lineAvailable;
		internal Dictionary<string, ActivatorResolver> SaveLine
		{
			get { return lineAvailable; }
		}

		private Dictionary<string, Stream> managerInitialized;

		public Dictionary<string, Stream> RebuildAddin
		{
			get { return managerInitialized; }
		}

		public PluginDesigner ()
		{
			managerInitialized = new Dictionary<string, Stream>();
			lineAvailable = new Dictionary<string, ActivatorResolver>();
		}
	}
}
