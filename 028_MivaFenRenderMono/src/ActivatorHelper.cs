/*
 * Holds one shading vertex: a position in the first two fields and an RGB colour in the last
 * three.
 */
namespace MivaFen.Render.Mono
{
	class ActivatorHelper
	{
	    internal double syncObjectHandle;
	    internal double firstNode;
	    internal double nodeInstance;
	    internal double handlerID;
	    internal double nodeID;
		
		public ActivatorHelper()
		{
		}
	}
}
