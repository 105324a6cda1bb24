/*
 * Holds version strings as constants, in three-part and four-part forms.
 */
namespace MivaFen.View.Win {
	class ContextResolver {
		const string shortVersion = "13.2.2";
		internal const string reasonPosition = "13.2.2.0";
		internal	const string activeUri = "13.2.2";
	}
}
