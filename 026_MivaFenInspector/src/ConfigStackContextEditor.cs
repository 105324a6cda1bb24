/*
 * Plain node: a link to another instance, plus three numeric fields.
 */
namespace MivaFen.Inspector
{
	internal class ConfigStackContextEditor
	{
		public ConfigStackContextEditor lineAvailable;
		public int managerInitialized;
		public int activeMessage;
		public uint lastPropStore;
	}
}
