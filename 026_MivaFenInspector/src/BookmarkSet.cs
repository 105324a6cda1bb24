/*
 * Holds up to five boxes and a rotation angle read from one dictionary object. The constructor
 * looks up each key through OutlineSite.EditConfig and wraps every SolutionList it finds in a
 * ResourceTree. An entry that is missing or of another type leaves its field null. The rotation
 * comes from a Component entry. AttachNetwork and ReduceDialog choose a box and return one of its
 * two extents, swapping the two extents according to the rotation. JoinEmulator's internal setter
 * brings the angle into range.
 */
#pragma warning disable 1591

namespace MivaFen.Inspector
{
	using System;

	public class BookmarkSet
	{
		#region Constructors

		internal BookmarkSet(AddinHelper viewProperties)
		{
			var length = (OutlineSite.EditConfig(viewProperties, SelectionLoader.timer) as SolutionList);
			if (length != null)
			{
				this.lineAvailable = new ResourceTree(length);
			}
			var tabPage1 = (OutlineSite.EditConfig(viewProperties, SelectionLoader.urlCollection) as SolutionList);
			if (tabPage1 != null)
			{
				managerInitialized = new ResourceTree(tabPage1);
			}
			var ancVersion = (OutlineSite.EditConfig(viewProperties, SelectionLoader.rootVersion) as SolutionList);
			if (ancVersion != null)
			{
				activeMessage = new ResourceTree(ancVersion);
			}
			var suffVersion = (OutlineSite.EditConfig(viewProperties, SelectionLoader.parentQuery) as SolutionList);
			if (suffVersion != null)
			{
				lastPropStore = new ResourceTree(suffVersion);
			}
			var manager = (OutlineSite.EditConfig(viewProperties, SelectionLoader.outputAvailable) as SolutionList);
			if (manager != null)
			{
				childVariable = new ResourceTree(manager);
			}
			var ps = (OutlineSite.EditConfig(viewProperties, SelectionLoader.cancelPosition) as Component);
			if (ps != null)
			{
				// The angle is stored directly, bypassing JoinEmulator's normalizing setter, so a
				// value read here is not brought into range.
				messageCollection = (Int32)ps.AddMethod;
			}
		}

		#endregion Constructors

		#region Properties

		public ResourceTree EditConfig
		{
			get
			{
				return this.lineAvailable;
			}
		}

		public ResourceTree RemoveProcess
		{
			get
			{
				return managerInitialized;
			}
		}

		public ResourceTree DisposeMethod
		{
			get
			{
				return activeMessage;
			}
		}

		public ResourceTree ExitAssistant
		{
			get
			{
				return lastPropStore;
			}
		}

		public ResourceTree EditSymbol
		{
			get
			{
				return childVariable;
			}
		}

		/// <summary>
		/// Uses the absolute angle. At 0, or at the other angle compared here, it returns the box's
		/// RemoveProcess; otherwise it returns DisposeMethod. ReduceDialog makes the opposite
		/// choice, so the two values trade places under rotation. With no box, it returns a fixed
		/// value from PaneManagerContextEditor.AttachDrive.
		/// </summary>
		public Double AttachNetwork
		{
			get
			{
				var _textRotation = Math.Abs(JoinEmulator);
				// The RemoveProcess box is preferred, and EditConfig is the fallback when it is
				// absent.
				var _numeratorObject = (RemoveProcess ?? EditConfig);
				if (_numeratorObject != null)
					return ((_textRotation == 0) || (_textRotation == PaneManagerContextEditor.SaveLine(1669173)))
						? _numeratorObject.RemoveProcess
						: _numeratorObject.DisposeMethod;
				else
					return PaneManagerContextEditor.AttachDrive(1669177);
			}
		}

		public Double ReduceDialog
		{
			get
			{
				var _textRotation = Math.Abs(JoinEmulator);
				var _numeratorObject = (RemoveProcess ?? EditConfig);
				if (_numeratorObject != null)
					return ((_textRotation == 0) || (_textRotation == PaneManagerContextEditor.SaveLine(1669185)))
						? _numeratorObject.DisposeMethod
						: _numeratorObject.RemoveProcess;
				else
					return PaneManagerContextEditor.AttachDrive(1669189);
			}
		}

		/// <summary>
		/// Gets or sets a rotation angle.
		/// </summary>
		public Int32 JoinEmulator
		{
			get
			{
				return messageCollection;
			}
			// Adds the step while the value is below the lower bound, then subtracts while the
			// second test holds, so any input ends in one range. The loop count grows with the
			// distance from that range.
			internal set
			{
				messageCollection = value;
				while (messageCollection < PaneManagerContextEditor.SaveLine(1669201))
				{
					messageCollection = (messageCollection + PaneManagerContextEditor.SaveLine(1669197));
				}
				while ((messageCollection < PaneManagerContextEditor.SaveLine(1669209) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1669213))
				{
					messageCollection = (messageCollection - PaneManagerContextEditor.SaveLine(1669205));
				}
			}
		}

		/// <summary>
		/// The constructor never sets this, so it stays null until internal code assigns it.
		/// </summary>
		public ActionSite CopyLine
		{
			get
			{
				return activeManager;
			}
			internal set
			{
				activeManager = value;
			}
		}

		#endregion Properties

		#region Fields

		private ResourceTree lineAvailable;
		private ResourceTree managerInitialized;
		private ResourceTree activeMessage;
		private ResourceTree lastPropStore;
		private ResourceTree childVariable;
		private Int32 messageCollection;
		private ActionSite activeManager;

		#endregion Fields
	}
}

#pragma warning restore 1591
