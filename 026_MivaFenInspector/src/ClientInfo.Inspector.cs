namespace MivaFen.Inspector
{
	/// <summary>
	/// A text: the shown fragment (SaveDevice) with the font's resource name (FreeActivator) and
	/// font dictionary (ExtractTemplate). Not the generic image class ClientInfo&lt;T0&gt;.
	/// </summary>
	public class ClientInfo : AssemblyConverter
	{
		private AddinResolver lineAvailable;

		private string managerInitialized;

		private AddinHelper activeMessage;

		internal ClientInfo(AddinResolver lineAvailable, TextFileStack managerInitialized)
			: base(managerInitialized, DiskSite.managerInitialized)
		{
			this.lineAvailable = lineAvailable;
		}

		public AddinResolver SaveDevice
		{
			get { return lineAvailable; }
		}

		internal string FreeActivator
		{
			get { return managerInitialized; }
			set { managerInitialized = value; }
		}

		internal AddinHelper ExtractTemplate
		{
			get { return activeMessage; }
			set { activeMessage = value; }
		}

		/// <summary>
		/// The box of the fragment's four corners.
		/// </summary>
		public override NetworkScope ShowConnection
		{
			get { return Bounds(lineAvailable.AddAssembly); }
		}

		/// <summary>
		/// The fragment's text.
		/// </summary>
		public override string ToString()
		{
			return lineAvailable.ToString();
		}
	}
}
