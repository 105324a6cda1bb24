/*
 * Keeps a reusable linked list of StubEditor nodes behind a sentinel head. ShowPage overwrites the
 * next node or appends a new one, ResolveView rewinds so nodes are reused without allocating, and
 * AttachEditor drops the whole list.
 */
namespace SeldaZo {
	internal class ConnectionInvoker {
		private StubEditor head;
		private StubEditor current;

		internal ConnectionInvoker () => AttachEditor ();

		internal StubEditor ShowPage (double x, double y, int command) {
			StubEditor item = current.lockCollection;

			if (item == null) {
				item = new StubEditor (x, y, command);
				current.lockCollection = item;
			} else {
				item.windowToken = x;
				item.childAddress = y;
				item.nodeList = command;
			}

			current = current.lockCollection;

			return item;
		}

		internal void ResolveView () => current = head;
		internal void AttachEditor () => head = current = new StubEditor (0, 0, 0);
	}
}
