/*
 * Holds two integers as passed, the first in activeReason and the second in reasonPosition.
 */
namespace MivaFen.View.Win {
	class ContextService {
		internal int activeReason;
		internal int reasonPosition;
		internal ContextService(int firstValue, int secondValue) {
			this.activeReason = firstValue;
			this.reasonPosition = secondValue;
		}
	}
}
