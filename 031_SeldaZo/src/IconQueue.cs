namespace SeldaZo
{
	/// <summary>
	/// A point with single precision coordinates and a flag value.
	/// </summary>
	internal class IconQueue
	{
		internal float x;
		internal float y;
		internal int flag;

		private IconQueue()
		{
		}

		/// <summary>
		/// Both constructors are private, so only code inside this class can create instances.
		/// </summary>
		private IconQueue(float x, float y, int flag = 0)
		{
			this.x = x;
			this.y = y;
			this.flag = flag;
		}


	}
}
