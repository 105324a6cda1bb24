/*
 * Plain container of numeric state with internal fields and no behaviour; other code reads and
 * writes the fields directly, and the array fields stay null until assigned.
 */
namespace MivaFen.Render.Mono {
	class PathContext {
		internal double[] syncObjectHandle;
		internal double[] firstNode;
		internal double[] nodeInstance;
		internal double[] handlerID;
		internal double nodeID;
		internal int lastCaption;
		internal int optionsLength;
		internal int outputList;
		internal int nodePosition;
		internal double[] nodeAvailable;
		internal double[] colorCount;
		internal double filterHeader;
		internal double rootTimer;
		internal int variableCollection;
		internal int childWrapper;
		internal double urlInstance;
		internal int activeColor;
		internal uint firstLine;
		internal int propStoreCollection;
		internal int activeNode;
	}
}
