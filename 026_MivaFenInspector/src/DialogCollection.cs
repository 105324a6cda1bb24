namespace MivaFen.Inspector
{
	/// <summary>
	/// A shading painted with the sh operator; it has no box of its own.
	/// </summary>
	public class DialogCollection : AssemblyConverter
	{
		private string lineAvailable;

		internal DialogCollection(TextFileStack lineAvailable)
			: base(lineAvailable, DiskSite.childVariable)
		{
		}

		/// <summary>
		/// The shading's resource name.
		/// </summary>
		public string ResolveImage
		{
			get { return lineAvailable; }
			internal set { lineAvailable = value; }
		}
	}
}
