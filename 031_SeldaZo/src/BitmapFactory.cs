/*
 * Holds two doubles, set together by the two-argument constructor or left at zero by the
 * parameterless one, each exposed through a read-write property without checks.
 */
namespace SeldaZo
{
	internal class BitmapFactory
	{
		private double generator;
		private double currentManager;
		internal BitmapFactory()
		{
		}
		internal BitmapFactory(double generator, double currentManager)
		{
			this.generator = generator;
			this.currentManager = currentManager;
		}
		internal double ConnectPath
		{
			get
			{
				return generator;
			}
			set
			{
				generator = value;
			}
		}
		internal double SortImage
		{
			get
			{
				return currentManager;
			}
			set
			{
				currentManager = value;
			}
		}
	}
}
