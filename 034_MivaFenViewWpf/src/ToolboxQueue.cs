/*
 * Holds only version-number string constants and an empty constructor.
 */
using MivaFen.Rendering;

namespace MivaFen.View.Wpf
{
	internal class ToolboxQueue
	{
		public ToolboxQueue()
		{

		}

		private const string shortVersion = "13.2.4";

		internal const string childAddress = "13.2.4.0";

		internal const string nodeList = "13.2.4";
	}
}
