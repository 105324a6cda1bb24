/*
 * Base type of empty virtual methods where CopyStore returns 0, so anything not overridden does
 * nothing.
 */
namespace MivaFen.Render.Mono
{
	internal class ResourceQueue
	{
		public ResourceQueue()
		{
		}

		internal virtual void CloneGroup(double x, double y, int flags)
		{
		}

		internal virtual void OpenMethod(int flags)
		{
		}

		internal virtual int CopyStore(ref double x, ref double y)
		{
			return 0;
		}

		internal virtual void DisposeBuilder()
		{
		}
	}
}
