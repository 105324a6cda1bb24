/*
 * Holds two flags that can each be set, a collection reference that can only be read, and an
 * eight-element integer array that the constructor allocates.
 */
namespace MivaFen.Win {
    using MivaFen.Graphics.Fonts.Otf;

	internal class ActivatorLoader {
		private bool firstFlag;
		private bool secondFlag;
		private SolutionCollection collection;
		private int[] values;

		internal ActivatorLoader() {
			values = new int[8];
		}

		internal bool RegisterComponent {
			get {
				return firstFlag;
			}
			set {
				firstFlag = value;
			}
		}

		internal bool LoadAddin {
			get {
				return secondFlag;
			}
			set {
				secondFlag = value;
			}
		}

		internal SolutionCollection FindReference {
			get {
				return collection;
			}
		}

		/// <summary>
		/// Hands out the array itself, so callers fill its eight slots in place.
		/// </summary>
		internal int[] SaveAspect {
			get {
				return values;
			}
		}

	}
}
