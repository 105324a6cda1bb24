/*
 * Base kernel: radius in activeName, read by CloseAssistant; identity weight function.
 */
namespace SeldaZo
{
	internal class DiskProvider
	{
		protected double activeName;

		internal double CloseAssistant => activeName;

		internal virtual double EnableMenuItem(double x)
		{
			return x;
		}
	}
}
