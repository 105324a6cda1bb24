namespace MivaFen.Inspector
{
	/// <summary>
	/// One item of a path (as 002's PdfPathItem): its kind (SaveLine: move, line, rectangle, three
	/// curve forms, close) and its points (RebuildAddin; a rectangle holds two corners).
	/// </summary>
	public class SelectionInvoker
	{
		private DirectoryEventArgs lineAvailable;

		private ActionList[] managerInitialized;

		/// <summary>
		/// Copies the item; each point is copied too, so the copy shares no point with the source.
		/// A null point array stays null.
		/// </summary>
		internal SelectionInvoker(SelectionInvoker lineAvailable)
		{
			this.lineAvailable = lineAvailable.SaveLine;
			if (lineAvailable.RebuildAddin != null)
			{
				managerInitialized = new ActionList[lineAvailable.RebuildAddin.Length];
				for (int i = 0; i < managerInitialized.Length; i++)
				{
					managerInitialized[i] = new ActionList(lineAvailable.RebuildAddin[i]);
				}
			}
		}

		public DirectoryEventArgs SaveLine
		{
			get { return lineAvailable; }
		}

		public ActionList[] RebuildAddin
		{
			get { return managerInitialized; }
		}

		/// <summary>
		/// The item and its points as text (shown in the tree beside each item); the texts are strings of
		/// the hidden table, as for a point (ActionList.ToString), so it throws that the table is not shipped.
		/// </summary>
		public override string ToString()
		{
			throw HiddenTable.NotShipped();
		}
	}
}
