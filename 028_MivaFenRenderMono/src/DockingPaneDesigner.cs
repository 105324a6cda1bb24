/*
 * Keeps a singly linked chain of AssemblySet nodes behind a fixed head node. Later passes reuse
 * existing nodes instead of allocating new ones.
 */
namespace MivaFen.Render.Mono;

internal class DockingPaneDesigner
{
	private AssemblySet head;

	private AssemblySet current;

	internal DockingPaneDesigner()
	{
		DisposeDomain();
	}

	/// <summary>
	/// Overwrites the node after current if one exists, or creates and links a new one, then
	/// advances current to it.
	/// </summary>
	internal AssemblySet FindCommand(double x, double y, int command)
	{
		AssemblySet vertex = current.queryHandle;
		if (vertex == null)
		{
			vertex = new AssemblySet(x, y, command);
			current.queryHandle = vertex;
		}
		else
		{
			vertex.captionCollection = x;
			vertex.addressHeader = y;
			vertex.nextWrapper = command;
		}
		current = current.queryHandle;
		return vertex;
	}

	/// <summary>
	/// Rewinds to head so that later FindCommand calls overwrite the chain from its start.
	/// </summary>
	internal void ProcessDrive()
	{
		current = head;
	}

	/// <summary>
	/// Discards the chain by starting over with a fresh, empty head.
	/// </summary>
	internal void DisposeDomain()
	{
		head = (current = new AssemblySet(0.0, 0.0, 0));
	}
}
