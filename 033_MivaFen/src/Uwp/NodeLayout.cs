/*
 * Enum of four sequential codes, 0 through 3.
 */
namespace MivaFen.Uwp
{
	internal enum NodeLayout
	{
		timer = 0x0000,
		nextContainer = 0x0001,
		valuesMap = 0x0002,
		captionEnabled = 0x0003,
	}
}
