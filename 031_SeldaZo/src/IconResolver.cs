/*
 * Keeps a reusable chain of ProjectService nodes behind a sentinel head. CloseAssistant fills the
 * node after current and appends a new one only when none exists. LoadImage rewinds, so later
 * calls overwrite existing nodes, and ResolveNode discards the whole chain.
 */
namespace SeldaZo
{
	internal class IconResolver
	{
		private ProjectService first;

		private ProjectService current;

		internal IconResolver()
		{
			ResolveNode();
		}

		internal ProjectService CloseAssistant(double x, double y, int command)
		{
			ProjectService projectService = this.current.cancelCollection;
			if (projectService == null)
			{
				projectService = new ProjectService(x, y, command);
				this.current.cancelCollection = projectService;
			}
			else
			{
				projectService.keywordsDisposed = x;
				projectService.filterID = y;
				projectService.activeName = command;
			}
			this.current = this.current.cancelCollection;
			return projectService;
		}

		internal void LoadImage()
		{
			current = first;
		}

		internal void ResolveNode()
		{
			first = (current = new ProjectService(0.0, 0.0, 0));
		}
	}
}
