/*
 * Fills a two-element uint pair through two lookups and compares two pairs element by element for
 * equality.
 */
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics.Fonts.TrueType;

namespace MivaFen.Uwp;

internal class ResourceContext
{
	internal uint[] nameMap = new uint[2];

	internal void DisconnectActivity(OtfFont nameMap, int[] currentHandler, uint containerInstance)
	{
		for (uint index = 0u; index < 2; index++)
		{
			// containerInstance is passed by ref, so the second lookup starts from whatever value
			// the first one left.
			bool found = NetworkOptions.DisableToolbox(nameMap, PluginEditor.handlerList[(int)index], currentHandler, ref containerInstance, out this.nameMap[(int)index]);
		}
	}

	internal bool ShowDirectory(ResourceContext nameMap)
	{
		return this.nameMap[0] == nameMap.nameMap[0] && this.nameMap[1] == nameMap.nameMap[1];
	}
}
