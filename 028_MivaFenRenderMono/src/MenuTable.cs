/*
 * Stores a float x, y pair with an int value. Both constructors are private, so only code inside
 * the class can create instances.
 */
namespace MivaFen.Render.Mono;

internal class MenuTable
{
	internal float rootPath;

	internal float captionCollection;

	internal int addressHeader;

	private MenuTable()
	{
	}

	private MenuTable(float x, float y, int command = 0)
	{
		rootPath = x;
		captionCollection = y;
		addressHeader = command;
	}
}
