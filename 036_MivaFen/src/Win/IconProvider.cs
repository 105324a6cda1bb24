/*
 * Contract of two boolean-returning methods, each taking a single argument of a different type.
 */
namespace MivaFen.Win
{
	internal interface IconProvider
	{
		bool SelectSolution(ResourceResolver lastFont);
		bool DisconnectMemory(CommandAttribute lastFont);
	}
}
