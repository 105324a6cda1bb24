namespace MivaFen.Xamarin.iOS
{
	internal class TreeNodeQueue
	{
		/// <summary>
		/// Fixed capacity of 63 pairs; slots are created lazily and reused once popped.
		/// </summary>
		private ProcessService[] sessionCount;
		private int activePath;
		internal TreeNodeQueue()
		{
			this.sessionCount = new ProcessService[63];
			this.activePath = 0;
		}
		internal int UncheckTemplate(int sessionCount, int activePath)
		{
			// When full, the push is dropped and 0 is returned; callers must check the result.
			if (this.activePath < 63)
			{
				if (this.sessionCount[this.activePath] == null)
				{
					this.sessionCount[this.activePath] = new ProcessService();
				}
				this.sessionCount[this.activePath].UncheckTemplate = sessionCount;
				this.sessionCount[this.activePath].AttachServer = activePath;
				this.activePath++;
				return 1;
			}
			return 0;
		}
		internal void AttachServer(int sessionCount)
		{
			// Popping more entries than are held empties the stack rather than going negative.
			if (this.activePath > sessionCount)
			{
				this.activePath -= sessionCount;
				return;
			}
			this.activePath = 0;
		}
		internal int EnableToolbar(ref ProcessService sessionCount, int activePath)
		{
			// Depth 1 reads the top entry; depth 0 reads one past it, which may be stale or null.
			int num = this.activePath - activePath;
			if (num >= 0)
			{
				sessionCount = this.sessionCount[num];
				return 1;
			}
			return 0;
		}
	}
}
