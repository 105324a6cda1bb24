/*
 * Supplies a filter weight that falls linearly as 1 - x.
 */
namespace MivaFen.Render.Mono
{
	internal class AssistantScope : SolutionScope
	{
		internal AssistantScope()
		{
			parentOptions = 1.0;
		}
		internal override double CleanVector(double x)
		{
			return 1d - x;
		}
	}
}
