/*
 * Every method has an empty body; UnregisterProject returns 0 and leaves its ref arguments
 * unchanged.
 */
namespace MivaFen.Render.Mono
{
	internal class DatabaseSet
	{
		internal void ToggleDisk()
		{
		}

		internal void FindDirectory(double parentData, double messageInstance, int childVariable)
		{
		}

		private void ShowDialog()
		{
		}

		private void ReduceQueue(int parentData)
		{
		}

		internal int UnregisterProject(ref double parentData, ref double messageInstance)
		{
			return 0;
		}
	}
}
