/*
 * Re-reads the points of another PluginSet one subpath at a time through a three-state machine.
 * Each subpath is buffered into a BookmarkStack. The stack's output is then returned point by
 * point, and the next subpath is loaded once that output is exhausted. CheckServer must supply
 * both collaborators before DetachContext or RebuildDirectory is called.
 */
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	class PartitionLayout : PluginSet
	{
		private PluginSet adapter;

		private BookmarkStack flat;

		private States states;
		private int pathIndex;

		double dblNx;
		double dblNy; 

		internal PartitionLayout()
		{
		}

		internal void CheckServer (PluginSet adapter, BookmarkStack flat)
        {
		    this.adapter = adapter;
		    this.flat = flat;
		}

		internal override void DetachContext (int h)
		{
            this.adapter.DetachContext(h);
		    // Rewinding the source also restarts the state machine, so the next read loads a fresh
		    // subpath.
		    states = States.ReadStart;
		}

		internal override int RebuildDirectory(ref double x, ref double y)
		{
			int type = 0;

			bool done = false;

			while (!done)
			{
				switch (states)
				{
				case States.ReadStart:
					pathIndex = this.adapter.RebuildDirectory(ref dblNx, ref dblNy);
					states = States.Flatten;
					break;
				case States.Flatten:
					if (AssistantOptions.UpdateEditor(pathIndex))
					{
						return 0;
					}
					
					// Resets the stack and seeds it with the saved start point as code 1. Upstream
					// points are then pushed until a code accepted by
					// AssistantOptions.UncheckAddin appears, and that point is saved as the next
					// subpath's start.
					flat.OrderGroup();
					flat.TestEditor(dblNx, dblNy, 1);

					bool addLast = false;

					while (true)
					{
						type = this.adapter.RebuildDirectory(ref x, ref y);

						if (AssistantOptions.RebuildDirectory(type))
						{
							pathIndex = type;

							if (AssistantOptions.UncheckAddin(type))
							{
								dblNx = x;
								dblNy = y;
								
								break;
							}
							else
							{
								flat.TestEditor(x, y, type);
							}
						}
						else
						{
							if (AssistantOptions.UpdateEditor(type))
							{
								// Setting 0 makes the next Flatten pass test that code with
								// UpdateEditor before anything is read.
								pathIndex = 0;
								break;
							}
							else if (AssistantOptions.UnregisterAction(type))
							{
								addLast = true;
								break;
							}
						}
					}
					if (addLast)
					{
						flat.TestEditor(x, y, type);
					}
					flat.EnablePath(0);
					
					states = States.ReadSegment;
					break;
				case States.ReadSegment:
					// When the stack reports an end code, control returns to Flatten for the next
					// subpath.
					type = flat.ExtractRegistry(ref x, ref y);
					if (AssistantOptions.UpdateEditor(type))
						states = States.Flatten;
					else 
						done = true;
					break;
				}
			}

			return type;
		}
		enum States
		{
			ReadStart,
			Flatten,
			ReadSegment
		}
	}
}
