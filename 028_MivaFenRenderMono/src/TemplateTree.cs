/*
 * Enum of four values, 0 to 3, named like StubLoader's first four.
 */
namespace MivaFen.Render.Mono
{
	enum TemplateTree
	{
		rootManager,
		fontHeader,
		fontList,
		lastHandler
	}
}
