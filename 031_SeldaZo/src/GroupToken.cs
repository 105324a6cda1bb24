/*
 * Every method does nothing. InsertAspect always returns 0 and leaves x and y unchanged.
 */
namespace SeldaZo {
	class GroupToken {
		internal void EnableTextFile() {
		}
		internal void DeleteMenu(double x, double y, int command) {
		}
		internal int InsertAspect(ref double x, ref double y) {
			return 0;
		}
	}
}
