/*
 * Sets dataHeader to 1 and maps each value v to 1 - v.
 */
namespace MivaFen.Render.Uwp
{
	internal class ServerEventArgs : PaneEventArgs
	{
		internal ServerEventArgs()
		{
			dataHeader = 1;
		}
		internal override double UncheckTeltanex(double value)
		{
			return 1 - value;
		}
	}
}
