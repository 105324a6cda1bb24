/*
 * Base type whose virtual members return 0 or do nothing until overridden.
 */
namespace SeldaZo
{
	internal class ProcessProvider
	{
		public ProcessProvider()
		{
		}

		virtual internal int BatchBuildActivator(ref double x, ref double y)
		{
			return 0;
		}

		virtual internal void DetachBitmap(int value)
		{
		}
	}
}
