namespace MivaFen.Inspector
{
	/// <summary>
	/// A visual object found in a content stream: a path, a text, an image, a form or a shading
	/// (OpenQueue), with the transformation (TestOutline) and graphics state (ExtractOutline) it was
	/// drawn with. Written from its callers and from the library's visual-object classes, which this
	/// model follows.
	/// </summary>
	public abstract class AssemblyConverter
	{
		private TextFileStack lineAvailable;

		private DiskSite managerInitialized;

		private ActionEventArgs activeMessage;

		private PackageLoader lastPropStore;

		private int childVariable;

		private GroupAttribute messageCollection;

		/// <summary>
		/// The content stream the object was found in and its kind.
		/// </summary>
		internal AssemblyConverter(TextFileStack lineAvailable, DiskSite managerInitialized)
		{
			this.lineAvailable = lineAvailable;
			this.managerInitialized = managerInitialized;
			// -1 marks that no structure reference was assigned.
			this.childVariable = -1;
		}

		public DiskSite OpenQueue
		{
			get { return managerInitialized; }
		}

		public ActionEventArgs TestOutline
		{
			get { return activeMessage; }
			internal set { activeMessage = value; }
		}

		/// <summary>
		/// The box that holds the object; kinds without geometry give an empty box.
		/// </summary>
		public virtual NetworkScope ShowConnection
		{
			get { return new NetworkScope(); }
		}

		public PackageLoader ExtractOutline
		{
			get { return lastPropStore; }
			internal set { lastPropStore = value; }
		}

		/// <summary>
		/// Index of the structure reference that belongs to this object, -1 if none.
		/// </summary>
		internal int ExitImage
		{
			get { return childVariable; }
			set { childVariable = value; }
		}

		/// <summary>
		/// The optional content group the object was drawn in; null if none.
		/// </summary>
		public GroupAttribute DeployNode
		{
			get { return messageCollection; }
			internal set { messageCollection = value; }
		}

		/// <summary>
		/// The box of a set of corner points.
		/// </summary>
		protected static NetworkScope Bounds(ActionList[] lineAvailable)
		{
			double left = double.MaxValue;
			double right = double.MinValue;
			double bottom = double.MaxValue;
			double top = double.MinValue;

			for (int i = 0; i < lineAvailable.Length; i++)
			{
				left = System.Math.Min(left, lineAvailable[i].SaveLine);
				right = System.Math.Max(right, lineAvailable[i].SaveLine);
				bottom = System.Math.Min(bottom, lineAvailable[i].RebuildAddin);
				top = System.Math.Max(top, lineAvailable[i].RebuildAddin);
			}

			return new NetworkScope(left, bottom, right - left, top - bottom);
		}
	}
}
