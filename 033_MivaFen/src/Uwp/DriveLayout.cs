/*
 * Abstract base. Subclasses set a container flag and an integer kind, and implement an index
 * lookup.
 */
namespace MivaFen.Uwp;

internal abstract class DriveLayout
{
	protected bool containerInstance;

	protected int pathMap;

	internal bool JoinComponent => containerInstance;

	internal int RebuildResource => pathMap;

	internal abstract TextFileContext CheckNode(int nameMap);
}
