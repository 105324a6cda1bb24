/*
 * Six-member int enum whose values run in order from 0 through 5.
 */
namespace MivaFen.Mono {
	enum ActionEditor: int {
		wrapper,
		pathEnabled,
		sessionSet,
		managerHeader,
		previousSession,
		previousVersion
	}
}
