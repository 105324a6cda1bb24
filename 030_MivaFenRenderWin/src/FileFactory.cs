/*
 * Hands out ResourceInfo nodes from a chain linked through managerCache, starting at a sentinel
 * (32767, 32767, 0, 0) held in dataSet; keywordsList marks the last node handed out.
 */
namespace MivaFen.Render.Win
{
    class FileFactory{
		ResourceInfo dataSet;
		ResourceInfo keywordsList;

		internal FileFactory() {

			DisconnectComponent();
		}
		internal ResourceInfo AttachFile(int dataSet, int keywordsList, int lineList, int valuesHandle) {
			var node = this.keywordsList.managerCache;
			// A node past the cursor is reused with its next link kept, so after ReduceNetwork
			// rewinds to the sentinel, later calls allocate nothing until the chain runs out.
			if (node == null) {
				node = new ResourceInfo(dataSet, keywordsList, lineList, valuesHandle);
				this.keywordsList.managerCache = node;
			}
			else {
				node.dataSet = dataSet;
				node.keywordsList = keywordsList;
				node.lineList = lineList;
				node.valuesHandle = valuesHandle;
				node.previousQuery = null;
				node.outputDisposed = null;
			}

			this.keywordsList = this.keywordsList.managerCache;
			return node;
		}
		internal void ReduceNetwork() {
			keywordsList = dataSet;
		}
		internal void DisconnectComponent() {
			dataSet = keywordsList = new ResourceInfo(32767, 32767, 0, 0);
		}
    }
}
