using System.Collections.Generic;

namespace MivaFen.Inspector
{
	/// <summary>
	/// A form XObject drawn on the page (as 002's PdfFormXObjectVisualObject): its name
	/// (SelectProcess), size (DetachVector by BuildBitmap), the visual objects it holds
	/// (CloneMenuItem) and its corners as drawn (DetachRegistry).
	/// </summary>
	public class OptionsToken : AssemblyConverter
	{
		private string lineAvailable;

		private double managerInitialized;

		private double activeMessage;

		private IList<AssemblyConverter> lastPropStore;

		private ActionList[] childVariable;

		internal OptionsToken(TextFileStack lineAvailable)
			: base(lineAvailable, DiskSite.lastPropStore)
		{
		}

		public string SelectProcess
		{
			get { return lineAvailable; }
			internal set { lineAvailable = value; }
		}

		public double DetachVector
		{
			get { return managerInitialized; }
			internal set { managerInitialized = value; }
		}

		public double BuildBitmap
		{
			get { return activeMessage; }
			internal set { activeMessage = value; }
		}

		public IList<AssemblyConverter> CloneMenuItem
		{
			get { return lastPropStore; }
			internal set { lastPropStore = value; }
		}

		public ActionList[] DetachRegistry
		{
			get { return childVariable; }
			internal set { childVariable = value; }
		}

		/// <summary>
		/// The box of the form's corners.
		/// </summary>
		public override NetworkScope ShowConnection
		{
			get { return Bounds(childVariable); }
		}
	}
}
