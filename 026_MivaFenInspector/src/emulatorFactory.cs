/*
 * An abstract base for the items that an OutlineList holds. It carries a StreamService, a
 * LineLayout and a flag, and its size values and yes/no answers default to lookups through
 * PaneManagerContextEditor. Subclasses override those defaults. OutlineList reads CopyLine,
 * ReplaceTextFile and HidePartition to build its aggregate measures, and it calls ProcessMenu and
 * then SelectMenuItem to merge neighbouring items.
 */
using System.IO;

namespace MivaFen.Inspector
{
	public abstract class EmulatorFactory
	{
		protected StreamService lineAvailable;

		protected LineLayout managerInitialized;

		private bool activeMessage;

		public EmulatorFactory()
		{
		}

		public StreamService DisposeGroup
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

		public LineLayout SaveAspect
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

		internal virtual double CopyLine => PaneManagerContextEditor.AttachDrive(1619541);

		/// <summary>
		/// This defaults to whatever CopyLine returns, so a subclass that overrides only CopyLine
		/// changes both values.
		/// </summary>
		internal virtual double ReplaceTextFile => CopyLine;

		internal virtual double HidePartition => PaneManagerContextEditor.AttachDrive(1619549);

		internal virtual double DetachStore
		{
			get
			{
				return HidePartition;
			}
			set
			{
			}
		}

		internal bool OrderComponent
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

		internal virtual bool PublishReference => PaneManagerContextEditor.SaveLine(1619557) != 0;

		/// <summary>
		/// OutlineList.CopyMethod asks the earlier item whether it accepts the later one. A true
		/// result leads to SelectMenuItem and then removal of the later item.
		/// </summary>
		internal virtual bool ProcessMenu(EmulatorFactory lineAvailable)
		{
			return PaneManagerContextEditor.SaveLine(1619561) != 0;
		}

		/// <summary>
		/// The base does nothing, so an accepted item is dropped without absorbing any of its
		/// content unless a subclass overrides this.
		/// </summary>
		internal virtual void SelectMenuItem(EmulatorFactory lineAvailable)
		{
		}

		internal virtual bool DisableAssistant(Stream lineAvailable, byte[] managerInitialized, byte[] activeMessage, double lastPropStore)
		{
			return PaneManagerContextEditor.SaveLine(1619565) != 0;
		}
	}
}
