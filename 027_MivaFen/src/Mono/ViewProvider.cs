/*
 * Extends FunctionInfo with two read-only int properties and three methods, two of which share one
 * signature of three ints, a PathTree and a ResourceList.
 */
namespace MivaFen.Mono
{
	internal interface ViewProvider : FunctionInfo
	{
		int InsertFunction { get; }
		int DisposePlugin { get; }

		PathTree InsertAction(int syncObjectHandle, int firstNode);
		ResourceList ChangeProject(int syncObjectHandle, int firstNode, int nodeInstance, PathTree handlerID, ResourceList nodeID);
		ResourceList ExtractAction(int syncObjectHandle, int firstNode, int nodeInstance, PathTree handlerID, ResourceList nodeID);
	}

}
