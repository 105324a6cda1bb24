/*
 * Holds four ints and three ResourceInfo links; FileFactory chains nodes through managerCache and
 * clears previousQuery and outputDisposed when it reuses one.
 */
using MivaFen.Rendering;

namespace MivaFen.Render.Win
{
    internal class ResourceInfo{
		internal int dataSet;
		internal int keywordsList;
		internal int lineList;
		internal int valuesHandle;

		internal ResourceInfo previousQuery;
		internal ResourceInfo managerCache;
		internal ResourceInfo outputDisposed;

		internal ResourceInfo(int dataSet, int keywordsList, int lineList, int valuesHandle) {
			this.dataSet = dataSet;
			this.keywordsList = keywordsList;
			this.valuesHandle = valuesHandle;
			this.lineList = lineList;
		}

		internal void AddOutline(int dataSet, int keywordsList, int lineList, int valuesHandle){
			this.dataSet = dataSet;
			this.keywordsList = keywordsList;
			this.valuesHandle = valuesHandle;
			this.lineList = lineList;
		}

		internal void ReduceMemory(int dataSet, int keywordsList) {
			this.dataSet = dataSet;
			this.keywordsList = keywordsList;
		}

		/// <summary>
		/// The argument order is crossed: the first value goes to lineList and the second to
		/// valuesHandle. ExtractMemory uses the same order but adds rather than sets, so lineList
		/// 5, valuesHandle 7 and ExtractMemory(2, 3) give 7 and 10.
		/// </summary>
		internal void JoinBuilder(int dataSet, int keywordsList) {
			valuesHandle = keywordsList;
			lineList = dataSet;
		}
		internal void ExtractMemory(int dataSet, int keywordsList){
			valuesHandle += keywordsList;
			lineList += dataSet;
		}
    }
}
