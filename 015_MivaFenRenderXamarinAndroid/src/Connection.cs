/*
 * A mutable pair of doubles: x is read and written through EnablePartition and y through
 * DetachCondition, and both are zero by default.
 */
namespace MivaFen.Render.Xamarin.Android
{
	class Connection
	{
		double x,y;
		internal Connection()
		{
			
		}
		internal Connection(double x, double y)
		{
			this.x = x;
			this.y = y;
		}

		internal double EnablePartition
		{
			get{return x;}
			set{ x = value;}
		}
		internal double DetachCondition
		{
			get{return y;}
			set{ y = value;}
		}
	}
}
