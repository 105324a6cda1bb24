/*
 * Declares an interface of two bool-returning methods, one taking a SolutionDesigner and one a
 * WindowSet.
 */
namespace MivaFen.Mono
{
	internal interface TeltanexInfo
	{
		bool AddOutline(SolutionDesigner syncObjectHandle);
		bool ListPage(WindowSet syncObjectHandle);
	}
}
