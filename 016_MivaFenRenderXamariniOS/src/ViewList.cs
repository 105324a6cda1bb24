/*
 * Steps an integer from start toward end in count equal increments using only integer arithmetic,
 * carrying the leftover remainder in an error term as a Bresenham line does. DisableTemplate steps
 * forward and FreeDomain steps back.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	internal class ViewList
	{
		private int divisor;

		private int quotient;

		private int remainder;

		private int error;

		private int value;

		internal ViewList()
		{
		}

		internal ViewList(int start, int end, int count)
		{
			divisor = ((count > 0) ? count : 1);
			quotient = (end - start) / divisor;
			remainder = (end - start) % divisor;
			error = remainder;
			value = start;
			// Keeps remainder in 1..count so the error > 0 test works. For example, start 0, end
			// 10, count 4 gives quotient 2, remainder 2 and error -2, and the steps then give 2,
			// 5, 7, 10.
			if (error <= 0)
			{
				error += count;
				remainder += count;
				quotient--;
			}
			error -= count;
		}

		internal ViewList(int distance, int count)
		{
			divisor = ((count > 0) ? count : 1);
			quotient = distance / divisor;
			remainder = distance % divisor;
			error = remainder;
			value = 0;
			if (error <= 0)
			{
				error += count;
				remainder += count;
				quotient--;
			}
		}

		internal int SortVector => quotient;

		internal int AddIcon => remainder;

		internal int InsertMenu => error;

		internal int ToggleToolbox => value;

		public static ViewList DisableTemplate(ViewList line)
		{
			line.error += line.remainder;
			line.value += line.quotient;
			if (line.error > 0)
			{
				line.error -= line.divisor;
				line.value++;
			}
			return line;
		}

		public static ViewList FreeDomain(ViewList line)
		{
			if (line.error <= line.remainder - line.divisor)
			{
				line.error += line.divisor;
				line.value--;
			}
			line.error -= line.remainder;
			line.value -= line.quotient;
			return line;
		}

		internal void CleanTemplate()
		{
			error -= divisor;
		}

		internal void PublishBitmap()
		{
			error += divisor;
		}
	}
}
