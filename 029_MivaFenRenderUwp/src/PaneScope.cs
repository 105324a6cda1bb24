/*
 * Internal enum of five int values, numbered 0 to 4 in declaration order.
 */
namespace MivaFen.Render.Uwp;

internal enum PaneScope
{
	activeCategory,

	nextLine,

	manager,

	idToken,

	userDataToken,
}
