/*
 * Keeps a reusable chain of AssistantSite nodes behind a blank head: EditActivator overwrites the
 * next node or appends one, UncheckProcess rewinds to the head so later requests reuse nodes, and
 * ReduceComponent starts a new chain.
 */
namespace MivaFen.Render.Uwp
{
	internal class DriveStream
	{
		internal DriveStream()
		{
			ReduceComponent();
		}

		internal AssistantSite EditActivator(double x, double y, int type)
		{
			AssistantSite p = current.firstLine;
			if (p == null)
			{
				p = new AssistantSite(x, y, type);
				current.firstLine = p;
			}
			else
			{
				p.dataHeader = x;
				p.wrapperSet = y;
				p.variableHandle = type;
			}
			current = current.firstLine;
			return p;
		}

		internal void UncheckProcess()
		{
			current = first;
		}

		internal void ReduceComponent()
		{
			first = current = new AssistantSite(0, 0, 0);
		}

		private AssistantSite first;
		private AssistantSite current;
	}
}
