/*
 * Keeps a reusable chain of EmulatorOptions nodes linked through currentUrl and starting at a
 * sentinel head. PrintStore rewinds to the head so that BatchBuildSelection resets and reuses
 * existing nodes instead of allocating new ones.
 */
namespace MivaFen.Render.Xamarin.Mac;

internal class EditorStack
{
	private EmulatorOptions head;

	private EmulatorOptions current;

	internal EditorStack()
	{
		Attach();
	}

	internal EmulatorOptions BatchBuildSelection(int x, int y, int width, int height)
	{
		EmulatorOptions node = current.currentUrl;
		if (node == null)
		{
			node = new EmulatorOptions(x, y, width, height);
			current.currentUrl = node;
		}
		else
		{
			node.optionsDisposed = x;
			node.nextOptions = y;
			node.pathMap = width;
			node.sessionCollection = height;
			node.captionList = null;
			node.currentCaption = null;
		}
		current = current.currentUrl;
		return node;
	}

	internal void PrintStore()
	{
		current = head;
	}

	internal void Attach()
	{
		// Drops the old chain. The constructor calls this so that current is never null.
		head = (current = new EmulatorOptions(32767, 32767, 0, 0));
	}
}
