/*
 * Holds two long values and one long array behind internal get/set properties that store and
 * return the fields unchecked; the array property shares one reference with every caller.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	internal class ConditionFactory
	{
		private long keywords;
		private long valuesInitialized;
		private long[] windowEnabled;
		public ConditionFactory ()
		{
		}
		internal long EnablePackage {
			get {
				return keywords;
			}
			set {
				keywords = value;
			}
		}
		internal long SearchProject {
			get {
				return valuesInitialized;
			}
			set {
				valuesInitialized = value;
			}
		}
		internal long[] IncreaseQueue {
			get {
				return windowEnabled;
			}
			set {
				windowEnabled = value;
			}
		}
	}
}
