using System.Globalization;

namespace MivaFen.Inspector
{
	/// <summary>
	/// One item of a path: its kind (SaveLine: move, line, rectangle, three curve forms, close)
	/// and its points (RebuildAddin; a rectangle holds two corners).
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
			internal set { managerInitialized = value; }
		}

		/// <summary>
		/// The item and its points; null for a kind not listed.
		/// </summary>
		public override string ToString()
		{
			ActionList[] p = managerInitialized;
			switch (lineAvailable)
			{
				case DirectoryEventArgs.lineAvailable:
					return string.Format(CultureInfo.InvariantCulture, "Move to X: {0:0.######} Y: {1:0.######}", p[0].SaveLine, p[0].RebuildAddin);
				case DirectoryEventArgs.managerInitialized:
					return string.Format(CultureInfo.InvariantCulture, "Line to X: {0:0.######} Y: {1:0.######}", p[0].SaveLine, p[0].RebuildAddin);
				case DirectoryEventArgs.activeMessage:
					return string.Format(CultureInfo.InvariantCulture, "Rectangle to X: {0:0.######} Y: {1:0.######} W: {2:0.######} H: {3:0.######}", p[0].SaveLine, p[0].RebuildAddin, p[1].SaveLine - p[0].SaveLine, p[1].RebuildAddin - p[0].RebuildAddin);
				case DirectoryEventArgs.lastPropStore:
					return string.Format(CultureInfo.InvariantCulture, "Curve to X1: {0:0.######} Y1: {1:0.######} X2: {2:0.######} Y2: {3:0.######} X3: {4:0.######} Y3: {5:0.######}", p[0].SaveLine, p[0].RebuildAddin, p[1].SaveLine, p[1].RebuildAddin, p[2].SaveLine, p[2].RebuildAddin);
				case DirectoryEventArgs.childVariable:
					return string.Format(CultureInfo.InvariantCulture, "Curve to X2: {0:0.######} Y2: {1:0.######} X3: {2:0.######} Y3: {3:0.######}", p[0].SaveLine, p[0].RebuildAddin, p[1].SaveLine, p[1].RebuildAddin);
				case DirectoryEventArgs.messageCollection:
					return string.Format(CultureInfo.InvariantCulture, "Curve to X1: {0:0.######} Y1: {1:0.######} X3: {2:0.######} Y3: {3:0.######}", p[0].SaveLine, p[0].RebuildAddin, p[1].SaveLine, p[1].RebuildAddin);
				case DirectoryEventArgs.activeManager:
					return "Close subpath";
			}

			return null;
		}
	}
}
