/*
 * Holds two settable flags, an eight-slot integer array and a designer reference that starts null;
 * only the flags can be reassigned, while the array's contents can be changed through LoadDialog.
 */
namespace MivaFen.Xamarin.iOS
{
	internal class ServerAttribute
	{
		private bool firstFlag;
		private bool secondFlag;
		private IconDesigner designer;
		private int[] values;

		internal ServerAttribute()
		{
			this.values = new int[8];
			this.designer = null;
		}

		internal bool EnableToolbar
		{
			get { return this.firstFlag; }
			set { this.firstFlag = value; }
		}

		internal bool DisposeDialog
		{
			get { return this.secondFlag; }
			set { this.secondFlag = value; }
		}

		internal IconDesigner BatchBuildAction
		{
			get { return this.designer; }
		}

		internal int[] LoadDialog
		{
			get { return this.values; }
		}
	}
}
