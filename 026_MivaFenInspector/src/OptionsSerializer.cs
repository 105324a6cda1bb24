namespace MivaFen.Inspector
{
	/// <summary>
	/// A DeviceType that writes one fixed value under the nameLength key once the base setup is
	/// done.
	/// </summary>
	public class OptionsSerializer : DeviceType
	{
		/// <summary>
		/// Initializes a new instance of OptionsSerializer class with specified size.
		/// </summary>
		public OptionsSerializer(double lineAvailable, double managerInitialized) :
			base(lineAvailable, managerInitialized)
		{
			EditConfig.ClearResource[SelectionLoader.nameLength] = new Component(PaneManagerContextEditor.AttachDrive(1393490));
		}
	}
}
