namespace MivaFen.Inspector
{
	/// <summary>
	/// An integer stepper from a start value to an end value in a given number of equal steps, as
	/// LineSet uses one per axis to walk a transformed scan line in fixed point. A value: each step
	/// gives the advanced copy back (LineSet assigns it back to its field).
	/// </summary>
	internal struct ResourceScope
	{
		private int lineAvailable;
		private int managerInitialized;
		private int activeMessage;
		private int lastPropStore;

		/// <summary>
		/// Starts at A_0 and reaches A_1 after A_2 steps; with no steps it stays at A_0.
		/// </summary>
		internal ResourceScope(int A_0, int A_1, int A_2)
		{
			this.lineAvailable = A_0;
			this.managerInitialized = A_1 - A_0;
			this.activeMessage = A_2;
			this.lastPropStore = 0;
		}

		/// <summary>
		/// The current value: the start plus the share of the distance covered so far.
		/// </summary>
		internal int RemoveProcess
		{
			get
			{
				if (this.activeMessage == 0)
				{
					return this.lineAvailable;
				}
				return this.lineAvailable + (int)((long)this.managerInitialized * this.lastPropStore / this.activeMessage);
			}
		}

		/// <summary>
		/// The stepper one step further.
		/// </summary>
		internal static ResourceScope DisposeMethod(ResourceScope A_0)
		{
			A_0.lastPropStore++;
			return A_0;
		}
	}
}
