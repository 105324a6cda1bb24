/*
 * Holds five double fields and no logic beyond an empty constructor.
 */
namespace MivaFen.Render.Uwp
{
	internal class SolutionContext
	{
		public SolutionContext()
		{ }

		internal double nameMap;
		internal double currentHandler;
		internal double containerInstance;
		internal double pathMap;
		internal double handlerList;
	}
}
