/*
 * Integer DDA that spreads a difference over a number of steps using a whole part lift, a
 * remainder rem and an error term mod. HidePackage steps forward and DisconnectBookmark steps
 * backward.
 */
namespace MivaFen.Render.Xamarin.Android {
	internal class ResourceTable {
		private int count;
		private int lift;
		private int rem;
		private int mod;
		private int current;

		internal ResourceTable() {
		}

		/// <summary>
		/// For start 0, end 10 and 4 steps, lift is 2, rem is 2 and mod starts at -2, so
		/// HidePackage yields 2, 5, 7, 10. A non-positive remainder is raised by steps and lift is
		/// lowered by one.
		/// </summary>
		internal ResourceTable(int start,int end,int steps) {
			count = steps > 0 ? steps : 1;
			lift = (end - start) / count;
			rem = (end - start) % count;
			mod = rem;
			current = start;
			if(mod <= 0) {
				mod += steps;
				rem += steps;
				lift--;
			}
			mod -= steps;
		}

		/// <summary>
		/// Same split counted from 0, but mod is not reduced by steps.
		/// </summary>
		internal ResourceTable(int total,int steps) {
			count = steps > 0 ? steps : 1;
			lift = total / count;
			rem = total % count;
			mod = rem;
			current = 0;
			if(mod <= 0) {
				mod += steps;
				rem += steps;
				lift--;
			}
		}

		internal int OpenPath => lift;

		internal int GenerateResource => rem;

		internal int TogglePane => mod;

		internal int OpenTextFile => current;

		public static ResourceTable HidePackage(ResourceTable interpolator) {
			interpolator.mod += interpolator.rem;
			interpolator.current += interpolator.lift;
			if(interpolator.mod > 0) {
				interpolator.mod -= interpolator.count;
				interpolator.current++;
			}
			return interpolator;
		}

		public static ResourceTable DisconnectBookmark(ResourceTable interpolator) {
			if(interpolator.mod <= interpolator.rem) {
				interpolator.mod += interpolator.count;
				interpolator.current--;
			}
			interpolator.mod -= interpolator.rem;
			interpolator.current -= interpolator.lift;
			return interpolator;
		}

		internal void PrintFile() {
			mod -= count;
		}

		internal void InsertDatabase() {
			mod += count;
		}
	}
}
