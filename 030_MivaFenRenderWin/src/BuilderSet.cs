/*
 * Steps an integer from xx to y in count equal parts using integer arithmetic only: an error
 * accumulator spreads the remainder of the division over the steps. FormatBookmark moves one step
 * forward and SaveNode moves one step back; both change the passed instance in place and return
 * it.
 */
namespace MivaFen.Render.Win
{
	#region BuilderSet

	internal class BuilderSet
	{
		#region Fields

		private int denominator;
		private int quotient;
		private int remainder;
		private int modulo;
		private int value;

		#endregion

		#region Construstors

		internal BuilderSet()
		{

		}
	
        internal BuilderSet(int xx, int y, int count)
		{
			// A count of zero or less is treated as one, so the division and modulo below cannot
			// divide by zero.
			denominator = (count > 0) ? count : 1;
			quotient = (y - xx) / denominator;
			remainder = (y - xx) % denominator;
            modulo = remainder;
            value = xx;
			// C# division truncates toward zero, so this moves remainder into 1..count and lowers
			// quotient by one; for 10 down to 0 in 4 steps, quotient -2 remainder -2 becomes
			// quotient -3 remainder 2.
			if (modulo <= 0)
			{
                modulo += count;
                remainder += count;
				quotient--;
			}
            // Starting the accumulator at remainder minus count makes the last step land exactly
            // on y: for 0 to 10 in 4 steps it starts at -2 and value goes 2, 5, 7, 10.
            modulo = modulo - count;
		}

        internal BuilderSet(int xx, int y)
        {
            denominator = (y > 0) ? y : 1;
            quotient = xx / denominator;
            remainder = xx % denominator;
            modulo = remainder;
            value = 0;
            if (modulo <= 0)
            {
                modulo += y;
                remainder += y;
                quotient--;
            }
        }

		#endregion
    
		#region Properties

		internal int GenerateTreeNode
		{
            get { return quotient; }
		}

        internal int OrderStub
		{
            get { return remainder; }
		}

        internal int HideBuilder
		{
            get { return modulo; }
		}

        internal int ListProject
		{
            get { return value; }
		}

		#endregion
	
		#region Methods

        public static BuilderSet FormatBookmark(BuilderSet sset)
		{
            sset.modulo += sset.remainder;
            sset.value += sset.quotient;
            // A positive accumulator means enough of the remainder has built up for one extra
            // unit, which is paid back by subtracting denominator.
            if (sset.modulo > 0)
            {
                sset.modulo -= sset.denominator;
                sset.value++;
            }
			return sset;
		}

        public static BuilderSet SaveNode(BuilderSet sset)
		{
            // Reverses FormatBookmark: the extra unit is taken back first when the accumulator
            // would otherwise stay positive.
            if (sset.modulo <= sset.remainder)
			{
                sset.modulo += sset.denominator;
                sset.value--;
			}
            sset.modulo -= sset.remainder;
            sset.value -= sset.quotient;
			return sset;
		}

        internal void DeployAction()
        {
            modulo -= denominator;
        }

        internal void TestEmulator()
        {
            modulo += denominator;
        }

		#endregion
	}

	#endregion
}
