/*
 * Builds a DeviceType that also stores a looked-up value under nameLength, the key
 * ReplaceComponent checks.
 */
namespace MivaFen.Inspector
{
	public class EditorLayout : DeviceType
	{
		public EditorLayout(double lineAvailable, double managerInitialized) : base(lineAvailable, managerInitialized)
		{
			EditConfig.ClearResource[SelectionLoader.nameLength] = new Component(PaneManagerContextEditor.AttachDrive(1393650));
		}
	}
}
