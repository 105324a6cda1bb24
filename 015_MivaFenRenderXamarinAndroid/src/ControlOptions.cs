/*
 * Holds two doubles, zero by default, read and written through ReplaceVector and ExitTreeNode.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal class ControlOptions
	{
		private double first;
		private double second;

		internal ControlOptions()
		{
		}

		internal ControlOptions(double first, double second)
		{
			this.first = first;
			this.second = second;
		}

		internal double ReplaceVector
		{
			get { return first; }
			set { first = value; }
		}

		internal double ExitTreeNode
		{
			get { return second; }
			set { second = value; }
		}
	}
}
