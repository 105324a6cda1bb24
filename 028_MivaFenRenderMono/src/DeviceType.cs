/*
 * Every member is empty; ShowQueue returns 0 and leaves its coordinate arguments unchanged.
 */
namespace MivaFen.Render.Mono
{
	internal class DeviceType
	{
		internal void JoinNode() { }

		public DeviceType()
		{
		}

		internal void ReduceCondition(double arc, double width, int commandsCount)
		{
		}

		private void RemoveNode()
		{
		}

		private void PrintStream(int offset)
		{
		}

		internal int ShowQueue(ref double x, ref double y)
		{
			return 0;
		}
	}
}
