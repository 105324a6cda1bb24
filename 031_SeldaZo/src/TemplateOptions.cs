/*
 * Splits the distance from start to end into count integer steps that differ by at most one.
 * Keeping quotient and remainder separate stops rounding error from building up. DeployTextFile
 * moves current one step forward and InsertPartition moves it one step back; both change the
 * passed object in place.
 */
namespace SeldaZo
{
	internal class TemplateOptions
	{
		private int divisor;
		private int quotient;
		private int remainder;
		private int modulo;
		private int current;

		internal TemplateOptions()
		{
		}

		internal TemplateOptions(int start, int end, int count)
		{
			divisor = count <= 0 ? 1 : count;
			quotient = (end - start) / divisor;
			remainder = (end - start) % divisor;
			modulo = remainder;
			current = start;

			// For example, start 0, end 10, count 4 gives quotient 2 and modulo -2, and the steps
			// reach 2, 5, 7 and 10. When the difference divides exactly, this branch lowers the
			// quotient and the carry fires on every step, so 8 over 4 still advances by 2.
			if (modulo <= 0)
			{
				modulo += count;
				remainder += count;
				quotient--;
			}

			modulo -= count;
		}

		internal TemplateOptions(int value, int count)
		{
			if (count > 0)
			{
				divisor = count;
			}
			else
			{
				divisor = 1;
			}

			quotient = value / divisor;
			remainder = value % divisor;
			modulo = remainder;
			current = 0;

			if (modulo <= 0)
			{
				modulo += count;
				remainder += count;
				quotient--;
			}
		}

		internal int TestCondition
		{
			get
			{
				return quotient;
			}
		}

		internal int FindStub
		{
			get
			{
				return remainder;
			}
		}

		internal int PublishConnection
		{
			get
			{
				return modulo;
			}
		}

		internal int LoadEditor
		{
			get
			{
				return current;
			}
		}

		public static TemplateOptions DeployTextFile(TemplateOptions options)
		{
			options.modulo += options.remainder;
			options.current += options.quotient;

			if (options.modulo > 0)
			{
				options.modulo -= options.divisor;
				options.current++;
			}

			return options;
		}

		public static TemplateOptions InsertPartition(TemplateOptions options)
		{
			if (options.modulo <= options.remainder - options.divisor)
			{
				options.modulo += options.divisor;
				options.current--;
			}

			options.modulo -= options.remainder;
			options.current -= options.quotient;

			return options;
		}

		internal void CopyNetwork()
		{
			modulo -= divisor;
		}

		internal void ReplacePlugin()
		{
			modulo += divisor;
		}
	}
}
