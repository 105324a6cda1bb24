/*
 * Base type whose virtual methods do nothing; UnregisterPackage returns 0.
 */
namespace MivaFen.Render.Mono
{
	internal class MemoryList
	{
		public MemoryList()
		{
		}

		internal virtual int UnregisterPackage(ref double x, ref double y)
		{
			return 0;
		}

		internal virtual void FreeEmulator(int flags)
		{
		}
	}
}
