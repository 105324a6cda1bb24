/*
 * Steps an integer from a start to an end in a set number of equal increments, using integer
 * arithmetic only. The distance splits into a whole quotient per step and a remainder carried in
 * an error term, and the two static methods move the value one step forward or back.
 */
using System.Runtime.CompilerServices;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class DatabaseTree
	{
		private int divisor;

		private int quotient;

		private int remainder;

		private int error;

		private int value;

		internal DatabaseTree()
		{
		}

		internal DatabaseTree(int start, int end, int steps)
		{
			divisor = ((steps > 0) ? steps : 1);
			quotient = (end - start) / divisor;
			remainder = (end - start) % divisor;
			error = remainder;
			value = start;
			// When the remainder is zero or negative (C# % takes the sign of the dividend), one
			// step is borrowed from the quotient so the remainder becomes positive; e.g. a
			// distance of 8 over 4 steps becomes quotient 1, remainder 4.
			if (error <= 0)
			{
				error += steps;
				remainder += steps;
				quotient--;
			}
			error -= steps;
		}

		internal DatabaseTree(int total, int steps)
		{
			divisor = ((steps > 0) ? steps : 1);
			quotient = total / divisor;
			remainder = total % divisor;
			error = remainder;
			value = 0;
			if (error <= 0)
			{
				error += steps;
				remainder += steps;
				quotient--;
			}
		}

		internal int DeleteAddin
		{
			get
			{
				return quotient;
			}
		}

		internal int BuildPage
		{
			get
			{
				return remainder;
			}
		}

		internal int SplitBookmark
		{
			get
			{
				return error;
			}
		}

		internal int ReplaceFile
		{
			get
			{
				return value;
			}
		}

		[SpecialName]
		public static DatabaseTree BatchBuildTreeNode(DatabaseTree step)
		{
			// Example: 0 to 10 in 4 steps gives quotient 2, remainder 2 and starting error -2, so
			// the successive values are 2, 5, 7, 10.
			step.error += step.remainder;
			step.value += step.quotient;
			if (step.error > 0)
			{
				step.error -= step.divisor;
				step.value++;
			}
			return step;
		}

		[SpecialName]
		public static DatabaseTree UpdateOptions(DatabaseTree step)
		{
			if (step.error <= step.remainder - step.divisor)
			{
				step.error += step.divisor;
				step.value--;
			}
			step.error -= step.remainder;
			step.value -= step.quotient;
			return step;
		}

		internal void DisableDrive()
		{
			error -= divisor;
		}

		internal void DisconnectPartition()
		{
			error += divisor;
		}
	}
}
