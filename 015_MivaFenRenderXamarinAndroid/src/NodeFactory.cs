/*
 * Base with overridable defaults: CopyConnection returns 0 leaving x and y unchanged;
 * ProcessWindow does nothing.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal class
NodeFactory
	{
		public
NodeFactory()
		{
		}

		internal virtual
int
CopyConnection(ref double x,
ref double y)
		{
			return 0;
		}

		internal virtual
void ProcessWindow(int value)
		{
		}
	}
}
