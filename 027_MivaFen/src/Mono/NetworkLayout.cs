/*
 * Keeps a fixed stack of up to 63 MenuToken pairs. SplitImage pushes a pair, reusing token objects
 * already allocated, and returns 0 when the stack is full. PublishTeltanex pops n entries and
 * clamps the count at zero.
 */
namespace MivaFen.Mono
{
	internal class NetworkLayout
	{
		private MenuToken[] wrapper;
		private int pathEnabled;
		internal NetworkLayout()
		{
			this.wrapper = new MenuToken[63];
			this.pathEnabled = 0;
		}
		internal int SplitImage(int wrapper, int pathEnabled)
		{
			if (this.pathEnabled >= 63)
			{
				return 0;
			}
			if (this.wrapper[this.pathEnabled] == null)
			{
				this.wrapper[this.pathEnabled] = new MenuToken();
			}
			this.wrapper[this.pathEnabled].SplitImage = wrapper;
			this.wrapper[this.pathEnabled].PublishTeltanex = pathEnabled;
			this.pathEnabled++;
			return 1;
		}
		internal void PublishTeltanex(int wrapper)
		{
			if (this.pathEnabled > wrapper)
			{
				this.pathEnabled -= wrapper;
				return;
			}
			this.pathEnabled = 0;
		}
		internal int DisposeSelection(ref MenuToken wrapper, int pathEnabled)
		{
			// With a count of 3, a depth of 1 reads slot 2, the top entry. Any depth larger than
			// the count returns 0 and leaves the ref argument untouched.
			int num = this.pathEnabled - pathEnabled;
			if (num < 0)
			{
				return 0;
			}
			wrapper = this.wrapper[num];
			return 1;
		}
	}
}
