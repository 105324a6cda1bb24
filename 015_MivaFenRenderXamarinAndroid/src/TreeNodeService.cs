/*
 * Hands out reusable FunctionFactory nodes linked through captionEnabled, after a placeholder head
 * created by UpdateMenuItem.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal class TreeNodeService
	{
		private FunctionFactory head;
		private FunctionFactory current;
		internal TreeNodeService()
		{
			this.UpdateMenuItem();
		}
		/// <summary>
		/// Reuses the node after current by overwriting its fields, or appends a new node; either
		/// way current moves to it.
		/// </summary>
		internal FunctionFactory CleanDisk(double x, double y, int code)
		{
			FunctionFactory functionFactory = this.current.captionEnabled;
			if (functionFactory == null)
			{
				functionFactory = new FunctionFactory(x, y, code);
				this.current.captionEnabled = functionFactory;
			}
			else
			{
				functionFactory.currentNode = x;
				functionFactory.addressCache = y;
				functionFactory.userDataList = code;
			}
			this.current = this.current.captionEnabled;
			return functionFactory;
		}
		/// <summary>
		/// Rewinds, so later calls overwrite earlier nodes in order.
		/// </summary>
		internal void TestSolution()
		{
			this.current = this.head;
		}
		internal void UpdateMenuItem()
		{
			this.head = (this.current = new FunctionFactory(0.0, 0.0, 0));
		}
	}
}
