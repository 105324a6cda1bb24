/*
 * Base for items that wrap one AddinHelper, initially a new AspectStack.
 */
namespace MivaFen.Inspector;

public abstract class GroupAttribute
{
	protected AddinHelper lineAvailable;

	internal AddinHelper RebuildAddin => lineAvailable;

	internal GroupAttribute()
	{
		lineAvailable = new AspectStack();
	}
}
