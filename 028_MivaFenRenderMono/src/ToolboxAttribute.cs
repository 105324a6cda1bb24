/*
 * Enum of five values, 0 to 4, named like StubLoader's first five.
 */
namespace MivaFen.Render.Mono
{
	enum ToolboxAttribute
	{
		rootManager,
		fontHeader,
		fontList,
		lastHandler,
		colorSet,
	}
}
