/*
 * Overridable base whose methods do nothing by default; CloneOptions returns 0 and leaves its ref
 * arguments unchanged.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal class
TeltanexInvoker
	{
		public
TeltanexInvoker()
		{
		}

		internal virtual
void
ConnectComponent(
double x,
double y,
int kind)
		{
		}

		internal virtual
void ResolveMethod(int value)
		{
		}

		internal virtual
int
CloneOptions(ref
double x,
ref double y)
		{
			return 0;
		}

		internal virtual
void
FormatControl()
		{
		}
	}
}
