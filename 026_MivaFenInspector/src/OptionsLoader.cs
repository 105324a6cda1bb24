/*
 * Stores a set of option values: a QueueEditor, an ActivityContext, several numbers, a flag, an
 * internal array and a PdfTextDirection. Each value is read and written through a plain property
 * with no checks, and the two constructors either fill the values from PaneManagerContextEditor or
 * copy them from another instance.
 */
using MivaFen.Graphics.Text;

namespace MivaFen.Inspector
{
	public class OptionsLoader
	{
		private QueueEditor lineAvailable;
		private ActivityContext managerInitialized;
		private double activeMessage;
		private double[] lastPropStore;
		private double childVariable;
		private double messageCollection;
		private double activeManager;
		private double addressAvailable;
		private double lockMap;
		private bool rootUri;
		private PdfTextDirection currentName;

		/// <summary>
		/// Starting values come from PaneManagerContextEditor, and the flag is true when its number
		/// is non-zero. The array, PublishReference and SelectMenuItem are not set here, so they
		/// start as null, zero and the enum's default.
		/// </summary>
		public OptionsLoader()
		{
			lineAvailable = (QueueEditor)PaneManagerContextEditor.SaveLine(1399062);
			managerInitialized = (ActivityContext)PaneManagerContextEditor.SaveLine(1399066);
			activeMessage = PaneManagerContextEditor.AttachDrive(1399070);
			childVariable = PaneManagerContextEditor.AttachDrive(1399078);
			messageCollection = PaneManagerContextEditor.AttachDrive(1399086);
			activeManager = PaneManagerContextEditor.AttachDrive(1399094);
			addressAvailable = PaneManagerContextEditor.AttachDrive(1399102);
			rootUri = PaneManagerContextEditor.SaveLine(1399110) != 0;
		}

		/// <summary>
		/// Eight values are copied through the source's properties. The internal array,
		/// PublishReference and SelectMenuItem are not copied, so in the new object they start at
		/// their defaults rather than matching the source.
		/// </summary>
		public OptionsLoader(OptionsLoader lineAvailable)
		{
			this.lineAvailable = lineAvailable.EditSymbol;
			managerInitialized = lineAvailable.AttachNetwork;
			activeMessage = lineAvailable.ReduceDialog;
			childVariable = lineAvailable.CopyLine;
			messageCollection = lineAvailable.ReplaceTextFile;
			activeManager = lineAvailable.HidePartition;
			addressAvailable = lineAvailable.DetachStore;
			rootUri = lineAvailable.ProcessMenu;
		}

		public QueueEditor EditSymbol
		{
			get { return lineAvailable; }
			set { lineAvailable = value; }
		}

		public ActivityContext AttachNetwork
		{
			get { return managerInitialized; }
			set { managerInitialized = value; }
		}

		public double ReduceDialog
		{
			get { return activeMessage; }
			set { activeMessage = value; }
		}

		/// <summary>
		/// The array is stored and returned by reference, so a change made through one holder's
		/// array is seen by every other holder of it.
		/// </summary>
		internal double[] JoinEmulator
		{
			get { return lastPropStore; }
			set { lastPropStore = value; }
		}

		public double CopyLine
		{
			get { return childVariable; }
			set { childVariable = value; }
		}

		public double ReplaceTextFile
		{
			get { return messageCollection; }
			set { messageCollection = value; }
		}

		public double HidePartition
		{
			get { return activeManager; }
			set { activeManager = value; }
		}

		public double DetachStore
		{
			get { return addressAvailable; }
			set { addressAvailable = value; }
		}

		public double PublishReference
		{
			get { return lockMap; }
			set { lockMap = value; }
		}

		public bool ProcessMenu
		{
			get { return rootUri; }
			set { rootUri = value; }
		}

		public PdfTextDirection SelectMenuItem
		{
			get { return currentName; }
			set { currentName = value; }
		}
	}
}
