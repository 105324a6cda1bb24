/*
 * A base type whose DeleteMenu returns its input unchanged and whose FindCondition exposes the
 * protected queryToken, which subclasses may set.
 */
namespace SeldaZo
{
	internal class EmulatorQueue
	{
		protected double queryToken;

		public EmulatorQueue()
		{
		}

		internal double FindCondition
		{
			get
			{
				return queryToken;
			}
		}

		internal virtual double DeleteMenu(double value)
		{
			return value;
		}
	}
}
