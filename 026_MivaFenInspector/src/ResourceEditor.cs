/*
 * Settable bag of renderer inputs exposed as public properties over private fields, plus
 * DetachStore, which derives a new array from the DisposeMethod array and limits two of its
 * entries by values taken from a ResourceTree.
 */
using System.ComponentModel;
using DevExpress.Utils;
namespace MivaFen.Inspector
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ResourceEditor
	{
		/// <summary>
		/// Backing field for DisposeMethod; DetachStore reaches it as this.lineAvailable because
		/// its parameter has the same name.
		/// </summary>
		private double[] lineAvailable;
		private double[] managerInitialized;
		private FormAttribute activeMessage;
		private object lastPropStore;
		private ActionDictionary childVariable;
		private double messageCollection;
		private double activeManager;
		private ActionEventArgs addressAvailable;
		private int lockMap;
		internal ResourceEditor()
		{
			
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public double[] DisposeMethod
		{
			get
			{
				return lineAvailable;
			}
			set
			{
				lineAvailable = value;
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public double[] ExitAssistant
		{
			get
			{
				return managerInitialized;
			}
			set
			{
				managerInitialized = value;
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public FormAttribute EditSymbol
		{
			get
			{
				return activeMessage;
			}
			set
			{
				activeMessage = value;
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public object AttachNetwork
		{
			get
			{
				return lastPropStore;
			}
			set
			{
				lastPropStore = value;
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ActionDictionary ReduceDialog
		{
			get
			{
				return childVariable;
			}
			set
			{
				childVariable = value;
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public double JoinEmulator
		{
			get
			{
				return messageCollection;
			}
			set
			{
				messageCollection = value;
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public double CopyLine
		{
			get
			{
				return activeManager;
			}
			set
			{
				activeManager = value;
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public ActionEventArgs ReplaceTextFile
		{
			get
			{
				return addressAvailable;
			}
			set
			{
				addressAvailable = value;
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public int HidePartition
		{
			get
			{
				return lockMap;
			}
			set
			{
				lockMap = value;
			}
		}
		/// <summary>
		/// DisposeMethod must be set first and hold every looked-up index read, since the field is
		/// indexed directly. The result is a new array of looked-up size, so changing it later does
		/// not touch the stored field.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public double[] DetachStore(ResourceTree lineAvailable)
		{
			double[] result = new double[PaneManagerContextEditor.SaveLine(44977)];
			result[PaneManagerContextEditor.SaveLine(44981)] = this.lineAvailable[PaneManagerContextEditor.SaveLine(44985)];
			result[PaneManagerContextEditor.SaveLine(44989)] = this.lineAvailable[PaneManagerContextEditor.SaveLine(44993)];
			result[PaneManagerContextEditor.SaveLine(44997)] = this.lineAvailable[PaneManagerContextEditor.SaveLine(45001)];
			// When the copied value exceeds a looked-up factor times the tree's AttachDrive, a
			// result slot is set to that product; if the product is 100 and the value 130, the
			// slot receives 100.
			if (result[PaneManagerContextEditor.SaveLine(45005)] > PaneManagerContextEditor.AttachDrive(45009) * lineAvailable.AttachDrive)
			{
				result[PaneManagerContextEditor.SaveLine(45017)] = PaneManagerContextEditor.AttachDrive(45021) * lineAvailable.AttachDrive;
			}
			result[PaneManagerContextEditor.SaveLine(45029)] = this.lineAvailable[PaneManagerContextEditor.SaveLine(45033)];
			// The second limit works the same way against the tree's ToggleDatabase and runs after
			// the last value is copied in.
			if (result[PaneManagerContextEditor.SaveLine(45037)] > PaneManagerContextEditor.AttachDrive(45041) * lineAvailable.ToggleDatabase)
			{
				result[PaneManagerContextEditor.SaveLine(45049)] = PaneManagerContextEditor.AttachDrive(45053) * lineAvailable.ToggleDatabase;
			}
			return result;
		}
	}
}
