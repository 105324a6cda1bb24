/*
 * Declares an internal enumeration of five values, numbered zero to four by default.
 */
namespace MivaFen.Render.Xamarin.iOS {
	internal enum StubList {
		wrapperMap,
		rootLog,
		nextPath,
		windowPosition,
		managerPosition,
	}
}
