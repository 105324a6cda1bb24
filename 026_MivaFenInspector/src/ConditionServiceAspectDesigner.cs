/*
 * Groups a designer reference with three int arrays and one byte array, each allocated whenever an
 * instance is created.
 */
namespace MivaFen.Inspector
{
    class ConditionServiceAspectDesigner
    {
        /// <summary>
        /// Nothing here assigns this field, so it stays null until code outside sets it.
        /// </summary>
        public TemplateQueueAspectDesigner userDataDisposed;
	/// <summary>
	/// Each array's length is whatever HideSolution returns for its constant, computed anew for
	/// every instance.
	/// </summary>
	public int[] firstContainer = new int[PaneScopeAspectDesigner.HideSolution(2928795)];
	public int[] activeAddress = new int[PaneScopeAspectDesigner.HideSolution(2928799)];
	public int[] currentNode = new int[PaneScopeAspectDesigner.HideSolution(2928803)];
	public byte[] addressSet = new byte[PaneScopeAspectDesigner.HideSolution(2928807)];
    }
}
