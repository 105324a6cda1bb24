/*
 * Adds nothing to AddinType; all of its behaviour is inherited.
 */
namespace MivaFen.Mono
{
	internal class PaneType : AddinType
	{
	}
}
