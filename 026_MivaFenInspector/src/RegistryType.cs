using System.Collections.Generic;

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
		/// The corner points of all its fragments (each fragment's AddAssembly), in fragment order;
		/// CopyLine counts how many of them fall inside the clip region.
		/// </summary>
		public ActionList[] ToggleDatabase
		{
			get
			{
				List<ActionList> corners = new List<ActionList>();
				if (this.managerInitialized != null)
				{
					for (int i = 0; i < this.managerInitialized.Count; i++)
					{
						corners.AddRange(this.managerInitialized[i].AddAssembly);
					}
				}
				return corners.ToArray();
			}
		}
	}
}
