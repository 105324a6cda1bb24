/*
 * Holds a mutable pair of doubles: ToggleAction reads and writes the first, JoinBookmark the
 * second, and the parameterless constructor leaves both at zero.
 */
namespace MivaFen.Render.Uwp
{
	internal class ViewDesigner
	{
		private double first;
		private double second;

		internal ViewDesigner()
		{
		}

		internal ViewDesigner(double first, double second)
		{
			this.first = first;
			this.second = second;
		}

		internal double ToggleAction
		{
			get
			{
				return first;
			}

			set
			{
				first = value;
			}
		}

		internal double JoinBookmark
		{
			get
			{
				return second;
			}

			set
			{
				second = value;
			}
		}
	}
}
