/*
 * Holds double arrays and int, uint and double scalars as internal fields; the class has no
 * methods or constructor logic, so every value keeps its default until assigned.
 */
namespace MivaFen.Render.Win {
	internal class DiskSettings {
		internal double[] dataSet;
		internal double[] keywordsList;
		internal double[] lineList;
		internal double[] valuesHandle;
		internal double previousQuery;
		internal int managerCache;
		internal int outputDisposed;
		internal int rootSyncObject;
		internal int captionInitialized;
		internal double[] activeContainer;
		internal double[] fontCache;
		internal double idCache;
		internal double addressHandle;
		internal int colorMap;
		internal int childNode;
		internal double dataLength;
		internal int pathPosition;
		internal uint fontLength;
		internal int activeColor;
		internal int wrapperCount;
	}
}
