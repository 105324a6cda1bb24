/*
 * Holds one span: start x, pixel length and a cover-array offset.
 */
namespace MivaFen.Render.Xamarin.Android {
	internal class ResourceList {
		internal int firstWindow;
		internal int currentSession;
		internal int valuesMap;
		public ResourceList() {
		}
	}
}
