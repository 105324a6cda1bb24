/*
 * Hands out DialogFactory nodes from a chain linked through parentNames, and reuses existing nodes
 * after SaveQueue rewinds to the head. InsertAspect starts a new chain.
 */
namespace SeldaZo {
	class SolutionStack {
		DialogFactory head;
		DialogFactory current;
		internal SolutionStack() {
			InsertAspect();
		}
		internal DialogFactory FindCondition(int left, int top, int width, int height) {
			// A reused node gets new values and cleared links, except parentNames, which keeps the
			// rest of the chain.
			DialogFactory node = current.parentNames;
			if(node == null) {
				node = new DialogFactory(left, top, width, height);
				current.parentNames = node;
			} else {
				node.queryToken = left;
				node.dataInitialized = top;
				node.currentNames = width;
				node.nextTimer = height;
				node.activeValues = null;
				node.queryCount = null;
			}
			current = current.parentNames;
			return node;
		}
		internal void SaveQueue() {
			current = head;
		}
		internal void InsertAspect() {
			head = current = new DialogFactory(32767, 32767, 0, 0);
		}
	}
}
