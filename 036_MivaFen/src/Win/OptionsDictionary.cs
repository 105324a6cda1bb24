/*
 * Keeps an AssistantFactory and a RegistryDictionary made at construction. NavigateSelection
 * stores the given factory, passes the font to the registry's DeployAspect with null and 0, and
 * returns true once that call completes.
 */
using MivaFen.Graphics.Fonts.Otf;
using System.Xml.Serialization;

namespace MivaFen.Win
{
	internal class OptionsDictionary
	{
		private AssistantFactory decomposedStringInputFilter;
		private RegistryDictionary profileOtfEngine;

		internal OptionsDictionary()
		{
			this.profileOtfEngine = new RegistryDictionary();
		}


		internal AssistantFactory SplitDockingPane
		{
			get
			{
				return this.decomposedStringInputFilter;
			}
		}

		internal RegistryDictionary IncreaseXmlFile
		{
			get
			{
				return this.profileOtfEngine;
			}
		}



		internal bool NavigateSelection(OtfFont font, AssistantFactory raster)
		{
			this.decomposedStringInputFilter = raster;
			this.profileOtfEngine.DeployAspect(font, null, 0);
			return true;
		}
	}
}
