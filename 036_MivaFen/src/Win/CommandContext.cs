/*
 * Eight values from -1 to 6, so the default zero is wrapperSet.
 */
namespace MivaFen.Win
{
	internal enum CommandContext
	{
		reasonSet = -1,
		wrapperSet = 0,
		queryID = 1,
		containerHeader = 2,
		valuesSet = 3,
		dataPosition = 4,
		messageMap = 5,
		colorToken = 6,
	}	
}
