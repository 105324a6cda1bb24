/*
 * Forwards drawing calls to a shared NetworkSet. Each method wraps its MenuType argument in a
 * helper object and passes coordinates on to the NetworkSet's CopyLine, ReplaceTextFile or
 * FreeView. NavigateXmlFile must be assigned before any of these methods runs, because they all
 * dereference the stored NetworkSet. The ReplaceComponent pair fills in an OptionsLoader from a
 * QueueEditor value and an ActivityContext value, then hands a string to FreeView.
 */
using System.Windows.Forms;

namespace MivaFen.Inspector
{
	internal class DockingPaneType
	{
		/// <summary>
		/// Target of every forwarded call; parameters named managerInitialized hide it, so the
		/// methods reach it through this.
		/// </summary>
		private NetworkSet managerInitialized;

		/// <summary>
		/// Internal constructor
		/// </summary>
		internal DockingPaneType()
		{
		}

		internal NetworkSet NavigateXmlFile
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


	        
		/// <summary>
		/// Passes the four doubles unchanged to CopyLine, along with the MenuType wrapped in a
		/// DockingPaneStack.
		/// </summary>
		internal void SaveLine(double lineAvailable,
				       double managerInitialized,
				       double activeMessage,
				       double lastPropStore, 
				       MenuType childVariable)
		{
			DockingPaneStack style = new DockingPaneStack(childVariable,
							       PaneManagerContextEditor.AttachDrive(1236309));
			this.managerInitialized.CopyLine(style, 
					       lineAvailable,
					       managerInitialized,
					       activeMessage,
					       lastPropStore);
		}

		internal void RebuildAddin(double lineAvailable,
					   double managerInitialized, 
					   double activeMessage,
					   double lastPropStore, 
					   MenuType childVariable)
		{
			// Returns without drawing when activeMessage exactly equals a SaveLine-derived double.
			if ( activeMessage == PaneManagerContextEditor.AttachDrive(1236317))
			{
				return;
			}
			FormFactory region = new FormFactory(childVariable);
			this.managerInitialized.ReplaceTextFile(null,
						  region,
						  lineAvailable,
						  managerInitialized,
						  activeMessage,
						  lastPropStore,
						  PaneManagerContextEditor.AttachDrive(1236325));
		}

		internal void ReplaceComponent(string lineAvailable, 
					       ResourceSite managerInitialized, 
					       double activeMessage, 
					       double lastPropStore,
					       double childVariable,
					       double messageCollection,
					       double activeManager, 
					       ActivityContext addressAvailable,
					       MenuType lockMap,
					       MenuType rootUri)
		{
			// Supplies a QueueEditor taken from SaveLine and shifts the remaining arguments:
			// addressAvailable becomes the ActivityContext, lockMap the main MenuType and rootUri
			// the optional second one.
			ReplaceComponent(lineAvailable,
				 managerInitialized,
				 activeMessage,
				 lastPropStore,
				 childVariable,
				 messageCollection,
				 activeManager,
				 (QueueEditor)PaneManagerContextEditor.SaveLine(1236333),
				 addressAvailable,
				 lockMap,
				 rootUri);
		}

		internal void ReplaceComponent(string lineAvailable, 
					       ResourceSite managerInitialized, 
					       double activeMessage, 
					       double lastPropStore, 
					       double childVariable, 
					       double messageCollection,
					       double activeManager , 
					       QueueEditor addressAvailable, 
					       ActivityContext lockMap,
					       MenuType rootUri, 
					       MenuType currentName)
		{
			FormFactory region = new FormFactory(rootUri);
			// upperRegion stays null when currentName is null, and it is still passed to
			// ReplaceTextFile in that case.
			FormFactory upperRegion = null;

			if (currentName != null)
			{
				 upperRegion = new FormFactory(currentName);
			}

			   // Height read from the ResourceSite; it offsets and sizes the extra ReplaceTextFile
			   // call.
			   double documentHeight = managerInitialized.SaveEmulator;
			ResourceService renderer = new ResourceService(managerInitialized,
							    null,
							    region);
			  OptionsLoader clone = new OptionsLoader();
			clone.EditSymbol = addressAvailable;
			clone.AttachNetwork = lockMap;
			// ReduceDialog depends on the QueueEditor. With activeMessage 10 and childVariable 20,
			// QueueEditor.activeMessage gives 30 and any unlisted member gives 10.
			// QueueEditor.managerInitialized adds childVariable divided by a SaveLine-derived
			// double.
			switch (addressAvailable)
			{
				case QueueEditor.managerInitialized:
					clone.ReduceDialog = activeMessage + childVariable / PaneManagerContextEditor.AttachDrive(1236337);
					break;
				case QueueEditor.activeMessage:
					clone.ReduceDialog = activeMessage + childVariable;
					break;
				default:
					clone.ReduceDialog = activeMessage;
					break;
			}

			// If lockMap matches neither checked value, no extra ReplaceTextFile call is made and
			// clone.CopyLine is not assigned here.
			if (lockMap == (ActivityContext)PaneManagerContextEditor.SaveLine(1236345))
			{
				this.managerInitialized.ReplaceTextFile(null,
					     upperRegion,
					     activeMessage + childVariable / PaneManagerContextEditor.AttachDrive(1236349) - activeManager / PaneManagerContextEditor.AttachDrive(1236357),
					     lastPropStore,
					     activeManager,
					     documentHeight,
					     PaneManagerContextEditor.AttachDrive(1236365));
				clone.CopyLine = lastPropStore;
			}

			// This variant shifts the vertical position by messageCollection minus documentHeight;
			// for example, lastPropStore 100, messageCollection 40 and documentHeight 12 give 128.
			if (lockMap == (ActivityContext)PaneManagerContextEditor.SaveLine(1236373))
			{
				this.managerInitialized.ReplaceTextFile(null,
					     upperRegion,
					     activeMessage + childVariable / PaneManagerContextEditor.AttachDrive(1236377) - activeManager / PaneManagerContextEditor.AttachDrive(1236385),
					     lastPropStore + messageCollection - documentHeight,
					     activeManager,
					     documentHeight,
					     PaneManagerContextEditor.AttachDrive(1236393));
				clone.CopyLine = lastPropStore + messageCollection - documentHeight * PaneManagerContextEditor.AttachDrive(1236401);
			}

			// Runs last, after clone is fully set, so FreeView sees the final ReduceDialog and
			// CopyLine.
			this.managerInitialized.FreeView(lineAvailable, renderer, clone);
		}
			
	}
}
