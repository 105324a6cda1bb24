/*
 * Internal enum of four int values, numbered 0 to 3 in declaration order.
 */
namespace MivaFen.Render.Uwp;

internal enum ConfigSite
{
	activeCategory,

	nextLine,

	manager,

	idToken,
}
