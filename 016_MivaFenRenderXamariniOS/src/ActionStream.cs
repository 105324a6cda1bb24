/*
 * Declares four overridable hooks that do nothing here; CloseContext leaves both ref arguments
 * unchanged and returns zero.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	internal class ActionStream
	{
		internal virtual void ClosePane(double previousOutput, double activeLock, int lastNames)
		{
		}

		internal virtual void NavigateDrive(int previousOutput)
		{
		}

		internal virtual int CloseContext(ref double previousOutput, ref double activeLock)
		{
			return 0;
		}

		internal virtual void ReduceAddin()
		{
		}
	}
}
