/*
 * Integer stepper that spreads a difference over count steps with no division per step. It keeps a
 * quotient (lift), a positive remainder and an error term, and adds one extra unit whenever the
 * error goes above zero. CloseAspect steps forward and ClonePartition undoes one step. For
 * example, start 0, end 10, count 4 gives lift 2, remainder 2 and error -2, producing the values
 * 2, 5, 7, 10. A count of 0 or less divides by 1.
 */
using MivaFen.Graphics;
using MivaFen.Graphics.Shading;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class GroupSite
	{
		private int divisor;

		private int lift;

		private int remainder;

		private int error;

		private int value;

		internal GroupSite()
		{
		}

		internal GroupSite(int start, int end, int count)
		{
			divisor = ((count > 0) ? count : 1);
			lift = (end - start) / divisor;
			remainder = (end - start) % divisor;
			error = remainder;
			value = start;
			if (error <= 0)
			{
				error += count;
				remainder += count;
				lift--;
			}
			error -= count;
		}

		/// <summary>
		/// Unlike the first constructor, value starts at 0 and error is not lowered by count.
		/// </summary>
		internal GroupSite(int delta, int count)
		{
			divisor = ((count <= 0) ? 1 : count);
			lift = delta / divisor;
			remainder = delta % divisor;
			error = remainder;
			value = 0;
			if (error <= 0)
			{
				error += count;
				remainder += count;
				lift--;
			}
		}

		internal int ProcessFile => lift;

		internal int ConnectStub => remainder;

		internal int DeleteDatabase => error;

		internal int FreeAssistant => value;

		public static GroupSite CloseAspect(GroupSite step)
		{
			step.error += step.remainder;
			step.value += step.lift;
			if (step.error > 0)
			{
				step.error -= step.divisor;
				step.value++;
			}
			return step;
		}

		public static GroupSite ClonePartition(GroupSite step)
		{
			if (step.error <= step.remainder)
			{
				step.error += step.divisor;
				step.value--;
			}
			step.error -= step.remainder;
			step.value -= step.lift;
			return step;
		}

		internal void DisposeGroup()
		{
			error -= divisor;
		}

		internal void EnableGroup()
		{
			error += divisor;
		}
	}
}
