/*
 * Steps an integer from start to end in count steps, Bresenham style: each step adds step, and the
 * remainder share is carried in error. Example: 0 to 10 in 4 steps gives step 2, remainder 2 and
 * error -2, and DisableToolbox then yields 2, 5, 7, 10. InsertResource undoes one step.
 */
namespace SeldaZo {
	internal class DiskHelper {
		private int divisor;
		private int step;
		private int remainder;
		private int error;
		private int value;

		internal DiskHelper () { }

		internal DiskHelper (int start, int end, int count) {
			divisor = count > 0 ? count : 1;
			step = (end - start) / divisor;
			remainder = (end - start) % divisor;
			error = remainder;
			value = start;

			// A non-positive remainder, as from a falling line, is moved into (0, count] by
			// borrowing one from step. For example, 0 to -3 in 2 steps gives step -2 and remainder
			// 1.
			if (error <= 0) {
				error += count;
				remainder += count;
				step--;
			}

			error -= count;
		}

		internal DiskHelper (int total, int count) {
			divisor = count > 0 ? count : 1;
			step = total / divisor;
			remainder = total % divisor;
			error = remainder;
			value = 0;

			if (error <= 0) {
				error += count;
				remainder += count;
				step--;
			}
		}

		internal int TestProject => step;
		internal int DeleteNetwork => remainder;
		internal int DisableQueue => error;
		internal int ShowPane => value;

		public static DiskHelper DisableToolbox (DiskHelper item) {
			item.error += item.remainder;
			item.value += item.step;

			if (item.error > 0) {
				item.error -= item.divisor;
				item.value++;
			}

			return item;
		}

		public static DiskHelper InsertResource (DiskHelper item) {
			if (item.error <= item.remainder - item.divisor) {
				item.error += item.divisor;
				item.value--;
			}

			item.error -= item.remainder;
			item.value -= item.step;

			return item;
		}

		internal void ToggleDrive () => error -= divisor;
		internal void UnregisterDirectory () => error += divisor;
	}
}
