namespace MivaFen.Inspector
{
	/// <summary>
	/// A web address found in the page text (MethodInvoker.CopyLine): the address and the text
	/// fragments it was found in.
	/// </summary>
	public sealed class RegistryType
	{
		private string lineAvailable;
		private ProjectQueue managerInitialized;

		internal RegistryType(string lineAvailable)
		{
			this.lineAvailable = lineAvailable;
		}

		public ProjectQueue AttachDrive
		{
			get
			{
				return this.managerInitialized;
			}

			internal set
			{
				this.managerInitialized = value;
			}
		}

		/// <summary>
		/// The four corners of the link's text, as a text line's corners: the first fragment's
		/// corners 0 and 3, the last fragment's corners 1 and 2 (copies); CopyLine counts how many of
		/// them fall inside the clip region. Like a text line's corners, it needs at least one fragment.
		/// </summary>
		public ActionList[] ToggleDatabase
		{
			get
			{
				AddinResolver first = this.managerInitialized[0];
				AddinResolver last = this.managerInitialized[this.managerInitialized.Count - 1];
				return new ActionList[]
				{
					new ActionList(first.AddAssembly[0]),
					new ActionList(last.AddAssembly[1]),
					new ActionList(last.AddAssembly[2]),
					new ActionList(first.AddAssembly[3])
				};
			}
		}
	}
}
