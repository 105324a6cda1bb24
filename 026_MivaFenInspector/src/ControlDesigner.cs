namespace MivaFen.Inspector
{
	/// <summary>
	/// An image (inline or an image XObject) drawn on the page.
	/// </summary>
	public class ControlDesigner : AssemblyConverter
	{
		private StubDictionary lineAvailable;

		internal ControlDesigner(StubDictionary lineAvailable, TextFileStack managerInitialized)
			: base(managerInitialized, DiskSite.activeMessage)
		{
			this.lineAvailable = lineAvailable;
		}

		public StubDictionary ViewVector
		{
			get { return lineAvailable; }
		}

		/// <summary>
		/// The box of the image's four corners.
		/// </summary>
		public override NetworkScope ShowConnection
		{
			get { return Bounds(lineAvailable.SelectProcess); }
		}
	}
}
