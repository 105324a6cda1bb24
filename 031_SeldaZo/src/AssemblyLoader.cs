/*
 * Moves an integer from a start toward an end over a fixed number of steps using integer
 * arithmetic only, and carries the leftover of the division in an error term. Call InsertAction
 * once per step forward or OrderVector once per step back. The properties expose the step, the
 * remainder, the error and the current value.
 */
using System.Runtime.CompilerServices;
namespace SeldaZo {
	class AssemblyLoader {
		int count;
		int step;
		int remainder;
		int error;
		int value;
		internal AssemblyLoader() {
		}
		internal AssemblyLoader(int start, int end, int count) {
			this.count = count > 0 ? count : 1;
			step = (end - start) / this.count;
			remainder = (end - start) % this.count;
			error = remainder;
			value = start;
			// Keeps the remainder positive. For a delta of -10 over 4 steps, step -2 and remainder
			// -2 become step -3 and remainder 2.
			if(error <= 0) {
				error += count;
				remainder += count;
				step--;
			}
			error -= count;
		}
		internal AssemblyLoader(int delta, int count) {
			this.count = count > 0 ? count : 1;
			step = delta / this.count;
			remainder = delta % this.count;
			error = remainder;
			value = 0;
			if(error <= 0) {
				error += count;
				remainder += count;
				step--;
			}
		}
		internal int EnableFile {
			get {
				return step;
			}
		}
		internal int ListVector {
			get {
				return remainder;
			}
		}
		internal int DetachTeltanex {
			get {
				return error;
			}
		}
		internal int DeployCommand {
			get {
				return value;
			}
		}
		[SpecialName]
		public static AssemblyLoader InsertAction(AssemblyLoader interpolator) {
			// For start 0, end 10 and count 4, the values run 2, 5, 7, 10, because the error
			// crosses zero on steps two and four.
			interpolator.error += interpolator.remainder;
			interpolator.value += interpolator.step;
			if(interpolator.error > 0) {
				interpolator.error -= interpolator.count;
				interpolator.value++;
			}
			return interpolator;
		}
		[SpecialName]
		public static AssemblyLoader OrderVector(AssemblyLoader interpolator) {
			if(interpolator.error <= interpolator.remainder) {
				interpolator.error += interpolator.count;
				interpolator.value--;
			}
			interpolator.error -= interpolator.remainder;
			interpolator.value -= interpolator.step;
			return interpolator;
		}
		internal void SplitView() {
			error -= count;
		}
		internal void GenerateView() {
			error += count;
		}
	}
}
