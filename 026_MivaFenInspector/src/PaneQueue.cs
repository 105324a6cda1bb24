/*
 * An abstract item stored in a BuilderTree that wraps a NetworkScope. Its AttachDrive text is
 * empty by default, and ToString returns it; AddinToken.RebuildAddin joins these texts together.
 * Both double properties read the same ToggleDatabase value from the scope. The bool properties
 * return looked-up defaults, and JoinEmulator does nothing until a subclass overrides them.
 */
using System.IO;

namespace MivaFen.Inspector
{
	public abstract class PaneQueue
	{
		private NetworkScope childVariable;

		internal PaneQueue(NetworkScope lineAvailable)
		{
			childVariable = lineAvailable;
		}

		public virtual string AttachDrive
		{
			get
			{
				return "";
			}
		}

		public NetworkScope CopyLine
		{
			get
			{
				return childVariable;
			}
			internal set
			{
				childVariable = value;
			}
		}

		/// <summary>
		/// AttachNetwork and EditSymbol read the same scope value; subclasses can override them
		/// separately.
		/// </summary>
		internal virtual double AttachNetwork
		{
			get
			{
				return childVariable.ToggleDatabase;
			}
		}

		internal virtual bool ReduceDialog
		{
			get
			{
				return PaneManagerContextEditor.SaveLine(1401402) != 0;
			}
		}

		internal virtual double EditSymbol
		{
			get
			{
				return childVariable.ToggleDatabase;
			}
		}

		internal virtual bool ToggleDatabase
		{
			get
			{
				return PaneManagerContextEditor.SaveLine(1401406) != 0;
			}
		}

		internal virtual void JoinEmulator(System.IO.Stream lineAvailable, byte[] managerInitialized, byte[] activeMessage, double lastPropStore)
		{
		}

		public override string ToString()
		{
			return AttachDrive;
		}
	}
}
