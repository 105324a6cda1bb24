/*
 * Declares four named int constants with consecutive values 2 through 5. The default value 0 has
 * no name.
 */
namespace MivaFen.Wpf {
	internal enum SolutionSet: int
	{
		handlerHeader = 2,
		timerID = 3,
		uriMap = 4,
		reasonHeader = 5,
	}
}
