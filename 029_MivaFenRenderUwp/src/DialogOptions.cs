/*
 * Internal enum of three int values, 0 to 2, named like ConfigSite's first three.
 */
namespace MivaFen.Render.Uwp;

internal enum DialogOptions
{
	activeCategory,

	nextLine,

	manager,
}
