/*
 * Orders AssistantEditor items by ascending containerID, comparing rather than subtracting so
 * extreme values cannot overflow.
 */
using System.Collections.Generic;

namespace MivaFen.View.Win {
	class PluginEventArgs : IComparer<AssistantEditor> {
		public int Compare(AssistantEditor x, AssistantEditor y) {
			if (x.containerID < y.containerID) return -1; if(x.containerID > y.containerID) return 1; else return 0;
		}
	}
}
