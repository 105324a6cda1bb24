/*
 * Holds a pair of numbers, read and written as SaveLine and RebuildAddin, built from defaults,
 * from two given values or by copying another pair.
 */
using System;
using System.Globalization;

namespace MivaFen.Inspector
{
	public class ActionList
	{
		internal double lineAvailable;
		internal double managerInitialized;

		public ActionList()
		{
			// Both default numbers come from PaneManagerContextEditor.AttachDrive.
			lineAvailable = PaneManagerContextEditor.AttachDrive(1398714);
			managerInitialized = PaneManagerContextEditor.AttachDrive(1398722);
		}

		public ActionList(double lineAvailable, double managerInitialized)
		{
			this.lineAvailable = lineAvailable;
			this.managerInitialized = managerInitialized;
		}

		public ActionList(ActionList lineAvailable)
		{
			// A null source is rejected with ArgumentNullException before either number is read.
			if (lineAvailable == null)
				throw new ArgumentNullException(IconConverterContextEditor.NavigateXmlFile(100237));
			this.lineAvailable = lineAvailable.lineAvailable;
			managerInitialized = lineAvailable.managerInitialized;
		}

		public double SaveLine
		{
			get { return lineAvailable; }
			set { lineAvailable = value; }
		}

		public double RebuildAddin
		{
			get { return managerInitialized; }
			set { managerInitialized = value; }
		}

		/// <summary>
		/// Both numbers are formatted with the invariant culture, so the text is the same whatever
		/// the current culture is.
		/// </summary>
		public override string ToString()
		{
			object[] args = new object[PaneManagerContextEditor.SaveLine(1398702)];
			args[PaneManagerContextEditor.SaveLine(1398706)] = lineAvailable;
			args[PaneManagerContextEditor.SaveLine(1398710)] = managerInitialized;
			return String.Format(CultureInfo.InvariantCulture,
								IconConverterContextEditor.NavigateXmlFile(100164),
								args);
		}
	}
}
