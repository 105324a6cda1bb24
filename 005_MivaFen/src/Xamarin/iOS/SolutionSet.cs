/*
 * Wraps a name string given at construction and returns it unchanged from ToString.
 */
using MivaFen;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS {
	internal class SolutionSet : DialogSerializer {
		
		protected string containerCache;
		
		internal SolutionSet(string name) {
			this.containerCache = name;
		}
		
		public override string ToString() {
			return this.containerCache;
		}
    }
}
