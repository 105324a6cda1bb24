/*
 * Fills steps+1 integer samples scaled to range: a linear segment up to the threshold fraction,
 * then a power curve, each rounded half up and centred by subtracting half the range.
 */
using System;

namespace MivaFen.Uwp
{


    internal class TreeNodeManager : VectorEventArgs
	{
		protected internal TreeNodeManager(int steps, int range, double threshold, double slope, double scale, double exponent, double offset) : base(steps + 1, range)
		{
			int index;
			double step = 1.0 / steps;
			// With steps 10 and threshold 0.25, indices 0 to 2 use the linear formula.
			int thresholdIndex = (int)Math.Floor(threshold * steps);
			slope *= range;
			// For range 255, halfRange is 128, so a raw value of 0 is stored as -128.
			int halfRange = (range + 1) / 2;
			for (index = 0; index <= thresholdIndex; index++)
			{
				this.containerID[index] = (int)(Math.Floor(slope * (index * step) + 0.5) - halfRange);
			}
			scale *= range;
			offset *= range;
			// Continues from thresholdIndex+1 through steps.
			for (; index <= steps; index++)
			{
				this.containerID[index] = (int)(Math.Floor(scale * Math.Pow(index * step, exponent) - offset + 0.5) - halfRange);
			}
		}



		internal static TreeNodeManager AllocateTreeNode(int steps, int range, double threshold, double slope, double scale, double exponent, double offset)
		{
			return new TreeNodeManager(steps, range, threshold, slope, scale, exponent, offset);
		}
    }
}
