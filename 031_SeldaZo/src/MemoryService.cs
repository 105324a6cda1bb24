/*
 * Pools OptionsSet nodes in a linked list behind a sentinel head at (32767, 32767, 0, 0). ShowPage
 * overwrites the next node or appends a new one, and ResolveView rewinds so nodes are reused.
 */
namespace SeldaZo {
	internal class MemoryService {
		private OptionsSet head;
		private OptionsSet current;

		internal MemoryService () => AttachEditor ();

		internal OptionsSet ShowPage (int x, int y, int width, int height) {
			OptionsSet item = current.lockHeader;

			if (item == null) {
				item = new OptionsSet (x, y, width, height);
				current.lockHeader = item;
			} else {
				item.windowToken = x;
				item.childAddress = y;
				item.nodeList = width;
				item.lockCollection = height;
				// Reused nodes drop their old versionAvailable and pathCount values.
				item.versionAvailable = null;
				item.pathCount = null;
			}

			current = current.lockHeader;

			return item;
		}

		internal void ResolveView () => current = head;

		internal void AttachEditor () => head = current = new OptionsSet (32767, 32767, 0, 0);
	}
}
