using System.Linq;

namespace SeldaZo
{
	/// <summary>
	/// This class steps an integer value by a constant increment that is
	/// split into a whole part and a remainder; an error term decides
	/// when the remainder adds one more unit to the value.
	/// </summary>
	internal class DiskStack
	{
		int index;
		int wholePart;
		int remainder;
		int step;
		int fraction;

		/// <summary>
		/// Construct an empty stepper.
		/// </summary>
		internal DiskStack()
		{
		}

		/// <summary>
		/// Construct a stepper that goes from the first value to the
		/// second value in the given number of steps.
		/// </summary>
		internal DiskStack(int wholePart, int remainder, int step)
		{
			// A step count of zero or less becomes one, so the divisions below never divide by
			// zero.
			index = (step>0) ? step : 1;
			// Example: going from 0 to 10 in 4 steps gives a whole part of 2, a remainder of 2 and
			// an error term of -2. The values then run 2, 5, 7, 10.
			this.wholePart = (remainder - wholePart ) / index;
			this.remainder = (remainder - wholePart) % index;
			this.step = this.remainder;
			fraction = wholePart;
			// C# division truncates toward zero, so a negative span leaves a negative remainder.
			// Borrowing one from the whole part keeps the remainder positive.
			if (this.step <= 0)
			{
				this.step += step;
				this.remainder += step;
				this.wholePart -= 1;
			}
			// The error term starts one divisor below the remainder. The first extra unit is added
			// only once the accumulated remainders go above zero.
			this.step -= step;
		}

		/// <summary>
		/// Construct a stepper from a value and a divisor.
		/// The remainder is kept positive by borrowing one
		/// from the whole part when needed.
		/// </summary>
		internal DiskStack(int wholePart, int remainder)
		{
			// Unlike the three-argument constructor, the value starts at zero and the error term
			// is not lowered by the divisor.
			this.index = (remainder > 0) ? remainder : 1;
			this.wholePart = wholePart / this.index;
			this.remainder = wholePart % this.index;
			this.step = this.remainder;
			this.fraction = 0;
			if (this.step <= 0)
			{
				this.step += remainder;
				this.remainder += remainder;
				this.wholePart -= 1;
			}
		}


		/// <summary>
		/// The whole part of the increment.
		/// </summary>
		internal int UpdateComponent
		{
			get
			{
				return wholePart;
			}
		}

		/// <summary>
		/// The remainder of the increment.
		/// </summary>
		internal int IncreaseIcon
		{
			get
			{
				return remainder;
			}
		}

		/// <summary>
		/// The error term.
		/// </summary>
		internal int TestSelection
		{
			get
			{
				return step;
			}
		}

		/// <summary>
		/// The current value.
		/// </summary>
		internal int SaveDomain
		{
			get
			{
				return fraction;
			}
		}

		/// <summary>
		/// Increase the value by one step.
		/// </summary>
		public static DiskStack ExtractControl(DiskStack fixedNumber)
		{
			fixedNumber.step += fixedNumber.remainder;
			fixedNumber.fraction += fixedNumber.wholePart;
			// Once the error term goes above zero, the value gains one extra unit and the divisor
			// is taken off again. This spreads the remainder evenly over the steps.
			if (fixedNumber.step > 0)
			{
				fixedNumber.step -= fixedNumber.index;
				fixedNumber.fraction += 1;
			}
			return fixedNumber;
		}

		/// <summary>
		/// Decrease the value by one step.
		/// </summary>
		public static DiskStack AttachSolution(DiskStack fixedNumber)
		{
			if (fixedNumber.step <= fixedNumber.remainder)
			{
				fixedNumber.step += fixedNumber.index;
				fixedNumber.fraction -= 1;
			}
			fixedNumber.step -= fixedNumber.remainder;
			fixedNumber.fraction -= fixedNumber.wholePart;
			return fixedNumber;
		}

		/// <summary>
		/// Subtract the divisor from the error term.
		/// </summary>
		internal void CheckServer()
		{
			this.step -= this.index;
		}

		/// <summary>
		/// Add the divisor to the error term.
		/// </summary>
		internal void ExitStore()
		{
			this.step += this.index;
		}

	}
}
