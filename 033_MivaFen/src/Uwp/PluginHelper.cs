/*
 * Enum of five sequential codes, 0 through 4.
 */
namespace MivaFen.Uwp
{
	internal enum PluginHelper
	{
		timer = 0x0000,
		nextContainer = 0x0001,
		valuesMap = 0x0002,
		captionEnabled = 0x0003,
		containerID = 0x0004,
	}
}
