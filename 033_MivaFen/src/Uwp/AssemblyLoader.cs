/*
 * Declares an internal contract extending SolutionResolver, with two read-only integer properties
 * and three methods that each take a pair of integers; two of those methods also take further
 * arguments and return a PaneSet.
 */
namespace MivaFen.Uwp
{
	internal interface AssemblyLoader : SolutionResolver
	{
		int DeleteDeployment { get; }

		int DeployDisk { get; }

		AssemblyInvoker CleanTreeNode(int logCollection, int childUrl);

		PaneSet CloneXmlFile(int logCollection, int childUrl, int keywordsEnabled, AssemblyInvoker addressList, PaneSet nameInstance);

		PaneSet EditToolbar(int logCollection, int childUrl, int keywordsEnabled, AssemblyInvoker addressList, PaneSet nameInstance);
	} // AssemblyLoader
}
