/*
 * Holds two doubles, read and written through ShowEditor for the first and ReduceSelection for the
 * second; the parameterless constructor leaves both at zero.
 */
namespace MivaFen.Render.Mono
{
	
	internal class DiskList
	{
		
		private double first;

		
		private double second;

		
		internal DiskList()
		{
		}

		
		internal DiskList(double first, double second)
		{
			this.first = first;
			this.second = second;
		}

		
		internal double ShowEditor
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

		
		internal double ReduceSelection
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
