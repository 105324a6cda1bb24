/*
 * Bundles many BuilderTable-derived grids that share one pair of dimensions, and produces clones
 * of the bundle. The constructor passes the same two size arguments to every grid. Ten grids get a
 * third argument of 2 and seven get 1, and queryToken also receives the messageCount grid. AddStub
 * starts from a memberwise clone made by UncheckEmulator. It then replaces six grid fields, and
 * currentNames when it is set, with what each grid's PublishCommand returns; the other fields stay
 * shared with the original.
 */
using System;

namespace MivaFen.Xamarin.Mac
{
	internal class DeviceSite
	{
		internal MenuItemTable activeOptions;
		internal DeviceResolver parentFilter;
		internal ContextHelper messageCount;
		internal BuilderTable cancelID;
		internal BuilderTable versionPosition;
		internal BuilderTable pathSet;
		internal OutlineEventArgs namesInstance;
		internal BuilderTable pathInitialized;
		internal ContextHelper lastFilter;
		internal BuilderTable activePropStore;
		internal ContextHelper userDataHeader;
		internal BuilderTable urlEnabled;
		internal IconType queryToken;
		internal EditorDictionary idHandle;
		internal NodeTable variableHandle;
		/// <summary>
		/// The constructor never assigns this field, so it is null until set elsewhere; AddStub
		/// checks for that before using it.
		/// </summary>
		internal PathInvoker currentNames;
		internal BuilderTable uriCount;
		internal ToolbarInvoker parentLine;

		internal DeviceSite(int activeOptions, int parentFilter)
		{
			variableHandle = new NodeTable(activeOptions, parentFilter, 2);
			idHandle = new EditorDictionary(activeOptions, parentFilter, 2);
			namesInstance = new OutlineEventArgs(activeOptions, parentFilter, 2);
			parentLine = new ToolbarInvoker(activeOptions, parentFilter, 2);
			messageCount = new ContextHelper(activeOptions, parentFilter, 2);
			this.parentFilter = new DeviceResolver(activeOptions, parentFilter, 2);
			cancelID = new BuilderTable(activeOptions, parentFilter, 2);
			pathSet = new BuilderTable(activeOptions, parentFilter, 2);
			this.activeOptions = new MenuItemTable(activeOptions, parentFilter, 2);
			// Built after messageCount so that it receives the instance that already exists.
			queryToken = new IconType(activeOptions, parentFilter, 2, messageCount);
			lastFilter = new ContextHelper(activeOptions, parentFilter, 1);
			userDataHeader = new ContextHelper(activeOptions, parentFilter, 1);
			activePropStore = new BuilderTable(activeOptions, parentFilter, 1);
			uriCount = new BuilderTable(activeOptions, parentFilter, 1);
			versionPosition = new BuilderTable(activeOptions, parentFilter, 1);
			urlEnabled = new BuilderTable(activeOptions, parentFilter, 1);
			pathInitialized = new BuilderTable(activeOptions, parentFilter, 1);
			urlEnabled.DeleteQueue(false);
		}

		internal virtual DeviceSite AddStub
		{
			get
			{
				DeviceSite result;
				try
				{
					// Any failure while cloning is replaced by a plain Exception with a fixed
					// message, so the original exception is lost.
					result = (DeviceSite)UncheckEmulator();
				}
				catch (Exception)
				{
					throw new Exception(TreeNodeService.ClearVector(510756));
				}
				result.variableHandle = (NodeTable)variableHandle.PublishCommand;
				result.idHandle = (EditorDictionary)idHandle.PublishCommand;
				result.namesInstance = (OutlineEventArgs)namesInstance.PublishCommand;
				result.parentLine = (ToolbarInvoker)parentLine.PublishCommand;
				result.messageCount = (ContextHelper)messageCount.PublishCommand;
				result.parentFilter = (DeviceResolver)parentFilter.PublishCommand;
				if (currentNames != null)
				{
					result.currentNames = (PathInvoker)currentNames.PublishCommand;
				}
				return result;
			}
		}

		internal virtual object UncheckEmulator()
		{
			// Copies field references only, so without the reassignments in AddStub the clone
			// would share every grid with this instance.
			return MemberwiseClone();
		}
	}
}
