/*
 * Integer stepper that splits a distance into equal steps without a division per step. Each
 * advance adds step to value, and an error term carries the leftover remainder, adding one extra
 * unit to value whenever that term turns positive.
 */
namespace MivaFen.Render.Mono
{
	internal class MenuInfo
	{
		private int divisor;

		private int step;

		private int remainder;

		private int error;

		private int value;

		internal int DisconnectConnection
		{
			get
			{
				return step;
			}
		}

		internal int EnableXmlFile
		{
			get
			{
				return remainder;
			}
		}

		internal int IncreaseLine
		{
			get
			{
				return error;
			}
		}

		internal int UncheckQueue
		{
			get
			{
				return value;
			}
		}

		internal MenuInfo()
		{
		}

		/// <summary>
		/// Example: start 0, end 10 and steps 4 give step 2, remainder 2 and error -2, and repeated
		/// ResolveSymbol calls yield 2, 5, 7 and 10.
		/// </summary>
		internal MenuInfo(int start, int end, int steps)
		{
			if (steps <= 0)
			{
				divisor = 1;
			}
			else
			{
				divisor = steps;
			}
			step = (end - start) / divisor;
			remainder = (end - start) % divisor;
			error = remainder;
			value = start;
			// A zero or negative remainder is raised by one divisor and step drops by one, so
			// remainder stays within 1 to divisor.
			if (error <= 0)
			{
				error += divisor;
				remainder += divisor;
				step--;
			}
			error -= divisor;
		}

		internal MenuInfo(int total, int steps)
		{
			if (steps <= 0)
			{
				divisor = 1;
			}
			else
			{
				divisor = steps;
			}
			step = total / divisor;
			remainder = total % divisor;
			error = remainder;
			value = 0;
			if (error <= 0)
			{
				error += divisor;
				remainder += divisor;
				step--;
			}
		}

		public static MenuInfo ResolveSymbol(MenuInfo stepper)
		{
			stepper.error += stepper.remainder;
			stepper.value += stepper.step;
			if (stepper.error > 0)
			{
				stepper.error -= stepper.divisor;
				stepper.value++;
			}
			return stepper;
		}

		public static MenuInfo JoinStub(MenuInfo stepper)
		{
			// Undoes one ResolveSymbol: the error is at most remainder minus divisor only when
			// that advance took the extra unit.
			if (stepper.error <= stepper.remainder - stepper.divisor)
			{
				stepper.error += stepper.divisor;
				stepper.value--;
			}
			stepper.error -= stepper.remainder;
			stepper.value -= stepper.step;
			return stepper;
		}

		internal void FreeTemplate()
		{
			error -= divisor;
		}

		internal void FreeEmulator()
		{
			error += divisor;
		}
	}
}
