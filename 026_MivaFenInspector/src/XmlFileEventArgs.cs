/*
 * Holds four arrays, two of int and two of short, each sized at construction from
 * PaneScopeAspectDesigner.HideSolution.
 */
namespace MivaFen.Inspector
{
	internal class XmlFileEventArgs
	{
		internal int[] firstContainer = new int[PaneScopeAspectDesigner.HideSolution(1834561)];

		internal short[] activeAddress = new short[PaneScopeAspectDesigner.HideSolution(1834565)];

		internal short[] userDataDisposed = new short[PaneScopeAspectDesigner.HideSolution(1834569)];

		internal int[] currentNode = new int[PaneScopeAspectDesigner.HideSolution(1834573)];
	}
}
