/*
 * Base with empty virtual members, and FormatAssembly returns zero, so a subclass overrides only
 * the calls it needs.
 */
namespace MivaFen.Render.Mono
{
	internal class OutlineDictionary
	{
		public OutlineDictionary()
		{

		}

		internal virtual void LoadConnection(double x, double y, int mode)
		{

		}

		internal virtual void DisableStream(int mode)
		{

		}

		internal virtual int FormatAssembly(ref double x, ref double y)
		{
			return 0;
		}

		internal virtual void ConnectAddin()
		{

		}
	}
}
