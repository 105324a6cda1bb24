/*
 * Evaluates a cubic spline weight built from truncated cubes: x=0 gives (8 - 4) / 6 = 2/3, and x=1
 * gives (27 - 32 + 6) / 6 = 1/6.
 */
namespace MivaFen.Render.Win
{
	internal class PartitionToken : ConditionStack
	{
		internal PartitionToken()
		{
			this.outputToken = 2;
		}

		internal override double AttachClient(double outputToken)
		{
			return ((1.0 / 6.0) * (HideSolution((outputToken + 2)) - (4 * HideSolution((outputToken + 1))) + (6 * HideSolution(outputToken)) - (4 * HideSolution((outputToken - 1)))));
		}

		private double HideSolution(double outputToken)
		{
			return outputToken > 0 ? (outputToken * outputToken * outputToken) : 0;
		}
	}
}
