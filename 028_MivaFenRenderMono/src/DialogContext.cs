/*
 * Reuses a singly linked chain of ControlResolver nodes. ShowQueue creates a head node at
 * Int16.MaxValue coordinates, and RemoveNode walks a cursor forward from it. Each call reuses the
 * next existing node or appends a new one. PrintStream rewinds the cursor to the head, so later
 * calls overwrite the same nodes instead of allocating new ones.
 */
using System;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
	internal class DialogContext
	{
		private ControlResolver skipTitle;
		private ControlResolver s_string;

		internal DialogContext()
		{
		   ShowQueue();
		}

		internal ControlResolver RemoveNode(
		  int fontMap, int namesMap, int pathPosition, int filterDisposed)
		{
			// The next node after the cursor is reused when one exists. Its links are cleared so
			// that stale data does not carry over.
			ControlResolver res = s_string.fontHeader;
			if (res == null)
			{
				res = new ControlResolver(fontMap, namesMap, pathPosition, filterDisposed);
				s_string.fontHeader = res;
			}
			else
			{
				res.fontMap = fontMap;
				res.namesMap = namesMap;
				res.pathPosition = pathPosition;
				res.filterDisposed = filterDisposed;
				res.previousOutput = null;
				res.rootReason = null;
			}

			// Advances the cursor so the next call fills the following node.
			s_string = s_string.fontHeader;

			return res;
		}

		internal void PrintStream()
		{
			s_string = skipTitle;
		}

		internal void ShowQueue()
		{
		   // Resets both the head and the cursor to a new node, discarding the old chain.
		   skipTitle = s_string = new ControlResolver(Int16.MaxValue, Int16.MaxValue, 0, 0);
		}
	}
}
