/*
 * Immutable record of a font, an int array, two ints and a flag, each set in the constructor and
 * exposed read-only.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp;

internal class ToolboxDesigner
{
	private OtfFont nameMap;

	private int[] currentHandler;

	private int containerInstance;

	private int pathMap;

	private bool handlerList;

	internal OtfFont JoinComponent => nameMap;

	internal int[] RebuildResource => currentHandler;

	internal int ReplaceAspect => containerInstance;

	internal int LoadRegistry => pathMap;

	internal bool EditContext => handlerList;

	internal ToolboxDesigner(OtfFont nameMap, int[] currentHandler, int containerInstance, int pathMap, bool handlerList)
	{
		this.nameMap = nameMap;
		// The array reference is stored as given, so later changes the caller makes to it show
		// through RebuildResource.
		this.currentHandler = currentHandler;
		this.containerInstance = containerInstance;
		this.pathMap = pathMap;
		this.handlerList = handlerList;
	}
}
