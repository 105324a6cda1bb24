/*
 * Collects points into a list and drops points that coincide with their neighbours. Appends check
 * the previous pair, and finishing trims the end of the list and, for a closed list, its
 * wrap-around to the start.
 */
using System.Collections.Generic;
namespace MivaFen.Render.Mono;

internal class ViewStack
{
	internal List<SymbolService> rootPath;

	internal ViewStack()
	{
		rootPath = new List<SymbolService>();
	}

	internal void FindBuilder(SymbolService vertex)
	{
		int count = rootPath.Count;
		// A point appended earlier is checked only once a newer one arrives, so FindCommand can
		// still replace it. CloneView also stores each pair's distance in the earlier point's
		// lockHandle.
		if (count > 1 && !rootPath[count - 2].CloneView(rootPath[count - 1]))
		{
			rootPath.RemoveAt(count - 1);
		}
		rootPath.Add(vertex);
	}

	internal void FindCommand(SymbolService vertex)
	{
		if (rootPath.Count > 0)
		{
			rootPath[rootPath.Count - 1] = vertex;
		}
		else
		{
			rootPath.Add(vertex);
		}
	}

	internal void ProcessDrive(bool closed)
	{
		int count = rootPath.Count;
		// Trailing coincident points collapse onto the newest one, so A, B, B' with B' equal to B
		// becomes A, B'.
		while (count > 1)
		{
			if (rootPath[count - 2].CloneView(rootPath[count - 1]))
			{
				break;
			}
			SymbolService last = rootPath[count - 1];
			rootPath.RemoveAt(count - 1);
			count = rootPath.Count;
			rootPath[count - 1] = last;
		}
		if (!closed)
		{
			return;
		}
		// For a closed list, trailing points that coincide with the first point are removed,
		// because the closing segment returns there.
		while (count > 1)
		{
			if (rootPath[count - 1].CloneView(rootPath[0]))
			{
				break;
			}
			rootPath.RemoveAt(count - 1);
			count = rootPath.Count;
		}
	}
}
