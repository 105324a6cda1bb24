/*
 * Base type whose overridable members do nothing by default.
 */
namespace MivaFen.Render.Mono
{
	internal class OptionsStack
	{
		internal virtual int RebuildView(ref double first, ref double second)
		{
			// Leaves both ref arguments unchanged.
			return 0;
		}
		internal virtual void NavigatePlugin(int value)
		{
		}
	}
}
